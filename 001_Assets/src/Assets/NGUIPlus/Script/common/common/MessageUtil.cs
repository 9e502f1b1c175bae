/*
 * Applies decoded server messages for a four-seat mahjong table to the shared seat state in
 * GamingData, then drives the UI helpers that draw it. The game handlers take MsgBase and cast it
 * to the one concrete type each expects, so a message of another type throws InvalidCastException.
 * HandleCommonMsg routes room-level messages by their sub id to private handlers or inline cases.
 * Most handlers index GamingData.CardPlayers by seat number 0–3 and treat a null entry as an empty
 * seat. The two convert methods turn ting arrays from the server into the ArrayList and
 * AllTingMjPai forms that ChaTingUtil stores.
 */
using System;
using System.Text;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Game.MaJiang.Base;
using Eldeto.Game.Utility.Common;
using Eldeto.Common;
using System.Linq;

public class MessageUtil {
    /// <summary>
    /// Prefix for the log lines written by HandleUserComeInRoomEX.
    /// </summary>
    public const string myDebugTag = "@@@@renbebex@@@@  ";
	private static System.Action jw = null;
	#region NGUI 框架中的消息机制
    /// <summary>
    /// Shows the operation buttons for the flags in the message, then marks the card that was just
    /// played when it can be claimed.
    /// </summary>
    public static void HandleMsgMjOperFlag(MsgMjOperFlag mjOperFlagMsg)
    {
		DebugManager.Log("@@@@renbebex@@@@    message  mjOperFlagMsg");	

        ButtonPanelUtil.ShowPanel(mjOperFlagMsg);

        // The highlight happens only when peng or gang-zhi is possible, and every other flag
        // leaves the tiles unmarked.
        if(mjOperFlagMsg.IsCanPeng || mjOperFlagMsg.IsCanGangZhi)
		    PaiOperation.HighLight(MaJiangPai.Convert(mjOperFlagMsg.PlayedCard));

    }
    public static void HandleMsgFlowerPig(MsgBase msgBase)
    {
		MsgFlowerPig msg = (MsgFlowerPig)msgBase;
		DebugManager.Log ("@@@@renbebex@@@@    message  MsgFlowerPig " +  msg.IsPig);
		PigUtil.checkPigAni (msg.IsPig);      
    }
	/// <summary>
	/// Marks the seat given by msg.Idx as prepared. A null seat is ignored, and the ready hint is
	/// refreshed only while Count.IsShow is false.
	/// </summary>
	public static void HandleMsgUserReady(MsgBase msgBase)
	{
		MsgUserReady msg = (MsgUserReady)msgBase;
		DebugManager.Log ("@@@@renbebex@@@@    message  MsgUserReady " + msg.Idx);
		UserInfo user = GamingData.CardPlayers[(int)msg.Idx];
		if (user != null) {
			user.prepared = true;
			if(!Count.IsShow)
			PrepareUtil.showPreparedHint();
		}
	}
	public static void HandleMsgBanker(MsgBase msgBase)
	{
		MsgBanker msg = (MsgBanker)msgBase;
		GamingData.Banker = msg.Banker;
		DebugManager.Log ("@@@@renbebex@@@@    message  MsgBanker "+GamingData.Banker.ToString());
	}
	/// <summary>
	/// Both the banker and the finished preparation must be set before the headers move to the
	/// gaming layout.
	/// </summary>
	public static void HandleMsgGameBegin2(MsgBase msgBase)
	{
		MsgGameBegin2 msg = (MsgGameBegin2)msgBase;
		GamingData.Banker = msg.Banker;
		DebugManager.Log ("@@@@renbebex@@@@    message  MsgGameBegin2 "+GamingData.Banker.ToString());
		PrepareUtil.completePrepare (); 	
		UserHeaderUtil.assignUser(UserHeaderUtil.UserHeaderPositionType.gaming);
	}
	public static void HandleMsgMjDice(MsgBase msgBase)
	{
		// The ready hints are hidden before the dice animation starts, so they do not stay on
		// screen during the roll.
		PrepareUtil.hidePreparedHint();
		MsgMjDice msg = (MsgMjDice)msgBase;
		int[] t = new int[]{msg.Dice1,msg.Dice2};
		DebugManager.Log ("@@@@renbebex@@@@    message  MsgMjDice "+msg.Dice1.ToString()+msg.Dice2.ToString());
		DiceUtil.diceAnimate(t, null);
	}
    /// <summary>
    /// 听牌，包含所有可以胡的牌
    /// </summary>
    /// <param name="msg"></param>
    public static void HandleMsgChaTing(MsgBase msgBase)
    {
        MsgChaTing msg = (MsgChaTing)msgBase;
        ChaTingUtil.FileDebug("MSG="+msg.ToString(), FileLog.FromInfo);

        CanHuCardInfo[] TingHuCardList = msg.TingHuCardList;
        // A null or empty list clears the stored list, so tiles from an earlier turn are not shown
        // as still winnable.
        if (TingHuCardList == null || TingHuCardList.Length == 0)
        {
            ChaTingUtil.clearTingList();
            return;
        }
        ArrayList huCardList = convertTingMaJiangPaiList(TingHuCardList);
        ChaTingUtil.setTingList(huCardList);
    }

