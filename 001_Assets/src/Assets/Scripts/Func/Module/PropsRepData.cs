// 道具回应: 由服务器消息转成
public interface PropsRepData
{
    PropsOpType type();
    /// <summary>
    /// Converts a server message into response data, which PropsHandleProxy callbacks receive.
    /// </summary>
    PropsRepData MsgToObj(object msg);
}
