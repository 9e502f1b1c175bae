/*
 * Builds and runs the client's multi-step network tasks for login, registration, account changes,
 * room and private-box entry, and table changes, and sends single request messages for other hall
 * features. Each DoTask method assembles an ordered MsgCmdItem array and hands it, with a typed
 * state object, to MsgCmdManager.Singleton.RunTask. Per-step callbacks such as OnLoginRet read the
 * replies and fill that state, which is reachable as MsgCmdManager.Singleton.Var. onCmdReady can
 * rewrite a command just before it goes out. When a task ends, onTaskDone picks a completion
 * handler from the runtime type name of Var and reports to the UI through HandleUiMessages, while
 * room entry runs on its own worker thread that coordinates with the task callbacks through reset
 * events and shared fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Eldeto.Common
{
    /// <summary>
    /// Keeps the login state that later tasks reuse. DoTaskLogin and the modify flows store the
    /// user name, password and digest here, and the enter-room and box requests read those values
    /// back when they are built.
    /// </summary>
    public class BaseModule : RootModule
    {
        /// <summary>
        /// Backing field for UserId. OnLoginRet writes it from the login user data, and it is the
        /// default target of the follow-up requests sent after login.
        /// </summary>
        private uint _UserId;

        /// <summary>
        /// Server id of the room currently being tried. tryEnterRoom2015 sets it at the start of
        /// each attempt, and it is zeroed when a hall login or an enter-room reply fails.
        /// </summary>
        protected volatile uint m_GameSvrId;

        /// <summary>
        /// Confirmed game server id. It is zeroed at the start of every attempt and set only by a
        /// successful OnEnterRoomResp, so it reads 0 while an attempt is pending or after one has
        /// failed.
        /// </summary>
        protected volatile uint m_GameSvrId_OK;

        /// <summary>
        /// Bind code passed to the last DoTaskLogin call.
        /// </summary>
        protected string m_bindcode = "";

        /// <summary>
        /// Pending values from the latest modify request. OnModifyInfo and OnTaskModify copy them
        /// into the stored credentials and self info once the server reports success, and an empty
        /// string means that field was not changed.
        /// </summary>
        protected string m_newPsw = "";

        protected string m_newName = "";

        protected string m_newNickName = "";

        public string m_newNickName_Vip = "";

        protected string m_username = "";

        protected string m_password = "";

        /// <summary>
        /// An empty value makes the enter-room and box requests send the plaintext m_password; a
        /// non-empty value makes them send this digest instead. It is set from psw when a login is
        /// marked as encrypted, and cleared on a plaintext login and whenever a new password is
        /// applied.
        /// </summary>
        protected string m_password_md5 = "";

        /// <summary>
        /// Client version field. DoTaskLogin overwrites it with its clientVer argument.
        /// </summary>
        protected uint m_i_client_ver = 1603220u;

        /// <summary>
        /// Manual-reset event that ends the wait inside tryEnterRoom2015. OnConnectGsSimpleRet and
        /// StopTaskEnterRoom set it, and each attempt resets it before running its task.
        /// </summary>
        private ManualResetEvent m_evtConnGsDone = new ManualResetEvent(false);

        private AutoResetEvent m_areStop = new AutoResetEvent(false);

        private AutoResetEvent m_areResult = new AutoResetEvent(false);

        /// <summary>
        /// Stop flag for the enter-room worker thread. StopTaskEnterRoom sets it, it is reset just
        /// before a new worker starts, and the worker polls it between attempts and while waiting.
        /// </summary>
        private ManualResetEvent m_evtStopEnterRoomThread = new ManualResetEvent(false);

        /// <summary>
        /// Field type from the last DoTaskEnterRoom2015 call. It starts at COUNT, so the first
        /// valid call always stores its value.
        /// </summary>
        private EM_FIELD_TYPE m_fieldType = EM_FIELD_TYPE.COUNT;

        /// <summary>
        /// The task steps built below use literal ids from these thousand blocks, usually counting
        /// up by 10 inside a block. For example, DoTaskLogin uses 2000 to 2060 and
        /// DoTaskChangeTableEx uses 9000 and 9010.
        /// </summary>
        private const int ID_REGISTER = 1000;

        private const int ID_REGISTER_FAST = 1200;

        private const int ID_REGISTER_TG = 1300;

        private const int ID_REGISTER_PHONE = 1400;

        private const int ID_REGISTER_QUICK = 1500;

        private const int ID_REGISTER_MACHINE = 1600;

        private const int ID_REGISTER_VERIFY = 1700;

        private const int ID_LOGIN = 2000;

        private const int ID_LOGIN3RD = 3000;

        private const int ID_MODIFY = 4000;

        private const int ID_ENTER_ROOM = 5000;

        private const int ID_CHANGE_TABLE = 6000;

        private const int ID_AHYD_CHECKCODE = 7000;

        private const int ID_AHYD_PSW = 8000;

        private const int ID_CHANGE_TABLE_EX = 9000;

        /// <summary>
        /// Static room chosen by the latest enter-room attempt or box request. OnEnterRoomResp and
        /// OnUserComeInRoomEx promote it to HallLogic's current room on success, and a come-in-room
        /// failure sets it to null. Being static, it is shared by every instance.
        /// </summary>
        public static ServerRoom _LastRoom = null;

        /// <summary>
        /// The setter logs every assignment, which shows when login data has changed the user id.
        /// </summary>
        protected uint UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                _UserId = value;
                Debugger.Log(">>> SetUserId: {0}/{1}", value, _UserId);
            }
        }

        /// <summary>
        /// Returns only the confirmed id, so callers see 0 until OnEnterRoomResp has accepted the
        /// room.
        /// </summary>
        [Obsolete("请换用HallLogic.CurrentRoomId或HallLogic.CurrentRoom..server_id.")]
        internal uint GameSvrId
        {
            get
            {
                return m_GameSvrId_OK;
            }
        }

        /// <summary>
        /// Process-wide server list. It is cleared at the start of each login and then filled in
        /// OnTaskLoginRet with the nodes that belong to this game and are score rooms.
        /// </summary>
        private static SCMServerList m_gameServerList = SCMServerList.Singleton;

        /// <summary>
        /// Result object reported at the end of a login task. Step callbacks overwrite FailInfo,
        /// ErrorFlag and ErrorCode as the task advances, so the values from the last step that ran
        /// reach OnTaskLoginRet.
        /// </summary>
        private SCMLoginResult mLoginResult = new SCMLoginResult(false);

        private SCMFastRegResult fastRegResult = default(SCMFastRegResult);

        /// <summary>
        /// Registration result. Its ErrorFlag is set to ERR_CONNECT when a machine-number
        /// registration starts, and the step callbacks move it on from there.
        /// </summary>
        private SCMRegisterResult mRegisterResult = default(SCMRegisterResult);

        /// <summary>
        /// Static, so the MsgCmdManager callbacks are bound only once per process, to the methods
        /// of the first instance built with the parameterless constructor; every later instance
        /// shares them.
        /// </summary>
        private static bool m_CmdCbsHasSet = false;

        private WPServer_Modify_Info_Res m_modifyInfoRes = new WPServer_Modify_Info_Res();

        private WPServer_GetCheckCode_Res m_CheckCodeRes = new WPServer_GetCheckCode_Res();

        private WPServer_GetNewPassword_Res m_NewPasswordRes = new WPServer_GetNewPassword_Res();

        /// <summary>
        /// Enter-room worker thread. It is null when no worker has been started or after
        /// StopTaskEnterRoom.
        /// </summary>
        private Thread m_threadEnterRoom;

        /// <summary>
        /// Table and chair from the last find-seat reply. They are static because onCmdReady copies
        /// them into the come-in-room message of the change-table task.
        /// </summary>
        private static volatile ushort m_idTable;

        private static byte m_idChair;

        public static ServerRoom LastRoom
        {
            get
            {
                return _LastRoom;
            }
            set
            {
                _LastRoom = value;
            }
        }

        public string Password
        {
            get
            {
                return m_password;
            }
            set
            {
                m_password = value;
            }
        }

        public ushort GameId
        {
            get
            {
                return Pub.GAME_ID;
            }
        }

        /// <summary>
        /// The callback-taking constructor below never binds these callbacks, so at least one
        /// parameterless construction must happen before any task can report completion here.
        /// </summary>
        public BaseModule()
        {
            if (!m_CmdCbsHasSet)
            {
                MsgCmdManager.Singleton.SetCallBacks(onCmdReady, onTaskDone);
                m_CmdCbsHasSet = true;
            }
        }

        public BaseModule(CbOnError onError, CbOnSendOk onSendOk = null, CbOnConnect onConnect = null, CbOnDisconnect onDisconnect = null) : base(onError, onSendOk, onConnect, onDisconnect)
        {
        }

        /// <summary>
        /// Step callback for the modify task. The step flags in the reply decide which pending
        /// values apply. For example, with IsStepPassword set and m_newPsw "abc", m_password
        /// becomes "abc" and the digest is cleared, so later enter requests send the plaintext
        /// password. When the reply reports failure, the task is stopped here.
        /// </summary>
        public bool OnModifyInfo(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            Debugger.LogTime(">>>OnModifyInfo: {0} [{1}]", m_modifyInfoRes.Success, ary.Count);
            if (ary == null || ary.Count <= 0)
            {
                return false;
            }
            // The reply is kept in a field so that OnTaskModify can mark it as failed if the whole
            // task fails.
            m_modifyInfoRes = (WPServer_Modify_Info_Res)ary[0];
            Debugger.Log(">>>OnModifyInfo: {0}", m_modifyInfoRes);
            if (m_modifyInfoRes.Success)
            {
                if (m_modifyInfoRes.IsStepPassword && !string.IsNullOrEmpty(m_newPsw))
                {
                    Debugger.LogTime(">>>OnModifyInfo: {0}, old={1}, new={2}", m_modifyInfoRes.Success, "***", "***");
                    m_password = m_newPsw;
                    m_password_md5 = "";
                }
                if (m_modifyInfoRes.IsStepNickname && !string.IsNullOrEmpty(m_newNickName))
                {
                    Debugger.LogTime(">>>OnModifyInfo: {0}, old={1}, new={2}", m_modifyInfoRes.Success, m_username, m_newName);
                    // Marks the nickname as changed for the rest of the client and updates the
                    // cached self info straight away.
                    HallLogic.ChangedNickName = true;
                    HallLogic.m_selfinfo.Nickname = m_newNickName;
                }
            }
            else
            {
                Debugger.LogTime("Stop this task now.");
                MsgCmdManager.Singleton.StopTask(false);
            }
            return m_modifyInfoRes.Success;
        }

        /// <summary>
        /// Copies the account fields from the reply into the VarFastReg that is the task's state.
        /// OnTaskFastRegister repeats the same copy from the task results when the task ends.
        /// </summary>
        public bool OnFastRegRet(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            if (ary == null || ary.Count <= 0)
            {
                return false;
            }
            WRServer_Register_TGIDFast_Res res = (WRServer_Register_TGIDFast_Res)ary[0];
            VarFastReg varFastReg = (VarFastReg)MsgCmdManager.Singleton.Var;
            varFastReg.LoginName = res.LoginName;
            varFastReg.NickName = res.NickName;
            varFastReg.FailInfo = res.FailInfo;
            varFastReg.Sex = res.Sex;
            return res.Success;
        }

        /// <summary>
        /// Only FailInfo is carried into the task state; the return value comes from the reply's
        /// Success flag.
        /// </summary>
        private bool OnRegisterQuicklyRet(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            Debugger.LogTimeErr("OnRegisterQuicklyRet: {0}, {1}, {2}", success, ids, ary.Count);
            if (ary == null || ary.Count <= 0)
            {
                return false;
            }
            WRServer_RegisterQuickly_Res res = (WRServer_RegisterQuickly_Res)ary[0];
            VarRegisterQuickly varRegisterQuickly = (VarRegisterQuickly)MsgCmdManager.Singleton.Var;
            varRegisterQuickly.FailInfo = res.FailInfo;
            Debugger.LogTimeErr("OnRegisterQuicklyRet: {0}", res.FailInfo);
            return res.Success;
        }

        /// <summary>
        /// Step callback for machine-number registration. On an empty reply it stops the task
        /// itself and marks the result ERR_OTHER. On a reply that reports failure it also stops the
        /// task, but only after the reply's fields, including the user id, have been copied into
        /// the state and into HallLogic's global user data.
        /// </summary>
        private bool OnRegisterWithMachineNumber(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            Debugger.LogTime("OnRegisterWithMachineNumber: {0}, {1}, {2}", success, ids, ary.Count);
            if (ary == null || ary.Count <= 0)
            {
                MsgCmdManager.Singleton.StopTask(false);
                mRegisterResult.ErrorFlag = EM_ERROR_FLAG.ERR_OTHER;
                return false;
            }
            WRServer_Reg_Resp resp = (WRServer_Reg_Resp)ary[0];
            Debugger.LogTime("OnRegisterWithMachineNumber: result={0}", resp);
            VarRegisterWithMachineNumber varRegisterWithMachineNumber = (VarRegisterWithMachineNumber)MsgCmdManager.Singleton.Var;
            varRegisterWithMachineNumber.LoginName = resp.LoginName;
            varRegisterWithMachineNumber.NickName = resp.NickName;
            varRegisterWithMachineNumber.FailInfo = resp.FailInfo;
            varRegisterWithMachineNumber.PswMD5 = resp.PswMD5;
            varRegisterWithMachineNumber.UserId = resp.userId;
            HallLogic.UserDataEx.userData.dwUserId = resp.userId;
            if (!resp.Success)
            {
                Debugger.LogTimeErr("OnRegisterWithMachineNumber: {0}", resp.FailInfo);
                MsgCmdManager.Singleton.StopTask(false);
            }
            return resp.Success;
        }

        /// <summary>
        /// Same shape as the machine-number handler, but it copies only the login name, nickname
        /// and failure text; it carries no digest or user id.
        /// </summary>
        private bool OnRegisterNewGame(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            Debugger.LogTime("OnRegisterNewGame: {0}, {1}, {2}", success, ids, ary.Count);
            if (ary == null || ary.Count <= 0)
            {
                MsgCmdManager.Singleton.StopTask(false);
                mRegisterResult.ErrorFlag = EM_ERROR_FLAG.ERR_OTHER;
                return false;
            }
            WRServer_NewGameReg_Resp resp = (WRServer_NewGameReg_Resp)ary[0];
            Debugger.LogTime("OnRegisterNewGame: result={0}", resp);
            VarRegisterNewGame varRegisterNewGame = (VarRegisterNewGame)MsgCmdManager.Singleton.Var;
            varRegisterNewGame.LoginName = resp.LoginName;
            varRegisterNewGame.NickName = resp.NickName;
            varRegisterNewGame.FailInfo = resp.FailInfo;
            if (!resp.Success)
            {
                Debugger.LogTimeErr("OnRegisterWithMachineNumber: {0}", resp.FailInfo);
                MsgCmdManager.Singleton.StopTask(false);
            }
            return resp.Success;
        }

        /// <summary>
        /// Step callback for the change-table tasks. The reply's station is 1-based while
        /// curr_station is 0-based, so station 3 becomes 2. Table and chair also go into the
        /// statics that onCmdReady uses for the come-in-room step.
        /// </summary>
        public bool OnFindSeatEx(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            if (ary == null || ary.Count <= 0)
            {
                return false;
            }
            WP_WPServerFindSeatRes seatRes = (WP_WPServerFindSeatRes)ary[0];
            HallLogic.curr_station = (byte)(seatRes.byRoomStation - 1);
            VarChangeTable varChangeTable = (VarChangeTable)MsgCmdManager.Singleton.Var;
            varChangeTable.idTable = seatRes.byRoomID;
            varChangeTable.idChair = seatRes.byRoomStation;
            m_idTable = seatRes.byRoomID;
            m_idChair = seatRes.byRoomStation;
            // Landing on the same table as before cancels the change. The generic UI result is
            // switched off, the task is stopped, and a cancel result with code 162 is posted
            // instead. The method still returns true.
            if (varChangeTable.idTable == varChangeTable.idTable_last)
            {
                MsgCmdManager.Singleton.NotifyUiTaskResult = false;
                MsgCmdManager.Singleton.StopTask(false);
                HandleUiMessages(1, 252, new SCMTaskResult(true, 162, "0换桌取消（与原桌号相同）", "cancel", null));
            }
            return true;
        }

        /// <summary>
        /// Checks only that a reply arrived; the reply's content is not read.
        /// </summary>
        public bool OnRegRet(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            if (ary == null || ary.Count <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the proxy-address reply. It first presets a timeout failure, so a call with
        /// success false returns false and leaves that text in the login result. A reply that
        /// reports failure gets code 20001 and stops the task. Otherwise the proxy address is
        /// stored for onCmdReady, which uses it to fill the placeholder CmdConnect(0u, 0) in the
        /// next step.
        /// </summary>
        public bool OnRequestProxyRet(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            if (ary == null || ary.Count <= 0)
            {
                return false;
            }
            mLoginResult.FailInfo = "网络异常!";
            mLoginResult.ErrorFlag = EM_ERROR_FLAG.ERR_TIMEOUT;
            if (success)
            {
                WCServer_Client_Request_Proxy_Ret proxyRet = (WCServer_Client_Request_Proxy_Ret)ary[0];
                if (!proxyRet.Success)
                {
                    mLoginResult.FailInfo = "网络异常! (代理服务器连接失败)";
                    mLoginResult.ErrorCode = 20001u;
                    Debugger.LogTimeErr(mLoginResult.FailInfo);
                    mLoginResult.ErrorFlag = EM_ERROR_FLAG.ERR_RET_FAIL;
                    MsgCmdManager.Singleton.StopTask(false);
                    return false;
                }
                string text = Utils.IpString(proxyRet.localIP);
                int localPort = proxyRet.localPort;
                Debugger.LogTime("<=== PROXY {0}:{1} ===>", text, localPort);
                // With a fixed proxy configured, the stored address stays unchanged and the reply
                // only reaches VarLogin.
                if (!Pub.PROXY_IP_PORT_FIXED)
                {
                    Pub.PROXY_SERVER_IP = text;
                    Pub.PROXY_SERVER_IP_DW = proxyRet.localIP;
                    Pub.PROXY_SERVER_PORT = localPort;
                }
                // An as-cast is used because the AHYD and third-party tasks share this callback
                // with other state types. When Var is not a VarLogin, the write is skipped.
                VarLogin varLogin = MsgCmdManager.Singleton.Var as VarLogin;
                if (varLogin != null)
                {
                    varLogin.ip = proxyRet.localIP;
                    varLogin.port = proxyRet.localPort;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used only by the MS-connect step of DoTaskLogin. The reply is checked only when success
        /// is true, and a failed reply gets code 20003 and stops the task.
        /// </summary>
        public bool OnConnectMsRet(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            if (ary == null || ary.Count <= 0)
            {
                return false;
            }
            mLoginResult.FailInfo = "网络异常!";
            mLoginResult.ErrorFlag = EM_ERROR_FLAG.ERR_TIMEOUT;
            if (success)
            {
                WPServer_ProxyReg_Ret regRet = (WPServer_ProxyReg_Ret)ary[0];
                if (!regRet.Success)
                {
                    mLoginResult.FailInfo = "网络异常! (MS服务器连接失败)";
                    mLoginResult.ErrorCode = 20003u;
                    mLoginResult.ErrorFlag = EM_ERROR_FLAG.ERR_RET_FAIL;
                    Debugger.LogTimeErr(mLoginResult.FailInfo);
                    MsgCmdManager.Singleton.StopTask(false);
                    return false;
                }
            }
            return success;
        }

        /// <summary>
        /// Used both by the login-request step and by the trailing wait step. HallLogic.OnLine
        /// takes the reply's Success before iRes is checked. Any non-zero iRes stops the task and
        /// returns false. A user-data item sets UserId. Otherwise the incoming success value is
        /// returned.
        /// </summary>
        public bool OnLoginRet(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            mLoginResult.ErrorFlag = EM_ERROR_FLAG.ERR_TIMEOUT;
            foreach (object item in ary)
            {
                if (item is WPServer_Login_Ret)
                {
                    WPServer_Login_Ret loginRet = (WPServer_Login_Ret)item;
                    HallLogic.OnLine = loginRet.Success;
                    if (loginRet.iRes != 0)
                    {
                        MsgCmdManager.Singleton.StopTask(false);
                        mLoginResult.ErrorFlag = EM_ERROR_FLAG.ERR_RET_FAIL;
                        return false;
                    }
                }
                else if (item is WPServer_Login_UserData)
                {
                    WPServer_Login_UserData userData = (WPServer_Login_UserData)item;
                    UserId = userData._userID;
                }
            }
            return success;
        }

        /// <summary>
        /// Sets bConnectNext to the opposite of the reply's success and writes the changed state
        /// back into Var. It then sets the event that releases tryEnterRoom2015's wait. On failure
        /// it suppresses the generic result and stops the task, so tryEnterRoom2015 returns false
        /// and the caller moves on to the next room. If the first item is some other type, the
        /// incoming success value passes through.
        /// </summary>
        public bool OnConnectGsSimpleRet(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            if (ary[0] is WPServer_CONNECT_GS_Simple_Ret)
            {
                WPServer_CONNECT_GS_Simple_Ret connectRet = (WPServer_CONNECT_GS_Simple_Ret)ary[0];
                VarEnterRoom varEnterRoom = (VarEnterRoom)MsgCmdManager.Singleton.Var;
                varEnterRoom.bConnectNext = !connectRet.Success;
                MsgCmdManager.Singleton.Var = varEnterRoom;
                m_evtConnGsDone.Set();
                if (!connectRet.Success)
                {
                    MsgCmdManager.Singleton.NotifyUiTaskResult = false;
                    MsgCmdManager.Singleton.StopTask(false);
                }
                return connectRet.Success;
            }
            return success;
        }

        /// <summary>
        /// Items are examined in order. A UserData22 item that comes before the login reply marks a
        /// cut-user return, and a successful reply then posts code 163 and stops the task with the
        /// generic result switched off. A failed reply zeroes m_GameSvrId and stops the task. The
        /// first login reply decides the return value.
        /// </summary>
        public bool OnHallLoginRet(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            Debugger.Log("OnHallLoginRet: success={0}, ids={1}, var={2}", success, ids, MsgCmdManager.Singleton.Var);
            VarEnterRoom varEnterRoom = (VarEnterRoom)MsgCmdManager.Singleton.Var;
            foreach (object item in ary)
            {
                if (item is WPServer_HallLogin_Ret)
                {
                    WPServer_HallLogin_Ret hallLoginRet = (WPServer_HallLogin_Ret)item;
                    if (!hallLoginRet.Success)
                    {
                        m_GameSvrId = 0u;
                        MsgCmdManager.Singleton.StopTask(false);
                    }
                    if (hallLoginRet.Success && varEnterRoom.isCutUserReturnII)
                    {
                        HandleUiMessages(1, 252, new SCMTaskResult(true, 163, "II型断线重入", "0", null));
                        Debugger.LogTime("<--------------------------->");
                        MsgCmdManager.Singleton.NotifyUiTaskResult = false;
                        MsgCmdManager.Singleton.StopTask(false);
                        Debugger.LogTime("<===========================>");
                    }
                    return hallLoginRet.Success;
                }
                if (item is WPServer_Hall_UserData22)
                {
                    // Only the first node is checked; a non-zero room and a non-zero station
                    // together mean the user is still seated.
                    WPServer_Hall_UserData22_Node node = ((WPServer_Hall_UserData22)item).Items[0];
                    if (node.roomID != 0 && node.roomStation != 0)
                    {
                        varEnterRoom.isCutUserReturnII = true;
                        Debugger.LogTime("<CutUserReturn II>");
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Matches each item on its runtime class name, and the first matching item decides the
        /// outcome. The success name makes LastRoom the current room, and either failure name
        /// clears LastRoom and returns false.
        /// </summary>
        public bool OnUserComeInRoomEx(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            foreach (object item in ary)
            {
                string text;
                if ((text = item.GetType().Name) != null)
                {
                    switch (text)
                    {
                        case "WP_WPServe_UserComeInRoomEX":
                            HallLogic.CurrentRoom = LastRoom;
                            return success;
                        case "WPServer_ComeInRoomFail21":
                        case "WPServer_ComeInRoomFail":
                            LastRoom = null;
                            return false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Builds the seven-slot login task. Two connect steps reach the proxy, by way of the
        /// center server only when needed. These are followed by the MS-connect step, the login
        /// request and a wait step for the login data. Shared caches are cleared before the task
        /// runs.
        /// </summary>
        public void DoTaskLogin(string name, string psw, bool isVisitor = false, string bindcode = "", bool pswEncrypted = false, uint clientVer = 201603220u)
        {
            m_username = name;
            m_password = psw;
            m_bindcode = bindcode;
            m_i_client_ver = clientVer;
            mLoginResult.FailInfo = "";
            Debugger.Log("=-=> DoTaskLogin(): {0}, {1}, {2}, {3}", Pub.PROXY_IP_PORT_FIXED, Pub.NetProviderChanged, Pub.PROXY_SERVER_IP, Pub.PROXY_SERVER_PORT);
            MsgCmdItem[] array = new MsgCmdItem[7];
            string host;
            int port;
            // Takes the short path when the proxy is fixed, or when the network provider has not
            // changed and a proxy address is already known. For example, a known IP with port 8000
            // skips the center server, while port 0 forces the full path.
            if (Pub.PROXY_IP_PORT_FIXED || (!Pub.NetProviderChanged && !string.IsNullOrEmpty(Pub.PROXY_SERVER_IP) && Pub.PROXY_SERVER_PORT > 0))
            {
                SySocket.NeedUseIpList = false;
                // CmdNull items keep step ids 2000 and 2010 in place while the center-server
                // connect and the proxy request are skipped.
                array[0] = new MsgCmdItem(2000, new CmdNull(null), null);
                array[1] = new MsgCmdItem(2010, new CmdNull(null), null);
                array[2] = new MsgCmdItem(2020, new CmdConnect(Pub.PROXY_SERVER_IP, Pub.PROXY_SERVER_PORT), null, 30000, MsgCmdItem.CmdType.CMD_CONNECT);
            }
            else
            {
                // Full path: connect to the current center address, ask it for a proxy, then
                // connect to the address that OnRequestProxyRet stored.
                Pub.GetCurrentIpPort(out host, out port);
                array[0] = new MsgCmdItem(2000, new CmdConnect(host, port), null, 30000, MsgCmdItem.CmdType.CMD_CONNECT);
                array[1] = new MsgCmdItem(2010, new WCServer_Client_Request_Proxy_Ex(GameId, Pub.NetType, Pub.ProviderType, 0, 0, 0), OnRequestProxyRet);
                // The 0 and 0 address is a placeholder. onCmdReady replaces it with the stored
                // proxy address before the connect runs.
                array[2] = new MsgCmdItem(2020, new CmdConnect(0u, 0), null, 30000, MsgCmdItem.CmdType.CMD_CONNECT, true);
            }
            array[3] = new MsgCmdItem(2030, new WPServer_CONNECT_MS(1u), OnConnectMsRet);
            Debugger.LogTime(">p>s>w> {0}: {1}", pswEncrypted, string.IsNullOrEmpty(m_password_md5) ? "" : "***");
            // An encrypted password is sent as a digest with id 2050 and remembered for room
            // entry; a plain one uses id 2051 and clears the stored digest.
            if (pswEncrypted)
            {
                m_password_md5 = psw;
                array[5] = new MsgCmdItem(2050, new WPServer_Login_MD5(name, psw, false, bindcode), OnLoginRet);
            }
            else
            {
                m_password_md5 = "";
                array[5] = new MsgCmdItem(2051, new WPServer_Login(name, psw, false, bindcode), OnLoginRet);
            }
            // This step sends nothing; it waits for message ids 3 and 7 and passes them to
            // OnLoginRet, which picks up the user id.
            array[6] = new MsgCmdItem(2060, new CmdNull(new Pub.TMsgIds(3, 7, false)), OnLoginRet);
            // Clearing these before the task starts keeps server lists and user data from an
            // earlier session out of this login's results.
            m_gameServerList.Clear();
            HallLogic.score_limit_list.Clear();
            HallLogic.raceserverlist.Clear();
            HallLogic.ClearLevelSvrLst();
            HallLogic.ClearUserData();
            MsgAckQueue.Singleton.Clear();
            // This copy of the credentials is kept only on mLoginResult. The task itself runs with
            // a fresh VarLogin, whose ip and port OnRequestProxyRet fills.
            VarLogin varLogin = new VarLogin();
            varLogin.Account = name;
            varLogin.UsePswMd5 = pswEncrypted;
            varLogin.PswMd5 = pswEncrypted ? psw : "";
            varLogin.Password = !pswEncrypted ? psw : "";
            mLoginResult.TaskVarLogin = varLogin;
            // onCmdReady also resets the flag to ERR_CONNECT whenever a connect command is about
            // to run. OnTaskLoginRet reads the flag to choose between the network-error text and
            // the timeout text.
            mLoginResult.ErrorFlag = EM_ERROR_FLAG.ERR_CONNECT;
            MsgCmdManager.Singleton.RunTask(array, new VarLogin());
        }

        public void DoTaskLogin_3rdParty(ushort loginType3rd, string name, string psw, ushort gameId, bool isVisitor = false, string bindcode = "", string machineNumber = "", string commonInput = "", string specialInput = "", string proxyInput = "")
        {
            // Narrows through byte before the enum cast, so only the low byte survives; for
            // example, 258 becomes 2.
            DoTaskLogin_3rdParty((emLoginType3rd)(byte)loginType3rd, name, psw, gameId, isVisitor, bindcode, machineNumber, commonInput, specialInput, proxyInput);
        }

        public void DoTaskLogin_3rdParty(emLoginType3rd loginType3rd, string name, string psw, ushort gameId, bool isVisitor = false, string bindcode = "", string machineNumber = "", string commonInput = "", string specialInput = "", string proxyInput = "")
        {
            // Always goes through the center server and a requested proxy, and disconnects the
            // packer first so the first connect starts on a fresh link. The final step waits for
            // four message ids: 3 with 7, 11, 12 and 13.
            SySocket.NeedUseIpList = true;
            m_username = name;
            m_password = psw;
            MsgCmdItem[] array = new MsgCmdItem[6] { new MsgCmdItem(3000, new CmdConnect(Pub.CENTER_SERVER_HOST, Pub.CENTER_SERVER_PORT), null, 30000, MsgCmdItem.CmdType.CMD_CONNECT), new MsgCmdItem(3010, new WCServer_Client_Request_Proxy(gameId), OnRequestProxyRet), new MsgCmdItem(3020, new CmdConnect(0u, 0), null, 30000, MsgCmdItem.CmdType.CMD_CONNECT, true), new MsgCmdItem(3030, new WPServer_CONNECT_MS(1u), null, 30000), new MsgCmdItem(3050, new WPServer_Login_3rdParty(loginType3rd, name, psw, false, bindcode, machineNumber, commonInput, specialInput, proxyInput), OnLoginRet, 30000), new MsgCmdItem(3060, new CmdNull(new Pub.TMsgIds(3, 7, false), new Pub.TMsgIds(3, 11, false), new Pub.TMsgIds(3, 12, false), new Pub.TMsgIds(3, 13, false)), OnLoginRet) };
            m_gameServerList.Clear();
            HallLogic.score_limit_list.Clear();
            HallLogic.raceserverlist.Clear();
            HallLogic.ClearLevelSvrLst();
            HallLogic.ClearUserData();
            m_packer.Disconnect();
            MsgAckQueue.Singleton.Clear();
            MsgCmdManager.Singleton.RunTask(array, new VarLogin());
        }

        /// <summary>
        /// Differs from the other third-party login in three ways: it uses Proxy_Ex for the proxy
        /// request, it sends Reg_3rdParty instead of Login_3rdParty, and its state is
        /// VarLogin_3rdParty. For that state type, onTaskDone runs OnTaskLoginRet and then posts
        /// code 169.
        /// </summary>
        public void DoTaskLogin_3rdParty_201412(emLoginType3rd loginType3rd, string name, string psw, bool isVisitor = false, string bindcode = "", string machineNumber = "", string commonInput = "", string specialInput = "", string proxyInput = "", uint clientVer = 201603220u)
        {
            SySocket.NeedUseIpList = true;
            m_username = name;
            m_password = psw;
            MsgCmdItem[] array = new MsgCmdItem[6] { new MsgCmdItem(3000, new CmdConnect(Pub.CENTER_SERVER_HOST, Pub.CENTER_SERVER_PORT), null, 30000, MsgCmdItem.CmdType.CMD_CONNECT), new MsgCmdItem(2010, new WCServer_Client_Request_Proxy_Ex(GameId, Pub.NetType, Pub.ProviderType, 0, 0, 0), OnRequestProxyRet), new MsgCmdItem(3020, new CmdConnect(0u, 0), null, 30000, MsgCmdItem.CmdType.CMD_CONNECT, true), new MsgCmdItem(3030, new WPServer_CONNECT_MS(1u), null, 30000), new MsgCmdItem(3050, new WPServer_Reg_3rdParty(loginType3rd, name, psw, false, bindcode, machineNumber, commonInput, specialInput, proxyInput), OnLoginRet, 30000), new MsgCmdItem(3060, new CmdNull(new Pub.TMsgIds(3, 7, false), new Pub.TMsgIds(3, 11, false), new Pub.TMsgIds(3, 12, false), new Pub.TMsgIds(3, 13, false)), OnLoginRet) };
            m_gameServerList.Clear();
            HallLogic.score_limit_list.Clear();
            HallLogic.raceserverlist.Clear();
            HallLogic.ClearLevelSvrLst();
            HallLogic.ClearUserData();
            m_packer.Disconnect();
            MsgAckQueue.Singleton.Clear();
            MsgCmdManager.Singleton.Var = new VarLogin_3rdParty();
            MsgCmdManager.Singleton.RunTask(array, new VarLogin_3rdParty());
        }

        /// <summary>
        /// Single-step modify task. The pending fields are stored before RunTask so that the step
        /// callback and the completion handler see them.
        /// </summary>
        public void DoTaskModifyInfo(uint uid, byte sex, string loginname, string nickname, string password, string oldpassword)
        {
            Debugger.Log("ModifyInfo: {0},{1},{2},{3},{4},{5}", uid, sex, loginname, nickname, "***", "***");
            MsgCmdItem[] array = new MsgCmdItem[1]
            {
                new MsgCmdItem(4000, new WPServer_Modify_Info(uid, sex, loginname, nickname, password, oldpassword), OnModifyInfo)
            };
            m_newPsw = password;
            m_newName = loginname;
            m_newNickName = nickname;
            MsgCmdManager.Singleton.RunTask(array, default(VarModifyInfo));
        }

        /// <summary>
        /// Same as DoTaskModifyInfo except for the request message type, WPServer_Modify_Info_Req.
        /// </summary>
        public void DoTaskModifyInfo201412(uint uid, byte sex, string loginname, string nickname, string password, string oldpassword)
        {
            Debugger.LogTime("ModifyInfo: {0},{1},{2},{3},{4},{5}", uid, sex, loginname, nickname, "***", "***");
            MsgCmdItem[] array = new MsgCmdItem[1]
            {
                new MsgCmdItem(4000, new WPServer_Modify_Info_Req(uid, sex, loginname, nickname, password, oldpassword), OnModifyInfo)
            };
            m_newPsw = password;
            m_newName = loginname;
            m_newNickName = nickname;
            MsgCmdManager.Singleton.RunTask(array, default(VarModifyInfo));
        }

        public void DoTaskFastRegister(string psw)
        {
        }

        /// <summary>
        /// Connects to the register server and sends the fast-registration request. The state
        /// starts empty apart from the password, and OnFastRegRet and then OnTaskFastRegister fill
        /// in the returned account.
        /// </summary>
        public void DoTaskFastRegisterTuiGuang(string psw, string tgId)
        {
            SySocket.NeedUseIpList = true;
            MsgCmdItem[] items = new MsgCmdItem[2]
            {
                new MsgCmdItem(1300, new CmdConnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT), null, 0, MsgCmdItem.CmdType.CMD_CONNECT),
                new MsgCmdItem(1310, new WRServer_Register_TGIDFast(psw, tgId), OnFastRegRet)
            };
            VarFastReg vfr = new VarFastReg("", "", "", "", false);
            vfr.Password = psw;
            MsgCmdManager.Singleton.RunTask(items, vfr);
        }

        /// <summary>
        /// Two-step quick registration. Its VarRegisterQuickly state sends completion to
        /// OnTaskRegister, which reads the reply's success and failure text.
        /// </summary>
        public void DoTaskRegisterQuickly(string tgid, string loginName, string nickName, string password, bool sex = false, string idNumber = "", string realName = "")
        {
            SySocket.NeedUseIpList = true;
            MsgCmdItem[] array = new MsgCmdItem[2] { new MsgCmdItem(1500, new CmdConnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT), null, 0, MsgCmdItem.CmdType.CMD_CONNECT), new MsgCmdItem(1510, new WRServer_Register_Quickly(tgid, loginName, nickName, password, sex, idNumber, realName), OnRegisterQuicklyRet) };
            VarRegisterQuickly var = new VarRegisterQuickly(0u, "", "", "", "", "", false, false);
            var.Password = password;
            var.LoginName = loginName;
            var.NickName = nickName;
            MsgCmdManager.Singleton.RunTask(array, var);
        }

        /// <summary>
        /// Forwards with isAutoRegister true and an empty login name, so the task gains the
        /// registration-info lookup step before the registration request.
        /// </summary>
        public void DoTaskRegisterQuickly_MachineNum(string gameVersion, string tgid, string password, string nickName, string machineNumber)
        {
            DoTaskRegisterWithMachineNumber(gameVersion, false, tgid, "", nickName, password, machineNumber, 0, "", 338, "", false, "", "", true);
        }

        /// <summary>
        /// Runs with no step callback and a plain object as its state, so onTaskDone takes its
        /// generic branch with the type name "Object"; a failure posts code 160 with "失败Object" as
        /// its text.
        /// </summary>
        public void DoTaskVerifyAccount(string loginName, int userData0 = 0, int userData1 = 0, int userData2 = 0, int userData3 = 0, string extentInfo = "")
        {
            SySocket.NeedUseIpList = true;
            MsgCmdItem[] items = new MsgCmdItem[2]
            {
                new MsgCmdItem(1700, new CmdConnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT), null, 0, MsgCmdItem.CmdType.CMD_CONNECT),
                new MsgCmdItem(1710, new WRServer_Verification_Account_Req(loginName, userData0, userData1, userData2, userData3, extentInfo), null)
            };
            object custom = new object();
            MsgCmdManager.Singleton.RunTask(items, custom);
        }

        public void DoTaskRegisterWithMachineNumber(string gameVersion, bool pswIsModified, string tgid, string loginName, string nickName, string password, string machineNumber, byte logoIndex = 0, string email = "", int sortId = 338, string key = "", bool sex = false, string idNumber = "", string realName = "", bool isAutoRegister = false)
        {
            MsgCmdItem[] array;
            // Auto-registration first asks whether this device already has an account. If it does,
            // OnGetRegInfoResp fills the state and interrupts the task.
            if (isAutoRegister)
            {
                array = new MsgCmdItem[3]
                {
                    new MsgCmdItem(1600, new CmdConnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT), null, 0, MsgCmdItem.CmdType.CMD_CONNECT),
                    new MsgCmdItem(1610, new WRServer_GetRegInfo_Req(Pub.DEVICE_NUMBER, GameId), OnGetRegInfoResp),
                    new MsgCmdItem(1620, new WRServer_Reg_Req(isAutoRegister, pswIsModified, tgid, loginName, nickName, password, logoIndex, sex, sortId, machineNumber, email, key, GameId, gameVersion), OnRegisterWithMachineNumber)
                };
            }
            else
            {
                array = new MsgCmdItem[2]
                {
                    new MsgCmdItem(1600, new CmdConnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT), null, 0, MsgCmdItem.CmdType.CMD_CONNECT),
                    new MsgCmdItem(1620, new WRServer_Reg_Req(isAutoRegister, pswIsModified, tgid, loginName, nickName, password, logoIndex, sex, sortId, machineNumber, email, key, GameId, gameVersion), OnRegisterWithMachineNumber)
                };
            }
            VarRegisterWithMachineNumber var = new VarRegisterWithMachineNumber();
            var.Password = password;
            var.LoginName = loginName;
            var.NickName = nickName;
            var.UserId = 0u;
            // Preset so that a task which stops before any reply still reports a connect error.
            mRegisterResult.ErrorFlag = EM_ERROR_FLAG.ERR_CONNECT;
            MsgCmdManager.Singleton.RunTask(array, var);
        }

        /// <summary>
        /// A non-zero userId means the server already holds an account for this device. Its name,
        /// digest, change flags and mobile number are copied, the mobile bind state becomes 1 for a
        /// non-empty number and 0 for an empty one, and the task is interrupted. The method returns
        /// true in both cases and sets ERR_TIMEOUT.
        /// </summary>
        private bool OnGetRegInfoResp(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            Debugger.LogTimeErr("OnGetRegInfoResp: {0}, {1}, {2}", success, ids, ary.Count);
            if (ary == null || ary.Count <= 0)
            {
                return false;
            }
            WRServer_GetRegInfo_Resp resp = (WRServer_GetRegInfo_Resp)ary[0];
            if (resp.userId != 0)
            {
                VarRegisterWithMachineNumber varRegisterWithMachineNumber = (VarRegisterWithMachineNumber)MsgCmdManager.Singleton.Var;
                varRegisterWithMachineNumber.LoginName = resp.LoginName;
                varRegisterWithMachineNumber.NickName = resp.NickName;
                varRegisterWithMachineNumber.Password = "";
                varRegisterWithMachineNumber.PswMD5 = resp.PswMD5;
                varRegisterWithMachineNumber.FailInfo = "OK";
                varRegisterWithMachineNumber.PswChanged = resp.ChangedPassword;
                HallLogic.ChangedAccount = resp.ChangedAccount;
                HallLogic.ChangedNickName = resp.ChangedNickName;
                HallLogic.ChangedPassword = resp.ChangedPassword;
                HallLogic.ChangedSex = resp.ChangedSex;
                HallLogic.IsBoundMachineNumber = resp.IsBoundMachineNum;
                HallLogic.MobileNumber = resp.MobileNumber;
                HallLogic.UserDataEx.userData.iMobileBindState = (string.IsNullOrEmpty(resp.MobileNumber) ? 0 : 1);
                Debugger.LogTimeErr("vfr={0}, resp={1}", varRegisterWithMachineNumber, resp);
                MsgCmdManager.Singleton.InterruptTask();
            }
            mRegisterResult.ErrorFlag = EM_ERROR_FLAG.ERR_TIMEOUT;
            return true;
        }

        /// <summary>
        /// Has no step callback. Completion goes through onTaskDone's generic branch, which posts
        /// code 164 for VarPhoneReg0.
        /// </summary>
        public void DoTaskPhoneRegGetCheckCode(ushort sortId, string mobile)
        {
            MsgCmdItem[] items = new MsgCmdItem[2]
            {
                new MsgCmdItem(1400, new CmdConnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT), null, 0, MsgCmdItem.CmdType.CMD_CONNECT),
                new MsgCmdItem(1401, new WRServer_GetCheckCode_Common(sortId, mobile))
            };
            MsgCmdManager.Singleton.RunTask(items, default(VarPhoneReg0), false);
        }

        public void DoTaskPhoneRegister(ushort sortId, string tgid, string mobile, string checkCode)
        {
            // Adds a register-server connect step only when the shared packer is not already
            // connected. Completion posts code 165.
            MsgCmdItem[] array = ((!SyComPacker.Singleton.Connected) ? new MsgCmdItem[2] { new MsgCmdItem(1410, new CmdConnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT), null, 0, MsgCmdItem.CmdType.CMD_CONNECT), new MsgCmdItem(1411, new WRServer_GetNewPassWord_Common(sortId, tgid, mobile, checkCode)) } : new MsgCmdItem[1] { new MsgCmdItem(1411, new WRServer_GetNewPassWord_Common(sortId, tgid, mobile, checkCode)) });
            MsgCmdManager.Singleton.RunTask(array, default(VarPhoneReg1), false);
        }

        /// <summary>
        /// Sends on the current connection as a one-step task. Completion posts code 166.
        /// </summary>
        public void DoTaskPhoneRegPasswordStatus(int userId, int userData)
        {
            Debugger.LogTime("==>> DoTaskPhoneRegPasswordStatus({0}, {1})", userId, userData);
            MsgCmdItem[] items = new MsgCmdItem[1]
            {
                new MsgCmdItem(1420, new WPServer_PSWChange_Req(userId, userData))
            };
            MsgCmdManager.Singleton.RunTask(items, default(VarPhoneReg2), false);
        }

        public void DoTaskPhoneRegChangePassword(uint userId, string name, string pswNew, string pswOld, uint gameId)
        {
        }

        /// <summary>
        /// Setting the connect event releases tryEnterRoom2015's wait loop so it can see the stop
        /// flag. The thread is then given up to 1000 ms to finish.
        /// </summary>
        public void StopTaskEnterRoom()
        {
            if (m_threadEnterRoom != null)
            {
                Debugger.Log("xSTER---0");
                m_evtConnGsDone.Set();
                Debugger.Log("xSTER---1");
                m_evtStopEnterRoomThread.Set();
                Debugger.Log("xSTER---2");
                if (m_threadEnterRoom != null)
                {
                    m_threadEnterRoom.Join(1000); // Thread.Abort 在 .NET 上不支持; 线程见停止事件自行退出
                }
            }
            // The reference is cleared whether or not the thread has finished, so the next
            // DoTaskEnterRoom2015 always starts a new worker.
            m_threadEnterRoom = null;
        }

        /// <summary>
        /// Starts a worker thread that enters either the given room or the first suitable room of
        /// the rule and field type. Any earlier worker is stopped first, and the UI receives a
        /// failure result unless a callback has already reported the outcome.
        /// </summary>
        public void DoTaskEnterRoom2015(EM_NNRuleID rule, EM_FIELD_TYPE ft, ServerRoom theRoom = null)
        {
            HallLogic.MsgSelfEnterRoomResp = null;
            ServerRoom room = null;
            if (theRoom != null)
            {
                room = ServerRoom.CreateFrom(theRoom);
            }
            Debugger.Log("DoTaskEnterRoom ({0}, {1}, {2})\n{3}", rule, ft, room, new System.Diagnostics.StackTrace());
            // Field types of 4 or more are rejected; for example, a field type of 4 logs an error
            // and returns. A call with no rule, no field type and no room is rejected as well.
            if ((int)ft >= 4 || (rule == EM_NNRuleID.NONE && ft == EM_FIELD_TYPE.NONE && theRoom == null))
            {
                Debugger.LogTimeErr("房间类型不存在! [{0}]", ft);
                return;
            }
            if (m_fieldType != ft)
            {
                m_fieldType = ft;
            }
            // Turning the flag off before stopping the old worker keeps that worker's final check
            // from posting a failure. The flag is turned back on for the new worker.
            MsgCmdManager.Singleton.NotifyUiTaskResult = false;
            StopTaskEnterRoom();
            Debugger.LogTimeErr("################# 0");
            Thread.Sleep(10);
            if (m_threadEnterRoom == null)
            {
                MsgCmdManager.Singleton.NotifyUiTaskResult = true;
                Debugger.LogTimeErr("################# 1");
                m_threadEnterRoom = new Thread((ThreadStart)delegate
                {
                    WPServer_EnterRoomReq req = new WPServer_EnterRoomReq();
                    Debugger.LogTimeErr("################# 2");
                    req.userID = HallLogic.m_selfinfo.dwUserID;
                    req.userID_dynamic = HallLogic.m_selfinfo.dwDynamicUserID;
                    req.Name = m_username;
                    // Sends the plaintext password when no digest is stored, and otherwise only
                    // the digest.
                    if (m_password_md5 == "")
                    {
                        req.Password = m_password;
                    }
                    else
                    {
                        req.PasswordMd5 = m_password_md5;
                    }
                    req.userLogo = HallLogic.m_selfinfo.byUserLogo;
                    req.SerialNumberJY = HallLogic.m_selfinfo.bySerialNumberJY;
                    req.byClientVer = 6;
                    req.wSort = HallLogic.m_selfinfo.wSort;
                    req.dwRight = HallLogic.m_selfinfo.byType;
                    req.m_wGameID = Pub.GAME_ID;
                    req.EnterRoomType = EM_EnterRoomType.EnterRoom;
                    Debugger.LogTimeErr("################# 3");
                    // An explicit room is tried once, with no fallback to other rooms.
                    if (room != null)
                    {
                        Debugger.LogTimeErr("################# 4");
                        tryEnterRoom2015(room, req);
                    }
                    else
                    {
                        Debugger.LogTimeErr("################# 5");
                        int count = HallLogic.AllNormalRooms[(int)rule][(int)ft].Count;
                        int lastIndex = count - 1;
                        // An empty room list posts a "not open" result with code 163 and switches
                        // the flag off, so the generic failure below is not posted as well.
                        if (lastIndex < 0)
                        {
                            Debugger.LogTime("xxx !!! ROOM[{0},{1}] NOT FOUND, TRY_END <0>. !!!", rule, ft);
                            HandleUiMessages(1, 252, new SCMTaskResult(false, 163, "对不起，该房间尚未开放！", "0", null));
                            MsgCmdManager.Singleton.NotifyUiTaskResult = false;
                        }
                        else
                        {
                            Debugger.LogTimeErr("################# 6");
                            int tried = 0;
                            foreach (ServerRoom item in HallLogic.AllNormalRooms[(int)rule][(int)ft])
                            {
                                Debugger.Log("--- {0}", item);
                                // Rooms with more than 400 users are skipped, so a room holding
                                // 401 users is not tried in this pass.
                                if (item.users <= 400)
                                {
                                    tried++;
                                    MsgCmdManager.Singleton.NotifyUiTaskResult = true;
                                    // Stops when an attempt returns true, or when the stop flag is
                                    // set within a 50 ms wait; otherwise it moves on to the next
                                    // room.
                                    if (tryEnterRoom2015(item, req) || m_evtStopEnterRoomThread.WaitOne(50))
                                    {
                                        break;
                                    }
                                }
                            }
                            Debugger.LogTimeErr("################# 7");
                            // When every room was over the limit, the last room is tried anyway.
                            // For example, three rooms of 500 users each give tried 0, and index 2
                            // is attempted.
                            if (tried == 0)
                            {
                                Debugger.LogTime("xxx !!! ROOM[{0},{1}] NOT FOUND, TRY_END <1>. !!!", rule, ft);
                                if (lastIndex >= 0)
                                {
                                    tryEnterRoom2015((ServerRoom)HallLogic.AllNormalRooms[(int)rule][(int)ft][lastIndex], req);
                                }
                            }
                        }
                    }
                    Debugger.LogTimeErr("################# 8");
                    // Posts a failure unless a callback switched the flag off after handling the
                    // result itself.
                    if (MsgCmdManager.Singleton.NotifyUiTaskResult)
                    {
                        HandleUiMessages(1, 252, new SCMTaskResult(false, 163, "进房间失败！", "0", null));
                    }
                    Debugger.LogTime("EnterRoomThread[{0}] Exit.", Thread.CurrentThread.ManagedThreadId);
                });
                // The stop event is manual-reset and stays set after StopTaskEnterRoom, so it must
                // be reset before the new worker starts, or the worker would stop at its first
                // check.
                m_evtStopEnterRoomThread.Reset();
                m_threadEnterRoom.Start();
                Debugger.LogTime("EnterRoomThread[{0}] Start.", m_threadEnterRoom.ManagedThreadId);
            }
        }

        /// <summary>
        /// Returns true to end the search (no room, a stop request, or no request to move on) and
        /// false to try the next room (no connection, or bConnectNext set after a failed
        /// game-server connect).
        /// </summary>
        internal bool tryEnterRoom2015(ServerRoom item, WPServer_EnterRoomReq msgEnterRoomReq)
        {
            Debugger.LogTime("tryEnterRoom : {0}", item);
            if (item == null)
            {
                Debugger.LogTime("tryEnterRoom : NO ROOM FOUND!");
                return true;
            }
            // Table users from a previous room are dropped before every attempt.
            HallLogic.table_users.Clear();
            msgEnterRoomReq.serverID = (uint)item.server_id;
            msgEnterRoomReq.m_dwIP = item.dwIP;
            msgEnterRoomReq.m_dwPort = item.dwPort;
            m_GameSvrId = (uint)item.server_id;
            m_GameSvrId_OK = 0u;
            Debugger.LogTimeErr("################# 9");
            // Without a connection, the UI handler receives a disconnect notice and the caller
            // moves to the next room, which then also fails here.
            if (!SyComPacker.Singleton.Connected)
            {
                m_msgHandlerUI(1, byte.MaxValue, new SCMDisconnectOrHeartMissed(true, 0, SCMDisconnectOrHeartMissed.FailReason.Disconnect));
                return false;
            }
            LastRoom = item;
            Debugger.LogTime("tryEnterRoom serverID = {0}", msgEnterRoomReq.serverID);
            MsgCmdItem[] items = new MsgCmdItem[1]
            {
                new MsgCmdItem(5000, msgEnterRoomReq, OnEnterRoomResp)
            };
            // Cleared before running, so a Set left over from an earlier attempt or from
            // StopTaskEnterRoom cannot end this wait at once.
            m_evtConnGsDone.Reset();
            MsgCmdManager.Singleton.RunTask(items, default(VarEnterRoom));
            // Waits a fixed 300 ms, then polls every 50 ms until the connect event fires or the
            // task ends, returning early if the stop flag is seen.
            Thread.Sleep(300);
            while (!m_evtConnGsDone.WaitOne(50) && !MsgCmdManager.Singleton.TaskDone) // 任务结束也不再等
            {
                if (m_evtStopEnterRoomThread.WaitOne(0))
                {
                    return true;
                }
            }
            Debugger.LogTimeErr("################# 10");
            VarEnterRoom varEnterRoom = MsgCmdManager.Singleton.Var is VarEnterRoom ? (VarEnterRoom)MsgCmdManager.Singleton.Var : default(VarEnterRoom); // 可能已换成新任务
            // Busy-waits without sleeping until the manager reports the task as done.
            while (!MsgCmdManager.Singleton.TaskDone)
            {
            }
            // Only a bConnectNext set by OnConnectGsSimpleRet sends the caller on to the next
            // room. In that case the task is stopped before returning false.
            if (!varEnterRoom.bConnectNext)
            {
                return true;
            }
            MsgCmdManager.Singleton.StopTask(false);
            Debugger.LogTimeErr("################# 11");
            return false;
        }

        /// <summary>
        /// Returns the box number of the first private room of the rule with at most 400 users, and
        /// otherwise that of a randomly chosen room; an empty list returns 0.
        /// </summary>
        public int SelectBoxSn(EM_NNRuleID rule)
        {
            int count = HallLogic.AllPrivateRooms[(int)rule].Count;
            if (count <= 0)
            {
                Debugger.LogTimeErr("No Box of the Rule({0})", rule);
                return 0;
            }
            foreach (ServerRoom item in HallLogic.AllPrivateRooms[(int)rule])
            {
                Debugger.Log("--- {0}", item);
                if (item.users <= 400)
                {
                    return item.boxSn;
                }
            }
            int index = new Random().Next(count);
            return ((ServerRoom)HallLogic.AllPrivateRooms[(int)rule][index]).boxSn;
        }

        /// <summary>
        /// Rules of 10 or more are mapped down by 10, so rule 12 uses the boxes of rule 2. The
        /// request is sent directly rather than as a task, so no step callback or onTaskDone runs
        /// for it.
        /// </summary>
        public bool DoTaskCreateBox(EM_NNRuleID rule, int money, string password)
        {
            rule = (EM_NNRuleID)(((int)rule < 10) ? rule : ((EM_NNRuleID)((int)rule - 10)));
            if (HallLogic.AllPrivateRooms[(int)rule].Count <= 0)
            {
                Debugger.LogTimeErr("Boxes of rule({0}) does NOT exists!", rule);
                return false;
            }
            int boxSn = SelectBoxSn(rule);
            Debugger.Log("SelectBoxSn = {0}", boxSn);
            ServerRoom serverRoom = HallLogic.DictPrivateRoom[boxSn];
            WPServer_EnterRoomReq msg = new WPServer_EnterRoomReq();
            msg.Money = money;
            msg.EnterRoomType = EM_EnterRoomType.CreateBox;
            msg.userID = HallLogic.m_selfinfo.dwUserID;
            msg.userID_dynamic = HallLogic.m_selfinfo.dwDynamicUserID;
            msg.PasswordBox = password;
            if (m_password_md5 == "")
            {
                msg.Password = m_password;
            }
            else
            {
                msg.PasswordMd5 = m_password_md5;
            }
            msg.userLogo = HallLogic.m_selfinfo.byUserLogo;
            msg.SerialNumberJY = HallLogic.m_selfinfo.bySerialNumberJY;
            msg.byClientVer = 6;
            msg.wSort = HallLogic.m_selfinfo.wSort;
            msg.dwRight = HallLogic.m_selfinfo.byType;
            msg.m_wGameID = Pub.GAME_ID;
            msg.serverID = (uint)serverRoom.server_id;
            msg.m_dwIP = serverRoom.dwIP;
            msg.m_dwPort = serverRoom.dwPort;
            LastRoom = serverRoom;
            HallLogic.table_users.Clear();
            SendMsg(msg, 100);
            return true;
        }

        public bool DoTaskEnterBox(int boxNumber, string password)
        {
            // The box serial is the thousands digit of the box number; for example, 123456 gives
            // 3456 and then 3. An unknown serial returns false without sending anything.
            int boxSn = boxNumber % 10000 / 1000;
            if (!HallLogic.DictPrivateRoom.ContainsKey(boxSn))
            {
                Debugger.LogTimeErr("boxSn({0}) does NOT exists!", boxSn);
                return false;
            }
            ServerRoom serverRoom = HallLogic.DictPrivateRoom[boxSn];
            WPServer_EnterRoomReq msg = new WPServer_EnterRoomReq();
            msg.Money = 0;
            msg.BoxNumber = boxNumber;
            msg.EnterRoomType = EM_EnterRoomType.EnterBox;
            msg.userID = HallLogic.m_selfinfo.dwUserID;
            msg.userID_dynamic = HallLogic.m_selfinfo.dwDynamicUserID;
            msg.PasswordBox = password;
            if (m_password_md5 == "")
            {
                msg.Password = m_password;
            }
            else
            {
                msg.PasswordMd5 = m_password_md5;
            }
            msg.userLogo = HallLogic.m_selfinfo.byUserLogo;
            msg.SerialNumberJY = HallLogic.m_selfinfo.bySerialNumberJY;
            msg.byClientVer = 6;
            msg.wSort = HallLogic.m_selfinfo.wSort;
            msg.dwRight = HallLogic.m_selfinfo.byType;
            msg.m_wGameID = Pub.GAME_ID;
            msg.serverID = (uint)serverRoom.server_id;
            msg.m_dwIP = serverRoom.dwIP;
            msg.m_dwPort = serverRoom.dwPort;
            LastRoom = serverRoom;
            HallLogic.table_users.Clear();
            SendMsg(msg, 100);
            return true;
        }

        /// <summary>
        /// Step callback for the enter-room task. The reply is always stored in HallLogic. On
        /// success, LastRoom becomes the current room with the reply's settings, the table and
        /// chair are stored, curr_station is made 0-based, the confirmed server id is taken from
        /// the current room, and a non-zero CutReturnType marks a cut-user return. On failure, the
        /// pending server id is zeroed.
        /// </summary>
        public bool OnEnterRoomResp(bool success, Pub.TMsgIds ids, ArrayList ary)
        {
            Debugger.LogTime(">>==--> OnEnterRoomResp @task");
            Debugger.Log("OnEnterRoomResp : success={0}, ids={1}, var={2}", success, ids, MsgCmdManager.Singleton.Var);
            VarEnterRoom varEnterRoom = (VarEnterRoom)MsgCmdManager.Singleton.Var;
            if (ary == null || ary.Count <= 0)
            {
                return success;
            }
            WPServer_EnterRoomResp resp = (WPServer_EnterRoomResp)ary[0];
            HallLogic.MsgSelfEnterRoomResp = resp;
            if (resp.Success)
            {
                HallLogic.SetCurrentRoom(LastRoom, resp.sReadyTimeOut, resp.bPopMatchMsg, resp.iTableGameFee, resp.RoomType, resp.BoxNumber);
                HallLogic.CurrTable_1 = resp.roomID;
                HallLogic.CurrChair_1 = resp.roomStation;
                HallLogic.curr_station = (byte)(resp.roomStation - 1);
                m_GameSvrId_OK = (uint)HallLogic.CurrentRoomId;
                HallLogic.UserDataEx.CommonInfo.iScore = resp.iScore;
                if ((byte)resp.CutReturnType != 0)
                {
                    HallLogic.IsCutUserReturn = true;
                }
            }
            else
            {
                m_GameSvrId = 0u;
            }
            Debugger.LogTime("EnterRoomEnd: {0} [NORMAL]", resp.Success);
            return resp.Success;
        }

        /// <summary>
        /// Three steps: find a seat, leave the room, then come back in. The come-in message is
        /// created empty, and onCmdReady fills its table and chair from the values OnFindSeatEx
        /// stored.
        /// </summary>
        public void DoTaskChangeTable(ushort gameServerId, byte lastTable = 0, byte lastChair = 0)
        {
            MsgCmdItem[] items = new MsgCmdItem[3]
            {
                new MsgCmdItem(6000, new WP_WPServerFindSeatEx(WP_WPServerFindSeatEx.OP.EM_CHANGE_SEAT, lastTable, lastChair), OnFindSeatEx, 10000),
                new MsgCmdItem(6010, new WPServer_RoomLeft(0), null),
                new MsgCmdItem(6020, new WP_WPServer_ComeInRoom(), null, 10000, MsgCmdItem.CmdType.MSG, true)
            };
            MsgCmdManager.Singleton.RunTask(items, default(VarChangeTable));
        }

        /// <summary>
        /// Chooses between two find-seat messages, then waits for message ids 3 and 94. The last
        /// table and chair go into the state so that OnFindSeatEx can cancel a move to the same
        /// table.
        /// </summary>
        public void DoTaskChangeTableEx(byte lastTable = 0, byte lastChair = 0, bool isNewFindSeatMsg = false)
        {
            HallLogic.MsgSelfEnterRoomResp = null;
            MsgCmdItem[] items = new MsgCmdItem[2]
            {
                new MsgCmdItem(9000, isNewFindSeatMsg ? ((INetMsg)new WP_WPServerFindAndHoldingSeat(EM_FIND_SEAT.CHENGE, lastTable, lastChair, 0u)) : ((INetMsg)new WP_WPServerFindSeatEx(WP_WPServerFindSeatEx.OP.EM_CHANGE_SEAT_EX, lastTable, lastChair)), OnFindSeatEx, 30000),
                new MsgCmdItem(9010, new CmdNull(new Pub.TMsgIds(3, 94, false)))
            };
            VarChangeTable var = default(VarChangeTable);
            var.idTable_last = lastTable;
            var.idChair_last = lastChair;
            MsgCmdManager.Singleton.RunTask(items, var);
        }

        /// <summary>
        /// Called just before each command is sent; it returns the object to send, which may be
        /// changed.
        /// </summary>
        public object onCmdReady(Pub.TMsgIds ids, object obj)
        {
            if (obj is CmdConnect)
            {
                // Every connect command resets the login error flag to ERR_CONNECT.
                mLoginResult.ErrorFlag = EM_ERROR_FLAG.ERR_CONNECT;
                CmdConnect cmdConnect = (CmdConnect)obj;
                // For these state types, every connect, including any placeholder 0 and 0 address,
                // is redirected to the stored proxy address.
                if (MsgCmdManager.Singleton.Var is VarLogin || MsgCmdManager.Singleton.Var is VarPhoneReg3 || MsgCmdManager.Singleton.Var is VarAHYDGetCheckCode || MsgCmdManager.Singleton.Var is VarAHYDGetNewPassword)
                {
                    cmdConnect.host = Pub.PROXY_SERVER_IP;
                    cmdConnect.port = Pub.PROXY_SERVER_PORT;
                    Debugger.LogTime("<--= PROXY {0}:{1} =-->", cmdConnect.host, cmdConnect.port);
                    SySocket.NeedUseIpList = false;
                }
            }
            else if (obj is WPServer_Login && MsgCmdManager.Singleton.Var is VarFastReg)
            {
                VarFastReg varFastReg = (VarFastReg)MsgCmdManager.Singleton.Var;
                WPServer_Login loginMsg = (WPServer_Login)obj;
                loginMsg.Name = varFastReg.LoginName;
            }
            else if (obj is WP_WPServer_ComeInRoom)
            {
                // Table and chair come from the statics that OnFindSeatEx set in the same task.
                WP_WPServer_ComeInRoom comeInRoom = (WP_WPServer_ComeInRoom)obj;
                VarChangeTable varChangeTable = (VarChangeTable)MsgCmdManager.Singleton.Var;
                comeInRoom.roomID = m_idTable;
                comeInRoom.roomStation = m_idChair;
                obj = comeInRoom;
            }
            return obj;
        }

        /// <summary>
        /// The AHYD completion handlers post to the UI only on failure, with a fixed network-error
        /// reply.
        /// </summary>
        public void OnTaskAHYDGetCheckCodeRet(bool success, Queue<MsgCmdItem> taskResult)
        {
            if (!success)
            {
                m_CheckCodeRes = new WPServer_GetCheckCode_Res("网络异常!", false);
                HandleUiMessages(3, 116, m_CheckCodeRes);
            }
        }

        public void OnTaskAHYDGetNewPasswordRet(bool success, Queue<MsgCmdItem> taskResult)
        {
            if (!success)
            {
                m_NewPasswordRes = new WPServer_GetNewPassword_Res("网络异常!", false);
                HandleUiMessages(3, 118, m_NewPasswordRes);
            }
        }

        /// <summary>
        /// Handles the end of a login task. On success it sends the follow-up requests for the
        /// logged-in UserId. It then walks the task results to collect server nodes, the login
        /// reply, user data and error text, and posts mLoginResult to the UI with code 2.
        /// </summary>
        public void OnTaskLoginRet(bool success, Queue<MsgCmdItem> taskResult)
        {
            if (success)
            {
                mLoginResult.ErrorFlag = EM_ERROR_FLAG.SUCCESS;
                SendGetCommonInfo(UserId, GameId);
                SendGameCustomerInfo(UserId, GameId);
                SendGetHonour(UserId, GameId);
                GetLoginInfo();
                ReqServerTime();
            }
            mLoginResult.Success = success;
            mLoginResult.FailInfo = (string.IsNullOrEmpty(mLoginResult.FailInfo) ? "网络通讯异常！" : mLoginResult.FailInfo);
            while (taskResult.Count > 0)
            {
                MsgCmdItem msgCmdItem = taskResult.Dequeue();
                // A connect step whose first result is a CmdError records its timeout and failure
                // text, and scanning stops there. Connect steps without an error are skipped.
                if (msgCmdItem.cmdType == MsgCmdItem.CmdType.CMD_CONNECT)
                {
                    if (!(msgCmdItem.msgRecvAry[0] is CmdError))
                    {
                        continue;
                    }
                    mLoginResult.Timeout = (msgCmdItem.msgRecvAry[0] as CmdError).MilliSeconds;
                    mLoginResult.FailInfo = "网络异常! [1168]";
                    break;
                }
                for (int i = 0; i < msgCmdItem.msgRecvAry.Count; i++)
                {
                    if (msgCmdItem.msgRecvAry[i] is WPServer_ServerListRet)
                    {
                        WPServer_ServerListRet serverList = (WPServer_ServerListRet)msgCmdItem.msgRecvAry[i];
                        foreach (ServerNode item in serverList.Items)
                        {
                            // Only nodes of this game that are score rooms go into the shared
                            // list.
                            if (item.wGameID == GameId && item.isScoreRoom)
                            {
                                m_gameServerList.AddNode(item);
                            }
                        }
                        continue;
                    }
                    if (msgCmdItem.msgRecvAry[i] is WPServer_Login_Ret)
                    {
                        WPServer_Login_Ret result = (WPServer_Login_Ret)msgCmdItem.msgRecvAry[i];
                        mLoginResult.LoginRet = result;
                        if (!result.Success)
                        {
                            Debugger.Log("mLoginResult.ErrorInfo:{0}", mLoginResult.ErrorInfo);
                        }
                        continue;
                    }
                    if (msgCmdItem.msgRecvAry[i] is WPServer_Login_UserData)
                    {
                        WPServer_Login_UserData userData = (WPServer_Login_UserData)msgCmdItem.msgRecvAry[i];
                        mLoginResult.UserData = userData;
                        continue;
                    }
                    if (msgCmdItem.msgRecvAry[i] is CmdError)
                    {
                        CmdError cmdError = (CmdError)msgCmdItem.msgRecvAry[i];
                        string text = "与服务器通信超时！";
                        if (mLoginResult.ErrorFlag == EM_ERROR_FLAG.ERR_CONNECT)
                        {
                            text = "网络错误！";
                        }
                        // The step index is formatted with two digits after a leading 2; for
                        // example, index 1 gives "[201" followed by the ErrorCode text and "]".
                        mLoginResult.FailInfo = string.Format(text + "[2{0:d2}{1}]", i, cmdError.ErrorCode);
                        Debugger.LogTime(text + "[2{0:d2}{1}]{2}", i, cmdError.ErrorCode, msgCmdItem.msg);
                    }
                }
            }
            Debugger.LogTime(success ? "Login Success." : "Login Failure !");
            if (string.IsNullOrEmpty(mLoginResult.FailInfo))
            {
                mLoginResult.FailInfo = "网络通信超时!";
            }
            Debugger.LogTime("login task done: {0}", mLoginResult);
            // A failure text that starts with one of these three character codes is replaced by a
            // fixed network-error text.
            if (mLoginResult.FailInfo[0] == 239 || mLoginResult.FailInfo[0] == 187 || mLoginResult.FailInfo[0] == 191)
            {
                mLoginResult.FailInfo = "网 络 错 误 !";
            }
            HandleUiMessages(1, 2, mLoginResult);
        }

        /// <summary>
        /// Reads only the first task item. The reply's RetInfo replaces the default text, and the
        /// error code is built from that item and the number of items still queued.
        /// </summary>
        public void OnTaskEnterRoom(bool success, Queue<MsgCmdItem> taskResult)
        {
            byte errorCode = 163;
            MsgCmdItem msgCmdItem = taskResult.Dequeue();
            string text = (success ? "游戏服务器连接成功" : "游戏服务器连接失败！");
            Debugger.LogTime("temp>>> OnTaskEnterRoom: info={0}, {1}", text, msgCmdItem);
            if (msgCmdItem.msgRecvAry.Count > 0 && msgCmdItem.msgRecvAry[0] is WPServer_EnterRoomResp)
            {
                WPServer_EnterRoomResp enterResp = (WPServer_EnterRoomResp)msgCmdItem.msgRecvAry[0];
                text = enterResp.RetInfo;
            }
            string errorInfo = ((msgCmdItem == null) ? "" : GetErrorCode(msgCmdItem, taskResult.Count));
            HandleUiMessages(1, 252, new SCMTaskResult(success, errorCode, text, errorInfo, (msgCmdItem.msgRecvAry.Count > 0) ? msgCmdItem.msgRecvAry[0] : null));
        }

        /// <summary>
        /// Starts from a failure text and overwrites it from any result that holds a
        /// fast-registration reply. A clone of the state is then posted to the UI with code 4.
        /// </summary>
        public void OnTaskFastRegister(bool success, Queue<MsgCmdItem> taskResult)
        {
            Debugger.Log("FastRegister ------------ {0}, {1}", success, MsgCmdManager.Singleton.Var);
            fastRegResult.Success = success;
            VarFastReg varFastReg = (VarFastReg)MsgCmdManager.Singleton.Var;
            varFastReg.FailInfo = string.Format("快速注册失败!{0}（连接服务器出错或通信超时）", Environment.NewLine);
            foreach (MsgCmdItem msgCmdItem in taskResult)
            {
                if (msgCmdItem.msgRecvAry != null && msgCmdItem.msgRecvAry.Count > 0 && msgCmdItem.msgRecvAry[0] is WRServer_Register_TGIDFast_Res)
                {
                    WRServer_Register_TGIDFast_Res res = (WRServer_Register_TGIDFast_Res)msgCmdItem.msgRecvAry[0];
                    varFastReg.LoginName = res.LoginName;
                    varFastReg.NickName = res.NickName;
                    varFastReg.FailInfo = res.FailInfo;
                    varFastReg.Sex = res.Sex;
                }
            }
            fastRegResult.ResData = VarFastReg.Clone(varFastReg);
            HandleUiMessages(1, 4, fastRegResult);
        }

        /// <summary>
        /// On success, applies the non-empty pending values and requests fresh user data for
        /// UserId. On failure, only marks the stored reply as failed.
        /// </summary>
        public void OnTaskModify(bool success, Queue<MsgCmdItem> taskResult)
        {
            Debugger.Log("OnTaskModify: {0}", success);
            if (success)
            {
                if (m_newPsw != "")
                {
                    m_password = m_newPsw;
                    m_password_md5 = "";
                }
                if (m_newName != "")
                {
                    m_username = m_newName;
                }
                if (m_newNickName != "")
                {
                    HallLogic.m_selfinfo.Nickname = m_newNickName;
                }
                SendUserDataReq(UserId);
            }
            else
            {
                m_modifyInfoRes.Success = false;
            }
        }

        /// <summary>
        /// Reads the first task item, which may hold either a quick-registration reply or a
        /// machine-number reply. A cloned state is then posted to the UI with code 3.
        /// </summary>
        public void OnTaskRegister(bool success, Queue<MsgCmdItem> taskResult)
        {
            Debugger.LogTimeErr("------------------ Register {0}", success);
            mRegisterResult.Success = success;
            VarRegisterQuickly varRegisterQuickly = (VarRegisterQuickly)MsgCmdManager.Singleton.Var;
            varRegisterQuickly.FailInfo = string.Format("注册失败!{0}（连接服务器出错或通信超时）", Environment.NewLine);
            MsgCmdItem msgCmdItem = taskResult.Dequeue();
            if (msgCmdItem.msgRecvAry != null)
            {
                if (msgCmdItem.msgRecvAry[0] is WRServer_RegisterQuickly_Res)
                {
                    WRServer_RegisterQuickly_Res quickRes = (WRServer_RegisterQuickly_Res)msgCmdItem.msgRecvAry[0];
                    mRegisterResult.Success = quickRes.Success;
                    varRegisterQuickly.FailInfo = quickRes.FailInfo;
                }
                else if (msgCmdItem.msgRecvAry[0] is WRServer_Reg_Resp)
                {
                    WRServer_Reg_Resp regResp = (WRServer_Reg_Resp)msgCmdItem.msgRecvAry[0];
                    mRegisterResult.Success = regResp.Success;
                    if (regResp.Success)
                    {
                        HallLogic.IsBoundMachineNumber = regResp.IsBoundMachineNumber;
                    }
                    varRegisterQuickly.FailInfo = regResp.FailInfo;
                }
            }
            mRegisterResult.ResData = VarRegisterQuickly.Clone(varRegisterQuickly);
            Debugger.Log("=== {0}", mRegisterResult);
            HandleUiMessages(1, 3, mRegisterResult);
        }

        /// <summary>
        /// Packs the step id, the queued count and the result count into fixed-width fields,
        /// followed by the error code or the reply type and the socket error. For example, step
        /// 5000 with 0 queued and 1 result gives "50000001-" followed by the type name.
        /// </summary>
        internal string GetErrorCode(MsgCmdItem item, int cmdDoneCnt)
        {
            int cmdID = item.ID;
            int count = item.msgRecvAry.Count;
            // A step with no results is treated as a timeout that names the request type.
            object obj = ((count > 0) ? item.msgRecvAry[count - 1] : new CmdError(EM_CMD_ERR_CODE.TIMEOUT, "<TIMEOUT>" + ((item.msg == null) ? "UNKNOWN" : item.msg.GetType().ToString()), 0));
            if (obj is CmdError)
            {
                Debugger.LogTimeErr(obj.ToString());
            }
            string text = string.Format("{0:d4}{1:d2}{2:d2}-{3}{4}", cmdID, cmdDoneCnt, count, (obj is CmdError) ? ((object)((CmdError)obj).ErrorCode) : ((object)obj.GetType()), SySocket.ConnError).Trim();
            Debugger.LogTimeErr(text);
            return text;
        }

        /// <summary>
        /// Locks on the instance while dispatching. A generic result with code 160 is posted first
        /// for every task, and then the completion handler is chosen from the exact type name of
        /// Var, so renaming a state type changes which handler runs.
        /// </summary>
        public void onTaskDone(bool success, Queue<MsgCmdItem> taskResult)
        {
            lock (this)
            {
                if (taskResult == null)
                {
                    return;
                }
                string text = MsgCmdManager.Singleton.Var.GetType().Name;
                Debugger.Log("MsgCmdManager.Singleton.Var type=> {0}", text);
                Debugger.LogTime("-==---------------------------------==-");
                Debugger.LogTime("Task Done: {0} ( {1} )" + Environment.NewLine, success ? "OK." : "ERROR!", text);
                HandleUiMessages(1, 252, new SCMTaskResult(success, 160, success ? "" : "ERROR", "0", null));
                MsgCmdItem msgCmdItem = null;
                if (!success)
                {
                    int index = 0;
                    foreach (MsgCmdItem item in taskResult)
                    {
                        Debugger.Log("taskResult --> {0} {1}", index++, item);
                    }
                    // On failure, the last task item is the one described, or a placeholder with
                    // id 1 when the queue is empty.
                    msgCmdItem = ((taskResult.Count <= 0) ? new MsgCmdItem(1, null, null, 60000, MsgCmdItem.CmdType.MSG) : taskResult.ToArray()[taskResult.Count - 1]);
                }
                if (text == "VarLogin")
                {
                    OnTaskLoginRet(success, taskResult);
                    return;
                }
                if (text == "VarAHYDGetCheckCode")
                {
                    OnTaskAHYDGetCheckCodeRet(success, taskResult);
                    return;
                }
                if (text == "VarAHYDGetNewPassword")
                {
                    OnTaskAHYDGetNewPasswordRet(success, taskResult);
                    return;
                }
                if (text == "VarFastReg")
                {
                    OnTaskFastRegister(success, taskResult);
                    return;
                }
                if (text == "VarRegisterQuickly" || text == "VarRegisterWithMachineNumber" || text == "VarRegisterNewGame")
                {
                    Debugger.Log("=== {0}", MsgCmdManager.Singleton.Var);
                    OnTaskRegister(success, taskResult);
                    return;
                }
                if (text == "VarModifyInfo")
                {
                    OnTaskModify(success, taskResult);
                    return;
                }
                if (text == "VarEnterRoom")
                {
                    OnTaskEnterRoom(success, taskResult);
                    return;
                }
                // Tasks without their own handler get a result code chosen by state type,
                // defaulting to 160, and an error string built from the last failed item.
                byte errorCode = 160;
                string format = (success ? "成功" : ("失败" + text));
                string errorInfo = ((msgCmdItem == null) ? "" : GetErrorCode(msgCmdItem, taskResult.Count));
                if (text == "VarChangeTable")
                {
                    errorCode = 162;
                    format = (success ? "换桌成功。" : "换桌失败！");
                    errorInfo = (success ? "ok" : "timeout");
                }
                else if (text == "VarPhoneReg0")
                {
                    errorCode = 164;
                }
                else if (text == "VarPhoneReg1")
                {
                    errorCode = 165;
                }
                else if (text == "VarPhoneReg2")
                {
                    errorCode = 166;
                }
                else if (text == "VarPhoneReg3")
                {
                    errorCode = 167;
                }
                else if (text == "VarLogin_3rdParty")
                {
                    // Third-party login runs the login handler and then also posts its own result
                    // with code 169.
                    errorCode = 169;
                    OnTaskLoginRet(success, taskResult);
                }
                HandleUiMessages(1, 252, new SCMTaskResult(success, errorCode, format, errorInfo, null));
            }
        }

        public void FindSeatEx(byte request, byte lastRoomId = 0, byte lastRoomStationId = 0)
        {
            SendMsg(new WP_WPServerFindSeatEx(request, lastRoomId, lastRoomStationId), 100);
        }

        /// <summary>
        /// Drops the current link, then connects to the center server, requests a proxy, connects
        /// to it and asks for a check code, with 10-second step timeouts.
        /// </summary>
        public void DoTaskAHYDCheckCode(string mobile, ushort gameId)
        {
            MsgCmdItem[] items = new MsgCmdItem[4]
            {
                new MsgCmdItem(7000, new CmdConnect(Pub.CENTER_SERVER_HOST, Pub.CENTER_SERVER_PORT), null, 10000, MsgCmdItem.CmdType.CMD_CONNECT),
                new MsgCmdItem(7010, new WCServer_Client_Request_Proxy(gameId), OnRequestProxyRet),
                new MsgCmdItem(7020, new CmdConnect(0u, 0), null, 10000, MsgCmdItem.CmdType.CMD_CONNECT, true),
                new MsgCmdItem(7030, new WPServer_GetCheckCode(mobile), null)
            };
            m_packer.Disconnect();
            MsgAckQueue.Singleton.Clear();
            MsgCmdManager.Singleton.RunTask(items, new VarAHYDGetCheckCode(), false);
        }

        /// <summary>
        /// Same route as DoTaskAHYDCheckCode, but the last step asks for a new password, and
        /// RunTask is called without its third argument.
        /// </summary>
        public void DoTaskAHYDGetNewPassword(string mobile, string checkCode, ushort gameId)
        {
            MsgCmdItem[] items = new MsgCmdItem[4]
            {
                new MsgCmdItem(8000, new CmdConnect(Pub.CENTER_SERVER_HOST, Pub.CENTER_SERVER_PORT), null, 10000, MsgCmdItem.CmdType.CMD_CONNECT),
                new MsgCmdItem(8010, new WCServer_Client_Request_Proxy(gameId), OnRequestProxyRet),
                new MsgCmdItem(8020, new CmdConnect(0u, 0), null, 10000, MsgCmdItem.CmdType.CMD_CONNECT, true),
                new MsgCmdItem(8030, new WPServer_GetNewPassword(mobile, checkCode, 424), null)
            };
            m_packer.Disconnect();
            MsgAckQueue.Singleton.Clear();
            MsgCmdManager.Singleton.RunTask(items, new VarAHYDGetNewPassword());
        }

        /// <summary>
        /// The methods from here on send single messages on the current connection, with no task,
        /// step callback or completion handler.
        /// </summary>
        public bool SendUserChat(string strDat)
        {
            WPServer_HALL_UserChat msg = new WPServer_HALL_UserChat(HallLogic.m_selfinfo.dwUserID, strDat, 0, 0, 0);
            return SendMsg(msg, 100);
        }

        public void SendClickWealthBox(ushort gameID, ushort roomID, uint serverID, uint userID)
        {
            WPServer_ClickWealthBox msg = new WPServer_ClickWealthBox(gameID, roomID, serverID, userID);
            SendMsg(msg, 100);
        }

        public void SendFetchPrise(uint userId, long askID, PRISE_CATEGORY category, EM_MONEY_TYPE priseType, int priseNum)
        {
            WPServer_FetchPrise msg = new WPServer_FetchPrise(userId, askID, category, priseType, priseNum);
            SendMsg(msg);
        }

        public void SendUserPropReq(int tmp)
        {
            WPServer_UserItemReq msg = new WPServer_UserItemReq(tmp);
            SendMsg(msg);
        }

        public void SendUseItemReq(int tmp)
        {
            WPServer_UseItemReq msg = new WPServer_UseItemReq(tmp, 0, 0);
            SendMsg(msg);
        }

        public void SendUsePropItemReq(ENUM_PROPS_ID propId, int param1 = 0, int param2 = 0)
        {
            WPServer_UseItemReq msg = new WPServer_UseItemReq(propId, param1, param2);
            SendMsg(msg);
        }

        /// <summary>
        /// A userId of 0 means the logged-in UserId.
        /// </summary>
        public void SendUserDataReq(uint userId, int iRes = 0)
        {
            userId = ((userId == 0) ? UserId : userId);
            WPServer_UserData_Req msg = new WPServer_UserData_Req(userId, iRes);
            SendMsg(msg, 100);
        }

        public void SendGetCommonInfo(uint userId, ushort gameId, int usrData0 = 0, int usrData1 = 0)
        {
            WPServer_Get_CommonInfo msg = new WPServer_Get_CommonInfo(userId, gameId, 0, 0);
            SendMsg(msg, 100);
        }

        public void SendGameCustomerInfo(uint userId, ushort gameId, int usrData0 = 0, int usrData1 = 0)
        {
            WPServer_Get_GameCustomerInfo msg = new WPServer_Get_GameCustomerInfo(userId, gameId, usrData0, usrData1);
            SendMsg(msg, 100);
        }

        public void ChangeLogo(int index)
        {
            WPServer_ChangeLogo msg = new WPServer_ChangeLogo(index);
            SendMsg(msg);
        }

        public void SendGetHonour(uint userId, ushort gameId, int usrData0 = 0, int usrData1 = 0)
        {
            WP_WPServer_GetExtraInfo msg = new WP_WPServer_GetExtraInfo(gameId, userId, usrData0, usrData1);
            SendMsg(msg);
        }

        public void ReqUidBindMac(uint userID)
        {
            WPServer_Mac_Bind_Uid_Req msg = new WPServer_Mac_Bind_Uid_Req(userID, Pub.GAME_ID, Pub.DEVICE_NUMBER);
            SendMsg(msg);
        }

        /// <summary>
        /// An empty machine number falls back to the device number.
        /// </summary>
        public void GetLoginInfo(string machineNumber = "")
        {
            WPServer_GetLoginInfo_Req msg = new WPServer_GetLoginInfo_Req(string.IsNullOrEmpty(machineNumber) ? Pub.DEVICE_NUMBER : machineNumber, Pub.GAME_ID);
            SendMsg(msg);
        }

        public void SendReqSignupDaily(int userId, int version, EM_OP_SIGNIN_REQ op)
        {
            WPServer2_Dally_Req msg = new WPServer2_Dally_Req(userId, Pub.GAME_ID, version, op);
            SendMsg(msg);
        }

        public void SendReqSignupSum(int userId, int version, EM_OP_SIGNIN_REQ op, int index)
        {
            WPServer2_Sum_Req msg = new WPServer2_Sum_Req(userId, Pub.GAME_ID, version, op, index);
            SendMsg(msg);
        }

        public void SendGetPerfectAwardInfo()
        {
            WPServer_PerfectAwardInfo_Req msg = new WPServer_PerfectAwardInfo_Req(0);
            SendMsg(msg);
        }

        public void SendGetMatchServerList(string TGID)
        {
            WPServer_MatchServerList_Req msg = new WPServer_MatchServerList_Req(TGID);
            SendMsg(msg);
        }

        /// <summary>
        /// When online, the request goes over the current connection; otherwise the link is
        /// reconnected to the register server and a register-server variant of the request is sent.
        /// </summary>
        public bool SendBindMobileReq(byte byOP, string strMobile, string strOldMobile, string strVerifyCode)
        {
            if (HallLogic.OnLine)
            {
                WPServer_Bind_Mobile_Req msg = new WPServer_Bind_Mobile_Req(byOP, HallLogic.m_selfinfo.dwUserID, strMobile, strOldMobile, strVerifyCode);
                return SendMsg(msg);
            }
            HallModule.Singleton.Reconnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT, null);
            WRServer_Bind_Mobile_Req msg2 = new WRServer_Bind_Mobile_Req(HallLogic.m_selfinfo.dwUserID, strMobile, Pub.DEVICE_NUMBER, "", "");
            return SendMsg(msg2);
        }

        /// <summary>
        /// When online, sends the hall bind request with operation 130; otherwise reconnects to the
        /// register server and sends a check-code request keyed by login name and device number.
        /// </summary>
        public bool ReqBindMobileCheckCode(string strMobile, uint userId = 0u, string loginName = "")
        {
            if (userId == 0)
            {
                userId = HallLogic.m_selfinfo.dwUserID;
            }
            if (HallLogic.OnLine)
            {
                WPServer_Bind_Mobile_Req msg = new WPServer_Bind_Mobile_Req(130, HallLogic.m_selfinfo.dwUserID, strMobile, "", "");
                return SendMsg(msg);
            }
            Reconnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT, null);
            WRServer_Mobile_CheckCode_Req msg2 = new WRServer_Mobile_CheckCode_Req(loginName, strMobile, Pub.DEVICE_NUMBER, Pub.GAME_ID);
            return SendMsg(msg2);
        }

        public void ReqServerTime(int request = 1)
        {
            WP_WPServer_ServerTime msg = new WP_WPServer_ServerTime(request);
            SendMsg(msg, 100);
        }

        /// <summary>
        /// Uses the same step ids as DoTaskRegisterQuickly, but its VarRegisterNewGame state still
        /// routes completion to OnTaskRegister through onTaskDone.
        /// </summary>
        public void DoTaskRegister_NewGame(string tgId, string version, string loginName, string nickName, string password, string machineNumber, byte logo, uint flag = 0u, uint sortId = 338u, bool sex = false, string eMailAddr = "", string key = "", string strEx0 = "", string strEx1 = "", int userData0 = 0, int userData1 = 0, int userData2 = 0, int userData3 = 0, int userData4 = 0, int userData5 = 0)
        {
            MsgCmdItem[] items = new MsgCmdItem[2]
            {
                new MsgCmdItem(1500, new CmdConnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT), null, 0, MsgCmdItem.CmdType.CMD_CONNECT),
                new MsgCmdItem(1510, new WRServer_NewGameReg_Req(Pub.GAME_ID, tgId, version, loginName, nickName, password, machineNumber, logo, sex, flag, sortId, eMailAddr, key, "", "", 0, 0, 0, 0, 0, 0), OnRegisterNewGame)
            };
            VarRegisterNewGame vfn = new VarRegisterNewGame();
            vfn.Password = password;
            vfn.LoginName = loginName;
            vfn.NickName = nickName;
            MsgCmdManager.Singleton.RunTask(items, vfn);
        }
    }
}
