/*
 * Byte codes for hall messages; they are wire values, so changing one changes which message it
 * names.
 */
namespace Eldeto.Common.Define
{
    // 大厅消息号 (主号 MDM_Game=3 下的子号)
    public enum Command : byte
    {
        MDM_Game = 3,
        ASS_GAME_YOUR_DATA_22 = 39,
        SUB_GR_USER_COMMON_INFO_RESP = 103,
        ASS_GAME_CUSTOMERINFO = 105,
        SUB_GR_HALL_PROPERTY_EX = 119,
    }
}
