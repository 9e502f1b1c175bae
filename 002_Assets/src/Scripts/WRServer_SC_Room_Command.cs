namespace Eldeto.Common
{
    /// <summary>
    /// 主命令 8 (WpMsgs2) 发给客户端的子命令 (与 Dicts 一致).
    /// </summary>
    public enum WRServer_SC_Room_Command : byte
    {
        ID_WRCMD_BIND_MAC_RES = 38,                  // WPServer_Mac_Bind_Uid_Resp
        ID_WRCMD_USERDATA_MODIFY_RES = 40,           // WPServer_Modify_Info_Resp
        ID_WRCMD_BINDMOBILE_NEW_RESULT = 46,         // WPServer_New_Bind_Mobile_Resp
        ID_WRCMD_ROOM_USER_STATUS_CHANGED = 49,      // WP_WPServerRoomUserStatsChanged
        ID_WRCMD_UPDATE_TALLY = 64,                  // WPServer_Update_Tally
    }
}
