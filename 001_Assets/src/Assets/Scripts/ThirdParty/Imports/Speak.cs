/*
 * Shows a speech bubble beside a seat's header. Show picks a child of a fresh bubble prefab by
 * seat and by whether headers use the gaming layout, fills its label and resizes its background by
 * text length. When gaming, it moves the bubble near the header for the three other seats. A
 * static reference per seat lets a new bubble replace that seat's previous one, and Update
 * destroys the bubble's object three seconds after it starts.
 */
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

public class Speak : MonoBehaviour
{
    private float time = 0;

    void Update()
    {
        time += Time.deltaTime;

        if (time >= 3f)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Holds one live bubble per seat orientation. Unity's null check treats an already-destroyed
    /// bubble as null, so Show skips destroying it.
    /// </summary>
    static GameObject Self = null;
    static GameObject Right;
    static GameObject Against;
    static GameObject Left;

    public static void Show(string str, SitDirection direction)
    {
        GameObject parentObj = null;
        Orientation dir = GamingData.translateTheDir(direction);

        bool isGaming = UserHeaderUtil.currentType.Equals(UserHeaderUtil.UserHeaderPositionType.gaming);
        string objName = string.Empty;

        switch (dir)
        {
            case Orientation.Self:
                parentObj = Self;
                objName = isGaming ? "game_self" : "pre_self";
                break;
            case Orientation.Right:
                parentObj = Right;
                objName = isGaming ? "game_right" : "pre_right";
                break;
            case Orientation.Against:
                parentObj = Against;
                objName = isGaming ? "game_against" : "pre_against";
                break;
            case Orientation.Left:
                parentObj = Left;
                objName = isGaming ? "game_left" : "pre_left";
                break;
        }

        if (parentObj != null)
        {
            Destroy(parentObj);
        }

        GameObject obj = Instantiate(Resources.Load("Prefabs/Game/Speak", typeof(GameObject))) as GameObject;
        obj.transform.parent = UICamera.mainCamera.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, -20f);

        Transform child = obj.transform.FindChild(objName);
        child.gameObject.SetActive(true);
        // The text is wrapped in an NGUI colour tag closed by [-].
        child.GetComponentInChildren<UILabel>().text = "[74dcff]" + str + "[-]";

        // Width changes by 24 per character minus 300: 10 characters shrink it by 60, and 20
        // characters widen it by 180.
        child.FindChild("speak_bg").GetComponent<UISprite>().width += (str.Length * 24 - 300);

        switch (dir)
        {
            case Orientation.Self:
                Self = obj;
                break;
            case Orientation.Right:
                Right = obj;
                if (isGaming)
                {
                    // Only in the gaming layout; the self bubble and pre-game layouts keep their
                    // prefab positions.
                    child.transform.localPosition = UserHeaderUtil.GetGamingHeaderPos(Orientation.Right) + new Vector3(0, 40, -1);
                }
                break;
            case Orientation.Against:
                Against = obj;
                if (isGaming)
                {
                    child.transform.localPosition = UserHeaderUtil.GetGamingHeaderPos(Orientation.Against) + new Vector3(0, -60, -1);
                }
                break;
            case Orientation.Left:
                Left = obj;
                if (isGaming)
                {
                    child.transform.localPosition = UserHeaderUtil.GetGamingHeaderPos(Orientation.Left) + new Vector3(0, 40, -1);
                }
                break;
        }
    }
}
