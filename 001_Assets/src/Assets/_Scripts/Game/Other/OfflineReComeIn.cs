/*
 * Restores a mahjong table after a reconnect. Hall replies record the last room and station, set
 * the GameMain and HallLogic reconnect flags and reload the "gaming" scene. In-game messages then
 * rebuild the table: extended info sets banker, score, turn, clock and the player's operation
 * flag; play-card info rebuilds each seat's discards, melds, hand and drawn tile; the
 * change-three-cards message restores that exchange phase. PlayCard and OpFlag are reset by the
 * extended info handler, and a buffered MjOperFlag is replayed once the hands are drawn.
 */
using UnityEngine;
using Eldeto.Common;
using Eldeto.Game.MaJiang.Base;
using Eldeto.Game.PublicModule.Interact;
using Eldeto.Game.PublicModule.Voice;
using Eldeto.Game.PublicModule.GameBag;
using Eldeto.Game.PublicModule.RedPack;
using Eldeto.Game.PublicModule.Privilege;
using Eldeto.Game.PublicModule.Setup;
using Eldeto.Game.PublicModule.Lucky;
using Eldeto.Game.PublicModule.Exchange;
using Eldeto.Game.PublicModule.PhoneCard;
using Eldeto.Game.PublicModule.Match;

public class OfflineReComeIn
{
	public static MjBaseDef OpFlag;
	public static Eldeto.Game.MaJiang.Base.MsgMjOperFlag MjOperFlag;
	public static MjUICardType PlayCard = MjUICardType.NULL;

	/// <summary>
	/// The login result's server id is adopted only when it is positive and names a room known to
	/// HallLogic; otherwise GAME_SERVER_ID keeps its value.
	/// </summary>
	public static  void  CheckLoginRetServerId(SCMLoginResult result)
	{
		DebugManager.Log("---CheckLoginRetServerId---SCMLoginResult----serverID="+result.UserData.serverID);			
		if (result.UserData.serverID > 0 && HallLogic.GetRoomById((int)result.UserData.serverID) != null)
		{
			GameMain.GAME_SERVER_ID = (int)result.UserData.serverID;				
		}
	}

    public static void HandleCutUserReturnMsg(WP_WPServe_CutUser_Return ret)
	{
		ChangeDesk.LastRoomId = (byte)ret.roomID;
		ChangeDesk.LastRoomStation = ret.roomStation;
		
		// Stations arrive 1-based and curr_station is 0-based, so station 3 becomes seat 2.
		HallLogic.curr_station = (byte)(ret.roomStation-1);
		// HandleMsgMjExtendInfo reads both flags later to decide whether to restore the table.
		GameMain.IsOfflineReIn = true;
		HallLogic.IsCutUserReturn = true;

		FileLog.Log("AllMSG", FileLog.Level.I, "OfflineReComeIn", "HandleCutUserReturnMsg--HallLogic.curr_station="+HallLogic.curr_station+"--roomID="+ret.roomID +"--roomStation="+ret.roomStation);

		SceneManager.LoadScenes("gaming");
	}

    public static void HandleEnterRoomRespMsg(WPServer_EnterRoomResp ret)
	{
		FileLog.Log("AllMSG", FileLog.Level.I, "OfflineReComeIn", "HandleEnterRoomRespMsg--HallLogic.curr_station="+HallLogic.curr_station+"--roomID="+ret.roomID +"--roomStation="+ret.roomStation);

		HallLogic.curr_station =(byte)(ret.roomStation-1);
		// Reenter and RoomChange are handled like a cut-user return. If the gaming scene is
		// already loaded, IsGameSceneOfflineRein also marks that it is being reloaded in place.
		if (ret.CutReturnType == EM_CUT_RETURN_TYPE.Reenter
		    || ret.CutReturnType == EM_CUT_RETURN_TYPE.RoomChange )
		{
			ChangeDesk.LastRoomId = ret.roomID;
			ChangeDesk.LastRoomStation = ret.roomStation;
			GameMain.IsOfflineReIn = true;
			HallLogic.IsCutUserReturn = true;

			FileLog.Log("AllMSG", FileLog.Level.I, "OfflineReComeIn", "Gaming Relogin Back");
			if (Application.loadedLevelName.Equals("gaming"))
			{
				GameMain.IsGameSceneOfflineRein = true;
			}
			
			SceneManager.LoadScenes("gaming");
            return;
		}
		
		// With no cut-return type, the scene is reloaded only when already in gaming, and no
		// reconnect flags are set. In any other scene the reply changes nothing but curr_station.
		if (Application.loadedLevelName.Equals("gaming") &&
		    ret.CutReturnType == EM_CUT_RETURN_TYPE.None )
		{
			SceneManager.LoadScenes("gaming");
		}
		
	}

