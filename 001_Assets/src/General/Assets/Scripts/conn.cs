using Eldeto.Common;

// 连接参数: 渠道号 (快速注册/商城用) 与游戏ID
public class conn
{
    public static string TGID { get { return Pub.ChannelName; } }
    public static ushort GAME_ID { get { return Pub.GAME_ID; } }
}
