/*
 * Drives the local player's card input and applies incoming game messages to the shared hand data
 * for the four seats in GamingData.CardPlayers. Start routes UI events to EvSelect, EvUnSelect and
 * EvOutCard, which fill SelectedList and send MsgMjPlayCard or MsgChooseCards. The static Handle
 * methods update each seat's hand list, draw card (mopai) and discard list, then redraw through
 * MJPUIhelper. Static flags (IsChaTing, IsGang, mIsRealOut, mUpdateUi, mLastOutCard) carry state
 * between the UI callbacks and the message handlers. In the change-three phase, CheckSwapGray,
 * GreyMj and the confirm button limit which cards can be picked, and the pick can be sent only
 * once three are chosen.
 */
using UnityEngine;
using Eldeto.Common;
using Eldeto.Game.MaJiang.Base;
using System.Collections.Generic;
using System;

public class PaiOperation : MonoBehaviour
{
    /// <summary>
    /// Maps each selected card object to its card. In OUTCARD state it is cleared before each add,
    /// so it holds one entry. In MULTI state it grows, and reaching three entries shows the confirm
    /// button.
    /// </summary>
    public static Dictionary<GameObject, MaJiangPai> SelectedList = new Dictionary<GameObject, MaJiangPai>();

    /// <summary>
    /// Only one confirm button exists at a time. Unity's overloaded null comparison makes a
    /// destroyed button compare equal to null, so ShowButton can create a new one afterwards.
    /// </summary>
    public static GameObject ConfirmButton = null;

    /// <summary>
    /// Set by ChaTing and cleared by EndChaTing. While it is true, each selection also calls
    /// ChaTingUtil.ShowChaTing.
    /// </summary>
    private static bool IsChaTing = false;

    /// <summary>
    /// Set by Gang and cleared by EndGang. While it is true, each selection is passed to
    /// ButtonPanelUtil.GangAction.
    /// </summary>
    private static bool IsGang = false;

    /// <summary>
    /// The card discarded locally by the delayed callback in EvOutCard. HandlePlayCardMsg compares
    /// the server's card with it and resets it to null after every play message.
    /// </summary>
    private static MaJiangPai mLastOutCard;

    /// <summary>
    /// The newest queued message captured when a stall is detected. UI redraws stay suspended until
    /// this message has left the queue.
    /// </summary>
    private object mCommThreadLastMsg;

    /// <summary>
    /// Set when the server confirms the local discard. The 0.5 s callback in EvOutCard checks it
    /// and skips its own discard if confirmation has already arrived.
    /// </summary>
    private static bool mIsRealOut = false;

    /// <summary>
    /// Tick count of the previous FixedUpdate call.
    /// </summary>
    private long mUiThreadTime = DateTime.Now.Ticks;

    /// <summary>
    /// When false, handlers still update hand data but skip most drawing and animation calls.
    /// </summary>
    private static bool mUpdateUi = true;

    /// <summary>
    /// Detects a long gap between physics frames while messages pile up, suspends drawing, and
    /// redraws once the backlog drains. Example: a 10 s pause with 25 queued messages exceeds 5 s
    /// (50,000,000 ticks) and 10 messages, so the 25th message is remembered and drawing stops
    /// until it has been consumed.
    /// </summary>
    void FixedUpdate() {
        if (DateTime.Now.Ticks - mUiThreadTime > TimeSpan.TicksPerSecond * 5 && CommModule.m_queue.Count > 10) {

            object[] arr = CommModule.m_queue.ToArray();
            mCommThreadLastMsg = arr[arr.Length-1];
            mUpdateUi = false;
        }
        if (mUpdateUi == false && !CommModule.m_queue.Contains(mCommThreadLastMsg)) {

            // Redraws the seats by casting 0 to 3 to SitDirection.
            for ( int i = 0 ; i < 4 ; i++ ) {
                MJPUIhelper.DrawUpdate((SitDirection)((byte)i));
            }
            mUpdateUi = true;
        }
        // Updated on every call, so the five-second test measures the gap between consecutive
        // calls, not the time since the last stall.
        mUiThreadTime = DateTime.Now.Ticks;
    }

