namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 花色: 牌号 = 花色*10 + 点数-1 </summary>
    public enum MaJiangPaiTypes : byte
    {
        Wan = 0,
        Tiao = 1,
        Tong = 2,
        Back = 3
    }
}
