// 大厅(主号 3)的公告/广播子消息号
public enum HallMsg : byte
{
    SUB_MSG_BROADCAST = 107,
    SUB_MSG_NOTICE = 109,
}
