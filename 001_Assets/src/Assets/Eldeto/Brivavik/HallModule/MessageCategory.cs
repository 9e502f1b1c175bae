namespace Eldeto.Common
{
    // 主消息号
    public enum MessageCategory { COMM = 3 }
}