    /// <summary>
    /// 出牌时广播  可以解胡的牌 发这个消息发送tingpailist
    /// 
    /// 出牌时广播,出牌以后胡的牌
    /// </summary>
    /// <param name="msg"></param>
    public static void HandleMsgChaTingWhenPlayCard(MsgBase msgBase)
    {
        MsgChaTingWhenPlayCard msg = (MsgChaTingWhenPlayCard)msgBase;
        ChaTingUtil.FileDebug("MSG=" + msg.ToString(),FileLog.FromInfo);

        TingBaseInfo[] tingPlayCardList = msg.TingPlayCardList;
        // As in HandleMsgChaTing, an empty list clears the stored map instead of leaving the
        // previous one.
        if (tingPlayCardList == null || tingPlayCardList.Length == 0)
        {
            ChaTingUtil.clearAllTingMjPai();
            return;
        }
        // Each tile that may be discarded is mapped to the winning tiles that discard would leave.
        AllTingMjPai allTingMjPai = convertAllTingMjPai(tingPlayCardList);

        ChaTingUtil.setAllTingMjPai(allTingMjPai);
    }

	/// <summary>
	/// Message ID MSG_ID_HU_RESULT   hu
	/// 　服务器广播某人胡牌的结果
	/// extParam 不为空时：
	/// Bit0-movetype 为0，表示自摸 为1，表示接炮
	/// Bit8-3表示胡牌的类型(即相同的胡，客户端只要知道怎么显示激动人心的界面就可以了)
	/// Bit31 为1 表示暗杠分是开杠者出的，为假时开杠者不出。
	/// </summary>
	/// <param name="msg"></param>
	public static void HandleMsgUserHu(MsgBase msgBase)
	{
		MsgUserHu msg = (MsgUserHu)msgBase;
		DebugManager.Log ("@@@@renbebex@@@@    message  MsgUserHu ");

		MjBaseResult[] mjBaseResultList = msg.HuRstList;
	
        // The HuResult built here feeds the win animation, the hu record and the view button, in
        // that order.
        HuResult huResult = HuUtil.dealWithHuMsg(mjBaseResultList);

        ActionUtil.HuAction(huResult);

        ChaHuUtil.addHuPai(huResult);

        ChaHuUtil.ShowChaHuButton();

        // hasHu becomes true if any sub result belongs to the local seat. This loop never sets it
        // back to false.
        foreach (HuResult.SubHuResult result in huResult.subHuList)
        {
            if (result.OprTurn.Equals(GamingData.CurrentIdx))
            {
                HuUtil.hasHu = true;
            }
        }

		MaJiangPaiDefaultComparer comparer = MaJiangPaiDefaultComparer.Instance;
		MjUICardList[] cardHand = msg.CardHand;
		// Entry i of CardHand is applied to seat i, so the array must follow seat order. Each hand
		// is rebuilt from scratch.
		for (int i = 0; i < cardHand.Length; i++) {
			MajiangFu player = GamingData.CardPlayers[i].pai;
			// The drawn tile is cleared, so only the hand rebuilt from the message remains.
			player.mopai = null;
			List<MaJiangPai> list = new List<MaJiangPai>();
			for(int j=0; j<cardHand[i].Length; j++)
			{
				list.Add (MaJiangPai.Convert(cardHand[i][j]));
			}
			player.shouzhong = new MajiangShouZhong(list);
			// Sorting with the default comparer gives every hand the same display order before
			// redrawing.
			player.shouzhong.MjList.Sort(comparer);
		}
		
        // CardPiles may be absent. In that case every seat keeps its current meld list.
        if (msg.CardPiles != null)
        {
			MjPileInfoList[] cardPiles = msg.CardPiles;
			for (int i = 0; i < cardPiles.Length; i++) 
			{
                MajiangFu player = GamingData.CardPlayers[i].pai;
				// The list is reset before the null or empty check, so a null or empty entry
				// leaves that seat with no melds.
				player.pengGangList=new List<MajiangPengGang> ();
				if(cardPiles[i] == null || cardPiles[i].Length == 0) continue;
				for(int j=0; j<cardPiles[i].Length; j++)
				{
					player.pengGangList.Add(MajiangPengGang.Convert(cardPiles[i][j]));
				}
			}
        }

        // Redraws all four directions by converting the numbers 0 to 3 into SitDirection values.
        for (int i = 0; i < 4; i++)
        {
            MJPUIhelper.DrawUpdate((SitDirection)Enum.ToObject(typeof(SitDirection), i));
        }

	}