    public static void HandleMsgMjExtendInfo(MsgBase msgBase)
	{
		MsgMjExtendInfo msgMjExtendInfo = msgBase as MsgMjExtendInfo;
		FileLog.Log("AllMSG", FileLog.Level.I, "HandleMsgMjExtendInfo--HallLogic.IsCutUserReturn="+HallLogic.IsCutUserReturn +"---GameMain.IsOfflineReIn=" + GameMain.IsOfflineReIn);
		
		// Banker and base score are applied for every extended-info message, before the reconnect
		// check.
		GamingData.Banker = msgMjExtendInfo.Banker;
		ScoreSetting.SetScoreLabel((int)msgMjExtendInfo.BaseScore);
		if (BaseConfig.Instance().IsMatchGaming)
		{
			MatchAdapt.ShowBaseScore(msgMjExtendInfo.BaseScore);
		}
		
		// Continues only after a reconnect. A cut-user return alone is enough, and it also sets
		// IsOfflineReIn.
		if (!GameMain.IsOfflineReIn )
		{
			if (!HallLogic.IsCutUserReturn)
			{
				return;
			}
			else
			{
				GameMain.IsOfflineReIn = true;
			}
		}
		
		// Because PlayCard is cleared here, HandlePlayCardInfoMsg moves no card out of the hand
		// unless PlayCard is set again in between.
		OpFlag = MjBaseDef.MJ_GRABTYPE_NULL;
		PlayCard = MjUICardType.NULL;
		ScoreSetting.time = msgMjExtendInfo.LeftTimeOut;
		UserHeaderUtil.assignUser(UserHeaderUtil.UserHeaderPositionType.gaming);
		
		OpFlag = msgMjExtendInfo.MyOperFlag;
		GamingData.SetTurn = msgMjExtendInfo.Turn;
		// A zero or negative time left shows no clock.
		if (msgMjExtendInfo.LeftTimeOut > 0)
		{
			Clock.ShowClock(msgMjExtendInfo.Turn, msgMjExtendInfo.LeftTimeOut);
		}
		
	}


