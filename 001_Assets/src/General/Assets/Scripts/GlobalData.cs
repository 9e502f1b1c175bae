/*
 * Static state carried across login and scene changes; CurrentUser is read from GameMain on every
 * access rather than stored here.
 */
using Eldeto.Common;
using Eldeto.gd;

// 全局状态: 登录/场景之间传递的数据
public class GlobalData
{
    public static CommonUserInfo CurrentUser { get { return GameMain.CurrentUser; } }
    public static int GAME_ID { get { return Pub.GAME_ID; } }

    public static bool isStartGameScene;
    public static bool isConnecting;
    public static bool isFromModifyPWScene;
    public static bool has_enterroom;
    public static string VerifyCode = string.Empty;
    public static string LastScenes = string.Empty;
    public static string HasBindOtherAccount = string.Empty;
    public static string bind_mobile_number = string.Empty;
    public static MsgItem cutReturnData;
    public static emGameState gameState;

    // 第三方账号登录 (保存了第三方绑定的MD5密码)
    public static bool IsOtherPlatform()
    {
        // A null or empty Password_Other means a normal account.
        return !string.IsNullOrEmpty(SelfUserInfo.Password_Other);
    }

    // 账号有自己的密码: 修改密码 (否则为设置密码)
    public static bool IsModifyPW()
    {
        // HasBindOtherAccount starts as an empty string, so this returns true until some code sets
        // it to a non-empty value.
        return string.IsNullOrEmpty(HasBindOtherAccount);
    }
}
