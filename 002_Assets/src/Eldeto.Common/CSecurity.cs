namespace Eldeto.Common
{
    /// <summary>
    /// 登录用的密码摘要与机器码.
    /// </summary>
    public static class CSecurity
    {
        /// <summary> 32位小写十六进制 MD5 (放入33字节的 psw 字段). </summary>
        public static string GetEncodePassword(string plain)
        {
            return MD5Helper.GetMD5Str(plain ?? "");
        }

        /// <summary> 机器码: 设备号的字节, 以0结束 (out 一般为65字节). </summary>
        public static void GetMachineNum(sbyte[] output, string deviceNumber)
        {
            byte[] b = Utils.Utf8StringToUtf8Bytes(deviceNumber);
            for (int i = 0; i < output.Length; i++)
            {
                output[i] = i < b.Length && i < output.Length - 1 ? (sbyte)b[i] : (sbyte)0;
            }
        }
    }
}
