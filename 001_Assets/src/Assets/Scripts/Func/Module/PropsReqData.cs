// 道具请求: 转成发给服务器的消息
public interface PropsReqData
{
    PropsOpType type();
    /// <summary>
    /// The result is the outgoing message; type() says which request produced it.
    /// </summary>
    object ObjToMsg();
}
