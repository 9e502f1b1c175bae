namespace Eldeto.Common
{
    /// <summary>
    /// 主命令码.
    /// </summary>
    public enum WP_Main_MsgID_EN : byte
    {
        Main_ID_Item = 3,
    }
}
