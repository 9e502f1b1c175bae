/*
 * Checks the real name and ID entered in the dialog, showing a toast on each failure and returning
 * whether the input passed.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class UserInputValidator
{
    /// <summary>
    /// Allows only ASCII letters and characters from U+4E00 to U+9FA5; the * also matches an empty
    /// string, which the empty check rejects first.
    /// </summary>
    static string regex_real_name = @"(^[A-Za-z\u4e00-\u9fa5]*$)";

    public static bool ValidateRealName(string name)
    {

        string err = string.Empty;
        // Trimming happens before the checks, so "  Li  " is tested as "Li" and passes the 2 to 10
        // length rule, while inner spaces fail the pattern.
        name = name.Trim();

        if (string.IsNullOrEmpty(name))
        {
            err = "姓名不能为空";
            ToastMgr.Show("姓名不能为空");
            Debug.Log("!!! validate real name err:" + err);
            return false;
        }
        if (!IsTextChineseOrAlpha(name))
        {
            err = "姓名不是中文或英文字母";
            ToastMgr.Show("姓名不合法");
            Debug.Log("!!! validate real name err:" + err);
            return false;
        }

        if (!CheckRealNameCount(name))
        {
            err = "输入字符不在2-10范围之内";
            ToastMgr.Show("姓名不合法");
            Debug.Log("!!! validate real name err:" + err);
            return false;
        }

        return true;
    }

    static bool IsTextChineseOrAlpha(string text)
    {
        return Regex.IsMatch(text, regex_real_name);
    }

    static bool CheckRealNameCount(string text)
    {

        return text.Length >= 2 && text.Length <= 10;
    }

    public static bool ValidateIdentification(string identification)
    {
        bool result, isMale, isAdult;
        string err;
        var bValidate = IdentificationValidator.TryValidate(identification, out result, out isMale, out isAdult, out err);
        // Passes only if validation ran without an exception, the number was valid and the holder
        // is 18 or older.
        var bResult = (bValidate && result);
        if (!bResult)
        {
            ToastMgr.Show("身份证认证失败");
        }
		else if(!isAdult)
		{
			err = "未成年";
			ToastMgr.Show("您未成年，认证失败");
			bResult = false;
			Debug.Log("!!! validate card id err:" + err);
		}
        return bResult;
    }

}
