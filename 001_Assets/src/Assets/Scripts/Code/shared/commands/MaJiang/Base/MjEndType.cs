namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 结算方式 (0x500001 的 EndType 字节); 调用处不区分取值 </summary>
    public enum MjEndType : byte
    {
    }
}
