/*
 * Console logging: Log, LogTime, LogDetailTime and LogBuff print to standard output only while
 * LogInfo is true, and the timed ones prefix the local time to seconds or milliseconds. LogTimeErr
 * always writes to standard error.
 */
using System;

namespace Eldeto.Common
{
    /// <summary>
    /// 日志: Log/LogTime 仅在 LogInfo 为真时输出, 错误总是输出.
    /// </summary>
    public static class Debugger
    {
        /// <summary>
        /// Off by default, so every log except LogTimeErr prints nothing until this is set.
        /// </summary>
        public static bool LogInfo = false;
        public static bool _alwaysCallUiMsgHandler = false;

        private static string Format(object fmt, object[] args)
        {
            // A null fmt prints as an empty string. With no args the text is used as is, so braces
            // in it never reach string.Format.
            string s = fmt == null ? "" : fmt.ToString();
            return args == null || args.Length == 0 ? s : string.Format(s, args);
        }

        public static void Log(object fmt = null, params object[] args)
        {
            if (LogInfo) Console.WriteLine(Format(fmt, args));
        }

        public static void LogTime(object fmt, params object[] args)
        {
            if (LogInfo) Console.WriteLine("[{0:HH:mm:ss}] {1}", DateTime.Now, Format(fmt, args));
        }

        public static void LogDetailTime(object fmt, params object[] args)
        {
            if (LogInfo) Console.WriteLine("[{0:HH:mm:ss.fff}] {1}", DateTime.Now, Format(fmt, args));
        }

        public static void LogTimeErr(object fmt, params object[] args)
        {
            Console.Error.WriteLine("[{0:HH:mm:ss}] ERR {1}", DateTime.Now, Format(fmt, args));
        }

        public static void LogBuff(byte[] buf, int off, int len)
        {
            // The byte count is clamped to what remains after off: a buf of 10 with off 8 and len
            // 5 prints 2 bytes.
            if (LogInfo) Console.WriteLine(BitConverter.ToString(buf, off, Math.Max(0, Math.Min(len, buf.Length - off))));
        }
    }
}
