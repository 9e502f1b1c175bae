/*
 * Grab types are whole values, while play flags are bits ORed together, so MJ_PLAY_PENG |
 * MJ_PLAY_HU = 0x108. The two groups share values, so each field must be read by its own group.
 */
namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 抢牌类型 (小整数) 与操作标志位 (按位) </summary>
    public enum MjBaseDef : uint
    {
        MJ_GRABTYPE_NULL = 0,
        MJ_GRABTYPE_PENG = 2,
        MJ_GRABTYPE_GANG_MX = 3,
        /// <summary> 直杠 (明杠) </summary>
        MJ_MAX_USER = 4,
        MJ_GRABTYPE_GANG_AN = 5,
        MJ_GRABTYPE_TING = 6,
        MJ_GRABTYPE_HU = 7,

        MJ_PLAY_CHI_LEFT = 0x1,
        MJ_PLAY_CHI_MIDDLE = 0x2,
        MJ_PLAY_CHI_RIGHT = 0x4,
        MJ_PLAY_PENG = 0x8,
        MJ_PLAY_GANG_ZHI = 0x10,
        MJ_PLAY_GANG_AN = 0x20,
        MJ_PLAY_GANG_BU = 0x40,
        MJ_PLAY_LKTING = 0x80,
        MJ_PLAY_HU = 0x100
    }
}
