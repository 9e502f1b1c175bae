/*
 * Requests a config version check from the server and routes the reply back to the callers. Check
 * installs one static UI message handler on first use, queues the callback under the config type
 * and sends the request. When a reply with main id 3 and sub id 231 arrives, every callback queued
 * for that type receives the client and server versions.
 */
using System.Collections.Generic;
using Eldeto.Common;

internal class ConfigVersionHelper
{
    public delegate void CheckResult(int client, int server);

    private static Dictionary<ENUM_VERSION_CONFIG, List<CheckResult>> mHandleList =
        new Dictionary<ENUM_VERSION_CONFIG, List<CheckResult>>();

    private static bool mIsInit = false;

    private static void init()
    {
        CommModule.AddStaticUiMsgHandler((MsgItem msg) =>
        {
            if (msg.idMain == 3 && msg.idSub == 231)
            {
                WPServer_ConfigVersionResp resp = (WPServer_ConfigVersionResp)msg.msg;
                if (mHandleList.ContainsKey(resp.ConfigVerType))
                {
                    foreach (CheckResult handle in mHandleList[resp.ConfigVerType])
                    {
                        handle(resp.iClientVer, resp.iServerVer);
                    }
                    // Removing the list means each callback fires only once; a later Check for the
                    // same type starts a new list.
                    mHandleList.Remove(resp.ConfigVerType);
                }
                return true;
            }
            return false;
        });
    }

    public static void Check(ENUM_VERSION_CONFIG type, int version, CheckResult handle)
    {
        if (!mIsInit)
        {
            init();
            mIsInit = true;
        }
        if (!mHandleList.ContainsKey(type))
        {
            mHandleList[type] = new List<CheckResult>();
        }
        mHandleList[type].Add(handle);
        WPServer_ConfigVersionReq req = new WPServer_ConfigVersionReq(type, version);
        CommModule.SendMsg(req);
    }
}
