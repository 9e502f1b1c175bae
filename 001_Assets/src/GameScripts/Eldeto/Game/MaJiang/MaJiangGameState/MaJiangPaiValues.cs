namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 点数 1..9, BACK 为牌背 </summary>
    public enum MaJiangPaiValues : byte
    {
        V1 = 1, V2, V3, V4, V5, V6, V7, V8, V9,
        BACK = 10
    }
}
