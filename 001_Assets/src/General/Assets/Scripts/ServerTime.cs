/*
 * Exposes the last server timestamp and requests a new one only while the socket is connected.
 */
using Eldeto.Common;

// 服务器时间 (秒)
public class ServerTime
{
    public static long StampTime { get { return WP_WPServer_ServerTimeResp.tmSvrNow; } }

    public static void UpdateTime()
    {
        if (CommModule.SocketConnected)
        {
            CommModule.ReqServerTime();
        }
    }
}