    void Start()
    {
        // Input starts disabled until a server message sets another state. Event types other than
        // the three handled below are ignored.
        MJPUIhelper.SetState(MJPUIOPState.CANNOT);
        MJPUIEventHandle handle = new MJPUIEventHandle(delegate(MJPUIEvent ev) {
            switch (ev.type) {
            case MJPUIEvent.EVENT.SELECT:
                EvSelect(ev);
                break;
            case MJPUIEvent.EVENT.UNSELECT:
                EvUnSelect(ev);
                break;
            case MJPUIEvent.EVENT.OUTCARD:
                EvOutCard(ev);
                break;
            }
        });
        MJPUIhelper.Regist(handle);

    }

    void OnDestroy()
    {
        ConfirmButton = null;
        if (SelectedList != null)
        {
            SelectedList.Clear();
        }
    }
	
    /// <summary>
    /// 选择卡牌时的操作
    /// 1.超过3个
    /// 2.置灰
    /// </summary>
    /// <param name="ev"> 事件对象 </param>
    void EvSelect(MJPUIEvent ev)
    {
		// A selection event without a card value does nothing.
		if (ev.value == null) { return; }

        // The ChaTing and Gang side effects run before the state-specific handling, and both can
        // run for the same selection.
        if (IsChaTing)
        {
            ChaTingUtil.ShowChaTing(ev.value);
        }
        if (IsGang)
        {
            ButtonPanelUtil.GangAction(ev.value);
        }

        // In OUTCARD state only the latest selection is kept.
        if (ev.state == MJPUIOPState.OUTCARD) {
            SelectedList.Clear();
            SelectedList.Add(ev.obj, ev.value);
        }
        if(ev.state == MJPUIOPState.MULTI)
        {
            // In MULTI state selections accumulate, and the grey-out is recalculated after each
            // one.
            SelectedList.Add(ev.obj, ev.value);
            CheckSwapGray();
        }
    }

