/*
 * After a mouse click or the start of a touch, this waits 0.2 seconds and then hides the user
 * info, win-check and ready-check panels. Any panel whose public show flag was set back to true
 * during that window is left open.
 */
using UnityEngine;

public class HidePanelUtil  {

    //0.2秒后隐藏相关面板
    private static bool hasClcik = false;
    private static float hideTime = 0f;

    public static bool showUserInfoPanel = false;
    public static bool showChaTingPanel = false;
    public static bool showChaHuPanel = false;

   public static void ini()
    {
        showUserInfoPanel = false;
        showChaTingPanel = false;
        showChaHuPanel = false;
        hasClcik = false;
        hideTime = 0f;
    }

   internal static void updateHidePanel()
   {
       if (hasClcik)
       {
           // Time is counted with deltaTime, so the delay follows scaled frame time.
           hideTime += Time.deltaTime;
           if (hideTime >= 0.2)
           {
               if (!showUserInfoPanel)
               {
                 UserHeaderUtil.HideUserInfoPanel();
               }
               if (!showChaHuPanel)
               {
                 ChaHuUtil.HideHuPaiPanel();
               }
               if (!showChaTingPanel)
               {
                 ChaTingUtil.HideAndEndChaTing();
               }
               hasClcik = false;
           }
       }
       bool isMouseTouchPressed = Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);
       // A press during the 0.2-second window doesn't restart it, because hasClcik is still true.
       if (isMouseTouchPressed && (!hasClcik))
       {
           hasClcik = true;
           // The flags are cleared at the press itself, so only code that sets one after the press
           // keeps its panel visible.
           showUserInfoPanel = false;
           showChaTingPanel = false;
           showChaHuPanel = false;
           hideTime = 0f;
       }
   }

}
