// 系统消息来源: 系统通知 / 喇叭喊话
public enum SystemType
{
    EM_MESSAGE_SYSTEM,
    EM_MESSAGE_BUGLE,
}