    void EvUnSelect(MJPUIEvent ev)
    {
        // A null object means everything is deselected.
        if (ev.obj == null)
        {
            SelectedList.Clear();
        }
        else if (SelectedList.ContainsKey(ev.obj))
        {
            SelectedList.Remove(ev.obj);
        }

        // Recalculating also in UNSELECT state matters because CheckSwapGray enters that state at
        // three picks. Dropping one pick returns the player to MULTI with the graying restored.
        if (ev.state == MJPUIOPState.MULTI || ev.state == MJPUIOPState.UNSELECT)
            CheckSwapGray();
    }
    /// <summary>
    /// 出牌操作
    /// </summary>
    /// <param name="ev"></param>
    void EvOutCard(MJPUIEvent ev)
    {
        // Discards only when the turn (SetTurn) is the local seat's and CheckCanOutCardByNum
        // allows the current hand count.
        if ((GamingData.CurrentIdx)!=GamingData.SetTurn || !CheckCanOutCardByNum()) { return; }

        //玩家胡牌时不能出牌
        if (HuUtil.hasHu)
        {
            return;
        }

        if (PaiOperation.IsChaTing)
		{
			EndChaTing();
			ChaTingUtil.HideChaTing();
		}
        ChaTingUtil.HideChaTingButton();

        // Reset before the timer starts, so a confirmation that arrives during the 0.5 s wait
        // cancels the local discard.
        mIsRealOut = false;
		// 增加0.5秒的处理避免延时取牌时的问题
        Timer.Wait(0.5f, delegate {
            if (mIsRealOut) return;
            mLastOutCard = ev.value;
            MJPUIhelper.Da(GamingData.CurrentIdx, ev.value, ev.obj);
            PopPai.Show(GamingData.CurrentIdx, ev.value);

            MsgMjPlayCard msg = new MsgMjPlayCard();
            msg.Turn = GamingData.CurrentIdx;
            msg.Card = MaJiangPai.Convert(ev.value);
            MaJiangGameModule.Instance.SendMsg(msg);
        });

        // Input is disabled at once rather than inside the delayed callback.
        MJPUIhelper.SetState(MJPUIOPState.CANNOT);
        Clock.ShowClock(GamingData.CurrentIdx, 0);  // 出牌成功后显示0
    }
    /// <summary>
    /// 用于换牌中的Gray select和unselect的处理以及操作
    /// </summary>
    void CheckSwapGray()
    {
        // Three or more picks lock further selection and show the confirm button.
        if (PaiOperation.SelectedList.Count >= 3)
        {
            MJPUIhelper.SetState(MJPUIOPState.UNSELECT);
            ShowButton();
        }
        else
        {
            MJPUIhelper.SetState(MJPUIOPState.MULTI);
            // With no pick yet, types the hand holds fewer than three of are greyed. Otherwise the
            // loop reads only the first selected card and removes its type from the list. Example:
            // a first pick of Wan greys Tong and Tiao, so all three picks share one type.
            List<MaJiangPaiTypes> remain = new List<MaJiangPaiTypes>();
            remain.Add(MaJiangPaiTypes.Tong);
            remain.Add(MaJiangPaiTypes.Tiao);
            remain.Add(MaJiangPaiTypes.Wan);
            if (PaiOperation.SelectedList.Count == 0)
            {
                remain = PaiOperation.GetGreyType();

            }
            else
            {
                foreach (MaJiangPai pai in PaiOperation.SelectedList.Values)
                {
                    remain.Remove(pai.MjType);
                    break;
                }
            }
            GreyMj(remain);
            // ShowLabel also destroys any confirm button, because fewer than three cards are now
            // selected.
            ShowLabel();
        }
    }
    /// <summary>
    /// 显示确认按钮
    /// </summary>
    public void ShowButton()
    {
        // Returns while a button already exists, which keeps a single instance.
        if (PaiOperation.ConfirmButton != null)
        {
            return;
        }

        // Instantiates the prefab under the UI camera and keeps the prefab's local position and
        // unit scale.
        GameObject prefabConfirmButton = (GameObject)Resources.Load("Prefabs/Game/ConfirmButton",
        typeof(GameObject));

        GameObject button = (GameObject)(Instantiate(prefabConfirmButton) as GameObject);
        button.transform.parent = UICamera.mainCamera.transform;
        button.transform.localScale = new Vector3(1f, 1f, 1f);
        button.transform.localPosition = prefabConfirmButton.transform.localPosition;

        // UIButtonMessage sends "OnConfirmButton" to this object when the button is clicked.
        UIButtonMessage leftButton_Script_Press = button.AddComponent<UIButtonMessage>();
        leftButton_Script_Press.target = gameObject;
        leftButton_Script_Press.functionName = "OnConfirmButton";
        leftButton_Script_Press.trigger = UIButtonMessage.Trigger.OnClick;
        PaiOperation.ConfirmButton = button;
        GameGuideTip.Hide();
    }

    public static void ShowLabel()
    {
        GameGuideTip.Show("change3card");
        Destroy(ConfirmButton);
    }

    void OnConfirmButton()
    {
        // The array is sized for the three picks the confirm button requires, filled in the
        // dictionary's enumeration order.
        MjUICardType[] selectd = new MjUICardType[3];
        int index = 0;
        foreach (GameObject obj in SelectedList.Keys) {
            selectd[index] = MaJiangPai.Convert(SelectedList[obj]);
            index++;
        }
        // 删除确认按钮控件
        Destroy(ConfirmButton);

        MsgChooseCards msg = new MsgChooseCards();
        msg.ChooseCards = selectd;
        msg.Idx = GamingData.CurrentIdx;
        MaJiangGameModule.Instance.SendMsg(msg);
    }
	
	/// <summary>
	/// Logs the given cards, un-greys them and enters ChaTing mode.
	/// </summary>
	public static void ChaTing(MaJiangPai[] list)
	{
		string msg = string.Empty;
		foreach(MaJiangPai pai in list)
		{
			msg = msg + pai + "、";
		}
		ChaTingUtil.FileDebug("ChaTing:listCount=" + list.Length + ",Data=" + msg, FileLog.FromInfo);
			        
		List<MaJiangPai> newList = new List<MaJiangPai>();
        newList.AddRange(list);
        MJPUIhelper.UnGray(newList);
        IsChaTing = true;
	}
	
    public static void EndChaTing()
    {

        // Passing no types makes GreyMj hand Gray an empty list.
        GreyMj(new List<MaJiangPaiTypes>());
        IsChaTing = false;
    }
	
    public static void HighLight(MaJiangPai pai)
    {
        MJPUIhelper.UnGray(new List<MaJiangPai>(new MaJiangPai[] { pai }));
    }

