/*
 * Reports whether logging is on: true if Pub.LOG_FILE_PATH names an existing file or a folder
 * holding LOG_FILE_NAME, and false for a null or empty path.
 */
using System.IO;

namespace Eldeto.Common
{
    /// <summary>
    /// 日志文件: 存在时打开详细日志 (Pub.SetDeviceInfo).
    /// </summary>
    public static class FileLogger
    {
        public const string LOG_FILE_NAME = "eldeto.common.log.txt";

        public static bool LogFileExists()
        {
            string path = Pub.LOG_FILE_PATH;
            return !string.IsNullOrEmpty(path) && (File.Exists(path) || File.Exists(Path.Combine(path, LOG_FILE_NAME)));
        }
    }
}