	public static void HandleMsgHuCardInfo(MsgBase msgBase)
	{
		DebugManager.Log ("@@@@renbebex@@@@    message  MsgHuCardInfo msgBase.MsgId " + msgBase.MsgId);
        // Once the game state is GameEnd, the message is logged as an error and dropped.
        if (MaJiangGameModule.Instance.GameState == MjGameStateType.GameEnd)
        {
            DebugManager.LogErr("Error!---game end, not to send msg: MsgHuCardInfo");
            return;
        }

		MsgHuCardInfo msg = (MsgHuCardInfo)msgBase;
		MjHuBaseData[] huCardList = msg.HuCardList;
		SitDirection dir = msg.Idx;
		DebugManager.Log ("@@@@renbebex@@@@    message  MsgHuCardInfo "+ dir +" "+huCardList.Length);

		// The hu view button and the stored hu cards are updated only when the list has entries.
		if (huCardList.Length > 0) {
            ChaHuUtil.ShowChaHuButton();

			ChaHuUtil.addHuCard(dir, huCardList);
		}
		// This check does not depend on the list length. A message for the local seat sets hasHu
		// and reveals that seat's tiles even with zero cards.
		if(dir.Equals(GamingData.CurrentIdx))
		{
			HuUtil.hasHu=true;
			ActionUtil.ShowSomebodyPai(GamingData.CurrentIdx);
		}

	
	}


	//消息处理者 收到 请求 后　处理时　得到的是 这个用于解包后的 message.
	//对应的方法.处理完毕了业务
	//分数基础更新消息通知广播,比如玩家刚进入房间时发送或者有新玩家进入时

	//金币更新消息通知广播.玩家刚进入房间时或者有新玩家进入时发送

	//当前牌桌用户信息消息,游戏前用于显示用户的头象及有关信息
	//WP_MSG_ID_TableUser_EX 

	//查看用户信息响应，此消息为"战绩查询"服务的应答消息。
	//WPServer_UserData_Resp 

	//银行中断消息
	//当银行判断某个客户端非法或者需要中断
	//WP_Bank_Server_Cut 

	//当前房间内的时间计费信息，在进入房间时为了显示也会发送
	//WPServer_Room_GameFee 

	//房间内收到指定消息做显示用，可以显示到聊天框或者文本框上
	//WP_WPServer_Hint_Msg

