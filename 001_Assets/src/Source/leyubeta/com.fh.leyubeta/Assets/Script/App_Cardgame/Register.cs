/*
 * Sends a profile update or a password change as soon as the component starts, choosing by
 * GlobalData.isFromModifyPWScene, and handles the server replies in UIHandleMessage. The fields
 * hold the values that were sent. When a reply reports success, the handler copies them into
 * GlobalData.CurrentUser and SelfUserInfo and saves them locally. Replies are told apart by
 * idMain/idSub pairs or by message type, and login results and disconnects are handled in the same
 * method. Result dialogs finish the flow through their callbacks: ModifyPWResultDo commits the new
 * password and loads the user center scene.
 */
using UnityEngine;
using System;
using Eldeto.Common;

public class RegisterOrModify : MonoBehaviour {
	
	private string loginName;
	private string nickname;
	private string password;
	private string errMsgStr;
	private bool sex = true;
	/// <summary>
	/// Byte form of sex sent to the server, derived from sex just before each request; ModifyData
	/// turns it back into a bool after success.
	/// </summary>
	private byte sexNumber;//男性为1，女性为0；
	/// <summary>
	/// When true, the next successful login records the registration for the new user id and resets
	/// the flag.
	/// </summary>
	private bool hasRegister = false;

	void Start(){
        // The handler is registered before ModifyInfoData sends anything, so the reply to that
        // request reaches UIHandleMessage.
        CommModule.Singleton.RegUiMsgHandler(UIHandleMessage);
		ModifyInfoData ();
	}
		

	/// <summary>
	/// Prefers the server's text and falls back to otherMsg when msg is null or empty.
	/// </summary>
	private void ShowErrorDialog(string msg,string otherMsg){
		if(msg!=null&&msg.Length>0){
			Dialog.showResult(msg,ClickBtn,false);
		}else{
			Dialog.showResult(otherMsg,ClickBtn,false);
		}
	}	
					    		
	/// <summary>
	/// The password flow takes name, nickname and sex from the current session; otherwise the
	/// values come from Register's static fields, as entered on the register screen.
	/// </summary>
	public void ModifyInfoData(){	
		if(GlobalData.isFromModifyPWScene){//修改密码
			loginName = SelfUserInfo.Username;
			nickname = SelfUserInfo.Nickname;
			sex = GlobalData.CurrentUser.Sex;
			ModifyPwRequest();
		}else{
			loginName = Register.loginName;
			password = SelfUserInfo.Password;
			nickname = Register.nickname;
			sex = Register.sex;
			SendFillDataRequest ();
		}
	}
	
	private void updateUserInfo(){
		GlobalData.CurrentUser.LoginName = loginName;
		GlobalData.CurrentUser.Nickname = nickname;
		GlobalData.CurrentUser.Sex = sex;
	}
	
	/// <summary>
	/// Sends only what changed: an unchanged login name or nickname goes out as an empty string,
	/// and the password argument is always empty. For example, a non-visitor who edits only the
	/// nickname sends an empty login name plus the new nickname. If they are VIP, the VIP nickname
	/// request is used instead.
	/// </summary>
	private void SendFillDataRequest(){
		// Symbols are stripped before the name is compared with SelfUserInfo.Username, so the
		// comparison and the request use the same text.
		loginName = NGUITools.StripSymbols (loginName);
		sexNumber = (byte)(sex?1:0);
		string temp_LoginName = string.Empty;
		string temp_nickname = string.Empty;
		string temp_pw = string.Empty;
		bool is_register_vip = false;
		
		// Only visitors can change their login name; a visitor with a new name counts as
		// registering, which forces the ModifyInfo path below even for a VIP.
		if(!GlobalData.CurrentUser.IsVisitor()) {//不是游客
			temp_LoginName = string.Empty;
		}else{
			if(!loginName.Equals(SelfUserInfo.Username)){//账号有修改
				temp_LoginName = loginName;
				temp_nickname = nickname;
				DebugManager.Log("tempLoginName  " + temp_LoginName);
				is_register_vip = true;
			}
		}
		
		if(!nickname.Equals(GlobalData.CurrentUser.Nickname)){
			temp_nickname = nickname;
		}
		
		DebugManager.Log("tempLoginName 2 " + temp_LoginName);
		
		// The VIP request carries only the nickname; its reply arrives as idMain 3, idSub 252.
		if(HallLogic.IsVip && !is_register_vip){
			CommModule.ReqModifyVIPNickName((uint)GlobalData.CurrentUser.Uid, temp_nickname,0);
		}else{
			CommModule.ModifyInfo((uint)GlobalData.CurrentUser.Uid,sexNumber,temp_LoginName,temp_nickname,temp_pw,SelfUserInfo.Password,true);
			// Kept so ModifyData stores the password in SelfUserInfo after the server confirms.
			password = SelfUserInfo.Password;
			DebugManager.Log("SendFillDataRequest  uid =" + (uint)GlobalData.CurrentUser.Uid + "   sex=" + sexNumber + 
        			" loginname=" + temp_LoginName+" nickname=" + temp_nickname);
		}
	}
	
