namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 胡牌类型, 每种一位 </summary>
    public enum HuTypes : uint
    {
        NULL = 0,
        BASE = 0x1,
        DDH = 0x2,
        QING = 0x4,
        QINGDDH = 0x8
    }
}
