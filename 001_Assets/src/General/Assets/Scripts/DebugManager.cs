/*
 * Wraps Unity's log calls with one formatting rule in Text; LogToFile also appends to the game
 * file log.
 */
using UnityEngine;

// 日志: "格式 {0}" 带参数时格式化, 否则把参数接在后面
public class DebugManager
{
    static string Text(object msg, object[] args)
    {
        string s = msg == null ? "null" : msg.ToString();
        if (args == null || args.Length == 0) return s;
        // Log("x={0}", 5) gives "x=5", but Log("a", 1, 2) gives "a1 2", with no space after the
        // message.
        return s.Contains("{0") ? string.Format(s, args) : s + string.Join(" ", args);
    }

    public static void Log(object msg, params object[] args) { Debug.Log(Text(msg, args)); }
    public static void LogWarning(object msg, params object[] args) { Debug.LogWarning(Text(msg, args)); }
    public static void LogError(object msg, params object[] args) { Debug.LogError(Text(msg, args)); }
    public static void LogErr(string msg) { Debug.LogError(msg); }

    public static void LogToFile(string msg)
    {
        Log(msg);
        FileLog.Log(msg);
    }
}
