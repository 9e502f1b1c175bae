using System;
using System.IO;
using UnityEngine;

namespace Eldeto.Proj.FileLog { }

// 文件日志: 追加到数据目录下的 <file>.log
public class FileLog
{
    public enum Level { D, I, W, E }

    public const string FromInfo = "info";

    public static void Log(string msg) { Log("game", Level.I, string.Empty, msg); }
    public static void Log(Level level, string msg) { Log("game", level, string.Empty, msg); }
    public static void Log(string file, string msg) { Log(file, Level.I, string.Empty, msg); }
    public static void Log(string file, Level level, string msg) { Log(file, level, string.Empty, msg); }

    public static void Log(string file, Level level, string module, string msg, string from = null)
    {
        // This gives "14:03:07.125 [W] net lost " when from is null, since null formats as empty.
        string line = string.Format("{0:HH:mm:ss.fff} [{1}] {2} {3} {4}", DateTime.Now, level, module, msg, from);
        // The lock makes concurrent callers append whole lines one at a time.
        lock (typeof(FileLog))
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, file + ".log"), line + Environment.NewLine);
        }
    }
}
