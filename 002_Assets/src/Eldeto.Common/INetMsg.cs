namespace Eldeto.Common
{
    /// <summary>
    /// 网络消息 (所有 BasePacker 消息).
    /// </summary>
    public interface INetMsg
    {
    }
}