	/// <summary>
	/// Setting a password uses the reset request when an other-account password exists, and
	/// otherwise ModifyInfo with the current password. Changing a password sends the new and old
	/// passwords. Login name and nickname go out empty in both ModifyInfo calls.
	/// </summary>
	private void ModifyPwRequest(){
		loginName = SelfUserInfo.Username;
		sexNumber = (byte)(sex?1:0);
		// The sex actually sent comes straight from CurrentUser; sexNumber is only logged here and
		// used later by ModifyData.
		byte modifyUserSex = GlobalData.CurrentUser.Sex?Convert.ToByte(1):Convert.ToByte(0);
		if(ModifyPW.isSetPassword){
			password = ModifyPW.passwordSet;
			if(!string.IsNullOrEmpty(SelfUserInfo.Password_Other)){
				CommModule.SendResetPswMD5Req((uint)GlobalData.CurrentUser.Uid,SelfUserInfo.Password_Other,ModifyPW.passwordSet);
				FileLog.Log("setPW --> Request   uid =" + (uint)GlobalData.CurrentUser.Uid);
			}else{
				CommModule.ModifyInfo((uint)GlobalData.CurrentUser.Uid,modifyUserSex,string.Empty,string.Empty,ModifyPW.passwordSet,SelfUserInfo.Password,true);
				FileLog.Log("setPW --> Request   uid =" + (uint)GlobalData.CurrentUser.Uid + "   sex=" + sexNumber + " loginname=" + SelfUserInfo.Username
			        +" nickname=" + SelfUserInfo.Nickname);
			}
		}else{
			// Held in the field until ModifyPWResultDo copies it into SelfUserInfo after the user
			// confirms the success dialog.
			password = ModifyPW.passwordNew;
			CommModule.ModifyInfo((uint)GlobalData.CurrentUser.Uid,modifyUserSex,string.Empty,string.Empty,ModifyPW.passwordNew,ModifyPW.passwordOld,true);
			FileLog.Log("ModifyPw --> Request   uid =" + (uint)GlobalData.CurrentUser.Uid + "   sex=" + sexNumber + " loginname=" + SelfUserInfo.Username
			        +" nickname=" + SelfUserInfo.Nickname);
		}
	}
	
	private void SendLoginRequest(){
		CommModule.Login(loginName,password,string.Empty,false,1603220);
		DebugManager.Log("Send Login---->>>>---");
	}