    /// <summary>
    /// Un-greys the given cards, switches to RADIO state and enters Gang mode.
    /// </summary>
    public static void Gang(MaJiangPai[] list)
    {
        List<MaJiangPai> newList = new List<MaJiangPai>();
        foreach (MaJiangPai pai in list)
        {
            newList.Add(pai);
        }
        MJPUIhelper.UnGray(newList);
        MJPUIhelper.SetState(MJPUIOPState.RADIO);
        IsGang = true;
    }

    public static void EndGang()
    {
        GreyMj(new List<MaJiangPaiTypes>());
        IsGang = false;
        // Discarding is re-enabled only when the hand count allows it.
        if (CheckCanOutCardByNum())
        {
            MJPUIhelper.SetState(MJPUIOPState.OUTCARD);
        }
    }

    /// <summary>
    /// 发牌
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandleMsgMjDealCards(MsgBase msg)
    {
        MsgMjDealCards deal = (MsgMjDealCards)msg;
        List<MaJiangPai> cards = new List<MaJiangPai>();
        foreach (MjUICardType type in deal.MyCards)
        {
            cards.Add(MaJiangPai.Convert(type));
        }
        // The old count is read before the hand is replaced, so the deal animation runs only when
        // the seat previously held no cards.
        int oldMjCount = GamingData.CardPlayers[(byte)deal.Turn].pai.shouzhong.MjList.Count;
        GamingData.CardPlayers[(byte)deal.Turn].pai.shouzhong = new MajiangShouZhong(cards);
        // Relies on the declared order of MjGameStateType: any state from PlayCard on, except
        // Change3Cards, refreshes the whole hand.
        if (MaJiangGameModule.Instance.GameState != MjGameStateType.Change3Cards && MaJiangGameModule.Instance.GameState >= MjGameStateType.PlayCard)
        {
            // 玩家发牌阶段重新获取牌如有摸牌情况则删除摸牌
            GamingData.CardPlayers[(byte)deal.Turn].pai.mopai = null;
            // The drawn card is dropped because the new list is the full hand.
            GamingData.CardPlayers[(byte)deal.Turn].pai.shouzhong.MjList = cards;
            
            if (mUpdateUi) MJPUIhelper.DrawUpdate(deal.Turn);
        }
        else
        {
            if(deal.Turn == GamingData.CurrentIdx)
            {
                // 发牌动画
                if (oldMjCount == 0)
                {
                    // Deals in groups of four. For 13 cards, num = 13/4 - 1 + 1 = 3, giving groups
                    // at 0, 4 and 8. The 13th card is dealt later by HandleMsgMjNewCard. For 8
                    // cards, num = 1 deals cards 0 to 3, and the block below deals cards 4 to 7.
                    int num = cards.Count / 4 - 1;
                    if (cards.Count == 13) num += 1;

                    for (int i = 0; i < num; i++)
                    {
                        if (mUpdateUi) MJPUIhelper.Fa(cards.GetRange(i * 4, 4));
                    }
                }

                // Below 13 cards, deals the last complete group of four. Example: 12 cards gives
                // GetRange(8, 4).
                if (cards.Count < 13)
                {
                    if (mUpdateUi) MJPUIhelper.Fa(cards.GetRange((cards.Count / 4 - 1) * 4, 4));
                }
                MJPUIhelper.SetState(MJPUIOPState.CANNOT);
            }
        }
    }

    /// <summary>
    /// 处理牌桌出牌方向的消息
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandleMsgGameSetTurn(MsgBase msg)
    {
        MsgGameSetTurn turn = (MsgGameSetTurn)msg;
        // During play, any turn change sets OUTCARD if the local hand allows a discard, otherwise
        // RADIO.
        if (MaJiangGameModule.Instance.GameState == MjGameStateType.PlayCard)
        {
            if (PaiOperation.CheckCanOutCardByNum())
            {
                MJPUIhelper.SetState(MJPUIOPState.OUTCARD);
            }
            else
            {
                MJPUIhelper.SetState(MJPUIOPState.RADIO);
            }
        }
        // When the turn reaches the local seat, ChaTing and Gang modes are ended.
        if (GamingData.CurrentIdx == turn.NewTurn)
        {
            if (IsChaTing) EndChaTing();
            if (IsGang) EndGang();
        }
       
        // 玩家胡牌不再设置
        if (!HuUtil.hasHu && GamingData.SetTurn != turn.NewTurn)
        {
            MJPUIhelper.Gray(null);
        }


        // Stored after the comparison above, which needs the old value.
        GamingData.SetTurn = turn.NewTurn;


        Clock.ShowClock(turn.NewTurn, turn.Timeout);
    }

