/*
 * Static helpers for packers and modules. They convert between strings and 0-terminated UTF-8 or
 * GBK byte arrays, and copy into fixed-size buffers with clamped lengths. They format arrays, bits
 * and IPv4 addresses for logs, size packer types through their _SIZE constant or ISelfSize, and
 * read the current Unix time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Eldeto.Common
{
    /// <summary>
    /// 字符串/数组/IP/时间 等工具.
    /// </summary>
    public static class Utils
    {
        /// <summary> 以0结束的 UTF-8 字节串转为字符串. </summary>
        public static string Utf8BytesToUtf8String(this byte[] b)
        {
            return b == null ? "" : Utf8BytesToUtf8String(b, 0, b.Length);
        }

        public static string Utf8BytesToUtf8String(byte[] b, int off, int len)
        {
            // Clamps len to the bytes after off, then stops at the first 0: {0x41,0x42,0,0x43}
            // with off 0 and len 4 gives "AB".
            len = Math.Max(0, Math.Min(len, b.Length - off));
            int end = Array.IndexOf(b, (byte)0, off, len);
            return Encoding.UTF8.GetString(b, off, (end < 0 ? off + len : end) - off);
        }

        public static byte[] Utf8StringToUtf8Bytes(this string s)
        {
            return Encoding.UTF8.GetBytes(s ?? "");
        }

        /// <summary> GBK 编码, 不足 minLen 时以0补足. </summary>
        public static byte[] Utf8StringToGBKBytes(string s, int minLen)
        {
            // Code page 936 is only available once the code-pages provider is registered, so
            // registration comes before each lookup. Longer output is never cut.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            byte[] b = Encoding.GetEncoding(936).GetBytes(s ?? "");
            if (b.Length < minLen) Array.Resize(ref b, minLen);
            return b;
        }

        /// <summary> 字符串的 UTF-8 写入定长数组, 其余清0, 超长截断. </summary>
        public static void ArrayCopy(string src, byte[] dst)
        {
            ArrayCopy(Utf8StringToUtf8Bytes(src), dst);
        }

        /// <summary> 复制到定长数组, 其余清0, 超长截断. </summary>
        public static void ArrayCopy(byte[] src, byte[] dst)
        {
            // Clearing first leaves zeros after shorter data. Data as long as dst or longer leaves
            // no 0 byte at the end.
            Array.Clear(dst, 0, dst.Length);
            ArrayCopy(src, dst, dst.Length);
        }

        public static void ArrayCopy(byte[] src, byte[] dst, int len)
        {
            ArrayCopy(src, 0, dst, 0, len);
        }

        public static void ArrayCopy(byte[] src, int so, byte[] dst, int dof, int len)
        {
            // Copies the smallest of len and the room left in src and in dst, never less than 0.
            Array.Copy(src, so, dst, dof, Math.Max(0, Math.Min(len, Math.Min(src.Length - so, dst.Length - dof))));
        }

        public static string AryToString<T>(T[] a, bool withLen = true)
        {
            if (a == null) return "null";
            string s = "{" + string.Join(",", a) + "}";
            // Example: {1,2,3} gives "[3]{1,2,3}", or "{1,2,3}" without the length.
            return withLen ? string.Format("[{0}]{1}", a.Length, s) : s;
        }

        public static string BytesToString(byte[] b)
        {
            return b == null ? "null" : BitConverter.ToString(b).Replace("-", " ");
        }

        public static string IntsToString(int[] a)
        {
            return AryToString(a, false);
        }

        public static string IntToBitString(int v)
        {
            // 5 gives 29 zeros followed by 101. Negatives show all 32 bits of their two's
            // complement.
            return Convert.ToString(v, 2).PadLeft(32, '0');
        }

        /// <summary> 由 b[off..] 生成 t 类型的对象 (BasePacker 解包, 或 (byte[],int) 构造). </summary>
        public static object BytesToStruct(byte[] b, Type t, int off)
        {
            return BasePacker.CreateObject(t, b, off, b.Length - off);
        }

        /// <summary> 结构的线上尺寸: 类型的 _SIZE 常量. </summary>
        public static int SizeOfStruct(Type t)
        {
            // FlattenHierarchy lets an inherited public static _SIZE be found. A type without one
            // yields 0.
            FieldInfo f = t.GetField("_SIZE", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return f == null ? 0 : Convert.ToInt32(f.GetValue(null));
        }

        public static int SizeOfStruct(object o)
        {
            var s = o as ISelfSize;
            // A self-sizing object reports its own size for variable-length items; others use
            // their type's _SIZE.
            return s != null ? s.GetSize() : SizeOfStruct(o.GetType());
        }

        public static int GetInt(byte[] b, int off)
        {
            // Reads four bytes in the machine's byte order.
            return BitConverter.ToInt32(b, off);
        }

        /// <summary> 网络字节序的 IPv4 (按小端读入的 uint) 转为 a.b.c.d. </summary>
        public static string IpString(uint ip)
        {
            // The lowest byte comes first: 0x0100007F gives 127.0.0.1.
            return string.Format("{0}.{1}.{2}.{3}", ip & 0xff, (ip >> 8) & 0xff, (ip >> 16) & 0xff, ip >> 24);
        }

        public static string IpStringFormated(uint ip)
        {
            return IpString(ip);
        }

        /// <summary> 从 RemoteEndPoint 字符串 ("ip:port") 取出 ip. </summary>
        public static string GetIpFromREP(string ipPort, int port)
        {
            string tail = ":" + port;
            // Only a matching port suffix is cut: "[::1]:8080" with 8080 gives "::1", and with
            // another port the text comes back unchanged.
            return ipPort.EndsWith(tail) ? ipPort.Substring(0, ipPort.Length - tail.Length).Trim('[', ']') : ipPort;
        }

        public static long NowSeconds
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public static string msNowString
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(); }
        }

        public static string MD5Encrypt(string s)
        {
            return MD5Helper.GetMD5Str(s);
        }
    }
}
