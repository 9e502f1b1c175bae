/*
 * Routes the network messages that arrive during a mahjong game. Init records how many hall
 * messages are already queued and builds, once only, a map from mahjong message ids to static
 * handlers. ReceiveAllMsgs splits on the main id: 1 is disconnect and heartbeat, 3 is hall
 * traffic, and 18 with sub 54 is a mahjong message decoded by HandleMaJiangMsg and sent on through
 * the map. It returns true when the message was consumed. Init must run before mahjong messages
 * arrive, because the map is null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Common;
using Eldeto.Game.MaJiang.Base;


public class GameMsgHandleCenter
{
	private const int PER_MAX_NUM = 50;
	private static Dictionary<uint, HandleMjMsg> s_HandlerMap;
    /// <summary>
    /// Set to the queue length at Init and lowered on each message until it reaches -1. With 3
    /// queued, the fourth message makes it -1, and only then does CheckMsgHeapTooMany look at the
    /// queue.
    /// </summary>
    private static int s_HallMsgsNum;
	private static int LastCheckHeapMsgNum = 0;
	/// <summary>
	/// HandleMsgUserName fills this, and a Begin game state sets it back to null.
	/// </summary>
	public static string[] Name4List = null;

    public static int HallMsgsNum
    {
        get { return s_HallMsgsNum; }
    }

    
	
	public static void Init()
	{
		s_HallMsgsNum = CommModule.m_queue.Count;
		
		// Reset MJ_GRABTYPE_NULL
		OfflineReComeIn.OpFlag = MjBaseDef.MJ_GRABTYPE_NULL;
		
		// Add Reward Money CallBack
		BaseConfig.Instance().RewardsAddMoneyCallBack(UserHeaderUtil.RefreshMyHeadMoney);
		
		
		// A second Init keeps the existing map. Ids 0x500023 and 0x500024 share one handler.
		if (s_HandlerMap == null) {
			s_HandlerMap = new Dictionary<uint, HandleMjMsg>(DictionaryUIntKeyComparer.Instance);
			s_HandlerMap.Add(0x310007u, HandleMsgMjOperFlag);
			s_HandlerMap.Add(0x500015u, MessageUtil.HandleMsgFlowerPig);
			s_HandlerMap.Add(0x110000u, MessageUtil.HandleMsgUserReady);
			s_HandlerMap.Add(0x310018u, MessageUtil.HandleMsgBanker);
			s_HandlerMap.Add(0x100014u, MessageUtil.HandleMsgGameBegin2);
			s_HandlerMap.Add(0x310006u, MessageUtil.HandleMsgMjDice);
			s_HandlerMap.Add(0x500014u, MessageUtil.HandleMsgChaTing);
			s_HandlerMap.Add(0x500013u, MessageUtil.HandleMsgChaTingWhenPlayCard);
			s_HandlerMap.Add(0x500001u, MessageUtil.HandleMsgUserHu);
			s_HandlerMap.Add(0x500002u, MessageUtil.HandleMsgHuCardInfo);
			s_HandlerMap.Add(0x310001u, PaiOperation.HandleMsgMjDealCards);
			s_HandlerMap.Add(0x10000Cu, PaiOperation.HandleMsgGameSetTurn);
			s_HandlerMap.Add(0x310003u, PaiOperation.HandleMsgMjNewCard);
			s_HandlerMap.Add(0x310008u, PaiOperation.HandlePlayCardMsg);
			s_HandlerMap.Add(0x31000Fu, PaiOperation.HandleMsgMjPlayGrab);
			s_HandlerMap.Add(0x500006u, PaiOperation.HandleMsgCheckHandCards);
			s_HandlerMap.Add(0x500007u, PaiOperation.HandleMsgChooseCards);
			s_HandlerMap.Add(0x500009u, PaiOperation.HandleMsgDiceChangeCard);
			s_HandlerMap.Add(0x500008u, PaiOperation.HandelMsgShowChangeCard);
			s_HandlerMap.Add(0x500018u, TopBar.HandleMsgShowWallNum);
			s_HandlerMap.Add(0x500016u, TopBar.HandleMsgTrustBtn);
			s_HandlerMap.Add(0x100005u, ScoreSetting.HandleMsgBaseScore);
			s_HandlerMap.Add(0x310011u, Count.HandleMsgMjGameResult);
			s_HandlerMap.Add(0x10000Au, HandleMsgGameState);
			s_HandlerMap.Add(0x310013u, OfflineReComeIn.HandleMsgMjExtendInfo);
			s_HandlerMap.Add(0x310010u, OfflineReComeIn.HandlePlayCardInfoMsg);
			s_HandlerMap.Add(0x500011u, OfflineReComeIn.HandleChange3CardsMsg);
			s_HandlerMap.Add(0x500023u, PiaoUtil.HandlePiaoMsg);
			s_HandlerMap.Add(0x500024u, PiaoUtil.HandlePiaoMsg);
		}
	}
	
	
	
	public static bool ReceiveAllMsgs(MsgItem item)
	{
		if (item.msg.GetType() != typeof(byte[])) {
            FileLog.Log("AllMSG", FileLog.Level.I, "G:" + item.msg.GetType().Name,
                "MainId=" + item.idMain + ",SubId=" + item.idSub + ",Data=" + item.msg.ToString());
        }
		// Offline messages are logged but return false before the hall count is lowered.
		if (MaJiangGameModule.Instance.IsOffline) {
			return false;
		}
		
        if (s_HallMsgsNum >= 0)
            s_HallMsgsNum--;

		if (item.idMain == 1) {
			// With no error flag, the signal drops 30 for each missed heartbeat: 2 missed gives
			// 40.
			if (item.idSub == 0xff) {//网络中断
				SCMDisconnectOrHeartMissed errCode = (SCMDisconnectOrHeartMissed) item.msg;
				if (errCode.IsError)
				{
					//写日志:心跳超时退出
					StatisticsUtil.addErrorCodeEvent("gaming", "HeartMissed_Error");
					MaJiangGameModule.Instance.IsOffline = true;
					UserHeaderUtil.showOffLineDialog();
				}
				else
				{
					 //能走到这里，说明自动掉线间隔时间间隔过长，服务器未识别出来而心跳包未发送，这时，由客户端来控制即可
					StatisticsUtil.addErrorCodeEvent("gaming", "HeartMissed_Other_" + errCode.Reason);
					TopBar.SetSignal(100 - errCode.CountOfHeartBeatMissed * 30); 
				}
				return true;
			}
            return false;
		} else if (item.idMain == 3) {
			if (item.idSub == 119) {
				MaJiangGameModule.Instance.HandlePrepareTimeMsg((WPServer_Hall_PropertyEX) item.msg);
				return true;
			}
			
			if (item.idSub == 86) {
				Chat.HandleChatMsg((WPServer_HALL_UserChat) item.msg);
				return true;
			}

			bool handled = false;
			// While a desk change is running it gets the first chance to take the message. Main id
			// 3 always returns true.
			if (ChangeDesk.CurrentInstance != null &&  ChangeDesk.CurrentInstance.IsDoing)
			{
				handled = ChangeDesk.CurrentInstance.HandleMsg(item.msg);
			}
			if (!handled) {
				MessageUtil.HandleCommonMsg(item);
			}
			return true;
		} else if (item.idMain == 18) {
			//游戏消息
			if (item.idSub == 54) {
                // Messages that decode to null or have an id not in the map are dropped but still
                // reported as consumed.
                MsgBase msg = MaJiangGameModule.Instance.HandleMaJiangMsg(item);
                if (msg != null) {
					if (s_HandlerMap.ContainsKey(msg.MsgId)) {
						string msgInfo = "MainId=" + item.idMain + ",SubId=" + item.idSub + ",Data=" + msg.ToString();
                        FileLog.Log("AllMSG", FileLog.Level.I, "G:" + msg.GetType().Name, msgInfo);
                        // Any handler exception puts the module offline and shows the offline
                        // dialog.
                        try {
							s_HandlerMap[msg.MsgId](msg);
						} catch(System.Exception e) {
							FileLog.Log("AllMSG", FileLog.Level.I, "Exception", e.ToString());
                            FileLog.Log("AllMSG", FileLog.Level.I, "Offline", "Exception: GameMsgHandlerCenter---ReceiveAllMsgs----ToForceOffline=true---");
							MaJiangGameModule.Instance.IsOffline = true;
							StatisticsUtil.addErrorCodeEvent("gaming", "ToForceOffline");
							UserHeaderUtil.showOffLineDialog();
						}
					}
				}
				return true;
			}
			return false;
		}
		return false;
	}
	
	
	/// <summary>
	/// While the hall count is 0 or more, the result is false. Under 20 queued it resets the
	/// counter, and over 80 it returns true. In between it logs, then waits out as many calls as
	/// the queue held before logging again. For 50 queued, the next log comes on the 50th later
	/// call. This range always returns false.
	/// </summary>
	public static bool CheckMsgHeapTooMany()
	{
		if(s_HallMsgsNum >= 0)
			return false;

		int nTmp = CommModule.m_queue.Count;
		if(nTmp < 20)
		{
			LastCheckHeapMsgNum = 0;
			return false;
		}
		
		if(nTmp > 80)
			return true;

		LastCheckHeapMsgNum--;
		if(LastCheckHeapMsgNum>0)
			return false;

		DebugManager.Log ("--CheckMsgHeapTooMany()--count=" + nTmp);
		object[] arTmp = CommModule.m_queue.ToArray ();
		if(arTmp==null || arTmp.Length==0)
			return false;

		LastCheckHeapMsgNum = nTmp;
		return false;
	}
	
	
	
	private static void HandleMsgMjOperFlag(MsgBase msg)
	{
		MsgMjOperFlag operMsg = (MsgMjOperFlag) msg;

		// The first operation flag after a reconnect is stored here. If OpFlag is positive, it is
		// reset, and a played card with bit 512 set is stashed in OfflineReComeIn.PlayCard when
		// the local hand is missing or empty. Otherwise it is moved into the hand as a drawn tile.
		if (GameMain.IsOfflineReIn) {
			GameMain.IsOfflineReIn = false;
			OfflineReComeIn.MjOperFlag = operMsg;
			
			if (((int)OfflineReComeIn.OpFlag) > 0) {
				List<MaJiangPai> handList;
				try {
					handList = GamingData.CardPlayers [(int)GamingData.CurrentIdx].pai.shouzhong.MjList;
				} catch {
					handList = null;
				}
				OfflineReComeIn.OpFlag = MjBaseDef.MJ_GRABTYPE_NULL;
				
				if ((((int)operMsg.Flag) & 512) > 0 && 
					operMsg.PlayedCard != MjUICardType.NULL) {
					if (handList == null || handList.Count == 0) {
						OfflineReComeIn.PlayCard = operMsg.PlayedCard;
					} else {
						PaiOperation.MoveFromMjListAsMoPai(operMsg.PlayedCard, GamingData.CurrentIdx);
					}
				}
			
			}

		} else {
			MessageUtil.HandleMsgMjOperFlag (operMsg);
		}
	}
	
	
	
	private static void HandleMsgGameState(MsgBase msg)
	{
		MsgGameState stMsg = (MsgGameState) msg;
		
		// Change3Cards is applied as DealBaseCard. Other states up to HandleBuGang are applied,
		// except BankerNewCard, and later states are not applied.
		if (stMsg.GameState == MjGameStateType.Change3Cards) {
			MaJiangGameModule.Instance.SetGameState(MjGameStateType.DealBaseCard);
		} else if (stMsg.GameState <= MjGameStateType.HandleBuGang) {
			// set pig
			if (stMsg.GameState == MjGameStateType.PlayCard && MaJiangGameModule.Instance.GameState != MjGameStateType.PlayCard) {
				PigForceCheck.AppendToScene();
				if (GamingData.Banker == GamingData.CurrentIdx && PaiOperation.GetHandMjNum() == 14) {
					GameGuideTip.Show("play_card");
				}
			}
			
			if (stMsg.GameState != MjGameStateType.BankerNewCard) {
				MaJiangGameModule.Instance.SetGameState(stMsg.GameState);
			}
		}
		
		// Begin clears the name list whichever branch ran above.
		if (stMsg.GameState == MjGameStateType.Begin) {
			Name4List = null;
		}
	}
	
	
 	private static void HandleMsgUserName(MsgBase msg)
	{
		MsgUserName userName = (MsgUserName) msg;
		// Names are read for seats 0 to 3 through the message's SitDirection indexer.
		Name4List = new string[ 4 ];
		for (int i = 0; i < 4; i++) {
			Name4List[i] = userName[(SitDirection)i];
		}
	}
	
	
	/// <summary>
	/// Every value in s_HandlerMap must match this signature.
	/// </summary>
	private delegate void HandleMjMsg(MsgBase msg);
}
