/*
 * Names the lobby server's reply sub-command numbers as a byte enum, so every value stays within
 * 0..255. The values are not contiguous. Where a trailing comment names a packer class, that is
 * the type the reply is read into.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 大厅服 (主命令 3) 发给客户端的子命令 (与 Dicts 一致).
    /// </summary>
    public enum WPServerCommand : byte
    {
        ID_WPSERVER_MAIN_ON_SERVER_RET = 2,          // WPServer_ProxyReg_Ret
        ID_WPSERVER_HALL_CHECK_HALL_VER_RET = 4,     // WPServer_CheckHallVer_Ret
        /// <summary>
        /// Login replies come under two numbers, 6 here and 37 below, each read into its own
        /// packer.
        /// </summary>
        ID_WPSERVER_HALL_LOGIN_RET = 6,              // WPServer_Login_Ret
        ID_WPSERVER_HALL_USERINFO = 7,               // WPServer_Login_UserData
        ID_WPServer_3rdPartyData_Proxy = 13,
        ID_WPServer_BindResult = 17,                 // WPServer_Bind_Mobile_Resp
        ID_WPSERVER_CONNECT_GS_Simple_Ret = 31,
        ID_WPSERVER_HALL_GETSERVERLIST = 33,         // WPServer_ServerListRet
        ID_WPSERVER_HALL_LOGIN_RET_NEW = 37,         // WPServer_HallLogin_Ret
        ID_WPSERVER_HALL_LOCK = 38,
        ID_WPSERVER_YOURGAMEDATA22 = 39,
        ID_WPSERVER_HALL_USERDATA22 = 40,
        ID_WPSERVER_HALL_SERVER_INFO_21 = 42,
        ID_WPSERVER_HALL_SERVER_INFO_EX = 44,
        ID_WPSERVER_USER_REQUEST_USER_TYPE = 48,
        ID_WPSERVER_HINT_MSG_EX = 50,
        /// <summary>
        /// 55, 66 and 79 fall within RoomModule's range 51..95 for main command 3. RoomModule holds
        /// 55 and 66 back from the UI but passes 79 on.
        /// </summary>
        ID_WPSERVER_USER_LEFT = 55,                  // WP_WPServer_UserLeft
        ID_WPSERVER_HINT_MSG = 66,
        ID_WPSERVER_HALL_GETSERVERLISTEX = 79,
        ID_WPServer_CommonInfo_Res = 103,
        ID_WPServer_GameCustomerInfo_Resp = 105,
        ID_WPServer_PSWChange_Resp = 111,
        ID_WPSERVER_HALL_MODIFY_INFO = 113,          // WPServer_Modify_Info_Res
        ID_WPServer_HallUpdateSpecial = 124,
        ID_WPServer_RespExtraInfo = 126,
        ID_WPSERVER_BANK_SERVER_CUT = 144,
        ID_WPServer_UserDataEX_Resp = 152,           // WPServer_UserData_Resp
        ID_WPServer_ResultChangeLogo = 154,
        ID_WPServer_RespLoginPriseInfo = 161,
        ID_WPServer_HallQueue_Confirm = 228,
        ID_WPServer_VipUpdate = 244,
        ID_WPServer_UserGoldIngotsResp = 246,
        ID_WPServer_VipModify_NickNameResp = 252,
    }
}
