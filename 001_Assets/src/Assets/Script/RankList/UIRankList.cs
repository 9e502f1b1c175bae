/*
 * Controls the leaderboard scene and provides shared helpers for avatar sprite names, localized
 * text and logging. A static reference to the live instance lets Show switch tabs in place when
 * the scene is already loaded. Otherwise Show stores the tab in StartTabIndex and loads the scene,
 * and Start applies that tab. Escape and the back action return to room selection.
 */
using Eldeto.Common;
using UnityEngine;

/// <summary>
/// 排行榜界面控制
/// </summary>
public class UIRankList : MonoBehaviour
{
    static UIRankList mSelf = null;

    /// <summary>
    /// Tab that Start opens once the scene loads, set by Show before loading.
    /// </summary>
    private static int StartTabIndex = 0;

    public static string SCENE_NAME
    {
        get
        {
            // Game ids 213 and 218 use an alternative scene layout.
            if (GlobalData.GAME_ID == 213
                || GlobalData.GAME_ID == 218)
            {
                return "RankList2";
            }
            return "RankList";
        }
    }

    public TabControll TabC;
    public GameObject IosTip;

    void Awake()
    {
        mSelf = this;
        // The iOS tip object is kept only when running on the iPhone player.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Destroy(IosTip);
        }
    }

    void Start()
    {
        // The handler returns true to mark the Escape key as handled.
        KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(gameObject, KeyCode.Escape, delegate
        {
            EventClickBack();
            return true;
        }));
        TabC.Switch(StartTabIndex);
    }

    private void EventClickBack()
    {
        SceneManager.LoadScenes("RoomChoose");
    }

    public static void Show(int tab = 0)
    {
        if (mSelf != null)
        {
            mSelf.TabC.Switch(tab);
        }
        else
        {
            StartTabIndex = tab;
            SceneManager.LoadScenes(SCENE_NAME);
        }
    }

    /// <summary>
    /// 获取头像名称
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetAvatar(int id)
    {
        // Ids 0 to 4 map to "nv1".."nv5" and ids 5 to 9 to "nan1".."nan5". Any other id, such as
        // 12, falls back to "nv1".
        string name = "nv1";
        switch (id)
        {
            case 0:
                name = "nv1";
                break;
            case 1:
                name = "nv2";
                break;
            case 2:
                name = "nv3";
                break;
            case 3:
                name = "nv4";
                break;
            case 4:
                name = "nv5";
                break;
            case 5:
                name = "nan1";
                break;
            case 6:
                name = "nan2";
                break;
            case 7:
                name = "nan3";
                break;
            case 8:
                name = "nan4";
                break;
            case 9:
                name = "nan5";
                break;
            default:
                break;
        }
        return name;
    }

    public static string GetText(string key, params object[] replace)
    {
        string text = TextManager.GetLanguageText("Text/ranklist", key);
        // Positional placeholders are replaced in order; every occurrence is replaced. For
        // example, text "{0} of {1}" with arguments 5 and "x" becomes "5 of x".
        for (int i = 0; i < replace.Length; i++)
        {
            text = text.Replace("{" + i + "}", replace[i] + "");
        }
        return text;
    }

    /// <summary>
    /// 输出日志
    /// </summary>
    public static void Log(string str)
    {
        FileLog.Log("RankList", str);
    }
}
