// Stand-in for the native device bridge (Android/iOS plugin): device values and the third-party SDK calls, logged.
using System;

public static class PlatformHelper
{
    static void Log(string what) { Console.WriteLine("[platform] " + what); }

    // The device's string config (Android resources): here the environment variable PLATFORM_<key>.
    public static string getAndroidStringConfig(string key)
    {
        return Environment.GetEnvironmentVariable("PLATFORM_" + key) ?? string.Empty;
    }

    public static string GetChannelName() { return getAndroidStringConfig("channel"); }
    public static bool IsIOSForceUpdate() { return false; }
    public static int GetPower() { return 100; }

    public static void setLogoutCallback(string goName, string method, string param)
    {
        Log("logout callback " + goName + "." + method);
    }

    public static void logout(object a, object b, object c) { Log("logout"); }
    public static void popupExchangeService() { Log("popupExchangeService"); }
    public static void setThirdCenterVisible(bool visible) { Log("setThirdCenterVisible " + visible); }
    public static void show91ToolBar(bool visible) { Log("show91ToolBar " + visible); }
    public static void showDebugInfo(string a, string b) { Log("showDebugInfo " + a + " " + b); }
}