    private static bool IsFirstNewCard()
    {
        // True only while base cards are dealt and the player is not re-entering an offline game.
        return MaJiangGameModule.Instance.GameState == MjGameStateType.DealBaseCard && !GameMain.IsOfflineReIn;
    }

    /// <summary>
    /// 处理摸牌的消息
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandleMsgMjNewCard(MsgBase msg)
    {
        MsgMjNewCard newCard = msg as MsgMjNewCard;
        if (newCard.Turn == GamingData.CurrentIdx)
        {
            // Only the local seat sees its real draw. Other seats get a Back placeholder.
            GamingData.CardPlayers[(byte)newCard.Turn].pai.mopai = MaJiangPai.Convert(newCard.Card);
            MJPUIhelper.UnSelect();
            // 卡牌提示语 如果是游戏阶段
            if (MaJiangGameModule.Instance.GameState == MjGameStateType.PlayCard)
            {
                GameGuideTip.Show("play_card");
            }
        }
        else
        {
            GamingData.CardPlayers[(byte)newCard.Turn].pai.mopai = new MaJiangPai(MaJiangPaiTypes.Back, MaJiangPaiValues.BACK);
        }

        if (IsFirstNewCard())
        {
            // 最后发13张牌时补一张牌
            List<MaJiangPai> cards = new List<MaJiangPai>();
            // During the deal, any seat's new-card message deals the local 13th card (MjList[12])
            // together with the local draw, or a Back card if there is none. MjList must already
            // hold at least 13 cards.
            cards.Add(GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList[12]);
            if (GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.mopai != null)
            {
                cards.Add(GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.mopai);
            }
            else
            {
                cards.Add(new MaJiangPai(MaJiangPaiTypes.Back, MaJiangPaiValues.BACK));
            }
            if (mUpdateUi) MJPUIhelper.Fa(cards);

        }
        else
        {
            // After the deal, the draw is animated for the seat that drew.
            if (mUpdateUi) MJPUIhelper.Mo(newCard.Turn, GamingData.CardPlayers[(byte)newCard.Turn].pai.mopai);
        }

    }
    /// <summary>
    /// 播放杠动画
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandleMsgMjPlayGrab(MsgBase msg)
    {
        MsgMjPlayGrab msgGang = (MsgMjPlayGrab)msg;
        // The action animation plays only if the operating seat has a hand (IsHasShouPai).
        if (GamingData.CardPlayers[(byte)msgGang.OperTurn].pai.IsHasShouPai)
        {
            ActionUtil.action(msgGang);
        }
    }
    /// <summary>
    /// 处理出牌的消息
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandlePlayCardMsg(MsgBase msg)
    {
        MsgMjPlayCard playCard = msg as MsgMjPlayCard;
        MaJiangPai card = MaJiangPai.Convert(playCard.Card);
        // Every discard is appended to that seat's discard list before any drawing.
        GamingData.CardPlayers[(byte)playCard.Turn].pai.dachu.MjList.Add(card);
        if (playCard.Turn == GamingData.CurrentIdx)
        {
            // 出牌关闭提示语 和 烟雾
            GameGuideTip.Hide();
            MJPUIhelper.Focus(null);
            ChaTingUtil.HideChaTing();

            // Updates the local hand data, and the mIsRealOut flag cancels a pending 0.5 s local
            // discard.
            RemoveSelfMj(card);
            mIsRealOut = true;
            MJPUIhelper.SetState(MJPUIOPState.RADIO);
            // A null mLastOutCard means the local callback never drew a discard, so it is drawn
            // here.
            if (mLastOutCard == null)
            {
                if (mUpdateUi) MJPUIhelper.Da(playCard.Turn, card, null);
                if (mUpdateUi) PopPai.Show(playCard.Turn, card);
            }
            else if (mLastOutCard.MjType != card.MjType || mLastOutCard.MjValue != card.MjValue)
            {
                MJPUIAnim.Instance.Clear();
                if (mUpdateUi) PopPai.Show(playCard.Turn, card);
                Timer.Wait(1, delegate {
                    if (mUpdateUi) MJPUIhelper.DrawUpdate(GamingData.CurrentIdx);
                });
            }
        }
        else
        {
            // For other seats, a hidden card is consumed: the draw if one is present, otherwise
            // the first hand card, so hand counts stay consistent.
            PopPai.Show(playCard.Turn, card);
            if (GamingData.CardPlayers[(byte)playCard.Turn].pai.mopai == null)
            {
                if (GamingData.CardPlayers[(byte)playCard.Turn].pai.shouzhong.MjList.Count > 0)
                {
                    GamingData.CardPlayers[(byte)playCard.Turn].pai.shouzhong.MjList.RemoveAt(0);
                }
            }
            else
            {
                GamingData.CardPlayers[(byte)playCard.Turn].pai.mopai = null;
            }
            if (mUpdateUi) MJPUIhelper.Da(playCard.Turn, card, null);
        }

        // Cleared after every play message so a later comparison never uses a stale card.
        mLastOutCard = null;
    }