	public static void HandlePlayCardInfoMsg(MsgBase msgBase)
	{
		// After the game has ended, the table is not rebuilt.
		if (MaJiangGameModule.Instance.GameState == MjGameStateType.GameEnd)
		{
			DebugManager.LogErr("Error!---game end, not to send msg: MsgMjPlayCardInfo");
			return;
		}
		PrepareUtil.completePrepare();
		
		MsgMjPlayCardInfo msgMjPlayCardInfo = msgBase as MsgMjPlayCardInfo;
		DebugManager.Log("----OfflineReComeIn----HandlePlayCardInfoMsg----CurrentIndex=" + GamingData.CurrentIdx.ToString() + "--msg=" + msgMjPlayCardInfo.ToString());
		
		MaJiangPaiDefaultComparer comparer = MaJiangPaiDefaultComparer.Instance;
		
		// Every seat's MajiangFu is replaced, so each CardPlayers entry must be non-null, and old
		// discards, melds and hands are dropped.
		for (int i = 0; i < GamingData.CardPlayers.Length; i++)
		{
			GamingData.CardPlayers[i].pai = new MajiangFu();
		}
		
		MjUICardList[] list = msgMjPlayCardInfo.CardRiver;
		for (int i = 0; i < list.Length; i++)
		{
			// Seats with no river are skipped and keep whatever the new MajiangFu holds.
			if (list[i] == null || list[i].Length == 0)
			{
				continue;
			}
			
			System.Collections.Generic.List<MaJiangPai> mjlist = new System.Collections.Generic.List<MaJiangPai>();
			for (int j = 0; j < list[i].Length; j++)
			{
				mjlist.Add(MaJiangPai.Convert(list[i][j]));
			}
			GamingData.CardPlayers[i].pai.dachu = new MajiangDaChu(mjlist);
		}
		
		int[] jiangNum = new int[4]; //将已知牌转换为将数字
		
		// jiangNum is indexed by seat with four slots, so CardPiles and CardHand must have at most
		// four entries.
		MjPileInfoList[] jiangGangs = msgMjPlayCardInfo.CardPiles;
		for (int i = 0; i < jiangGangs.Length; i++)
		{
			// The list is assigned before the empty check, so each seat listed in CardPiles gets a
			// list even when it has no melds.
			GamingData.CardPlayers[i].pai.pengGangList = new System.Collections.Generic.List<MajiangPengGang>();
			
			if (jiangGangs[i] == null || jiangGangs[i].Length == 0)
			{
				continue;
			}
			
			for (int j = 0; j < jiangGangs[i].Length; j++)
			{
				GamingData.CardPlayers[i].pai.pengGangList.Add(MajiangPengGang.Convert(jiangGangs[i][j]));
				// Each meld counts as three tiles, a kong included, so one pung, one kong and
				// eight in hand make 3 + 3 + 8 = 14.
				jiangNum[i] += 3;
			}
			
		}
		
		list = msgMjPlayCardInfo.CardHand;
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i] == null || list[i].Length == 0)
			{
				continue;
			}
			jiangNum[i] += list[i].Length;
			
			System.Collections.Generic.List<MaJiangPai> mjlist = new System.Collections.Generic.List<MaJiangPai>();
			for (int j = 0; j < list[i].Length; j++)
			{
				mjlist.Add(MaJiangPai.Convert(list[i][j]));
			}
			GamingData.CardPlayers[i].pai.shouzhong = new MajiangShouZhong(mjlist);
			// The hand is sorted here, so the tile later split off as mopai is the first one by
			// MaJiangPaiDefaultComparer.
			GamingData.CardPlayers[i].pai.shouzhong.MjList.Sort(comparer);
			DebugManager.Log("----OfflineReComeIn----HandlePlayCardInfoMsg----GamingData.CardPlayers["+ i +"].pai.shouzhong.MjList.Count=" + GamingData.CardPlayers[i].pai.shouzhong.MjList.Count);
		}
		
		// A count of fourteen means the local player holds a drawn tile and must discard, so the
		// UI enters OUTCARD.
		if (jiangNum[(byte)GamingData.CurrentIdx] >= 14)
		{
			MJPUIhelper.SetState(MJPUIOPState.OUTCARD);
		}
		
		if (PlayCard != MjUICardType.NULL)
		{
			// When PlayCard is known, that exact tile is taken out of the hand as the local draw
			// and the count drops, e.g. from 14 to 13. The next loop then takes no other tile from
			// this seat.
			bool remove = PaiOperation.MoveFromMjListAsMoPai(PlayCard, GamingData.CurrentIdx);
			if (remove)
			{
				jiangNum[(byte)GamingData.CurrentIdx]--;
			}
		}
		
		for (int i = 0; i < 4; i++)
		{
			// Any seat still at 14 or more has its first sorted hand tile split off as mopai.
			if (jiangNum[i] >= 14)
			{
				MajiangFu pai = GamingData.CardPlayers[i].pai;
				
				if (pai.shouzhong.MjList.Count > 0)
				{
					pai.mopai = pai.shouzhong.MjList[0];
					pai.shouzhong.MjList.RemoveAt(0);
				}
			}
		}
		
		for (int i = 0; i < 4; i++)
		{
			MJPUIhelper.DrawUpdate((SitDirection)(byte)i);
		}
		
		// The state becomes Begin before a buffered operation flag is replayed. The flag is then
		// cleared, so it is handled only once.
		MaJiangGameModule.Instance.SetGameState(MjGameStateType.Begin);
		
		if (MjOperFlag != null)
		{
			MessageUtil.HandleMsgMjOperFlag(MjOperFlag);
			MjOperFlag = null;
		}
	}

	private static void HideSelect3CardsTip()
	{
		GameGuideTip.Hide();
		UnityEngine.Object.Destroy(PaiOperation.ConfirmButton);
	}

    public static void HandleChange3CardsMsg(MsgBase msgBase)
	{
		// Ignored once cards are being played.
		if (MaJiangGameModule.Instance.GameState == MjGameStateType.PlayCard)
		{
			return;
		}
		
		MsgChangCardUserComeIn2 msg = msgBase as MsgChangCardUserComeIn2;
		DebugManager.Log("----OfflineReComeIn----HandleChange3CardsMsg----MsgChangCardUserComeIn2=" + msg.ToString());
		
		// Each exchange phase still in progress puts the game back to Begin.
		switch (msg.ModuleProcess)
		{
		case MsgChangCardUserComeIn2.ProcessState.WaitingChoose:
		case MsgChangCardUserComeIn2.ProcessState.Dice:
		case MsgChangCardUserComeIn2.ProcessState.Move:
		case MsgChangCardUserComeIn2.ProcessState.Show:
			MaJiangGameModule.Instance.SetGameState(MjGameStateType.Begin);
			break;
		}
		
		if (msg.ModuleProcess == MsgChangCardUserComeIn2.ProcessState.Nothing || msg.ModuleProcess == MsgChangCardUserComeIn2.ProcessState.End)
			
		{
			return;
		}
		
		HideSelect3CardsTip();
		
		bool isHaveChange3Cards = false;
		// A choice counts only when there are exactly three cards and the first is not NULL.
		if (msg.ChangeCards != null && msg.ChangeCards.Length == 3 && msg.ChangeCards[0] != MjUICardType.NULL)
		{
			isHaveChange3Cards = true;
		}
		
		byte meIndex = (byte)GamingData.CurrentIdx;
		// In the Show phase, if the player chose cards and still holds 13 or more, the method
		// returns before any heap or choose handling.
		if (isHaveChange3Cards && msg.ModuleProcess == MsgChangCardUserComeIn2.ProcessState.Show
		    && GamingData.CardPlayers[meIndex].pai.shouzhong.MjList.Count >= 13)
		{
			return;
		}
		
		MsgChooseCards msgChooseCards = new MsgChooseCards();
		if (msg.ModuleProcess == MsgChangCardUserComeIn2.ProcessState.WaitingChoose)
		{
			if (isHaveChange3Cards)
			{
				msgChooseCards.Idx = GamingData.CurrentIdx;
				bool showSelectCardsTip = false;
				// A hand of 13 or more goes to the choose handler with the chosen cards. A shorter
				// hand only gets its heap shown, and the "wait_change" tip appears while fewer
				// than four heaps are shown.
				if (GamingData.CardPlayers[meIndex].pai.shouzhong.MjList.Count >= 13)
				{
					msgChooseCards.ChooseCards = msg.ChangeCards;
					PaiOperation.HandleMsgChooseCards(msgChooseCards);
				}
				else
				{
					Change3Cards.ShowHeap(GamingData.translateTheDir(msgChooseCards.Idx));
					if (Change3Cards.HasShowHeapNum < 4)
					{
						showSelectCardsTip = true;
					}
				}
				
				HideSelect3CardsTip();
				if (showSelectCardsTip)
				{
					GameGuideTip.Show("wait_change");
				}
			}
			else
			{
				// Without a choice, the hand check handler runs instead.
				MsgCheckHandCards checkHandCards = new MsgCheckHandCards();
				PaiOperation.HandleMsgCheckHandCards(checkHandCards);
			}
			return;
		}
		
		// In the Dice, Move and Show phases, all four seats use the same chosen cards, or three
		// NULLs.
		if (isHaveChange3Cards)
		{
			msgChooseCards.ChooseCards = msg.ChangeCards;
		}
		else
		{
			msgChooseCards.ChooseCards = new MjUICardType[] { MjUICardType.NULL, MjUICardType.NULL, MjUICardType.NULL };
		}
		
		// One message object is reused and only Idx changes per seat. Seats with 13 or more tiles
		// go through the choose handler; the others just show their heap.
		for (int i = 0; i < 4; i++)
		{
			msgChooseCards.Idx = (SitDirection)(byte)i;
			if (GamingData.CardPlayers[i].pai.shouzhong.MjList.Count >= 13)
			{
				PaiOperation.HandleMsgChooseCards(msgChooseCards);
			}
			else
			{
				Change3Cards.ShowHeap(GamingData.translateTheDir(msgChooseCards.Idx));
			}
		}
		
		if (msg.ModuleProcess == MsgChangCardUserComeIn2.ProcessState.Move)
		{
			Change3Cards.JumpMoveAnimToSetBottom();
		}
	}
}
