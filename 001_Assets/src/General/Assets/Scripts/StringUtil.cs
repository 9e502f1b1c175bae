/*
 * Makes random passwords and counts a string's bytes with wide characters weighted.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class StringUtil
{
    // 快速注册用的随机密码: 8 位字母数字
    public static string getRandomPassword()
    {
        const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
        StringBuilder sb = new StringBuilder();
        // Each of the 8 characters is drawn with RandomNumberGenerator from a 32-character set.
        for (int i = 0; i < 8; i++) sb.Append(chars[RandomNumberGenerator.GetInt32(chars.Length)]);
        return sb.ToString();
    }

    // 字节长度: 中文算 2
    public static int getStrBytesCount(string str)
    {
        int n = 0;
        // Any char above 0xFF counts as 2, so "ab中" gives 4.
        foreach (char c in str) n += c > 0xff ? 2 : 1;
        return n;
    }
}
