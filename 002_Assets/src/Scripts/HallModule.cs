/*
 * Routes incoming server messages to handlers by main and sub command id, and builds the outgoing
 * requests for login, entering rooms, queueing and account changes. HandleMessages is the single
 * entry point. It switches on idMain and then on idSub, calls a handler for known commands, and
 * reports through its return value whether the message was marked handled. Handlers mostly copy
 * message fields into the static HallLogic state, which other code reads. Game-server login spans
 * several messages: SendConnetGS raises mReqLoginGS, the next ServerInfo21 message clears it and
 * calls SendLoginGS, and a successful login reply copies m_GameSvrId into m_GameSvrId_OK.
 */
namespace Eldeto.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Holds the login credentials (m_username, m_password, m_password_md5) and the pair
    /// m_GameSvrId / m_GameSvrId_OK as instance state. These are written by several message
    /// handlers and read again by SendLoginGS and ReLogin, so the order in which messages arrive
    /// decides which values get sent.
    /// </summary>
    public class HallModule : BaseModule
    {
        /// <summary>
        /// The constructor is private, so this is the only instance; OnMsgHallLoginRet writes
        /// through it and so reaches the same fields as this.
        /// </summary>
        public static readonly HallModule Singleton = new HallModule();

        HallModule()
        {
        }

        #region login type

        /// <summary>
        /// 登陆类(旧版兼容)
        /// </summary>
        const ushort LOGIN_TYPE_VER29 = 1;
        /// <summary>
        /// Passpod登录
        /// </summary>
        const ushort LOGIN_TYPE_PASSPOD = 2;
        /// <summary>
        /// Mobile登录
        /// </summary>
        const ushort LOGIN_TYPE_MOBILE = 4;
        /// <summary>
        /// ID登录
        /// </summary>
        const ushort LOGIN_TYPE_ID = 8;
        /// <summary>
        /// 密码为MD5
        /// </summary>
        const ushort LOGIN_TYPE_MD5 = 0x10;
        /// <summary>
        /// 不发送用户列表
        /// </summary>
        const ushort LOGIN_TYPE_NOLIST = 0x20;
        /// <summary>
        /// 游客登录
        /// </summary>
        const ushort LOGIN_TYPE_VISITOR = 0x40;
        /// <summary>
        /// 带IP登录
        /// </summary>
        const ushort LOGIN_TYPE_CLIENTIP = 0x80;
        /// <summary>
        /// 平台登录
        /// </summary>
        const ushort LOGIN_TYPE_ACS_PTID = 0x100;
        /// <summary>
        /// 平台登录
        /// </summary>
        const ushort LOGIN_TYPE_ACS_USERID = 0x200;
        /// <summary>
        /// 手机检验码登录
        /// </summary>
        const ushort LOGIN_TYPE_MB_CK_CODE = 0x400;
        //请求登录标记
        /// <summary>
        /// 密码为MD5类型
        /// </summary>
        const uint LOGIN_FLAG_MD5_PSW = 0x1;
        /// <summary>
        /// ACS平台验证
        /// </summary>
        const uint LOGIN_FLAG_ACS_AUTHEN = 0x2;
        /// <summary>
        /// 需要注册
        /// </summary>
        const uint LOGIN_FLAG_NEED_REGISTER = 0x4;

        /// <summary>
        /// 发送连接gs请求后，再请求
        /// </summary>
        bool mReqLoginGS = false;

        /// <summary>
        /// 打"包"器
        /// </summary>
        SyComPacker packer = SyComPacker.Singleton;

        #endregion


        #region message handler

        /// <summary>
        /// Sorts messages into two groups: handled becomes true for cases that set it, and stays
        /// false for cases that only break or that no case lists. A sub id is only meaningful
        /// inside its own main id: 47, for example, leaves handled false under 0x08 but sets it
        /// true under 0x03 and 0x07.
        /// </summary>
        protected override bool HandleMessages(ref byte idMain, ref byte idSub, ref object obj)
        {
            // The base class sees every message before this switch, and its return value is
            // discarded. Only the handled flag below decides this method's result.
            base.HandleMessages(ref idMain, ref idSub, ref obj);

            // Starts as false, so an unknown main id, an unknown sub id, or a case that only
            // breaks all make the method return true.
            bool handled = false;

            switch (idMain)
            {
                case 0x02:
                    switch (idSub)
                    {
                        // Sub id 0x0a has no handler and leaves handled false, the same outcome as
                        // a sub id that is not listed.
                        case 0x0a: break;
                        // The proxy reply is processed, but handled stays false, so this message
                        // still yields a true return.
                        case 0x05:
                            //中心服连接地址同步
                            OnMsgRequestProxyRet(obj);
                            break;
                        case 0x09:
                            //登录信息推送
                            handled = true;
                            break;
                        // The center IP list is both applied by OnMsgCenterIpList and marked
                        // handled.
                        case 0x0b:
                            OnMsgCenterIpList(obj);
                            handled = true;
                            break;
                    }//主大厅命令命令
                    break;

                case 0x03:
                    {
                        #region 匹配服命令
                        switch (idSub)
                        {
                            // Several named commands in this block (main server, hall version,
                            // user info, both server lists, connect-GS reply, hall lock, server
                            // info ex, request type) run a handler without setting handled. Keep
                            // that when adding cases, because it changes the return value.
                            case (byte)WPServerCommand.ID_WPSERVER_MAIN_ON_SERVER_RET:
                                OnMsgMainServerRet(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_CHECK_HALL_VER_RET:
                                OnMsgCheckHallVerionRet(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_LOGIN_RET:
                                OnMsgLoginRet(obj);
                                handled = true;//不要处理 SysMessage 和 UserInfo
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_USERINFO:
                                OnMsgUserData(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_GETSERVERLIST:
                                OnMsgServerList(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_GETSERVERLISTEX:
                                OnMsgServerListEx(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_CONNECT_GS_Simple_Ret:
                                OnMsgConnectGSSimpleRet(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_LOGIN_RET_NEW:
                                OnMsgHallLoginRet(obj);
                                handled = true;//不要处理 SysMessage 和 UserInfo
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_SERVER_INFO_21:
                                OnMsgHallServerInfo21(obj);
                                handled = true;
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_USERDATA22:
                                OnMsgHallUserData22(obj);
                                handled = true;
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_LOCK:
                                OnMsgHallLock(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_YOURGAMEDATA22:
                                OnMsgYourGameData22(obj);
                                handled = true;
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_SERVER_INFO_EX:
                                OnMsgHallServerInfoEx(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_USER_REQUEST_USER_TYPE:
                                OnMsgHallRequestType(obj);
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HINT_MSG_EX:
                                OnMsgHallHintMsgEx(obj);
                                handled = true;
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HINT_MSG:
                                OnMsgHallHintMsg(obj);
                                handled = true;
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_BANK_SERVER_CUT:
                                OnMsgServerCut(obj);
                                handled = true;
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_HALL_MODIFY_INFO:
                                OnMsgModifyInfo(obj);
                                handled = true;
                                break;
                            case (byte)WPServerCommand.ID_WPSERVER_USER_LEFT:
                                OnMsgUserLeft(obj);
                                handled = true;
                                break;
                            // Sub id 9 under this main id is marked handled without any handler.
                            case 9:
                                handled = true;
                                break;
                            case 130:
                                OnScoreLimitList(obj);
                                break;
                            case 119:
                                OnHallPropertyEx(obj);
                                break;
                            // This run of sub ids, and the similar runs further down, are accepted
                            // without a handler. Setting handled only changes the value this
                            // method returns.
                            case 11:
                            case 12:
                            case 47:
                            case 106:
                            case 107:
                            case 114:
                            case 116:
                            case 118:
                            case 123:
                            case 128:
                            case 129:
                            case 132:
                            case 134:
                            case 140:
                            case 150:
                            case 156:
                            case 159:
                            case 162:
                            case 164:
                            case 166:
                            case 167:
                            case 168:
                            case 170:
                            case 172:
                            case 176:
                            case 180:
                            case 181:
                            case 183:
                            case 185:
                            case 186:
                            case 188:
                            case 189:
                            case 190:
                            case 192:
                            case 214:
                            case 216:
                            case 218:
                            case 221:
                            case 223:
                            case 225:
                            case 226:
                            case 229:
                            case 254:
                                handled = true;
                                break;
                            case 253:
                                OnDashifenUpdate(obj);
                                handled = true;
                                break;
                            // OnGsUserResp refreshes user counts in the room lists but does not
                            // mark the message handled.
                            case 142:
                                OnGsUserResp(obj);
                                break;
                            case 109:
                            case 138:
                            case 177:
                            case 178:
                            case 205:
                            case 209:
                            case 211:
                            case 213:
                            case 219:
                            case 220:
                            case 233:
                            case 235:
                            case 237:
                            case 238:
                            // These sub ids arrive as CHeadBodyTail messages. The obj must be of
                            // that type, because the "as" cast yields null otherwise and reading
                            // isTail then throws.
                            case 239:
                                {
                                    var msg = obj as CHeadBodyTail;
                                    // handled is true only for the tail part, so head and body
                                    // parts make the method return true while each part still gets
                                    // RefreshItems.
                                    handled = msg.isTail;

                                    msg.RefreshItems();
                                }
                                break;

                            case (byte)WPServerCommand.ID_WPServer_HallUpdateSpecial:
                                onUpdateSpecial(obj);
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_RespExtraInfo:
                                onRespExtraInfo(obj);
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_BindResult:
                                OnBindMobileResp(obj);
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_ResultChangeLogo:
                                OnChangeLogoResp(obj);
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_CommonInfo_Res:
                                OnUserCommonInfoRes(obj);
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_UserDataEX_Resp:
                                OnUserDataExResp(obj);
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_GameCustomerInfo_Resp:
                                OnGameCustomerInfoRes(obj);
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_3rdPartyData_Proxy:
                                On3rdPartyDataProxy(obj);
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_RespLoginPriseInfo:
                                OnLoginPriseInfo(obj);
                                handled = true;
                                break;

                            // The queue confirmation is answered automatically by
                            // OnHallQueneConfirm, but handled is left false.
                            case (byte)WPServerCommand.ID_WPServer_HallQueue_Confirm:
                                OnHallQueneConfirm(obj);
                                break;

                            case (byte)WPServerCommand.ID_WPServer_PSWChange_Resp:
                                onPswChangeResp(obj);
                                handled = true;
                                break;

                            case 136:
                                handled = true;
                                break;

                            case 207:
                            case 230:
                            case 231:
                            case 232:
                            case 234:
                            case 236:
                            case 240:
                            case 241:
                            case 242:
                            case 243:
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_VipUpdate:
                                OnVIPUpdate(obj);//vip
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_UserGoldIngotsResp:
                                OnGoldIngotsResp(obj);
                                handled = true;
                                break;

                            case 248:
                            case 250:
                                handled = true;
                                break;

                            case (byte)WPServerCommand.ID_WPServer_VipModify_NickNameResp:
                                OnVipModifyNickNameResp(obj);
                                handled = true;
                                break;
                        }
                        #endregion
                    }//匹配服命令
                    break;

                // Under this main id, the first list of sub ids only breaks, the CHeadBodyTail
                // list depends on isTail, and every other listed id sets handled.
                case 0x08:
                    {
                        #region 房间服命令
                        switch (idSub)
                        {
                            // These sub ids fall through to a plain break: no handler, handled
                            // stays false.
                            case 7:
                            case 8:
                            case 10:
                            case 12:
                            case 14:
                            case 16:
                            case 17:
                            case 18:
                            case 19:
                            case 20:
                            case 21:
                            case 22:
                            case 26:
                            case 28:
                            case 37:
                            case 39:
                            case 41:
                            case 42:
                            case 43:
                            case 45:
                            case 47:
                            case 50:
                            case 53:
                            case 55:
                            case 57:
                            case 60:
                            case 61:
                            case 63:
                            case 65:
                            case 67:
                            case 71:
                            case 72:
                            case 73:
                            case 76:
                            case 78:
                            case 79:
                            case 80:
                            case 82:
                            case 84:
                            case 86:
                            case 88:
                            case 90:
                            case 92:
                            case 94:
                            case 96:
                            case 99:
                            case 101:
                            case 103:
                            case 105:
                            case 109:
                            case 110:
                            case 111:
                            case 112:
                            case 114:
                            case 116:
                            case 118:
                                break;

                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                            case 29:
                            case 30:
                            case 56:
                            case 83:
                            case 89:
                            case 104:
                            case 117:
                            case 120:
                                {
                                    // The same head/body/tail handling as in the 0x03 block. Here
                                    // too, obj must be a CHeadBodyTail, or reading isTail throws.
                                    var msg = obj as CHeadBodyTail;

                                    handled = msg.isTail;
                                    msg.RefreshItems();
                                }
                                break;
                            case 36:
                                // compareUserId is true here, so the login info is applied only
                                // when its userId matches the logged-in user. OnGetRegInfoResp
                                // passes false instead.
                                OnGetLoginInfoResp(obj, true);
                                handled = true;
                                break;

                            case (byte)WRServer_SC_Room_Command.ID_WRCMD_USERDATA_MODIFY_RES://游戏内数据修改结果信息
                                OnMsgModifyInfo(obj);//修改个人信息的结果
                                handled = true;
                                break;

                            case 44:
                            case 119:
                                handled = true;
                                break;

                            case (byte)WRServer_SC_Room_Command.ID_WRCMD_BIND_MAC_RES://手机申请绑定机器的结果
                                    OnBindMacResp(obj);
                                handled = true;
                                break;

                            case (byte)WRServer_SC_Room_Command.ID_WRCMD_UPDATE_TALLY:
                                OnUpdateTally(obj);
                                handled = true;
                                break;

                            case 23:
                            case 24:
                            case 25:
                            case 27:
                            case 58:
                            case 59:
                            case 62:
                            case 66:
                            case 68:
                            case 69:
                            case 70:
                            case 74:
                            case 75:
                            case 77:
                            case 85:
                            case 87:
                                handled = true;
                                break;

                            case 81:
                                OnMobileResetPswResp(obj);
                                handled = true;
                                break;

                            case 97:
                                // The direct cast throws InvalidCastException if obj is not a
                                // WPServer_EnterRoomResp. The message is stored on HallLogic
                                // before OnEnterRoomResp reads it.
                                HallLogic.MsgSelfEnterRoomResp = (WPServer_EnterRoomResp)obj;
                                OnEnterRoomResp(obj);
                                handled = true;
                                break;

                            case 98:
                            case 100:
                                handled = true;
                                break;

                            case 9:
                            case 11:
                            case 13:
                            case 15:
                            case 33:
                            case 48:
                            case 51:
                            case 52:
                            case 54:
                            case 91:
                            case 93:
                            case 95:
                            case 102:
                            case 106:
                            case 107:
                            case 108:
                            case 113:
                            case 115:
                                handled = true;
                                break;
                            case (byte)WRServer_SC_Room_Command.ID_WRCMD_ROOM_USER_STATUS_CHANGED:
                                OnRoomUserStatesChange(obj);
                                handled = true;
                                break;
                            case (byte)WRServer_SC_Room_Command.ID_WRCMD_BINDMOBILE_NEW_RESULT:
                                OnNewBindMobileResp(obj);
                                handled = true;
                                break;
                        }
                        #endregion
                    }//房间服命令
                    break;

                // For the game-server main id, the registration results, the login-info reply
                // (through OnGetRegInfoResp), the password reset and the reg response all run
                // handlers and set handled.
                case 0x05:
                    {
                        #region 游戏服命令
                        switch (idSub)
                        {
                            case (byte)GameSvr_SC_Command.ID_REGISTER_R:
                                OnMsgRegistResult(obj);
                                handled = true;
                                break;
                            case (byte)GameSvr_SC_Command.ID_REGISTER_VISITOR_R:
                                OnMsgFastRegistResult(obj);
                                handled = true;
                                break;
                            case 6:
                            case 10:
                                handled = true;
                                break;
                            case 17:
                            case 19:
                            case 21:
                                handled = true;
                                break;

                            case (byte)GameSvr_SC_Command.ID_REG_GET_REG_INFO_RES: // Client -> Regsvr 获取信息ID，应与 ID_GET_LOGIN_INFO_RES 相同
                                OnGetRegInfoResp(obj);
                                handled = true;
                                break;

                            // 来自登录服的 验证重置密码结果

                            case (byte)GameSvr_SC_Command.ID_MOBILE_RESET_PSW_RESP_REG:
                                OnMobileResetPswResp_Reg(obj);
                                handled = true;
                                break;

                            case 45:
                            case 47:
                                handled = true;
                                break;
                            case (byte)GameSvr_SC_Command.ID_REG_R:
                                OnRegResp(obj);
                                handled = true;
                                break;
                            case 43:
                                handled = true;
                                break;
                            default:
                                break;
                        }
                        #endregion
                    }//游戏服命令
                    break;

                // Every sub id under this main id is marked handled and none is processed.
                case 0x01:
                    {
                        #region 查询服
                        handled = true;
                        #endregion
                    }//查询服命令
                    break;

                case 0x07://GR大厅数据通讯
                    // The GR sub ids follow the same three outcomes: plain break, handled only on
                    // the tail part, or always handled.
                    switch (idSub)
                    {
                        case 34:
                        case 36:
                        case 40:
                        case 43:
                        case 45:
                        case 46:
                        case 51:
                        case 52:
                        case 54:
                        case 57:
                        case 60:
                        case 61:
                        case 63:
                            break;

                        case 33:
                        case 41:
                        case 44:
                        case 55:
                        case 56:
                        case 58:
                        case 59:
                        case 64:
                            {
                                var msg = obj as CHeadBodyTail;
                                handled = msg.isTail;

                                msg.RefreshItems();
                            }
                            break;

                        // The server asks the client to log in to a game server. The handler
                        // records the server id and starts the connect request that leads to
                        // SendLoginGS.
                        case 42:
                            onSvrReqClientLoginGS(obj);
                            handled = true;
                            break;

                        case 35:
                        case 37:
                        case 38:
                        case 39:
                        case 47:
                        case 48:
                        case 49:
                        case 50:
                        case 53:
                        case 62:
                        case 82:
                        case 88:
                            handled = true;
                            break;

                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }

            // The return value is the inverse of handled. For example, a room-server message with
            // sub id 7 leaves handled false and returns true, and sub id 36 sets handled and
            // returns false.
            return !handled;
        }

        /// <summary>
        /// Only reacts when the change is for the logged-in user and the message reports that the
        /// room station itself changed. Other users' status changes are ignored here.
        /// </summary>
        private void OnRoomUserStatesChange(Object obj)
        {
            WP_WPServerRoomUserStatsChanged msgChg = (WP_WPServerRoomUserStatsChanged)obj;
            if (msgChg.dwUserid == HallLogic.UserDataEx.userData.dwUserId && msgChg.IsChangedRoomStation)
            {
                // curr_station is zero-based while byRoomStation is one-based: station 3 becomes
                // 2. With unchecked byte conversion, a station of 0 wraps to 255.
                HallLogic.curr_station = (byte)(msgChg.byRoomStation - 1);
            }
        }

        /// <summary>
        /// On a successful reply, makes LastRoom the current room and refreshes the user's scores,
        /// money and statistics from the reply. On failure, only MsgSelfEnterRoomResp is updated.
        /// </summary>
        void OnEnterRoomResp(Object obj)
        {
            Debugger.LogTime(">>==--> OnEnterRoomResp, {0}", LastRoom);
            WPServer_EnterRoomResp msgEnterRoomResp = (WPServer_EnterRoomResp)obj;

            // used in Room
            HallLogic.MsgSelfEnterRoomResp = msgEnterRoomResp;

            if (msgEnterRoomResp.Success)
            {
                // The per-room ready timeout, match popup flag, table fee, room type and box
                // number come from this reply rather than from the cached HallPropertyEx values.
                HallLogic.SetCurrentRoom(LastRoom,
                                        msgEnterRoomResp.sReadyTimeOut,
                                        msgEnterRoomResp.bPopMatchMsg,
                                        msgEnterRoomResp.iTableGameFee,
                                        msgEnterRoomResp.RoomType,
                                        msgEnterRoomResp.BoxNumber);

                // CurrTable_1 and CurrChair_1 keep the raw room id and station. curr_station below
                // gets the station minus one, so station 1 gives 0.
                HallLogic.CurrTable_1 = msgEnterRoomResp.roomID;
                HallLogic.CurrChair_1 = msgEnterRoomResp.roomStation;

                HallLogic.curr_station = (byte)((byte)msgEnterRoomResp.roomStation - 1);
                // Read only after SetCurrentRoom has run with LastRoom, so the id taken as the
                // confirmed game server is the current room's id.
                this.m_GameSvrId_OK = (uint)HallLogic.CurrentRoomId;

                HallLogic.UserDataEx.CommonInfo.iScore = msgEnterRoomResp.iScore;//积分
                HallLogic.m_selfinfo.iScores = msgEnterRoomResp.iScore;
                HallLogic.m_selfinfo.iMoney = msgEnterRoomResp.eMoney;  //钱
                HallLogic.m_selfinfo.iBankMoney = msgEnterRoomResp.eBankValue;  //保险箱钱
                // The win, loss and total counts are cast to uint, so a negative value from the
                // server would wrap to a large count.
                HallLogic.m_selfinfo.lTotal = (uint)msgEnterRoomResp.iTotal; //总盘数
                HallLogic.m_selfinfo.lWin = (uint)msgEnterRoomResp.iWin;    //胜盘
                HallLogic.m_selfinfo.lLose = (uint)msgEnterRoomResp.iLose;//输盘
                HallLogic.m_selfinfo.bRunAway = msgEnterRoomResp.bRunAway;//逃跑率
                HallLogic.m_selfinfo.bCut = msgEnterRoomResp.Cut;//断线率
                HallLogic.m_selfinfo.lMinScore = (uint)msgEnterRoomResp.iMinScore;//进本游戏限制积分
                HallLogic.m_selfinfo.wDifScore = msgEnterRoomResp.wDifScore;//积分差
                HallLogic.m_selfinfo.bHasBankPsw = msgEnterRoomResp.bHasBankPsw;		//是否有保险箱密码
                HallLogic.m_selfinfo.bMaxCut = msgEnterRoomResp.bMaxCut;//进本游戏限制最大断线率
                HallLogic.m_selfinfo.bMaxRunAway = msgEnterRoomResp.bMaxRunAway;//进本游戏限制最大逃跑率

                // Any nonzero CutReturnType sets IsCutUserReturn. This handler only ever sets it
                // to true and never clears it.
                if (msgEnterRoomResp.CutReturnType != 0)// == EM_CUT_RETURN_TYPE.GameStart
                    HallLogic.IsCutUserReturn = true;
            }
        }

        /// <summary>
        /// Both the pending and the confirmed game-server id are set before connecting, so
        /// OnMsgHallLoginRet later copies the same value again. The request's IP and port go to
        /// SendConnetGS with this module's GameId.
        /// </summary>
        void onSvrReqClientLoginGS(Object obj)
        {
            MatchSvr_ReqClientLogin_GS msgReq = (MatchSvr_ReqClientLogin_GS)obj;
            m_GameSvrId = m_GameSvrId_OK = msgReq.wServerid;
            SendConnetGS(msgReq.dwIP, msgReq.wPort, GameId);
        }

        #endregion

        #region #### auth & login (visitor same) ####

        /// <summary>
        /// user login
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool UserLogin(string username, string password, string bindcode = "", bool pswEncrypted = false, uint clientVer = 1603220)
        {
            // The credentials are kept on the instance so that SendLoginGS and ReLogin can send
            // them again later without the caller passing them.
            m_username = username;
            m_password = password;
            m_bindcode = bindcode;

            // Passes false for the third argument and forwards the encryption flag and client
            // version unchanged. Whatever DoTaskLogin does, UserLogin itself returns true.
            DoTaskLogin(username, password, false, bindcode, pswEncrypted, clientVer);
            // Cleared after the login task is started, marking this session as a login by user
            // name rather than by mobile.
            HallLogic.login_with_mobile = false;

            return true;
        }

        /// <summary>
        /// A failed proxy request is only logged, and the method returns before the local IP in the
        /// reply is converted.
        /// </summary>
        void OnMsgRequestProxyRet(Object obj)
        {
            WCServer_Client_Request_Proxy_Ret msgTest = (WCServer_Client_Request_Proxy_Ret)obj;

            if (!msgTest.Success)
            {
                Debugger.Log("请求代理时，网络异常!");
                return;
            }

            string ip = Utils.IpString(msgTest.localIP);

        }

        /// <summary>
        /// The reply's IpListString is parsed into a TIpPort by TIpPort.Create, and the result
        /// becomes the current address through Pub.SetCurrentIpPort.
        /// </summary>
        void OnMsgCenterIpList(Object obj)
        {
            WCServer_CenterIPList MsgCenterIpList = (WCServer_CenterIPList)obj;

            //to ipPort
            TIpPort ctlIpPort = TIpPort.Create(MsgCenterIpList.IpListString);

            Pub.SetCurrentIpPort(ctlIpPort);
        }

        #endregion

        #region [[ login MainSvr ]]

        bool RequestMainServer()
        {
            return true;
        }

        void OnMsgMainServerRet(Object obj)
        {
            WPServer_ProxyReg_Ret msgMainSvr = (WPServer_ProxyReg_Ret)obj;

            int iRes = msgMainSvr.iRes;
        }

        #endregion

        #region 校验大厅版本
        bool SendHallVersion()
        {
            return true;
        }

        /// <summary>
        /// Any nonzero iRes counts as a failed version check. It is only logged, and no further
        /// step is taken here.
        /// </summary>
        void OnMsgCheckHallVerionRet(Object obj)
        {
            WPServer_CheckHallVer_Ret msgRet = (WPServer_CheckHallVer_Ret)obj;

            int iRes = msgRet.iRes;

            if (iRes != 0)
            {
                Debugger.Log("客户端版本校验失败!");
                return;
            }
        }
        #endregion

        #region login

        bool SendLogin()
        {
            return true;
        }

        /// <summary>
        /// With iRes equal to 0 the heartbeat starts at once and nothing is logged. Any other iRes
        /// logs the outcome using the separate Success flag.
        /// </summary>
        void OnMsgLoginRet(Object obj)
        {
            WPServer_Login_Ret msgLoginResult = (WPServer_Login_Ret)obj;

            int iRes = msgLoginResult.iRes;
            if (iRes == 0)
            {
                packer.StartHeartBeat(15000);
                return;
            }

            Debugger.LogTime("login {0}", msgLoginResult.Success ? "Success" : "Fail");

            // On failure, FailInfo from the reply is written to the log.
            if (!msgLoginResult.Success)
                Debugger.Log(msgLoginResult.FailInfo);
        }

        /// <summary>
        /// Copies the login identity into both HallLogic.m_selfinfo and UserDataEx, then starts the
        /// heartbeat. Both game-server ids take the reply's serverID, even when it is 0.
        /// </summary>
        void OnMsgUserData(Object obj)
        {
            WPServer_Login_UserData loginRet = (WPServer_Login_UserData)obj;

            Debugger.Log("userId = {0}/{1}", loginRet._userID, this.UserId);

            this.m_GameSvrId = this.m_GameSvrId_OK = loginRet.serverID;

            // A nonzero serverID means the reply names a room, which is looked up and made
            // current. A zero id leaves CurrentRoom as it was.
            if (loginRet.serverID > 0u)
            {
                HallLogic.CurrentRoom = HallLogic.GetRoomById((int)loginRet.serverID);
            }

            ////base info
            HallLogic.m_selfinfo.dwUserID = loginRet._userID;//登录ptid
            // _userID is the login id and userID is the dynamic id. SendLoginGS later sends both
            // back as they are stored here.
            HallLogic.UserDataEx.userData.dwUserId = loginRet._userID;//登录ptid
            HallLogic.m_selfinfo.dwDynamicUserID = loginRet.userID;                //动态ID
            HallLogic.m_selfinfo.byUserLogo = loginRet.userLogo;			        //一些标记位图
            // Copies exactly 16 bytes. Both the reply's array and m_selfinfo's must hold at least
            // 16 elements, or Array.Copy throws.
            Array.Copy(loginRet.bySerialNumberJY, HallLogic.m_selfinfo.bySerialNumberJY, 16);         // 序列号，和机器相关
            HallLogic.m_selfinfo.wSort = loginRet.wSort;			                // 播放的声音
            HallLogic.m_selfinfo.byType = loginRet.bType;			                // 特权
            HallLogic.m_selfinfo.bySex = loginRet.bSex;			                    // 性别
            HallLogic.m_selfinfo.Nickname = loginRet.NickName;

            // Both this handler and a zero-iRes login reply start the heartbeat, with the same
            // argument.
            packer.StartHeartBeat(15000);
        }

        #region server list

        /// <summary>
        /// Keeps only entries whose wGameID equals this module's GameId. Match rooms go to
        /// raceserverlist and all other rooms go through HallLogic.SafeAddRoom.
        /// </summary>
        void OnMsgServerList(Object obj)
        {
            WPServer_ServerListRet msgSvrList = (WPServer_ServerListRet)obj;

            foreach (ServerNode l in msgSvrList.Items)
            {
                if (l.wGameID == GameId)
                {
                    // Every room is created with QiangZhuang and NOVICE as placeholder rule and
                    // field values. For rooms found in DictNormalRoom, OnMsgServerListEx later
                    // overwrites FieldType and nnRuleID.
                    if (l.isMatchRoom)
                    {
                        // raceserverlist.Add is called for every match entry, so a repeated server
                        // list can add the same match server twice.
                        HallLogic.raceserverlist.Add(new ServerRoom(l.wActID, l.ServerName, l.wUsers, l.wMaxUsers, (int)l.MoneyType, l.dwIP, l.dwPort, l.wFlagId, EM_NNRuleID.QiangZhuang, EM_FIELD_TYPE.NOVICE, false));
                    }
                    else
                    {
                        HallLogic.SafeAddRoom(new ServerRoom(l.wActID, l.ServerName, l.wUsers, l.wMaxUsers, (int)l.MoneyType, l.dwIP, l.dwPort, l.wFlagId, EM_NNRuleID.QiangZhuang, EM_FIELD_TYPE.NOVICE, false));
                    }
                }
                else
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Extends rooms that are already in DictNormalRoom with their field type, rule and room
        /// type, and files them into the grouped lists. A box room goes into AllPrivateRooms by
        /// rule and into DictPrivateRoom keyed by its box number; an existing entry with that box
        /// number is replaced. Any other room goes into AllNormalRooms by rule and level. Entries
        /// this method does not add are not removed, so a list that arrives twice can add the same
        /// room twice.
        /// </summary>
        void OnMsgServerListEx(Object obj)
        {
            Debugger.Log("server list ex----------------------------");
            WPServer_ServerListEXRet msgSvrList = (WPServer_ServerListEXRet)obj;

            foreach (ServerNodeEX l in msgSvrList.Items)
            {
                Debugger.Log("server list ex {0}==={1}, rule={2}, level={3}",
                    l.wServerID, l.Level, l.NNRuleID, l.Level);

                // Servers missing from DictNormalRoom are skipped. Their rooms have to be known
                // there before this list arrives.
                if (!HallLogic.DictNormalRoom.ContainsKey((int)l.wServerID))
                {
                    continue;
                }

                {
                    ServerRoom svrRoom = HallLogic.DictNormalRoom[(int)l.wServerID];
                    svrRoom.FieldType = l.FieldType;
                    svrRoom.nnRuleID = l.NNRuleID;

                    // The list index is taken from nnRuleId, while the check below tests NNRuleID.
                    // Only box rooms have 10 subtracted.
                    int ruleId = (int)l.nnRuleId;

                    if (l.IsBox)
                    {
                        // For a box room with rule 12, ruleId becomes 2 and the room goes into
                        // AllPrivateRooms[2]. A rule of 5 stays at index 5.
                        if ((int)l.NNRuleID >= 10)
                            ruleId -= 10;

                        svrRoom.roomType = EM_ROOM_TYPE.BOX;
                        svrRoom.boxSn = l.bBoxSn;

                        // An index outside the list array throws. The exception is caught and
                        // logged, and that room is left out of the grouped list.
                        try
                        {
                            HallLogic.AllPrivateRooms[ruleId].Add(svrRoom);
                        }
                        catch (Exception e)
                        {
                            Debugger.Log("xxx0: {0}", e);
                        }

                        // Box 和 Level 不同, Box的号是固定的
                        if (HallLogic.DictPrivateRoom.ContainsKey(l.bBoxSn))
                            HallLogic.DictPrivateRoom[l.bBoxSn] = svrRoom;
                        else
                            HallLogic.DictPrivateRoom.Add(l.bBoxSn, svrRoom);
                    }
                    else
                    {
                        // A non-box room is a Queue room when IsQueueRoom is set, and a NORMAL
                        // room otherwise.
                        if (l.IsQueueRoom)
                            svrRoom.roomType = EM_ROOM_TYPE.Queue;
                        else
                            svrRoom.roomType = EM_ROOM_TYPE.NORMAL;

                        try
                        {
                            // Levels are one-based: Level 1 goes to index 0, Level 4 to index 3.
                            // Level 0 gives index -1, which throws and is caught below.
                            HallLogic.AllNormalRooms[ruleId][l.Level-1].Add(svrRoom);
                        }
                        catch (Exception e)
                        {
                            Debugger.Log("xxx1: {0}", e);
                        }
                    }
                }
            }

            // Both grouped lists are sorted once, after the whole message has been processed.
            HallLogic.SortLevelSvrLst();
            HallLogic.SortPrivateRoomLst();
        }
        #endregion

        /// <summary>
        /// Returns false for a server id that is not in DictNormalRoom. Otherwise it returns
        /// whether the connect request could be sent.
        /// </summary>
        public bool EnterRoom(ushort serverid)
        {
            // MsgCmdManager is stopped before the lookup, so it stays stopped even when the id is
            // unknown and false is returned.
            MsgCmdManager.Singleton.Stop();

            if (!HallLogic.DictNormalRoom.ContainsKey((int)serverid))
                return false;

            {
                ServerRoom sr = HallLogic.DictNormalRoom[(int)serverid];
                // Connects using the IP and port stored for that room. The actual game login is
                // sent later, when the server replies with ServerInfo21.
                return SendConnetGS(sr.dwIP, sr.dwPort, GameId);
            }
        }

        //匹配服
        #region 连接GS

        bool SendConnetGS(uint ip, uint port, ushort gameid)
        {
            // Builds the simple connect-GS request and sends it through packer. The return value
            // is that of packer.SendMsg.
            Debugger.Log("sendConnetGS(...)");

            // The flag is raised before the request is sent, and it stays raised whatever SendMsg
            // returns. OnMsgHallServerInfo21 clears it and sends the game login.
            mReqLoginGS = true;

            WPServer_CONNECT_GS_SIMPLE myconntectgs = new WPServer_CONNECT_GS_SIMPLE(ip, port, gameid);
            return packer.SendMsg(myconntectgs);
        }

        void OnMsgConnectGSSimpleRet(Object obj)
        {
            WPServer_CONNECT_GS_Simple_Ret mytemp = (WPServer_CONNECT_GS_Simple_Ret)obj;
            int iRes = mytemp.iRes;
        }
        #endregion

        #region login gs
        /// <summary>
        /// Builds the hall login for the game server from the identity that OnMsgUserData stored in
        /// m_selfinfo and the credentials on this instance. It runs once for each raised
        /// mReqLoginGS.
        /// </summary>
        bool SendLoginGS()
        {
            // The table user list is emptied before logging in to a game server, so
            // OnUserDataExResp only updates users seen after this point.
            HallLogic.table_users.Clear();

            WPServer_HallLogin myLoginGateServer = new WPServer_HallLogin();
            myLoginGateServer._userID = HallLogic.m_selfinfo.dwUserID;
            myLoginGateServer.serverID = HallLogic.m_selfinfo.dwServerID;
            myLoginGateServer.userID = HallLogic.m_selfinfo.dwDynamicUserID;
            myLoginGateServer.Name = m_username;
            // When m_password_md5 equals the empty string the plain password is sent, otherwise
            // the MD5 field is sent. A password reset or third-party login that stored an MD5
            // therefore switches this login to the MD5 form.
            if (m_password_md5 == "")
            {
                myLoginGateServer.Password = m_password;
            }
            else
            {
                myLoginGateServer.PasswordMd5 = m_password_md5;
            }
            myLoginGateServer.userLogo = HallLogic.m_selfinfo.byUserLogo;
            myLoginGateServer.SerialNumberJY = HallLogic.m_selfinfo.bySerialNumberJY;
            myLoginGateServer.byClientVer = 6;
            myLoginGateServer.wSort = HallLogic.m_selfinfo.wSort;
            myLoginGateServer.dwRight = HallLogic.m_selfinfo.byType;

            // Sent through the base SendMsg with the same second argument used by every other
            // request in this file.
            return SendMsg(myLoginGateServer, 100);
        }

        /// <summary>
        /// Only a successful reply promotes the pending game-server id. On failure, m_GameSvrId_OK
        /// keeps its previous value.
        /// </summary>
        void OnMsgHallLoginRet(Object obj)
        {
            WPServer_HallLogin_Ret msgRet = (WPServer_HallLogin_Ret)obj;

            if (msgRet.Success)
            {
                HallModule.Singleton.m_GameSvrId_OK = HallModule.Singleton.m_GameSvrId;
            }
        }

        /// <summary>
        /// The GS login is sent only when SendConnetGS has raised the flag, so a ServerInfo21 that
        /// arrives without a preceding connect request sends nothing.
        /// </summary>
        void OnMsgHallServerInfo21(Object obj)
        {
            WPServer_Hall_ServerInfo21 myMsgServerInfo = (WPServer_Hall_ServerInfo21)obj;

            if (mReqLoginGS)
            {
                Debugger.LogTime("ReqireLoginGS --> SendLoginGS()");
                // Cleared before sending, so a second ServerInfo21 for the same connect request
                // does not trigger a second login.
                mReqLoginGS = false;

                SendLoginGS();
            }
        }

        /// <summary>
        /// Reads the first entry of the user list and logs when it is the logged-in user, sitting
        /// at room 0, station 0, while MsgCmdManager is not running.
        /// </summary>
        void OnMsgHallUserData22(Object obj)
        {
            WPServer_Hall_UserData22 myMsgHallUserData22 = (WPServer_Hall_UserData22)obj;

            Hashtable hash = new Hashtable();
            foreach (var l in myMsgHallUserData22.Items)
            {
                // Hashtable.Add throws ArgumentException if two items share a _userID.
                hash.Add(l._userID, l);
            }

            // The first item is read without checking the count, so the message must carry at
            // least one item.
            var node = myMsgHallUserData22.Items[0];
            if (!MsgCmdManager.Singleton.isRunning
                && (node._userID == HallLogic.UserDataEx.userData.dwUserId
                    && node.roomID == 0
                    && node.roomStation == 0))
            {
                Debugger.LogTime("<roomId==stationId==0>");
            }
        }

        void OnMsgHallLock(Object obj)
        {
        }

        /// <summary>
        /// Overwrites the user's stored game statistics, limits, experience, charm and relive time
        /// with the values in this message.
        /// </summary>
        void OnMsgYourGameData22(Object obj)
        {
            WPServer_YourGameData22 myMsgYourGameData = (WPServer_YourGameData22)obj;

            HallLogic.m_selfinfo.iScores = myMsgYourGameData.lScore;
            HallLogic.m_selfinfo.iMoney = myMsgYourGameData.eMoney;  //钱
            HallLogic.m_selfinfo.iBankMoney = myMsgYourGameData.eBankValue;  //保险箱钱

            // Totals are cast to uint, so a negative count wraps to a large value.
            HallLogic.m_selfinfo.lTotal = (uint)myMsgYourGameData.lTotal; //总盘数
            HallLogic.m_selfinfo.lWin = (uint)myMsgYourGameData.lWin;    //胜盘
            HallLogic.m_selfinfo.lLose = (uint)myMsgYourGameData.lLose;//输盘

            HallLogic.m_selfinfo.bRunAway = myMsgYourGameData.bRunAway;//逃跑率
            HallLogic.m_selfinfo.bLimitIP = myMsgYourGameData.bLimitIP;//限制下注
            HallLogic.m_selfinfo.bCut = myMsgYourGameData.bCut;//断线率
            HallLogic.m_selfinfo.lMinScore = (uint)myMsgYourGameData.lMinScore;//游戏限制积分
            HallLogic.m_selfinfo.wDifScore = myMsgYourGameData.wDifScore;//积分差

            HallLogic.m_selfinfo.bHasBankPsw = myMsgYourGameData.bHasBankPsw;		//是否有保险箱密码
            HallLogic.m_selfinfo.bMaxCut = myMsgYourGameData.bMaxCut;//游戏限制断线率
            HallLogic.m_selfinfo.wMinNetSpeed = myMsgYourGameData.wMinNetSpeed;//游戏限制网速
            HallLogic.m_selfinfo.bMaxRunAway = myMsgYourGameData.bMaxRunAway;//游戏限制逃跑率
            HallLogic.m_selfinfo.dwBeginExperience = myMsgYourGameData.dwBeginExperience;//升级经验
            HallLogic.m_selfinfo.dwDegreeID = myMsgYourGameData.dwDegree;//等级
            HallLogic.m_selfinfo.dwThisExperience = myMsgYourGameData.wThisExperience;//本局经验
            HallLogic.m_selfinfo.dwCurrExperience = myMsgYourGameData.wCurrExperience;//累计经验

            HallLogic.m_selfinfo.iCharms = myMsgYourGameData.iCharms;//魅力值

            HallLogic.m_selfinfo.iReliveTime = myMsgYourGameData.iReliveTime;//复活时间
        }

        void OnMsgHallServerInfoEx(Object obj)
        {
            WPServer_Hal_ServerInfoEX myMsgServerInfoEx = (WPServer_Hal_ServerInfoEX)obj;
        }

        /// <summary>
        /// Sends a type response through packer and returns whether packer.SendMsg succeeded.
        /// </summary>
        bool SendRepUserType(int iType)
        {
            WPServer_Hal_RespondType myRepUserType = new WPServer_Hal_RespondType();
            myRepUserType.iType = iType;

            return packer.SendMsg(myRepUserType);
        }

        /// <summary>
        /// The server's requested iType is sent straight back unchanged, with no check or user
        /// choice in between.
        /// </summary>
        void OnMsgHallRequestType(Object obj)
        {
            WPServer_Hal_RequestType mymsg = (WPServer_Hal_RequestType)obj;
            SendRepUserType(mymsg.iType);
        }

        void OnMsgHallHintMsgEx(Object obj)
        {
            WP_WPServer_Hint_Msg_Ex msg = (WP_WPServer_Hint_Msg_Ex)obj;
        }

        void OnMsgHallHintMsg(Object obj)
        {
            WP_WPServer_Hint_Msg msg = (WP_WPServer_Hint_Msg)obj;
        }

        void OnMsgServerCut(Object obj)
        {
            WP_Bank_Server_Cut cut = (WP_Bank_Server_Cut)obj;
        }
        #endregion

        #endregion

        #region #### reg ####

        /// <summary>
        /// user register
        /// </summary>
        /// <param name="loginname"></param>
        /// <param name="password"></param>
        /// <param name="nickname"></param>
        /// <param name="bsex"></param>
        /// <returns></returns>
        public bool UserRegister(string loginname, string password, string nickname, byte bsex, string regSvr="reg.example", int regSvrPort = 5060)
        {
            // Only stores the registration server address and port in Pub, then returns true.
            Pub.REGISTER_SERVER_IP = regSvr;
            Pub.REGISTER_SERVER_PORT = regSvrPort;
            return true;
        }

        void OnMsgRegistResult(Object obj)
        {
        }

        void OnMsgFastRegistResult(Object obj)
        {
        }
        #endregion

        #region #### modify_info ####

        /// <summary>
        /// modify info
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="sex"></param>
        /// <param name="loginname"></param>
        /// <param name="nickname"></param>
        /// <param name="password"></param>
        /// <param name="oldpassword"></param>
        /// <returns></returns>
        public bool ModifyInfo(uint uid, byte sex, string loginname, string nickname, string password, string oldpassword)
        {
            // Hands the request to DoTaskModifyInfo and always returns true. The result arrives
            // later as a modify-info message.
            DoTaskModifyInfo(uid, sex, loginname, nickname, password, oldpassword);
            return true;
        }

        void OnMsgModifyInfo(Object obj)
        {
        }

        /// <summary>
        /// Applies the VIP nickname held in m_newNickName_Vip once the server confirms the change.
        /// </summary>
        void OnVipModifyNickNameResp(Object obj)
        {
            WPServer_VipModify_NickNameResp msgResp = (WPServer_VipModify_NickNameResp)obj;

            // iResult == 0
            Debugger.Log("==>> VipModify info: {0}, {1}", msgResp.iResult, m_newNickName_Vip);

            if (msgResp.Success)
            {
                // Even on success, the stored nickname is applied only when m_newNickName_Vip is
                // not the empty string.
                if (m_newNickName_Vip != "")
                {
                    HallLogic.m_selfinfo.Nickname = m_newNickName_Vip;
                }
            }
            else
            {
                // On failure the pending name is reset, so a later success reply without a new
                // request changes nothing.
                m_newNickName_Vip = "";
            }
        }
        #endregion

        void OnMsgUserLeft(Object obj)
        {
            WP_WPServer_UserLeft msgUserLeft = (WP_WPServer_UserLeft)obj;
        }

        /// <summary>
        /// byRequest defaults to 0, and the result is whatever the base SendMsg returns.
        /// </summary>
        public bool SendCutGameServer(byte byRequest = 0)
        {
            WP_WPServe_User_CutGameServer msg = new WP_WPServe_User_CutGameServer();
            msg.byRequest = byRequest;

            return SendMsg(msg, 100);
        }

        /// <summary>
        /// Requests jetton money for the logged-in user id and this module's GameId.
        /// </summary>
        public bool SendGetJettonMoney()
        {
            WPServer_Get_JettonMoney msgJetton = new WPServer_Get_JettonMoney();
            msgJetton.dwUserID = HallLogic.m_selfinfo.dwUserID;
            msgJetton.wGameID = this.GameId;

            return SendMsg(msgJetton, 100);
        }

        /// <summary>
        /// Stores the score limits first and then logs the rooms, so the log reflects the new
        /// limits.
        /// </summary>
        void OnScoreLimitList(Object obj)
        {
            WPServer_ScoreLimit msgScoreLimit = (WPServer_ScoreLimit)obj;
            HallLogic.SetScoreLimits(msgScoreLimit.Items);
            HallLogic.PrintRoomsAvailable();
        }

        /// <summary>
        /// Caches the hall-wide prepare timeout, match popup flag and game fee. OnEnterRoomResp
        /// passes the values from its own reply to SetCurrentRoom instead.
        /// </summary>
        void OnHallPropertyEx(Object obj)
        {
            WPServer_Hall_PropertyEX msgEx = (WPServer_Hall_PropertyEX)obj;
            HallLogic.HallPropertyEx_PrepareTimeOut = msgEx.PrepareTimeOut;
            HallLogic.HallPropertyEx_IsPopMatchMsg = msgEx.IsPopMatchMsg;
            HallLogic.HallPropertyEx_GameFee = msgEx.GameFee;
        }

        /// <summary>
        /// The count is read from the static WPServer_RespLoginPriseInfoAll only after
        /// UpdateItemsAll has run on this reply.
        /// </summary>
        void OnLoginPriseInfo(Object obj)
        {
            WPServer_RespLoginPriseInfo resp = (WPServer_RespLoginPriseInfo)obj;
            resp.UpdateItemsAll();

            Debugger.Log("WPServer_RespLoginPriseInfoAll <<< {0}",
                WPServer_RespLoginPriseInfoAll.Items.Count);
        }

        /// <summary>
        /// Logs in again with the stored credentials, preferring the MD5 password when one is
        /// stored.
        /// </summary>
        public void ReLogin(uint clientVer = 1603220)
        {
            // The heartbeat is stopped before the new login. The login reply or the user data
            // message starts it again.
            m_packer.StopHeartBeat();
            // Unlike SendLoginGS, this check treats a null MD5 the same as an empty one.
            if (String.IsNullOrEmpty(m_password_md5))
            {
                DoTaskLogin(m_username, m_password, false, "", false, clientVer);
            }
            else
            {
                // The MD5 string is passed where the password goes, with pswEncrypted set to true,
                // and bindcode is always empty on a relogin.
                DoTaskLogin(m_username, m_password_md5, false, "", true, clientVer);
            }
        }

        /// <summary>
        /// Asks for user counts for this module's GameId.
        /// </summary>
        public bool SendGetGameUserNum()
        {
            WPServer_Req_GameUser_Num request = new WPServer_Req_GameUser_Num();
            request.wGameID = this.GameId;

            return SendMsg(request, 100);
        }

        /// <summary>
        /// Only the queue flag comes from the caller. Reason and minimum money are always 0.
        /// </summary>
        public bool SendHallQueneJoin(byte isQuene)
        {
            WPServer_HallQueueJoin request = new WPServer_HallQueueJoin();
            request.bIsQuene = isQuene;
            request.byReason = 0;
            request.iMinMoney = 0;

            return SendMsg(request, 100);
        }

        /// <summary>
        /// Always agrees (bAgree is 1).
        /// </summary>
        public bool SendHallQueneConfirm()
        {
            WPServer_HallQueue_Confirm request = new WPServer_HallQueue_Confirm();
            request.bAgree = 1;

            return SendMsg(request, 100);
        }

        /// <summary>
        /// Every queue confirmation from the server is answered with an agreement, without
        /// involving the user.
        /// </summary>
        internal void OnHallQueneConfirm(Object obj)
        {
            // 自动回应
            SendHallQueneConfirm();
        }

        /// <summary>
        /// rankNum defaults to 10, and the reserved field is always 0.
        /// </summary>
        public bool SendMacthRank(int serverid, int rankNum = 10)
        {
            WPServer_MatchRankReq request = new WPServer_MatchRankReq();
            request.iGameID = this.GameId;
            request.iServerID = serverid;
            request.rankNum = rankNum;
            request.iReserved1 = 0;

            return SendMsg(request, 100);
        }

        //wp
        public bool SendBindInfo()
        {
            // Requests the bind info with its reserved field set to 0.
            WPServer_Get_BindInfo request = new WPServer_Get_BindInfo();
            request.dwReserved1 = 0;

            return SendMsg(request, 100);
        }

        // 第三方用户登录_数据代理
        internal void On3rdPartyDataProxy(object obj)
        {
            // Replaces the stored user name and MD5 password, so a later SendLoginGS or ReLogin
            // uses this identity and the MD5 form.
            WPServer_3rdPartyData_Proxy resp = (WPServer_3rdPartyData_Proxy)obj;
            m_username = resp.Name;
            m_password_md5 = resp.PswMd5;
        }

        private void OnBindMobileResp(object obj)
        {
            WPServer_Bind_Mobile_Resp msgBindMobile = (WPServer_Bind_Mobile_Resp)obj;
            // OperationType is tested as bit flags: the update happens only when the reply
            // succeeded and at least one of enBind or enChangeBind is set.
            if (msgBindMobile.Success && (msgBindMobile.OperationType & (EM_BIND_TYPE.enBind | EM_BIND_TYPE.enChangeBind)) != 0)
            {
                HallLogic.MobileNumber = msgBindMobile.MobileNumber;
                // The local bind state is set at once, and the fresh user data is requested from
                // the server afterwards.
                HallLogic.UserDataEx.userData.iMobileBindState = 1;

                SendUserDataReq(this.UserId);
            }
        }

        private void OnNewBindMobileResp(Object obj)
        {
            WPServer_New_Bind_Mobile_Resp msgResp = (WPServer_New_Bind_Mobile_Resp)obj;
            if (msgResp.Success)
            {
                // Only reached on success, so IsBoundMobile is only ever set to true here.
                HallLogic.IsBoundMobile = msgResp.Success;
                SendUserDataReq(this.UserId);
            }
        }

        private void OnBindMacResp(object obj)
        {
            // IsBoundMachineNumber follows the reply's Success flag, so a failed reply clears it.
            WPServer_Mac_Bind_Uid_Resp msgResp = (WPServer_Mac_Bind_Uid_Resp)obj;
            HallLogic.IsBoundMachineNumber = msgResp.Success;
        }

        // 账户更新通知
        void OnUpdateTally(object obj)
        {
            // Writes the new balance into the field chosen by MoneyType.
            WPServer_Update_Tally update = (WPServer_Update_Tally)obj;

            switch (update.MoneyType)
            {
                case EM_MONEY_TYPE.JETTON://投注额
                    // i64ResultNum is a 64-bit value cast to int, so, with unchecked conversion,
                    // values outside the int range wrap.
                    HallLogic.UserDataEx.CommonInfo.iMoney = (int)update.i64ResultNum;
                    break;
                case EM_MONEY_TYPE.SCORE://战绩积分
                    HallLogic.UserDataEx.CommonInfo.iScore = (int)update.i64ResultNum;
                    break;
                case EM_MONEY_TYPE.HONOUR://荣誉值
                    HallLogic.m_selfinfo.mHonor = (int)update.i64ResultNum;
                    break;
                case EM_MONEY_TYPE.DASHIFENG://大师分
                    HallLogic.m_selfinfo.mDaShiFen = (int)update.i64ResultNum;
                    break;
                case EM_MONEY_TYPE.GOLDINGOT:
                    HallLogic._iGoldIngots = (int)update.i64ResultNum;
                    break;

                case EM_MONEY_TYPE.GOLDPOINT:
                    HallLogic.UserDataEx.userData.iGoldPoint = (int)update.i64ResultNum;
                    break;
                    
                // An unknown money type changes nothing and is logged as an error.
                default:
                    Debugger.LogTimeErr("UNKNOWN MONEY_TYPE: !!! {0} !!!", update.MoneyType);
                    break;
            }
        }

        /// <summary>
        /// With compareUserId true, the fields are applied only for the logged-in user. With false,
        /// any reply is applied. Either way, the reply's userId is returned.
        /// </summary>
        uint OnGetLoginInfoResp(object obj, bool compareUserId = true)
        {
            WPServer_GetLoginInfo_Resp resp = (WPServer_GetLoginInfo_Resp)obj;

            // The bind state, the changed-account, nickname, password and sex flags, and the
            // mobile number are copied together, and dwUserId is overwritten with the reply's id.
            if (!compareUserId || resp.userId == HallLogic.m_selfinfo.dwUserID)
            {
                HallLogic.IsBoundMachineNumber = resp.IsBoundMachineNum;
                HallLogic.ChangedAccount = resp.ChangedAccount;
                HallLogic.ChangedNickName = resp.ChangedNickName;
                HallLogic.ChangedPassword = resp.ChangedPassword;
                HallLogic.ChangedSex = resp.ChangedSex;
                HallLogic.IsBoundMachineNumber = resp.IsBoundMachineNum;
                HallLogic.MobileNumber = resp.MobileNumber;

                HallLogic.UserDataEx.userData.dwUserId = resp.userId;
            }

            // OnGetRegInfoResp uses this returned id to decide whether the machine is new.
            return resp.userId;
        }

        // 游客注册、获取个人信息
        private void OnGetRegInfoResp(object obj)
        {
            // The info is applied without the id check. A returned userId of 0 marks the machine
            // as a newcomer, and any other id clears that flag.
            HallLogic.MachineNumberIsNewbie = (OnGetLoginInfoResp(obj, false) == 0);
        }

        void OnMobileResetPswResp(Object obj)
        {
            WPServer_Mobile_Reset_Psw_Resp msgResetPsw = (WPServer_Mobile_Reset_Psw_Resp)obj;

            if (msgResetPsw.Success)
            {
                // Stores the reset password's MD5, so the next SendLoginGS or ReLogin sends the
                // MD5 form instead of the plain password.
                m_password_md5 = msgResetPsw.PswMD5;
            }
        }

        // 游客使用密码短信
        void OnMobileResetPswResp_Reg(Object obj)
        {
            // The reply from the registration server is handled exactly like the room-server reset
            // reply.
            this.OnMobileResetPswResp(obj);
        }

        /// <summary>
        /// On success, updates the logo locally and then asks for fresh user data for the current
        /// UserId.
        /// </summary>
        private void OnChangeLogoResp(object obj)
        {
            WPServer_ChangeLogo_Resp resp = (WPServer_ChangeLogo_Resp)obj;
            if (resp.Success)
            {
                HallLogic.UserDataEx.userData.iLogo = resp.iLogo;

                SendUserDataReq(this.UserId);
            }
        }

        // 用户信息扩展 - 单个user的信息
        internal void OnUserCommonInfoRes(object obj)
        {
            // The stored CommonInfo is replaced by the reply object itself, not copied field by
            // field.
            WPServer_CommonInfo_Res resp = (WPServer_CommonInfo_Res)obj;

            HallLogic.UserDataEx.CommonInfo = resp;
        }

        /// <summary>
        /// A reply for the current user replaces the whole stored user data. A reply for anyone
        /// else only updates the logo and VIP flag of matching table users.
        /// </summary>
        internal void OnUserDataExResp(object obj)
        {
            WPServer_UserData_Resp resp = (WPServer_UserData_Resp)obj;

            if (resp.UserData.dwUserId == this.UserId)
            {
                HallLogic.UserDataEx.userData = resp.UserData;
            }
            else
            {
                // 其它user, 目前只用来 更新 logo, vip
                foreach (dynamic l in HallLogic.table_users)
                {
                    // table_users entries are accessed through dynamic, so each must expose
                    // userID, HeadIndex and IsVip at run time, or a binder exception is thrown.
                    // Every entry with the matching id is updated.
                    if (l.userID == resp.UserData.dwUserId)
                    {
                        l.HeadIndex = resp.UserData.iLogo;
                        l.IsVip = resp.UserData.IsVip;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the VIP id and its expiry with no user-id check.
        /// </summary>
        internal void OnVIPUpdate(object obj)
        {
            WPServer_UserVipUpdate resp = (WPServer_UserVipUpdate)obj;

            HallLogic.UserDataEx.userData.iVip = resp.vipId;
            HallLogic.UserDataEx.userData.iVipExpired = resp.vipExpired;
        }

        internal void OnGameCustomerInfoRes(object obj)
        {
            WPServer_GameCustomerInfo_Resp msgXmlInfo = (WPServer_GameCustomerInfo_Resp)obj;
            msgXmlInfo.UpdateItemsAll();

            // The XML is read from the static WPServer_GameCustomerInfo_Resp_All only after
            // UpdateItemsAll has run on this reply.
            HallLogic.UserDataEx.XmlInfo = WPServer_GameCustomerInfo_Resp_All.Xml;
        }

        /// <summary>
        /// Honour changes are applied only when they are for the logged-in user.
        /// </summary>
        internal void onUpdateSpecial(Object obj)
        {
            WP_WPServer_UpdateSpecial msg = (WP_WPServer_UpdateSpecial)obj;
            
            if (msg.userID == HallLogic.m_selfinfo.dwUserID)
                HallLogic.m_selfinfo.mHonor = msg.i64Honour;
        }

        /// <summary>
        /// Updates the stored master score only when the message's user id matches the logged-in
        /// user.
        /// </summary>
        internal void OnDashifenUpdate(object obj)
        {
            WPServer_Dashifeng_Update msg = (WPServer_Dashifeng_Update)obj;

            if (msg.dwUserID == HallLogic.m_selfinfo.dwUserID)
            {
                HallLogic.m_selfinfo.mDaShiFen = msg.dashifeng;
            }
        }

        /// <summary>
        /// Sets the same honour field as onUpdateSpecial, under the same user check.
        /// </summary>
        internal void onRespExtraInfo(Object obj)
        {
            WP_WPServer_RespExtraInfo msg = (WP_WPServer_RespExtraInfo)obj;

            if (msg.userID == HallLogic.m_selfinfo.dwUserID)
                HallLogic.m_selfinfo.mHonor = msg.i64Honour;
        }

        /// <summary>
        /// PswChanged takes the reply's isChanged value only when the reply is for the logged-in
        /// user.
        /// </summary>
        internal void onPswChangeResp(object obj)
        {
            WPServer_PSWChange_Resp msg = (WPServer_PSWChange_Resp)obj;

            if (msg.iUserID == HallLogic.m_selfinfo.dwUserID)
                HallLogic.PswChanged = msg.isChanged;
        }

        /// <summary>
        /// The ingot count is replaced with no user-id check. OnUpdateTally writes the same field
        /// for the GOLDINGOT type.
        /// </summary>
        internal void OnGoldIngotsResp(object obj)
        {
            WPServer_UserGoldIngotsResp resp = (WPServer_UserGoldIngotsResp)obj;
            HallLogic._iGoldIngots = resp.iGoldIngots;
        }

        /// <summary>
        /// Copies the per-server user counts into the normal and private room lists, re-sorting
        /// each group once its counts are updated.
        /// </summary>
        internal void OnGsUserResp(object obj)
        {
            WPServer_GSUser_Resp resp = (WPServer_GSUser_Resp)obj;

            // update normal room list user num
            var DictGsUser = new Dictionary<int, int>();
            foreach (var l in resp.Items)
            {
                // Dictionary.Add throws ArgumentException if the reply lists the same server id
                // twice.
                DictGsUser.Add(l.iServerID, l.iUserNum);
            }

            // The loops assume fixed sizes: 6 rule groups with 4 levels each for normal rooms. For
            // example, a room with server_id 301 in AllNormalRooms[2][1] gets users set to the
            // count listed for 301, and rooms not listed keep their old count.
            for (int box = 0; box < 6; box++)
            {
                for (int level = 0; level < 4; level++)
                {
                    foreach (ServerRoom rr in HallLogic.AllNormalRooms[box][level])
                    {
                        if (DictGsUser.ContainsKey(rr.server_id))
                        {
                            rr.users = DictGsUser[rr.server_id];
                        }
                    }
                }
            }

            // Normal rooms are sorted right after their counts change, before the private rooms
            // are updated.
            HallLogic.SortLevelSvrLst();

            // Private rooms use the same 6 rule groups but have no levels.
            for (int box = 0; box < 6; box++)
            {
                foreach (ServerRoom rr in HallLogic.AllPrivateRooms[box])
                {
                    if (DictGsUser.ContainsKey(rr.server_id))
                    {
                        rr.users = DictGsUser[rr.server_id];
                    }
                }
            }

            HallLogic.SortPrivateRoomLst();
        }

        /// <summary>
        /// Only a successful reply updates IsBoundMachineNumber. A failed one leaves it unchanged,
        /// unlike OnBindMacResp.
        /// </summary>
        private void OnRegResp(Object obj)
        {
            WRServer_Reg_Resp resp = (WRServer_Reg_Resp)obj;

            if (resp.Success)
            {
                HallLogic.IsBoundMachineNumber = resp.IsBoundMachineNumber;
            }
        }
    }
}