    /// <summary>
    /// 处理换牌的消息
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandleMsgChooseCards(MsgBase msg)
    {
        // 接收换的3张牌后重新纸上牌
        MsgChooseCards chooseCard = msg as MsgChooseCards;
        // A hand below 13 has already given its three cards, so only the heap count display is
        // updated.
        if (GamingData.CardPlayers[(byte)chooseCard.Idx].pai.shouzhong.MjList.Count < 13)
        {
            // 换牌中实时更新牌堆数字变化
            Change3Cards.ShowHeap(GamingData.translateTheDir(chooseCard.Idx));
            return;
        }
        else
        {
            List<MaJiangPai> newList = GamingData.CardPlayers[(byte)chooseCard.Idx].pai.shouzhong.MjList;
            if (chooseCard.Idx == GamingData.CurrentIdx)
            {
                Destroy(ConfirmButton);
                int i = 0;
                foreach (MjUICardType type in chooseCard.ChooseCards)
                {
                    MaJiangPai pai = MaJiangPai.Convert(type);
                    // Removes the first match for each chosen card and counts matches in i.
                    for (int j = 0; j < newList.Count; j++)
                    {
                        if (MaJiangPaiDefaultComparer.CompareTo(newList[j], pai) == 0)
                        {
                            newList.RemoveAt(j);
                            i++;
                            break;
                        }
                    }
                }

                // When only two of the three are found in the hand list, the draw card is cleared
                // and treated as the third.
                if (i == 2)
                {
                    GamingData.CardPlayers[(byte)chooseCard.Idx].pai.mopai = null;
                }
                MJPUIhelper.SetState(MJPUIOPState.CANNOT);
            }
            else
            {
                // Other seats' hands are hidden, so any three entries are removed.
                newList.RemoveRange(0, 3);
            }
            MJPUIhelper.DrawUpdate(chooseCard.Idx);
            Change3Cards.ShowHeap(GamingData.translateTheDir(chooseCard.Idx));
        }

        // While fewer than four heaps have been shown, the local player sees a waiting tip.
        if (chooseCard.Idx == GamingData.CurrentIdx && Change3Cards.HasShowHeapNum < 4)
        {
            GameGuideTip.Show("wait_change");
        }
    }

    /// <summary>
    /// 摇色子动画消息处理
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandleMsgDiceChangeCard(MsgBase msg)
    {
        // UI界面负责最后来关闭界面
        GameGuideTip.Hide();
        MsgDiceChangeCard Dice = msg as MsgDiceChangeCard;
        Clock.CloseClock();
        // The change animation runs after the dice animation and uses the dice sum.
        DiceUtil.diceAnimate(new int[] { Dice.Dice1, Dice.Dice2 }, delegate()
        {
            Change3Cards.ShowAnimation(Dice.Dice1 + Dice.Dice2, null);
        });
    }
    
