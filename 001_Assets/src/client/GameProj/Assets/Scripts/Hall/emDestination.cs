namespace Eldeto.Common
{
    // 消息发往何处: 发给服务器 (SendMsg 的第二个参数收它)
    public enum emDestination : ushort
    {
        to_sever = 100,
    }
}
