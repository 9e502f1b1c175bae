/*
 * Byte sub-command codes for item, effect, kick, room-leave, server-time and prop-config messages;
 * they are wire values, so editing one changes which message the name refers to.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 道具相关的大厅子命令 (主命令 3, 与 Dicts 一致).
    /// </summary>
    public enum SUB_WPServer_EN : byte
    {
        SUB_WPServer_ItembagUpdate = 176,
        SUB_WPServer_ItemEffectConfigInfo = 178,
        SUB_WPServer_UserItemResp = 180,
        SUB_WPServer_UserEffectList = 181,
        SUB_WPServer_UseItemResp = 183,
        SUB_WPServer_SayIconResp = 185,
        SUB_WPServer_SayIcon = 186,
        SUB_WPServer_ItemKickUserResp = 188,
        SUB_WPServer_ItemActionResp = 189,
        SUB_WPServer_UserLeftRoomEx = 190,
        SUB_WPServer_ServerTimeResp = 192,
        SUB_WPServer_PropConfigInfo = 233,
    }
}