    /// <summary>
    /// 处理换牌动作的消息
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandelMsgShowChangeCard(MsgBase msg)
    {
        // A local hand of 13 or more already holds the received cards, so the message is ignored.
        if (GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList.Count >= 13)
        {
            return;
        }

        MsgShowChangeCard tgcard = msg as MsgShowChangeCard;
        MaJiangPai[] cards = new MaJiangPai[3];
        int i = 0;
        foreach (MjUICardType type in tgcard.ChangedCards)
        {
            MaJiangPai pai = MaJiangPai.Convert(type);
            cards[i] = pai;
            for (int j = 0; j < 4; j++)
            {
                // Each received card is added to all four seats' hand lists. The cards array has
                // room for three.
                GamingData.CardPlayers[j].pai.shouzhong.MjList.Add(pai);
            }
            i++;
        }

        MajiangFu p = GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai;
        // A hand that reaches 14 moves its last added card to the draw. Example: 11 kept cards
        // plus 3 received gives index 13 as the draw.
        if (p.shouzhong.MjList.Count == 14)
        {
            p.mopai = p.shouzhong.MjList[13];
            p.shouzhong.MjList.RemoveAt(13);
        }

        // The three received cards are sorted for display, and the local hand is sorted before
        // every seat is redrawn.
        Array.Sort(cards, MaJiangPaiDefaultComparer.Instance);
        Change3Cards.ShowChanged3Cards(cards);
        GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList.Sort(MaJiangPaiDefaultComparer.Instance);

        for (int j = 0; j < 4; j++)
        {
            if (mUpdateUi) MJPUIhelper.DrawUpdate((SitDirection)(byte)j);
        }
    }
    /// <summary>
    /// 处理查手牌的消息
    /// </summary>
    /// <param name="msg">消息对象</param>
    public static void HandleMsgCheckHandCards(MsgBase msg)
    {

        //播放动画 需要等待动画的消失后才播放
        Timer.Wait(1.0f, delegate
        {
            // Waits 1 s for the previous animation, then tidies, sorts and redraws the local hand.
            // With 13 or more cards it starts the change-three selection.
            MJPUIhelper.Tidy(delegate ()
            {
                List<MaJiangPai> cards = GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList;
                cards.Sort(MaJiangPaiDefaultComparer.Instance);
                MJPUIhelper.DrawUpdate(GamingData.CurrentIdx);
                if (cards.Count >= 13)
                {
                    GreyMj(GetGreyType());
                    MJPUIhelper.SetState(MJPUIOPState.MULTI);
                    ShowLabel();
                }
                MJPUIhelper.UnSelect();
            });
        }
        );
    }
    /// <summary>
    /// 获取置灰的牌
    /// </summary>
    /// <returns></returns>
    private static List<MaJiangPaiTypes> GetGreyType()
    {
        // Groups hand cards plus any draw by type and returns each type held fewer than three
        // times. Types not held are absent. Example: 5 Wan, 6 Tong, 2 Tiao and a Tiao draw returns
        // an empty list.
        List<MaJiangPai> playerList = GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList;
        Dictionary<MaJiangPaiTypes, List<MaJiangPai>> list = new Dictionary<MaJiangPaiTypes, List<MaJiangPai>>(DictionaryMaJiangPaiTypesKeyComparer.Instance);

        foreach (MaJiangPai pai in playerList)
        {
            if (!list.ContainsKey(pai.MjType))
            {
                list.Add(pai.MjType, new List<MaJiangPai>());
            }
            list[pai.MjType].Add(pai);
        }
        if (GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.mopai != null)
        {
            MaJiangPai pai = GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.mopai;
            if (!list.ContainsKey(pai.MjType))
            {
                list.Add(pai.MjType, new List<MaJiangPai>());
            }
            list[pai.MjType].Add(pai);
        }
        List<MaJiangPaiTypes> result = new List<MaJiangPaiTypes>();
        foreach (MaJiangPaiTypes type in list.Keys)
        {
            if (list[type].Count < 3)
            {
                result.Add(type);
            }
        }
        return result;
    }
    /// <summary>
    /// 将指定类型的牌置灰
    /// </summary>
    /// <param name="type">牌的类型（万筒条）</param>
    private static void GreyMj(List<MaJiangPaiTypes> type)
    {
        
        // Collects every hand card and the draw whose type is listed, and passes the collection to
        // Gray even when it is empty.
        List<MaJiangPai> playerList = GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList;
        List<MaJiangPai> grayMjList = new List<MaJiangPai>();
        foreach(MaJiangPai pai in playerList)
        {
            if (type.Contains(pai.MjType))
            {
                grayMjList.Add(pai);
            }
        }
        MaJiangPai mopai = GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.mopai;
        if (mopai != null && type.Contains(mopai.MjType))
        {
            grayMjList.Add(mopai);
        }

        MJPUIhelper.Gray(grayMjList);
    }