	private static void HandleUserComeInRoomEX(WP_WPServe_UserComeInRoomEX commonMsg)
	{
            // Places a newly arrived user into the seat given by roomStation, unless the station
            // is 0, a match desk change takes over, or another active player already holds the
            // seat.
            DebugManager.Log(myDebugTag + "  WP_WPServe_UserComeInRoomEX -uid=" + commonMsg.userID +
                "; Nickname " + commonMsg.NickName + "; station " + commonMsg.roomStation + "; money=" + commonMsg.Money);
            //APP_2.0掉线重连时报错，为兼容1.0对应机制
            for (int i = 0; i < 4; i++)
            {
                var temP = GamingData.CardPlayers[i];
                if (temP != null)
                {
                    // A seat is released when it holds the arriving user or is already marked as
                    // left, so a reconnecting user does not end up in two seats.
                    if (temP.Uid == (long)commonMsg._userID || temP.leave)
                    {
                        temP.leave = true;
                        UserHeaderUtil.UserLeave(i);
                    }
                }
            }

            // Station 0 carries no seat, and without this return the seat index below would be -1.
            if (commonMsg.roomStation == 0)//站位信息
            {
                DebugManager.Log(myDebugTag + "  WP_WPServe_UserComeInRoomEX commonMsg.roomStation == 0 ");
                return;
            }
            // Stations count from 1 and seats from 0. For example, station 1 becomes seat 0 and
            // station 4 becomes seat 3.
            int seatIndex = commonMsg.roomStation - 1;

            //我加入游戏的消息
            if (commonMsg._userID == Eldeto.Common.HallLogic.m_selfinfo.dwUserID)
            {
                ///获取当前在服务器房间的ID和坐位，方便换桌
                ChangeDesk.LastRoomId = commonMsg.roomID;
                // The local user's room and station are kept for desk changes, and the local seat
                // direction is taken from this message.
                ChangeDesk.LastRoomStation = commonMsg.roomStation;
                GamingData.CurrentIdx = (SitDirection)seatIndex;

                // In match mode, a true result from ChangeDesk.HandleMeComeInRoomEX hands control
                // to the desk-change setup, and no new UserInfo is created.
                if (BaseConfig.Instance().IsMatchGaming && ChangeDesk.HandleMeComeInRoomEX(commonMsg))
                {
                    ChangeDesk.InitAfterChangeDesk();
                    return;
                }
            }
            else // 别人的加入游戏消息
            {
                var userOld = GamingData.CardPlayers[seatIndex];
                // A seat held by a player who has a positive Uid and has not left is kept. The
                // conflicting arrival is logged and ignored.
                if (userOld != null && userOld.Uid > 0 && !userOld.leave)
                {
                    FileLog.Log("AllMSG", FileLog.Level.I, "MessageUtil", "Error---Other WP_WPServe_UserComeInRoomEX--CurUid=" + userOld.Uid + "--NewUid=" + commonMsg.userID);
                    Debug.LogError("Error---Other WP_WPServe_UserComeInRoomEX--CurUid=" + userOld.Uid + "--NewUid=" + commonMsg.userID);
                    return; 
                }
            }

            UserInfo userInfo = new UserInfo();
            userInfo.Uid = commonMsg.userID;
            // A bSex of 1 maps to true, and any other value maps to false.
            userInfo.Sex = commonMsg.bSex == 1 ? true : false;
            userInfo.Nickname = commonMsg.NickName;
            userInfo.Money = commonMsg.Money;
            GamingData.CardPlayers[seatIndex] = userInfo;
            userInfo.winNumber = (int)commonMsg.dwWinNum;
            userInfo.totalGameNumber = (int)commonMsg.dwTotalNum;
            // The win and game counts are filled in before caculateWin receives the object.
            UserHeaderUtil.caculateWin(userInfo);
            // The run-away value is stored as text with a percent sign, so 5 becomes "5%".
            userInfo.escape = commonMsg.bRunAway + "%";      
            UserHeaderUtil.comeIn((int)seatIndex);
		
	
	}
	private static void HandleUpdateScoreMoney(WP_WPServerUpdateScoreMoney commonMsg)
	{
		DebugManager.Log ("@@@@renbebex@@@@    message  WP_WPServerUpdateScoreMoney commonMsg._userID" +commonMsg._userID+ " commonMsg.eMoney " + commonMsg.eMoney);
		// Looks up the seat holding the user ID, narrowed to int. An ID on no seat is logged and
		// the update is dropped.
		UserInfo user = getPlayerByID ((int)commonMsg._userID);
		if (user == null) {
			DebugManager.Log ("@@@@renbebex@@@@   null user  ");
			return;
		}
		DebugManager.Log ("@@@@renbebex@@@@   user.Nickname  " + user.Nickname + " user.Money  " + user.Money);
		user.Money = commonMsg.eMoney;
        user.Coin = commonMsg.eMoney;
        // For the local user, the hall's self info and GameMain.Coin also take the new amount, so
        // the hall shows it after leaving the table.
        if (user.Uid == GameMain.CurrentUser.Uid)
        {
            Eldeto.Common.HallLogic.m_selfinfo.iMoney = commonMsg.eMoney;
            GameMain.Coin = user.Money;
        }
		DebugManager.Log ("@@@@renbebex@@@@   user.Money  " + user.Money);
	}
    /// <summary>
    /// 处理COMMON的消息
    /// </summary>
    /// <param name="msg"></param>
    public static  void HandleCommonMsg(MsgItem item)
    {
        // Each case casts item.msg to the type that matches its sub id.
        switch (item.idSub)
        {
            case WP_MSG_ID.WP_WPServe_UserComeInRoomEX:
                    HandleUserComeInRoomEX((WP_WPServe_UserComeInRoomEX)item.msg);
                break;
            case WP_MSG_ID.WP_WPServer_UserLeftRoom: // 登陆扣费掉线提示　异地登陆　会在这里处理
                    WP_WPServer_UserLeftRoom msg = (WP_WPServer_UserLeftRoom)item.msg;
                    DebugManager.Log("@@@@renbebex@@@@    WP_WPServer_UserLeftRoom  userid" + msg._userID.ToString());
                    userLeave(msg._userID);
                break;
            case WP_MSG_ID.WP_WPServerUpdateScoreMoney:
                    HandleUpdateScoreMoney((WP_WPServerUpdateScoreMoney)item.msg);
                break;
            case WP_MSG_ID.WP_WPServerUpdateCoin: // 玩家金币不足返回大厅
                    // Outside match mode, the "fewmoney" dialog is queued before leave loads the
                    // room-choice scene, so it appears in that scene.
                    if (!BaseConfig.Instance().IsMatchGaming)
                    {
                        NextSceneActions.RegisterAction(() =>
                        {
                            Dialog.Show(GameMain.Get("fewmoney"), null, true);
                        });
                        leave(true);
                    }
                break;
            case WP_MSG_ID.WP_WPServer_YouLeftRoom: // 被踢出房间　或 被邀请去比赛场时须返回大厅
                    WPServer_YouLeftRoom msgLeft = (WPServer_YouLeftRoom)item.msg;
                    DebugManager.Log("@@@@renbebex@@@@   message  WPServer_YouLeftRoom---byRequest=" + msgLeft.byRequest);
                    // A byRequest value of 1 skips the dialog and the exit, as does a game already
                    // exiting. The dialog text depends on whether the local seat was prepared.
                    if (msgLeft.byRequest != 1 && !MaJiangGameModule.Instance.IsExiting())
                    {
                        string txt = string.Empty;
                        if (GamingData.CardPlayers[(int)GamingData.CurrentIdx].prepared)
                        {// 已经准备了
                            txt = GameMain.Get("kickout");
                        }
                        else
                        {// 未点击准备
                            txt = TextManager.GetLanguageText("Text/game", "kickout_noprepare");
                        }
                        NextSceneActions.RegisterAction(() =>
                        {
                            Dialog.Show(txt, null, true);
                        });
                        leave(true);
                    }
                break;
            case WP_MSG_ID.WP_WPServer_Hint_Msg:
                    WP_WPServer_Hint_Msg hintMsg = (WP_WPServer_Hint_Msg)item.msg;
                    DebugManager.Log("@@@@renbebex@@@@   message  WP_WPServer_Hint_Msg   " + hintMsg.HintString);
                    PopMessageUtil.showPopMessage(hintMsg.HintString,1);
                break;
            case WP_MSG_ID.WP_WPServer_Hint_Msg_Ex:
                    WP_WPServer_Hint_Msg_Ex hintExMsg = (WP_WPServer_Hint_Msg_Ex)item.msg;
                    DebugManager.Log("@@@@renbebex@@@@   message  WP_WPServer_Hint_Msg_Ex   " + hintExMsg.HintString);
                    PopMessageUtil.showPopMessage(hintExMsg.HintString, 1);
                break;
            case WP_MSG_ID.WPServer_Message://横幅设置
                HandleServerNotifyMsg((WPServer_Message)item.msg);
                break;
            case WP_MSG_ID.WP_MSG_ID_TableUser_EX://此消息会在玩家上下线时发送
                WP_MSG_ID_TableUser_EX tableUser = (WP_MSG_ID_TableUser_EX)item.msg;
                DebugManager.Log("------ChangeDesk.cs----HandleTableUserExMsg----WP_MSG_ID_TableUSer_EX--wUserNum=" + tableUser.wUserNum);
                // Clearing before AddRange replaces the table list instead of appending
                // duplicates, and the headers are then rebuilt from it.
                Eldeto.Common.HallLogic.table_users.Clear();
                Eldeto.Common.HallLogic.table_users.AddRange(tableUser.Items);//更新当前桌数据

                UserHeaderUtil.InitUserByTableUserEx();//初始化玩家信息更新
                break;
            case WP_MSG_ID.WPServer_UserData_Resp:
                WPServer_UserData_Resp msgUserData = (WPServer_UserData_Resp)item.msg;
                AvatarUtil.SetData(msgUserData.UserData);
                break;
            case WP_MSG_ID.WP_Bank_Server_Cut:
                {
                    var msg_bank_cut = (WP_Bank_Server_Cut)item.msg;

                    // Only the OP_CUT_USER_CUT type outside match mode is acted on. It records a
                    // statistics event and sets the module offline flag.
                    if ((msg_bank_cut.CutType == WP_Bank_Server_Cut.OP.OP_CUT_USER_CUT)//非法客户端
                        && !BaseConfig.Instance().IsMatchGaming)
                    {
                        StatisticsUtil.addErrorCodeEvent("gaming",("WP_Bank_Server_Cut"));
                       
                        MaJiangGameModule.Instance.IsOffline = true; // 确保把玩家列为"掉线"，供断线重连使用
                    }
                }
                break;
            default:// 游戏中的计费信息
                // Sub ids without a case are ignored unless the message is a
                // WPServer_Room_GameFee. The fee values are only logged, and the popup shows fixed
                // text.
                if (item.msg is WPServer_Room_GameFee)
                {
                    WPServer_Room_GameFee roomGameFee=(WPServer_Room_GameFee)item.msg;
                    DebugManager.Log("@@@@renbebex@@@@   message  WPServer_Room_OnlineFee " +
                        "iRoundGameFee=" + roomGameFee.iRoundGameFee + " iRoundGameTime=" + roomGameFee.iRoundGameTime +
                        " iTotalGameFee=" + roomGameFee.iTotalGameFee + " iTotalGameTime=" + roomGameFee.iTotalGameTime);
                    string feeText = GameMain.Get("recover_money");
                    PopMessageUtil.showPopMessage(feeText, 1);
                }
                break;
        }
    }

