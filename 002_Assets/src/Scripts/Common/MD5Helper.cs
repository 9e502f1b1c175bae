using System;
using System.Text;
using System.Security.Cryptography;

namespace Eldeto.Common {
    /// <summary>
    /// 提供 md5 比如，时间戳等相关功能
    /// </summary>
    public class MD5Helper
    {
        public static string GetMD5Str(string strSrc)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                return  GetMd5Hash(md5Hash, strSrc);
            }
        }

        public static string GetMD5Str(string src, ref long timestamp)
        {
            timestamp = Utils.NowSeconds;
            string ts = "<SIGNATURE_SALT>";
            string srcMd5 = string.Format("{0}{1}{2}", src, ts, timestamp);
            return GetMD5Str(srcMd5);
        }

        static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }
    }
}
