/*
 * Runs the automatic login screen. Start picks stored credentials and logs in, or fast-registers a
 * new account with a random password for guests and for missing credentials. Both request paths
 * register UIhandleMessage with the shared CommModule, and the replies drive the next step. A
 * successful registration logs in with the returned name. A successful login saves user state,
 * then loads the room scene or waits for reconnect data. Error replies open dialogs whose OK can
 * go back to the previous scene.
 */
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

using Eldeto.Common;



public class ClickLoginBtn : MonoBehaviour 
{
    private HallModule hall;
    private string account;
    private string password;

    private string errMsgStr;
    private CommModule common;
    /// <summary>
    /// Holds the last fast-registration result. getUsername dereferences it, so it must be set
    /// before that call.
    /// </summary>
    private SCMFastRegResult ret;

    /// <summary>
    /// Starts at -1 and becomes 1 on success or 0 on failure. Only login results that arrive while
    /// it is -1 are handled, so each instance processes one login reply.
    /// </summary>
    private int loginSuccess = -1;

    public UISprite loadingPic;

    public static UISprite loginWordSprite = null;
    /// <summary>
    /// Set from outside. When true, Start skips the stored credentials and fast-registers.
    /// </summary>
    public static bool isGuest = false;

    // Use this for initialization
    void Start()
    {
        
        DebugManager.Log("logining Start");
        CommModule.AddStaticUiMsgHandler(new UiMsgHandler(Notify.ShowNotify));
        // Clears queued messages and any earlier reconnect data before this scene's requests go
        // out.
        CommModule.ClearMsgQueue();
        GlobalData.cutReturnData = null;
        GlobalData.has_enterroom = false;
        if (loginWordSprite != null) AdjustPosition();

        if (GlobalData.isStartGameScene)
        {
            if (!isGuest)
            {
                // The JavLogo credentials are used when Password_Other is empty, or when both
                // passwords are set and differ. Otherwise the stored username and Password_Other
                // are used.
                if ((!string.IsNullOrEmpty(SelfUserInfo.Password_Other) && !string.IsNullOrEmpty(JavLogo.Password)
                          && !SelfUserInfo.Password_Other.Equals(JavLogo.Password)) || string.IsNullOrEmpty(SelfUserInfo.Password_Other))
                {
                    account = JavLogo.LoginName;
                    password = JavLogo.Password;
                }
                else
                {
                    account = SelfUserInfo.Username;
                    password = SelfUserInfo.Password_Other;
                }
            }
        }
        else
        {
            account = SelfUserInfo.Username;
            password = SelfUserInfo.Password;
        }
        GlobalData.isConnecting = true;
        // An empty account or password also falls back to registration. For example, account "a"
        // with an empty password registers a new account.
        if (isGuest)
        {
            SendQuickRegisterRequest();
        }
        else if (account != null && account.Length > 0 && password != null && password.Length > 0)
        {
            SendLoginRequest();
        }
        else
        {
            SendQuickRegisterRequest();
        }

       
    }

    private void AdjustPosition()
    {
        // Puts the loading icon left of the word sprite with a 20-pixel gap, using integer halves.
        // A word width of 200 and an icon width of 40 give x = -100 - 20 - 20 = -140.
        loadingPic.gameObject.transform.localPosition = new Vector3(-loginWordSprite.width / 2 - loadingPic.width / 2 - 20,
                                                                        loadingPic.gameObject.transform.localPosition.y,
                                                                        loadingPic.gameObject.transform.localPosition.z);
        loadingPic.MakePixelPerfect();
    }

