/*
 * Sets up the help screen on Start: logs a UI event, makes Escape load the RoomChoose scene, fills
 * the rule label from BaseConfig, and switches PageCtrl to the page chosen earlier through the
 * static SetStartPage, which therefore must be called before this scene starts.
 */
using UnityEngine;
using Eldeto.Common;

public class HelpController : MonoBehaviour
{
    public UILabel gameRule;

    public enum Page : byte
    {
        RULE = 0,
        ABOUT,
        FEEDBACK
    }

    private static KeyEvent.KeyHandle ef;

	void Start ()
	{
        StatisticsUtil.addUIEvent("Help");

        // 事件
        KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(gameObject, KeyCode.Escape, () =>
        {
            SceneManager.LoadAppScenes("RoomChoose");
            return true;
        }));

		GameObject ui = gameObject.transform.FindChild("TextBox").FindChild("Panel").gameObject;

		string rules = BaseConfig.Instance ().GetHelpContent(ui);
        // 在游戏规则中添加新文字
        gameRule.text = rules;
        // 全局控制页面选择
        if (mStartPageIndex != 0)
        {
            // 获取Page控制器，手动设置页面
            GameObject.Find("PageCtrl").GetComponent<PageCtrl>().ChangePage(mStartPageIndex);
        }
	}

    // 静态变量控制页面切换
    private static int mStartPageIndex = 0;
    // 静态方法初始化页面控制变量
    public static void SetStartPage(HelpController.Page index)
    {
        // RULE stores 0, which Start treats as no page change; ABOUT stores 1 and FEEDBACK stores
        // 2.
        mStartPageIndex = (byte)index;
    }
}
