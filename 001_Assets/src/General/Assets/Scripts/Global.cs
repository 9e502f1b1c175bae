/*
 * Static shortcuts to the current user held by GlobalData, plus loose session values such as the
 * last score and icon that hall and table code share.
 */
using Eldeto.Common;
using UnityEngine;

// 全局变量: 当前用户的简便读法和大厅的分数
public class Global
{
    public const string TEXT_ONSERVERCUT = "本账号被服务器踢出，请重新登录";
    public static string UrlFeedback = "http://service.example/feedback/feedback.aspx";
    public static string BackSceneName = "Start";

    public static int LastScore;
    public static int LastIcon;
    public static bool bIsBreakReturn;
    public static bool GiftShowed;
    public static bool showFaceGuide;

    /// <summary>
    /// Reads and writes go straight to GlobalData.CurrentUser.Coin, so setting this changes the
    /// user object itself.
    /// </summary>
    public static int CurrentUserMoney { get { return GlobalData.CurrentUser.Coin; } set { GlobalData.CurrentUser.Coin = value; } }
    public static string CurrentUser { get { return GlobalData.CurrentUser.LoginName; } }
    public static long CurrentUserId { get { return GlobalData.CurrentUser.Uid; } }
    /// <summary>
    /// The cast keeps only the low 32 bits of the user ID.
    /// </summary>
    public static uint CurrentUserId_uint { get { return (uint)GlobalData.CurrentUser.Uid; } }
    public static string CurrentUserNickName { get { return GlobalData.CurrentUser.Nickname; } }
    public static string CurrentDeviceModel { get { return SystemInfo.deviceModel; } }
    public static ushort GameId { get { return Pub.GAME_ID; } }

    public static string GetVersion()
    {
        return Pub.ClientVersionUint.ToString();
    }
}