    private void SendLoginRequest()
    {
        if (loginWordSprite != null)
        {
            loginWordSprite.spriteName = "logining_word";
            loginWordSprite.MakePixelPerfect();
            AdjustPosition();
        }

        DebugManager.Log("SelfUserInfo.Username ", SelfUserInfo.Username);
        DebugManager.Log("GlobalData.VerifyCode ", GlobalData.VerifyCode);

        if (isGuest)
        {
            GlobalData.isStartGameScene = false;
        }
        common = CommModule.Singleton;
        common.RegUiMsgHandler(new UiMsgHandler(UIhandleMessage));
        // Repeats Start's credential test. Guests and the JavLogo case pass false, and the
        // Password_Other case passes true.
        if (isGuest || (!string.IsNullOrEmpty(SelfUserInfo.Password_Other) && !string.IsNullOrEmpty(JavLogo.Password)
            && !SelfUserInfo.Password_Other.Equals(JavLogo.Password)) || string.IsNullOrEmpty(SelfUserInfo.Password_Other))
        {
            CommModule.Login(account, password, GlobalData.VerifyCode, false, 1603220);
        }
        else
        {
            CommModule.Login(account, password, GlobalData.VerifyCode, true, 1603220);
        }

        BaseConfig.Instance().InitWhenLogin(common);

        BaseConfig.Instance().MatchInitWhenLogin();
        // Cleared after each login request, so the next Start reads stored credentials again.
        isGuest = false;
        
    }



    public void ClickDialog(bool isOK)
    {
        if (isOK)
        {
            SceneManager.LoadAppScenes("Start");
        }
    }