	/// <summary>
	/// Returns true only when a reply was handled with success; failures, unmatched messages and
	/// anything arriving while not connected return false.
	/// </summary>
	private bool UIHandleMessage(MsgItem item){
		DebugManager.Log("idMain:"+item.idMain+"=="+"idSub:"+item.idSub);
		
		if(!GlobalData.isConnecting){
			return false;
		}
	    // && binds tighter than ||, so this matches either pair, 3/113 or 8/40.
	    if(item.idMain==3&&item.idSub==113||item.idMain==8&&item.idSub==40) {
			WPServer_Modify_Info_Res ret = (WPServer_Modify_Info_Res)item.msg;
			DebugManager.Log("fill person data  ret.iRes ",ret.iRes);
			// Success is iRes 0 here, while the reset reply below counts iRes 1 as success.
			if(ret.iRes == 0){
				DebugManager.Log("fill person data  OK --------");
				// updateUserInfo and ModifyData both write CurrentUser; ModifyData runs last, so
				// sex ends up from sexNumber, which matches sex in both flows.
				updateUserInfo();
				SelfUserInfo.saveLocalUserInfo();
				ModifyData();
				if(GlobalData.isFromModifyPWScene){
					Dialog.showResult(TextManager.Get("modify_info_prompt5"),ModifyPWResultDo,true);
				}else{
					Register.needRefresh = true;
					Dialog.showResult(TextManager.Get("modify_info_prompt5"),ResultDo,true);
				}
				return true;
			}else{				
				errMsgStr = ret.FailInfo;
				DebugManager.Log("fill person data failed --ret.FailInfo---"+ret.FailInfo+"--<<----");
				DebugManager.Log("fill person data failed -----"+errMsgStr+"---<<----");
				ShowErrorDialog(errMsgStr,TextManager.Get("dialog_prompt3")+"[254]");
				return false;
			}
		}else if(item.idMain==8&&item.idSub==33){
			WPServer_ResetPSW_Resp ret = (WPServer_ResetPSW_Resp)item.msg;
			DebugManager.Log("set pw by old pw(md5) ret.iRes ",ret.iRes);
			if(ret.iRes == 1){
				DebugManager.Log("set pw  OK --------");
				Dialog.showResult(TextManager.Get("modify_info_prompt6"),ModifyPWResultDo,true);
				return true;
			}else{				
				FileLog.Log("fill person data failed --ret.iRes ErrorType---"+ret.iRes+"--<<----");
				ShowErrorDialog(errMsgStr,TextManager.Get("dialog_prompt3")+"[254]");
				return false;
			}
		}else if(item.idMain == 3 && item.idSub == 252){	
			WPServer_VipModify_NickNameResp ret = (WPServer_VipModify_NickNameResp)item.msg;
			DebugManager.Log("VIP modify nickname  ret.Success ",ret.Success);
			if(ret.Success){
				DebugManager.Log("VIP modify nickname  OK --------");
				// The reply only reports success, so the nickname comes from the field set before
				// the request.
				GlobalData.CurrentUser.Nickname = nickname;
				SelfUserInfo.Nickname = GlobalData.CurrentUser.Nickname;
				Register.needRefresh = true;
				Dialog.showResult(TextManager.Get("modify_info_prompt9"),ResultDo,true);
				return true;
			}else{				
				errMsgStr = ret.FailInfo;
				DebugManager.Log("fill person data failed --ret.FailInfo---"+ret.FailInfo+"--<<----");
				DebugManager.Log("fill person data failed -----"+errMsgStr+"---<<----");
				ShowErrorDialog(errMsgStr,TextManager.Get("dialog_prompt3")+"[254]");
				return false;
			}
		} else if(item.msg is SCMDisconnectOrHeartMissed){
            SCMDisconnectOrHeartMissed mag = (SCMDisconnectOrHeartMissed)item.msg;
			// Only error disconnects show a dialog; the method still returns false.
			if(mag.IsError){
				Dialog.Show(TextManager.Get("network_prompt1"),GoToReLogin,true);
			}			
		} else if(item.msg is SCMLoginResult){
			SCMLoginResult result = (SCMLoginResult)item.msg;
			DebugManager.Log("result.Success ",result.Success);
			if(result.Success){
				DebugManager.Log("register login success");
				GlobalData.CurrentUser.LoginName = loginName;
				SelfUserInfo.setUserInfo(result.UserData);
				SelfUserInfo.LastLoginType = 0;
				SelfUserInfo.saveLocalUserInfo();
				if(hasRegister){
					DebugManager.Log("register login CountRegisterNumber --1--");
					hasRegister = false;
					RecordRegisterHelper.recordRegisterMethod(result.UserData._userID);
				}
				SceneManager.LoadAppScenes("RoomChoose");
				return true;
			}else{
                errMsgStr = result.ErrorInfo;
				DebugManager.Log("register login failed",errMsgStr);
				return false;
			}	
		}
		return false;
	}
		
	public void goToLoginScenes(bool isOK){
		if(isOK){
		}
	}
	
	public void GoToReLogin(bool isOK){
		if(isOK){
			SceneManager.LoadScenes("Start");
		}
	}
	
	public void ClickBtn(bool isOK){
		if(isOK){
		}
	}
	
	public void ResultDo(bool isOK){
		if(isOK){
		}
	}
	
	/// <summary>
	/// On confirmation, stores the pending password, clears the other-account password and the
	/// binding marker, then loads the user center.
	/// </summary>
	public void ModifyPWResultDo(bool isOK){
		if(isOK){
			SelfUserInfo.Password = password;
				SelfUserInfo.Password_Other = string.Empty;
				GlobalData.HasBindOtherAccount = string.Empty;
			DebugManager.Log("modify pw GlobalData.HasBindOtherAccount " + GlobalData.HasBindOtherAccount);
			SceneManager.LoadScenes("UserCenter");
		}
	}
	
	/// <summary>
	/// Writes the sent values into both the saved user info and the session user.
	/// </summary>
	private void ModifyData(){//本地直接修改
		SelfUserInfo.Username = loginName;
		SelfUserInfo.Password = password;
		DebugManager.Log(" ModifyData -->GameMain.QuickUsername "+SelfUserInfo.Username);
		
		GlobalData.CurrentUser.LoginName = loginName;
		GlobalData.CurrentUser.Nickname = nickname;
		GlobalData.CurrentUser.Sex = sexNumber==1?true:false;
	}
}
