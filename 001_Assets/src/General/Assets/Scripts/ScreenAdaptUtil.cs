/*
 * Computes the NGUI UI size: height from the first UIRoot, width scaled by the screen's aspect
 * ratio.
 */
using UnityEngine;

// UIRoot 适配后的界面高/宽 (高度固定 480 起)
public class ScreenAdaptUtil
{
    public static int ManualHeight
    {
        get { return UIRoot.list.Count > 0 ? UIRoot.list[0].manualHeight : GameMain.SCREEN_HEIGHT; }
    }

    public static int ManualWidth
    {
        // Integer math: height 480 on a 1920x1080 screen gives 480*1920/1080 = 853.
        get { return Screen.height > 0 ? ManualHeight * Screen.width / Screen.height : GameMain.SCREEN_WIDTH; }
    }
}