    private bool UIhandleMessage(MsgItem item)
    {
        Debug.Log(string.Format("==>> {0}", item));

        // just for those who login successfully already
        if (GlobalData.isStartGameScene && !GlobalData.isConnecting)
        {
            // When the start-scene flow is no longer connecting, every message is ignored and
            // false is returned.
            isGuest = false;
            return false;
        }

        if (item.msg is SCMTaskResult)
        {
            SCMTaskResult ret = (SCMTaskResult)item.msg;
            if (ret.TaskType == 192)
            {
                StatisticsUtil.addErrorCodeEvent("Connecting", "" + ret.ErrorCode);
            }
            else if (ret.TaskType == 1 )
            {
                isGuest = false;
                Dialog.showResult(TextManager.Get("dialog_prompt3"), ClickDialog, false);
            }

        }
        else if (item.msg is SCMFastRegResult)
        {
            // The result is stored in the field so that getUsername can read it later.
            ret = (SCMFastRegResult)item.msg;
            DebugManager.Log("ret.iRes ", ret.Success);

            if (ret.Success)
            {
                DebugManager.Log("quick register  OK -----");

                Register.hasRegister = true;

                JavLogo.deleteCacheData();
                //快速注册才进行登录
                account = ret.ResData.LoginName;
                // SelfUserInfo.Password still holds the random password set before FastRegister,
                // so the new account logs in with the password it registered with.
                password = SelfUserInfo.Password;
                SendLoginRequest();

                return true;
            }
            else
            {
                // The unused random password is dropped before the error dialog appears.
                SelfUserInfo.Password = string.Empty;
                errMsgStr = ret.FailInfo;
                DebugManager.Log("quick register failed ---- ", errMsgStr);
                isGuest = false;

                ShowErrorDialog(errMsgStr);
                return false;
            }
        }
        else if (item.msg is SCMLoginResult && loginSuccess == -1)
        {
            // Only the first login result is handled, because loginSuccess leaves -1 right below.
            DebugManager.LogToFile("login success ---SCMLoginResult-- -------------------");
            SCMLoginResult result = (SCMLoginResult)item.msg;
            DebugManager.Log("result.Success ", result.Success);
            if (result.Success)
            {
                BaseConfig.Instance().LoginSuccess(Global.CurrentUserId_uint);

                DebugManager.Log(">>>>>> userid = {0}, {1}", result.UserData.userID, result.UserData._userID);
                GlobalData.CurrentUser.LoginName = account;
                SelfUserInfo.setUserInfo(result.UserData);
                loginSuccess = 1;

                GlobalData.CurrentUser.Coin = 0;
                SelfUserInfo.saveLocalUserInfo();
                if (!string.IsNullOrEmpty(PlayerPrefs.GetString("cache_name")))
                {
                    PlayerPrefs.DeleteKey("cache_name");
                    PlayerPrefs.DeleteKey("cache_password");
                }
                JavLogo.deleteCacheData();
                SelfUserInfo.Username = account;
                // A stored Password_Other that differs from the password just used is cleared.
                if (!string.IsNullOrEmpty(SelfUserInfo.Password_Other) && !SelfUserInfo.Password_Other.Equals(password))
                {
                    SelfUserInfo.Password_Other = string.Empty;
                    DebugManager.LogWarning("login now");
                }
                // Any non-empty password whose length is not 32 clears HasBindOtherAccount.
                if (!string.IsNullOrEmpty(password) && password.Length != 32)
                {
                    GlobalData.HasBindOtherAccount = string.Empty;
                    DebugManager.LogWarning("login GlobalData.HasBindOtherAccount " + GlobalData.HasBindOtherAccount);
                }


                SelfUserInfo.Password = password;
                if (GlobalData.LastScenes.Equals("Start"))
                {
                    SelfUserInfo.IsGuestAccount = string.Empty;
                }

                // Set only by a successful fast registration, and reset here so a later login is
                // not marked as a guest registration.
                if (Register.hasRegister)
                {
                    Register.hasRegister = false;
                    SelfUserInfo.IsGuestAccount = "GuestAccount";

                    RecordRegisterHelper.recordRegisterMethod(result.UserData._userID);

                }

                common.SendBindInfo();

                BaseConfig.Instance().taskLoginTask(GlobalData.CurrentUser.Uid, 2);

                // serverID 0 goes straight to the room scene, unless an iOS forced update applies.
                // Any other value sets bIsBreakReturn and stays, waiting for the room or reconnect
                // messages handled below.
                if (result.UserData.serverID == 0)
                {
                    Global.bIsBreakReturn = false;
                    if (!PlatformHelper.IsIOSForceUpdate())
                    {
                        SceneManager.LoadAppScenes("RoomChoose");
                    }
                }
                else
                {
                    Global.bIsBreakReturn = true;
                }
                return true;
            }
            else
            {
                loginSuccess = 0;

                errMsgStr = result.ErrorInfo;
                string errmsg = null;
                DebugManager.Log("login failed ", errMsgStr);
                WPServer_Login_Ret loginRet = result.LoginRet;
                DebugManager.Log("login res -- " + loginRet.iRes);
                if (errmsg != null)
                {
                    StatisticsUtil.addErrorEvent("Connecting", "Msg " + errmsg);
                }
                ShowErrorDialog(errMsgStr);


                return false;
            }
        }
        else if (item.idMain == 8)
        {
        }
        else if (item.idMain == 3)
        {
            if (item.idSub == 37)
            {
                WPServer_HallLogin_Ret ret = (WPServer_HallLogin_Ret)item.msg;
                if (ret.iRes != 0)
                    Dialog.Show(ret.FailInfo, ClickBtn);

            }
            else if (item.idSub == 40)
            {
                WPServer_Hall_UserData22 userInfo = (WPServer_Hall_UserData22)item.msg;
                // Only the entry for the current user is checked. Room 0 or station 0 leaves the
                // room and loads the room scene.
                foreach (WPServer_Hall_UserData22_Node info in userInfo.Items)
                {
                    if (info._userID == HallLogic.m_selfinfo.dwUserID)
                    {
                        if (info.roomID == 0 || info.roomStation == 0)
                        {
                            common.SendRoomLeft();
                            Global.bIsBreakReturn = false;
                            SceneManager.LoadAppScenes("RoomChoose");
                        }
                        break;
                    }
                }

            }
            else if (item.idSub == 51)
            {

                BaseConfig.Instance().HandleCutUserReturn((WP_WPServe_CutUser_Return)item.msg);
            }
            else if (item.idSub == 66)
            {
                WP_WPServer_Hint_Msg ret = (WP_WPServer_Hint_Msg)item.msg;

                StatisticsUtil.addErrorEvent("Connecting", "HINT_MSG " + ret.HintString);
                Dialog.Show(ret.HintString, ClickBtn);
            }
            else if (item.idSub == 50)
            {
                WP_WPServer_Hint_Msg_Ex ret = (WP_WPServer_Hint_Msg_Ex)item.msg;
                StatisticsUtil.addErrorEvent("Connecting", "HINT_MSG_EX " + ret.HintString);
                Dialog.Show(ret.HintString, ClickBtn);
            }
            else if (item.idSub == 144)
            {
                StatisticsUtil.addErrorEvent("Connecting", "SERVER_CUT 网络连接断开，请重新登录");
                Dialog.Show("网络连接断开，请重新登录！", ClickBtn);

            }
            else if (item.idSub == 123)
            {
                WPServer_Mobile_Bind_UserID ret = (WPServer_Mobile_Bind_UserID)item.msg;
                DebugManager.LogWarning("bind info ret.myUserID " + ret.myUserID);
                DebugManager.LogWarning("bind info ret.strMobile " + ret.strMobile);
                // The number is kept only when the bind reply is for the current user; otherwise
                // it is cleared.
                if (ret.myUserID == HallLogic.m_selfinfo.dwUserID)
                {
                    GlobalData.bind_mobile_number = ret.strMobile;
                }
                else
                {
                    GlobalData.bind_mobile_number = string.Empty;
                }
            }
        }
        else if (item.idMain == 18)
        {
            if (item.idSub == 6)
            {
                // Stored for the gaming scene. Start clears this value on the next entry to the
                // login screen.
                GlobalData.cutReturnData = item;

                SceneManager.LoadAppScenes("gaming");

            }
        }
        else
        {
            DebugManager.Log("{0}--{1}, {2}", item.idMain, item.idSub, item.msg);
        }
        return false;
    }

