/*
 * Eagerly created singleton that opens the URL read from the Android string config "moreGameUrl".
 */
using UnityEngine;

// YDJD 渠道: 更多游戏页面
public class YdjdManager
{
    static YdjdManager instance = new YdjdManager();

    public static YdjdManager getInstance() { return instance; }

    public void openMoreGameUrl()
    {
        Application.OpenURL(PlatformHelper.getAndroidStringConfig("moreGameUrl"));
    }
}
