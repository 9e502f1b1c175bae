/*
 * Reports an online-player count for display: the last count the server sent, or a random 0 to 9
 * when none has arrived, always plus 1000. Reading OnlineNum also throttles requests for a fresh
 * count. HandleNumResponseMsg fills the cache when a reply succeeds.
 */
using System;
using UnityEngine;

using Eldeto.Common;

/// <summary>
/// Online number helper.
/// </summary>
public class OnlineNumHelper
{
    private const int ONLINE_BASE_NUM = 1000;
    /// <summary>
    /// DateTime ticks are 100 ns, so 100000000 ticks is 10 seconds between requests.
    /// </summary>
    private const int SPAN_TICKET = 100000000;          // 距离上次请求在线人数的时间差

    private static int s_OnlineNum = 0;
    private static long s_Ticket = 0;

    /// <summary>
    /// 获取在线人数
    /// </summary>
    /// <value>The online number.</value>
    public static int OnlineNum
    {
        get
        {
            return GetOnlineNum();
        }
    }

    // 获取在线人数
    protected static int GetOnlineNum()
    {
        int num = s_OnlineNum;
        if (num <= 0)
        {
            // Next(10) yields 0 to 9, so without a server value the shown count is 1000 to 1009
            // and can differ on each read.
            num = new System.Random().Next(10);
            DebugManager.Log("-----OnlineNumHelper----Random--num=" + num);
        }

        // s_Ticket starts at 0, so the first read sends a request at once; a successful reply also
        // restarts this timer.
        if ((DateTime.Now.Ticks - s_Ticket > SPAN_TICKET))
        {
            RequestOnlineNum();
            s_Ticket = DateTime.Now.Ticks;
        }

        num += ONLINE_BASE_NUM;
        return num;
    }

    // 请求在线人数
    protected static void RequestOnlineNum()
    {
        WPServer_Req_GameUser_Num req = new WPServer_Req_GameUser_Num();
        req.wGameID = GameConfig.Instance().GetGameID();
        HallModule.Singleton.SendMsg((object)req, 100);
    }

    // 接收在线人数应答
    public static void HandleNumResponseMsg(WPServer_Resp_GameUser_Num numMsg)
    {
        DebugManager.Log("-----OnlineNumHelper----WPServer_Resp_GameUser_Num--num=" + numMsg.wUserNum);

        // Only iRes 0 updates the cache; any other result keeps the old count and timer.
        if (numMsg.iRes == 0)
        {
            s_OnlineNum = numMsg.wUserNum;
            s_Ticket = DateTime.Now.Ticks;
        }
    }
}
