/*
 * Shows the trust indicator. For the local seat it is a single overlay under the main UI camera,
 * and clicking it calls TopBar.SetTrust(false); for other seats it changes the head sprite.
 */
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

public class Robot : MonoBehaviour
{
    private static GameObject RobotObj = null;
    public static void Show(SitDirection direction, bool State)
    {
        if (direction == GamingData.CurrentIdx)
        {
            //取消托管
            if (State)
            {
				Chat.Close();

                // The static reference stops a repeated call from creating a second overlay.
                if (RobotObj != null) return;
                GameObject tempObj = Resources.Load("Prefabs/Game/Robot", typeof(GameObject)) as GameObject;
                RobotObj = Instantiate(tempObj) as GameObject;
                RobotObj.transform.parent = UICamera.mainCamera.transform;
                RobotObj.transform.localScale = tempObj.transform.localScale;
                RobotObj.transform.localPosition = tempObj.transform.localPosition;
                // Lowers the overlay by half the height above 480, so a ManualHeight of 640 moves
                // it down by 80.
                RobotObj.transform.localPosition = RobotObj.transform.localPosition - new Vector3(0, (ScreenAdaptUtil.ManualHeight - 480f) / 2f, 0);
            }
            else
            {

                Destroy(RobotObj);
                RobotObj = null;
            }
        }
        else
        {
            UserHeaderUtil.SetRobotHeadSprite(direction, State);
        }

    }

    public static void clean()
    {
        if (RobotObj != null)
        {
            Destroy(RobotObj);
            RobotObj = null;
        }
    }

    public void OnClick()
    {
        TopBar.SetTrust(false);
    }

}
