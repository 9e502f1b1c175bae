/*
 * Runs the hall screen. Start requests user counts, user data and tasks, registers UIHandleMessage
 * for server replies, builds the room list and header widgets, fills the labels from cached hall
 * data, and binds the three room buttons to server ids. User values are refreshed through the
 * static UserValuesToUpdate flags: Update polls them, sends the matching requests and redraws the
 * labels. UIHandleMessage routes replies by main and sub id to handlers, which update labels, show
 * dialogs or load the gaming scene. Every message is then passed on to the task handler.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Threading;

using Eldeto.Common;

public class RoomChoose : MonoBehaviour {

	public GameObject m_server_item;
	public GameObject m_guideUser;
	public UILabel m_lblMoneyName;
	public UILabel m_lblScore;
	public UILabel m_lblHonor;
	public UILabel m_lblGoldPoint;
	public UILabel m_lblGoldIngot;
	public UIPanel m_panel;
	public GameObject mBtnMsg;
	/// <summary>
	/// Bit flags of user values to refresh. Any code can set bits here, and the next Update sends
	/// the matching requests and clears the flags.
	/// </summary>
	public static UserValueTypes UserValuesToUpdate = UserValueTypes.NULL;
	/// <summary>
	/// Static, so award text built from a server reply outlives this scene. When the hall loads
	/// again, Start shows the guide from this text without a new request.
	/// </summary>
	private static string AwardsText = string.Empty;

	void Awake()
	{
		// Setting ALL makes the first Update request every user value once the hall opens.
		UserValuesToUpdate = UserValueTypes.ALL;
		BaseConfig.Instance ().RewardsAddLoginUiToHall ();
	}

	// Use this for initialization
	void Start()
	{
		// btn_more stays visible only on Android, and only when the custom config does not hide
		// it.
		if(Application.platform != RuntimePlatform.Android || CustomConfig.getInstance ().hideMoreButton ())
		{
			GameObject.Find("btn_more").SetActive(false);
		}
		
		// Registers restartWhenThirdLogout on the object named Camera as the callback for a
		// third-party logout.
		PlatformHelper.setLogoutCallback("Camera", "restartWhenThirdLogout",string.Empty);
		
		CommModule.SendGsUserNumReq((uint)GlobalData.CurrentUser.Uid, (int)GlobalData.GAME_ID, 0);
		CommModule.GetUserData (HallLogic.UserDataEx.userData.dwUserId, 0);
		
		BaseConfig.Instance ().HallStart ();
		
		if(!CustomConfig.getInstance ().isCustomYDJD())
		{
			GameObject.Find ("moreGame").SetActive (false);
		}

		StatisticsUtil.addUIEvent("RoomChoose");
		
		GameObject taskHintObj = GameObject.Find("taskHint");
		BaseConfig.Instance().taskShowNewTaskHint(taskHintObj);
		
		BaseConfig.Instance().taskSendGetAllTaskDataMsg(GlobalData.GAME_ID,(int)GlobalData.CurrentUser.Uid);

		// From here on, server replies reach UIHandleMessage.
		CommModule.Singleton.RegUiMsgHandler (UIHandleMessage);
		
		BaseConfig.Instance().RegisterMsg(mBtnMsg);
		
		GameObject objRoomsList = BaseConfig.Instance().InitHallRoomList();
		// Setting the parent keeps the world transform, so the local position and unit scale are
		// set again afterwards to place the list at a fixed offset under room_panel.
		objRoomsList.transform.parent = GameObject.Find("room_panel").transform;
		objRoomsList.transform.localPosition = new Vector3(0,-13,0);
		objRoomsList.transform.localScale = new Vector3(1,1,1);
		
		// Money comes from the common info cached at login. LastScore mirrors it and feeds the
		// score label.
		Global.CurrentUserMoney = BaseConfig.Instance().GetCommonInfoResMoney( HallLogic.UserDataEx.CommonInfo );
		Global.LastScore = Global.CurrentUserMoney;
		
		GameObject.Find("Label_username").GetComponent<UILabel>().text = SelfUserInfo.Nickname;
		m_lblScore.text = Global.LastScore.ToString ();
		Global.CurrentUserMoney = Global.LastScore;
		m_lblMoneyName.text = TextManager.LoadText("hall_MoneyName");
		if(BaseConfig.Instance().ShowHonor())
		{
			RefreshHonor();
		}
		else
		{
			// Without honor, the whole parent of the honor label is hidden, not just its text.
			m_lblHonor.transform.parent.gameObject.SetActive(false);
		}
		m_lblGoldPoint.text = HallLogic.SelfGoldPoint.ToString();
		
		BaseConfig.Instance().ShowPropShop(GameObject.Find("Panel"));
		
		UISprite headlogo = GameObject.Find("headlogo").GetComponent<UISprite>();
		headlogo.spriteName = Register.getHeadSpriteName(Global.LastIcon);
		if(Eldeto.Common.HallLogic.IsVip)
		{
			VipDataManager.LoadVipAvatar(headlogo.transform.parent,110, new Vector3(92, 55, -3),3);
		}
		// The VIP avatar is loaded now and again after half a second. The delayed call checks
		// IsVip again at that time.
		Timer.Wait(0.5f, () => {
			if(Eldeto.Common.HallLogic.IsVip)
			{
				VipDataManager.LoadVipAvatar(headlogo.transform.parent,110, new Vector3(92, 55, -3),3);
			}
		});

		// The profile award guide is shown only while the user has no award. The award text is
		// requested once and then reused from AwardsText.
		if(!HallLogic.UserDataEx.userData.HasAward )
		{
			DebugManager.Log ( "==========显示完善资料奖励信息" );
			if(string.IsNullOrEmpty(AwardsText))
			{
				// OnReceiveAward handles the PerfectAwardInfo reply, caching the text and building
				// the guide.
				CommModule.SendGetPerfectAwardInfo();
				DebugManager.Log ( "============发送完善资料奖励信息" );
			}
			else
			{
				DebugManager.Log ( "===============已经取得了奖励内容数据，直接显示" );
				GameObject obj = BaseConfig.Instance().InitHallUserGuide(AwardsText);
				obj.transform.parent = GameObject.Find("userInfo").transform;
				obj.transform.localScale = new Vector3(1,1,1);
			}
		}
		// RefreshPoint is handed to BaseConfig as the callback for reward money changes.
		BaseConfig.Instance().RewardsAddMoneyCallBack( RefreshPoint );
		
		//房间按钮
		DebugManager.Log ( "<color=red>-------------------------RoomChoose.Start</color>" );
		// Room lists for the normal rule, indexed by field type. Only field types 0 to 2 map to
		// the buttons server_item1 to server_item3.
		ArrayList[] arr_server_list = HallLogic.AllServerRooms[(int)EM_NNRuleID.NormalType];
		// Example: i = 0 looks up server_item1 with field type 0. If that field has rooms, the
		// button's ClickRoom gets the server id of the first room; otherwise the button is hidden.
		for ( int i = 0; i < 3; i++ )
		{
			GameObject room_item = GameObject.Find( string.Format( "server_item{0}", i + 1 ) );

			if ( HallLogic.IsRoomExists( EM_NNRuleID.NormalType, (Eldeto.Common.EM_FIELD_TYPE)i ) )
			{
				DebugManager.Log(string.Format("<color=red>----[{0}] {1}</color>",i,arr_server_list[i].Count));
				// An empty room list hides the button, just as a field type with no rooms does.
				if(arr_server_list[i] == null || arr_server_list[i].Count <= 0)
				{
					if(room_item != null)
					{
						room_item.SetActive( false );
					}
					continue;
				}
				// Only the first room of each list is used; its server id is stored on the
				// button's ClickRoom.
				ServerRoom serverRoom = (ServerRoom)arr_server_list[i][0];
				if(serverRoom != null)
				{
					ushort m_server_id = (ushort)serverRoom.server_id;
					room_item.GetComponent<ClickRoom>().m_server_id = m_server_id;
				}
				else if(room_item != null)
				{
					room_item.SetActive( false );
					continue;
				}
			}
			else if ( room_item != null )
			{
				room_item.SetActive( false );
				continue;
			}
		}
		
		// The header widget is reparented and reset the same way as the room list, at a fixed
		// offset under header.
		GameObject botObj = BaseConfig.Instance().InitHallTop ();
		botObj.transform.parent = GameObject.Find("header").transform;
		botObj.transform.localPosition = new Vector3(-380,-38,0);
		botObj.transform.localScale = new Vector3(1,1,1);
		
		StatisticsUtil.addEvent("InHall");
		StatisticsUtil.onEventEnd("LoginTime");

		PlatformHelper.show91ToolBar(true);
	}

	// Update is called once per frame
	void Update()
	{
		// Polled every frame, so flags set from anywhere take effect by the next frame.
		if(( ushort )UserValuesToUpdate != 0 )
		{
			// USER_COMMON_INFO is ORed in, so common info is always requested. For example, flags
			// of USER_HONOR alone request common info and honor. The ushort casts do the bit math
			// on the enum's raw value.
			RefreshUserValues( UserValueTypes.USER_COMMON_INFO | ( UserValueTypes )( ushort )( ( ushort )UserValuesToUpdate | (ushort)UserValueTypes.USER_COMMON_INFO ) );
			// Cleared after sending, so each setting of the flags leads to one round of requests.
			UserValuesToUpdate = UserValueTypes.NULL;
		}
	}
	
	/// <summary>
	/// Sends one server request per set flag, then redraws the score, honor and gold labels from
	/// the values held now. The replies update those values later through the message handlers.
	/// </summary>
	private void RefreshUserValues( UserValueTypes valueTypes )
	{
		uint user_id = Global.CurrentUserId_uint;
		ushort game_id = conn.GAME_ID;
		
		//CommonInfo
		if ( ( ushort )( ( ushort )valueTypes & ( ushort )UserValueTypes.USER_COMMON_INFO ) > 0 )
		{
			CommModule.GetCommonInfo( user_id, game_id, 0, 0 );
		}
		
		//UserData
		if ( ( ushort )( ( ushort )valueTypes & ( ushort )UserValueTypes.USER_DATA ) > 0 )
		{
			CommModule.GetUserData( user_id, 0 );
		}
		
		//Honor
		if ( ( ushort )( ( ushort )valueTypes & ( ushort )UserValueTypes.USER_HONOR ) > 0 )
		{
			CommModule.GetHonour( user_id, game_id, 0, 0 );
		}

		//GetGoldIngots
		if ( ( ushort )( ( ushort )valueTypes & ( ushort )UserValueTypes.USER_GOLD_INGOT ) > 0 )
		{
			CommModule.ReqGoldIngots( 0, 0 );
		}
		
		RefreshPoint();
		RefreshHonor();
		RefreshGoldPoint();
	}

	private void clearLoading()
	{
		// Removes the spawned loading overlay by its clone name. Room entry failures call this so
		// the overlay does not stay on screen.
		Destroy(GameObject.Find("loading(Clone)"));
	}
	
	private void GotoRoom()
	{
		// Saves the current level index before switching to the gaming scene.
		Util.saveLastLevelEnterRoom ( Application.loadedLevel );
		SceneManager.LoadAppScenes( "gaming" );
	}
	
	private void RefreshPoint()
	{
		DebugManager.LogWarning("RefreshPoint ////////////////////////////////////");
		// Copies CurrentUserMoney, which handlers and reward callbacks update, into LastScore and
		// the score label.
		Global.LastScore = Global.CurrentUserMoney;
		m_lblScore.text = Global.LastScore.ToString ();
	}

	private void RefreshHonor()
	{
		m_lblHonor.text = HallLogic.SelfHonor.ToString();
	}
	
	private void RefreshGoldPoint()
	{
		m_lblGoldPoint.text = HallLogic.SelfGoldPoint.ToString();
		m_lblGoldIngot.text = HallLogic.SelfGoldIngots.ToString();
	}
	
	void OnDestroy()
	{
		// Hides the toolbar that Start shows at its end.
		PlatformHelper.show91ToolBar(false);
	}

	/// <summary>
	/// Reached by name through the logout callback registered in Start.
	/// </summary>
	private void restartWhenThirdLogout()
	{
		DebugManager.Log("restartWhenThirdLogout !!!");
		SceneManager.LoadAppScenes( "Start" );
	}

	#region 消息处理

	/// <summary>
	/// Routes by main id, then sub id, and unknown ids fall through. Sub ids 61 and 67 share the
	/// room-entry failure handler, as do 124 and 126 for honor. Every message, handled or not, then
	/// goes to the task handler, and true is returned in all cases.
	/// </summary>
	bool UIHandleMessage( MsgItem item )
	{
		switch( item.idMain )
		{
		case 1:
			switch( item.idSub )
			{
			case 252:
				OnTaskResult( item );
				break;
			default:
				break;
			}
			break;

		case 3:
			switch( item.idSub )
			{
			case 37:
				OnHallLoginRet( item );
				break;
			case 92:
				OnHallFindSeatRes( item );
				break;
			case 61:
				OnHallComeInRoomFail( item );
				break;
			case 67:
				OnHallComeInRoomFail( item );
				break;
			case 94:
				OnHallUserComeInRoomEx( item );
				break;
			case 66:
				OnHallHintMsg( item );
				break;
			case 50:
				OnHallHintMsgEx( item );
				break;
			case 144:
				OnServerCut( item );
				break;
			case 114:
				OnServerMsg( item );
				break;
			case 183:
				OnUseItemResp(item);
				break;
			case 180:
				OnUserItemResp(item);
				break;
			case 123:
				OnMobileBindUser(item);
				break;
			case 103:
				OnUserCommonInfoRes(item);
				break;
			case 152:
				OnUserDataExResp(item);
				break;
			case 124:
			case 126:
				OnHonorChanged(item);
				break;
			case 156:
				OnReceiveAward(item);
				break;

			case 51:
				OnCutUserReturn( item );
				break;

			default:
				break;
			}
			break;
		case 8:
			switch( item.idSub )
			{
			case 97:
				OnEnterRoomResp( item );
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}
		
		
		BaseConfig.Instance().taskHandleTaskMsgs(item);

		return true;
	}

	private void OnReceiveAward( MsgItem item )
	{
		WPServer_PerfectAwardInfo_Resp resp = (WPServer_PerfectAwardInfo_Resp)item.msg;
		List<PerfectAwardUnit> items = resp.Items;
		// With no items nothing is cached, so the next Start requests the text again.
		if( items != null && items.Count > 0)
		{
			string sp = string.Empty;
			sp = TextManager.GetLanguageText("Text/string", "sp");
			string strAwards = string.Empty;
			
			for(int i = 0; i < items.Count; ++ i)
			{
				// Each item adds the separator, its count and the localized name for its award
				// type. For example, two items give sp, count1, name1, sp, count2, name2.
				strAwards += sp + items[i].iNum + TextManager.GetLanguageText("Text/string", "award_type_" + (int)items[i].awardType);
			}

			AwardsText = strAwards;
			DebugManager.Log("---FillUserInfoTip---fill info awards=" + AwardsText);
			
			GameObject obj = BaseConfig.Instance().InitHallUserGuide(AwardsText);
			obj.transform.parent = GameObject.Find("userInfo").transform;
			obj.transform.localScale = new Vector3(1,1,1);
		}
	}
	
	private void OnHallLoginRet( MsgItem item )
	{
		WPServer_HallLogin_Ret hallResp = (WPServer_HallLogin_Ret)item.msg;
		// iRes 0 means success. Any other code clears the loading overlay and shows that code with
		// the server's failure text.
		if( hallResp.iRes == 0 )
		{
			DebugManager.Log( "hall login success" );
		}
		else
		{
			DebugManager.Log( hallResp.FailInfo );
			clearLoading();
			StatisticsUtil.addErrorEvent("RoomChoose", "被服务器拒绝");
			Dialog.ShowOnlyMessage( string.Format( "被服务器拒绝[{0}] {1}", hallResp.iRes, hallResp.FailInfo ) );
		}
	}

	private void OnHallFindSeatRes( MsgItem item )
	{
		// Seat results are ignored while a match game is running.
		if(BaseConfig.Instance().IsMatchGaming)
		{
			return;
		}
		WP_WPServerFindSeatRes resp = (WP_WPServerFindSeatRes)item.msg;
		DebugManager.Log( "find room id: " + resp.byRoomID );
		DebugManager.Log( "find station: " + resp.byRoomStation );
		// A zero room id or station means no seat was found: the room is left, the overlay is
		// cleared and a message is shown.
		if ( resp.byRoomID == 0 || resp.byRoomStation == 0 )
		{
			DebugManager.Log( "can not find seat!!!" );
			CommModule.Singleton.SendRoomLeft();
			clearLoading();
			StatisticsUtil.addErrorEvent( "RoomChoose", "没有找到座位" );
			Dialog.ShowOnlyMessage( "没有找到座位" );
		}
	}

	private void OnHallComeInRoomFail( MsgItem item )
	{
		CommModule.Singleton.SendRoomLeft();
		clearLoading();

		Dialog.ShowOnlyMessage( "进入房间失败" );
		StatisticsUtil.addErrorEvent( "RoomChoose", "进入房间失败" );
	}
		
	private void OnHallUserComeInRoomEx( MsgItem item )
	{
		WP_WPServe_UserComeInRoomEX enterRse = (WP_WPServe_UserComeInRoomEX)item.msg;
		// Only this user's own entry leads into the game; other users entering the room are
		// ignored.
		if ( enterRse._userID == HallLogic.m_selfinfo.dwUserID )//进入房间成功
		{
			GotoRoom();
		}
	}

	public void OnDisconnect(bool isok)
	{
		if(isok)
		{
			SceneManager.LoadAppScenes( Global.BackSceneName );
			HallModule.Singleton.Disconnect();
		}
	}

	private void OnTaskResult(MsgItem item)
	{
		SCMTaskResult result = (SCMTaskResult)item.msg;
		// Only task type 192 records its error code to statistics.
		if(result.TaskType == 192)
		{
			StatisticsUtil.addErrorCodeEvent("RoomChoose", ""+result.ErrorCode);
		}
	}
	private void OnHallHintMsg( MsgItem item )
	{
		WP_WPServer_Hint_Msg hintMsg = (WP_WPServer_Hint_Msg)item.msg;
		StatisticsUtil.addErrorEvent("RoomChoose", "Hint " + hintMsg.HintString);
		Dialog.ShowOnlyMessage( hintMsg.HintString );
	}

	private void OnHallHintMsgEx(MsgItem item)
	{
		WP_WPServer_Hint_Msg_Ex hintMsg = (WP_WPServer_Hint_Msg_Ex)item.msg;
		StatisticsUtil.addErrorEvent("RoomChoose", "Hint_EX " + hintMsg.HintString);
		// Flags 1, 1024 and 2048 show a dialog whose confirm runs BackToLogin. Any other flag
		// shows the text only.
		if(hintMsg.flag == 1 || hintMsg.flag == 1024 || hintMsg.flag == 2048)
		{
			Dialog.Show(hintMsg.HintString, BackToLogin, true);
		}
		else
		{
			Dialog.ShowOnlyMessage(hintMsg.HintString);
		}
	}
	private void OnServerCut( MsgItem item )
	{
		WP_Bank_Server_Cut cut = (WP_Bank_Server_Cut)item.msg;
		// Only a CUT_USER cut reacts, sending the player back to login after they confirm.
		if ( cut.CutType == WP_Bank_Server_Cut.OP.CUT_USER )
		{
			StatisticsUtil.addErrorEvent("RoomChoose", "本账号被服务器踢出，请重新登录");
			Dialog.Show( Global.TEXT_ONSERVERCUT, BackToLogin, true ); 
		}
	}

	private void OnServerMsg( MsgItem item )
	{
		WPServer_Message srvMsg = (WPServer_Message)item.msg;

		string txt = string.Format( "t={0},a={1},s={2},c={3},time={4},{5}", srvMsg.byChatType, srvMsg.byChatArea, srvMsg.dwServerID, "msg.Color", srvMsg.wTime, srvMsg.TextMsg );
		DebugManager.Log( txt );

		// The text is shown only when its server id matches a known room.
		if ( HallLogic.GetRoomById( (int)srvMsg.dwServerID ) != null )
		{
			StatisticsUtil.addErrorEvent("RoomChoose", "ServerMsg " + srvMsg.TextMsg);
			Dialog.ShowOnlyMessage( srvMsg.TextMsg );
		}
	}

	private void BackToLogin( bool isok )
	{
		// Confirming disconnects from the hall before loading the back scene.
		if ( isok )
		{
			HallModule.Singleton.Disconnect();
			SceneManager.LoadAppScenes( Global.BackSceneName );
		}
	}
	
	private void OnUseItemResp(MsgItem item)
	{
		string msg = ((object)item.msg).ToString();
		DebugManager.Log(msg);
		WPServer_UseItemResp srvMsg = (WPServer_UseItemResp)item.msg;
		DebugManager.Log(srvMsg);
	}
	
	private void OnUserItemResp(MsgItem item)
	{
		string msg = ((object)item.msg).ToString();
		DebugManager.Log(msg);
		WPServer_UserItemResp srvMsg = (WPServer_UserItemResp)item.msg;
		DebugManager.Log(srvMsg);
	}
	
	private void OnMobileBindUser(MsgItem item)
	{
		WPServer_Mobile_Bind_UserID srvMsg = (WPServer_Mobile_Bind_UserID)item.msg;
		DebugManager.LogWarning("bind info ret.myUserID " + srvMsg.myUserID);
		DebugManager.LogWarning("bind info ret.strMobile " + srvMsg.strMobile);
		// A binding for another user clears the stored number instead of keeping an old one.
		if(srvMsg.myUserID == HallLogic.m_selfinfo.dwUserID)
		{
			GlobalData.bind_mobile_number = srvMsg.strMobile;
		}
		else
		{
			GlobalData.bind_mobile_number = string.Empty;
		}
	}
	
	private void OnUserCommonInfoRes(MsgItem item)
	{
		WPServer_CommonInfo_Res cinfo = (WPServer_CommonInfo_Res)item.msg;
		// Money is read from the reply through BaseConfig and written to the label and to both
		// globals, keeping them equal.
		int money = BaseConfig.Instance().GetCommonInfoResMoney( cinfo );
		m_lblScore.text = money.ToString ();
		Global.CurrentUserMoney = money;
		Global.LastScore = Global.CurrentUserMoney;
	}
	
	private void OnUserDataExResp(MsgItem item)
	{
		WPServer_UserData_Resp srvMsg = (WPServer_UserData_Resp)item.msg;
		// Replies for other users are ignored.
		if(srvMsg.UserData.dwUserId == HallLogic.m_selfinfo.dwUserID)
		{
			DebugManager.LogWarning("refresh head logo");
			UISprite headlogo = GameObject.Find("headlogo").GetComponent<UISprite>();
			headlogo.spriteName = Register.getHeadSpriteName(srvMsg.UserData.iLogo);
			Global.LastIcon = srvMsg.UserData.iLogo;
			RefreshGoldPoint();
			//奖励
			if(srvMsg.UserData.HasAward && !Global.GiftShowed)
			{
				Global.showFaceGuide = true;
				Global.GiftShowed = true;
				BaseConfig.Instance().ShowConsummateAward();
			}
		}
	}
	
	private void OnHonorChanged(MsgItem item)
	{
		RefreshHonor();
	}
	
	private void OnCutUserReturn(MsgItem item)
	{
		BaseConfig.Instance().HandleCutUserReturn( (WP_WPServe_CutUser_Return)item.msg );
	}

	private void OnEnterRoomResp(MsgItem item)
	{
			WPServer_EnterRoomResp enterRoomResp = ( WPServer_EnterRoomResp )item.msg;
			if(enterRoomResp.Success)
			{
				// A successful entry of either cut-room return type stays in the hall. Any other
				// success loads the gaming scene.
				if(enterRoomResp.CutReturnType == EM_CUT_RETURN_TYPE.CUT_RETURN_CUT_ROOM
				   || enterRoomResp.CutReturnType == EM_CUT_RETURN_TYPE.CUT_RETURN_CUT_ROOM_KEEP_SEAT)
				{
					return;
				}
				GotoRoom();
			}
			else{
				// On failure the click animation stops and the server's RetInfo is shown.
				ClickRoom.StopAnimationOnly();
				ClickRoom.showeComeInRoomError( enterRoomResp.RetInfo, null );
			}
	}

	#endregion
}
