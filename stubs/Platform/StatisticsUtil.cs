// Stand-in for the analytics SDK bridge: each event is logged to the console.
using System;

public static class StatisticsUtil
{
    static void Log(string kind, params string[] args) { Console.WriteLine("[stat] " + kind + " " + string.Join(" ", args)); }

    public static void addButtonEvent(string scene, string button) { Log("button", scene, button); }
    public static void addErrorEvent(string scene, string text) { Log("error", scene, text); }
    public static void addErrorCodeEvent(string scene, string code) { Log("errorcode", scene, code); }
    public static void addEvent(string name) { Log("event", name); }
    public static void addRoomEvent(string room) { Log("room", room); }
    public static void addUIEvent(string scene) { Log("ui", scene); }
    public static void onEventStart(string name) { Log("start", name); }
    public static void onEventEnd(string name) { Log("end", name); }
}
