/*
 * Table-message sub-command codes kept as const bytes; C# copies const values into the code that
 * uses them, so a change here only takes effect in assemblies rebuilt against it.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 牌桌通用消息的子命令 (主命令 3, 与 Dicts 一致).
    /// </summary>
    public static class WP_MSG_ID
    {
        public const byte WP_WPServer_Hint_Msg_Ex = 50;
        public const byte WP_WPServer_UserLeftRoom = 54;
        public const byte WP_WPServer_YouLeftRoom = 63;
        public const byte WP_WPServerUpdateCoin = 64;           // WPServer_YouLeftRoom_Score: 金币不足离开房间
        public const byte WP_WPServer_Hint_Msg = 66;
        public const byte WP_WPServerUpdateScoreMoney = 80;
        public const byte WP_MSG_ID_TableUser_EX = 93;
        public const byte WP_WPServe_UserComeInRoomEX = 94;
        public const byte WPServer_Message = 114;
        public const byte WP_Bank_Server_Cut = 144;
        public const byte WPServer_UserData_Resp = 152;
    }
}