    private MaJiangPai getMJByObj(GameObject obj)
    {
        // Looks up the card from its sprite name.
        string name = obj.GetComponent<UISprite>().spriteName;
        return MaJiangPai.getMJByName(name);
    }

    public static void RemoveSelfMj(MaJiangPai mj)
    {
        // 判断为新增牌则不用做删除操作
        List<MaJiangPai> list = GamingData.CardPlayers[(byte)(GamingData.CurrentIdx)].pai.shouzhong.MjList;
        MaJiangPai mopai = GamingData.CardPlayers[(byte)(GamingData.CurrentIdx)].pai.mopai;
        bool fromMoPai = false;
        // Any draw is cleared. A draw matching the discard is the discarded card, and any other
        // draw joins the hand.
        if (mopai != null)
        {
            if (MaJiangPaiDefaultComparer.CompareTo(mj, mopai) == 0)
            {
                fromMoPai = true;
            }
            else
            {
                list.Add(mopai);
            }
            GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.mopai = null;
        }

        // Otherwise the first matching hand card is removed. With no match, nothing is removed,
        // but the list is still sorted.
        if (!fromMoPai)
        {
            int index = -1;

            for (int i = 0; i < list.Count; i++)
            {
                if (MaJiangPaiDefaultComparer.CompareTo(mj, list[i]) == 0)
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0 && index < list.Count)
            {
                list.RemoveAt(index);
            }
        }
        list.Sort(MaJiangPaiDefaultComparer.Instance);
    }

    public static bool MoveFromMjListAsMoPai(MjUICardType card, SitDirection idx)
    {
        // Moves the first matching hand card into the draw slot, replacing any existing draw. It
        // returns false and leaves the hand unchanged when there is no match.
        MaJiangPai mj = MaJiangPai.Convert(card);
        int index = -1;
        List<MaJiangPai> list = GamingData.CardPlayers[(byte)idx].pai.shouzhong.MjList;
        for (int i = 0; i < list.Count; i++)
        {
            if (MaJiangPaiDefaultComparer.CompareTo(mj, list[i]) == 0)
            {
                index = i;
                break;
            }
        }
        if (index >= 0)
        {
            list.RemoveAt(index);
            GamingData.CardPlayers[(byte)idx].pai.mopai = mj;
            return true;
        }
        return false;
    }

    public static int GetHandMjNum()
    {
        int result = 0;
        byte i = (byte)GamingData.CurrentIdx;
        if (GamingData.CardPlayers[i].pai.mopai != null)
        {
            result++;
        }
        // Each pengGangList entry counts as three. Example: a draw, 7 hand cards and 2 entries
        // give 1 + 7 + 6 = 14.
        result += GamingData.CardPlayers[i].pai.shouzhong.MjList.Count;
        result += GamingData.CardPlayers[i].pai.pengGangList.Count * 3;
        return result;
    }

    public static bool CheckHandMjNum()
    {
        // Outside PlayCard state any count passes. During play only 13 or 14 pass.
        if (MaJiangGameModule.Instance.GameState == MjGameStateType.PlayCard)
        {
            int num = GetHandMjNum();
            if (num < 13 || num > 14)
            {
                return false;
            }
        }
        return true;
    }

    public static bool CheckCanOutCardByNum()
    {
        // A pending draw always allows a discard. Otherwise the hand must be 2 mod 3. Example: 11
        // cards allow a discard, and 10 do not.
        if (GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.mopai != null)
        {
            return true;
        }
        else
        {
            return GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList.Count % 3 == 2;
        }
    }

    private static void Log(string msg)
    {
        // Forwards the message to DebugManager.Log.
        DebugManager.Log(msg);
    }
}
