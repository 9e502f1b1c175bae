// 消息分类: 个人/系统消息, 公告
public enum MsgType
{
    TYPE_SYSTEM,
    TYPE_ANNOUNCE,
    TYPE_PERSONAL,
}