    public static void HandleServerNotifyMsg(WPServer_Message msg)
    {
        // A server ID of 0 passes this filter, as does one equal to CommModule.GameSvrId, and any
        // other ID drops the message.
        if (msg.dwServerID != 0 && msg.dwServerID != CommModule.GameSvrId)
        {
            return;
        }
        // Chat areas 1 and 2 give a popup. Every other value, listed or not, opens a message-only
        // dialog.
        switch (msg.byChatArea)
        {
           case 1:
           case 2:
                    PopMessageUtil.showPopMessage(msg.TextMsg, 1);
                    break;
            case 3:
            case 4:
            default:
                    Dialog.ShowOnlyMessage(msg.TextMsg);
                    break;
       }
    }

	/// <summary>
	/// Does nothing when isok is false. Otherwise it exits the game module and then loads the
	/// RoomChoose scene.
	/// </summary>
	private static void leave(bool isok) {
		if (isok) {
			FileLog.Log ("AllMSG", FileLog.Level.I, "MessageUtil.cs--leave()--from gaming scene jump to Hall", string.Empty);
			MaJiangGameModule.Instance.ExitGame();
			SceneManager.LoadAppScenes("RoomChoose");
		}
	}
    /// <summary>
    /// Linear scan of the four seats, skipping empty ones. It returns the first seat whose Uid
    /// matches, or null.
    /// </summary>
    static public UserInfo getPlayerByID(int userID)
    {
        for (int i = 0; i < 4; i++)
        {
            if (GamingData.CardPlayers[i] == null) continue;
            if (GamingData.CardPlayers[i].Uid == userID)
            {
                return GamingData.CardPlayers[i];
            }
        }
        return null;
    }
	/// <summary>
	/// Marks the first seat holding userID as left and unprepared. Its header and ready hint are
	/// removed only while the headers are in the gaming layout.
	/// </summary>
	static public void userLeave(long userID)
	{
		 bool isfind = false;
		for (int i = 0; i < 4; i++)
		{
			if (GamingData.CardPlayers[i] == null) continue;
			if(GamingData.CardPlayers[i].Uid==userID)
			{
				// The local user is never marked as left here. The loop breaks with isfind still
				// false, so the "not found" line is logged for this case too.
				if(userID == GameMain.CurrentUser.Uid )
				{
					DebugManager.Log("@@@@renbebex@@@@  userLeave  ignore userLeave myself  ");
					break;
				}
				GamingData.CardPlayers[i].leave=true;
				GamingData.CardPlayers[i].prepared = false; 
                isfind = true;

                if (UserHeaderUtil.currentType == UserHeaderUtil.UserHeaderPositionType.gaming)
                {
                    UserHeaderUtil.UserLeave(i);
                    PrepareUtil.HideOnePreparedHint(i);
                }

                DebugManager.Log("@@@@renbebex@@@@  userLeave Nickname " + GamingData.CardPlayers[i].Nickname);
                break;
			}
		}
		if (!isfind) {
			DebugManager.Log (" userLeave not found user  " + userID);
		}
		
	}