    private void GotoVerfify(bool isOK)
    {
        if (isOK)
        {
            // Coming from the start scene records Start as the last scene before Verify loads.
            if (GlobalData.isStartGameScene)
            {
                GlobalData.LastScenes = "Start";
            }
            SceneManager.LoadScenes("Verify");
        }
    }

    private void ClickBtn(bool isOK)
    {
        if (isOK)         
        {         
            // OK goes back only when the last scene was Start or Register; otherwise the dialog
            // just closes.
            if (GlobalData.LastScenes.Equals("Start") || GlobalData.LastScenes.Equals("Register"))         
            {             
                GlobalData.LastScenes = "Start";             
                SceneManager.BackScenes();         
            }     
        } 
    }

    private void SendQuickRegisterRequest()
    {
        if (loginWordSprite != null)
        {
            loginWordSprite.spriteName = "registering_word";
            loginWordSprite.MakePixelPerfect();
            AdjustPosition();
        }

        common = CommModule.Singleton;
        common.RegUiMsgHandler(new UiMsgHandler(UIhandleMessage));
        // Stored before the request so that the success reply can reuse it for the login.
        SelfUserInfo.Password = StringUtil.getRandomPassword();
        CommModule.FastRegister(SelfUserInfo.Password, conn.TGID);
        DebugManager.Log("SendQuickRegisterRequest-------->>>>>>");

    }

    private void getUsername()
    {
        // Copies names only from a successful result that has a login name.
        if (ret.Success && ret.ResData.LoginName != null)
        {
            SelfUserInfo.Username = ret.ResData.LoginName;
            SelfUserInfo.Nickname = ret.ResData.NickName;
            GlobalData.CurrentUser.LoginName = ret.ResData.LoginName;
        }
    }

    private void ShowErrorDialog(string str)
    {
        DebugManager.Log("quick loging show error " + str + "<<--");
        if (!string.IsNullOrEmpty(str))
        {
            // Six-digit codes in square brackets have the shape of the colour tags used in label
            // text, so they are shown in parentheses: "Error[123456]" becomes "Error(123456)".
            str = System.Text.RegularExpressions.Regex.Replace(str, "\\[(\\d{6})\\]", "($1)");
            Dialog.Show(str, ClickBtn);
            StatisticsUtil.addErrorEvent("Connecting", "other " + str);
        }
        else
        {
            // An empty error falls back to a generic prompt, and the failure is recorded as an
            // empty-message event.
            Dialog.Show(TextManager.Get("dialog_prompt3") + "[489]", ClickBtn);
            StatisticsUtil.addErrorEvent("Connecting", "空错误信息");
        }    
    }
}