    /// <summary>
    /// 将message 转换成可用的list 
    /// </summary>
    /// <param name="TingHuCardList"></param>
    /// <returns></returns>
    public static ArrayList convertTingMaJiangPaiList(CanHuCardInfo[] TingHuCardList)
    {
        ArrayList huCardList = new ArrayList();

         foreach(CanHuCardInfo info in TingHuCardList){
             TingMaJiangPai tingMjPai = new TingMaJiangPai(MaJiangPai.Convert(info.Card),info.Fan, info.CardNum);
             huCardList.Add(tingMjPai);
         }

         return huCardList;
    }

    /// <summary>
    /// 将message 转换成可用的类型
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public static AllTingMjPai convertAllTingMjPai(TingBaseInfo[] tingPlayCardLis)
    {
        AllTingMjPai allTingMjPai = new AllTingMjPai();
        foreach (TingBaseInfo info in tingPlayCardLis)
        {
            CanHuCardInfo[] TingHuCardList = info.CanHuCardList;
            ArrayList huCardList = convertTingMaJiangPaiList(TingHuCardList);


            MaJiangPai canPlayCarMjPai = MaJiangPai.Convert(info.CanPlayCard);
            allTingMjPai.add(canPlayCarMjPai,huCardList);

            DebugManager.Log(" convertAllTingMjPai tingPai  "+ MaJiangPai.Convert(canPlayCarMjPai) + " huCardList.Count " + huCardList.Count);
         }

        return allTingMjPai;
    }
	#endregion
}
