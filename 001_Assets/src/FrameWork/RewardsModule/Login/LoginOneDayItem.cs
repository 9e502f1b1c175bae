/*
 * Draws one day's sign-in cell. SetShowStyle colours the day label, picks a claimed or waiting
 * icon and draws the reward number from digit sprites. For the day that can be claimed now, it
 * replaces the icon with the StarAnim prefab and sets the prefab's SpriteQuan child to send
 * OnClickDraw to this cell's parent object on click. SetShowNumber fits the digit sprites to the
 * number's length and centres them.
 */
using Eldeto.Common;
using UnityEngine;

/// <summary>
/// 签到按钮的管理
/// </summary>
public class LoginOneDayItem : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel DayLabel;
    public UISprite[] NumSpriteList = new UISprite[4];
    public DayRewardsInfo RewardsInfo;




    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Colours are NGUI codes wrapped as [color]text[-]. The label text is read once before
    /// wrapping, so the current-day branch re-wraps the original text instead of nesting tags.
    /// </summary>
    public void SetShowStyle(DayRewardsInfo info, string dayColor, string curColor)
    {
        this.RewardsInfo = info;
        var dayText = DayLabel.text;
        DayLabel.text = string.Format("[{0}]{1}[-]", dayColor, dayText);
        if (info.HasDraw)
        {
            IconSprite.spriteName = "icon_draw_has";
            SetShowNumber(info.DrawNumber);
        }
        else
        {
            IconSprite.spriteName = "icon_draw_wait";
            SetShowNumber(info.DrawNumber);
            if (info.IsDrawing)
            {
                DayLabel.text = string.Format("[{0}]{1}[-]", curColor, dayText);
                // 闪光
                Destroy(IconSprite.gameObject);
                var asset = (GameObject)Resources.Load("Prefabs/StarAnim");
                var go = (GameObject)Instantiate(asset);
                go.transform.parent = this.transform;
                go.transform.localScale = asset.transform.localScale;
                go.transform.localPosition = asset.transform.localPosition;

                GameObject quan = go.transform.FindChild("SpriteQuan").gameObject;
                UIButtonMessage btn = quan.AddComponent<UIButtonMessage>();
                btn.target = transform.parent.gameObject;
                btn.trigger = UIButtonMessage.Trigger.OnClick;
                btn.functionName = "OnClickDraw";
            }
        }
    }

    /// <summary>
    /// When the digit count equals the sprite array length, the sprites are reused in place. Fewer
    /// digits destroy the extra sprites, and more digits clone the first sprite at scale 16x25. The
    /// digits are then centred 16 units apart with a +6 shift; e.g. 3 digits start at -(48)/2+6 =
    /// -18, then -2 and 14.
    /// </summary>
    public void SetShowNumber(int number)
    {
        char[] sss = number.ToString().ToCharArray();
        var sList = NumSpriteList;
        if (sss.Length == sList.Length)
        {
            for (int i = 0; i < sss.Length; i++)
            {
                sList[i].spriteName = sss[i].ToString();
                sList[i].GetComponent<UISprite>().MakePixelPerfect();
            }
            return;
        }
        else if (sss.Length < sList.Length)
        {
            for (int i = sss.Length; i < sList.Length; i++)
            {
                Destroy(sList[i].gameObject);
            }
        }
        else
        {
            var newSpriteList = new UISprite[sss.Length];
            for (int i = 0; i < sList.Length; i++)
            {
                newSpriteList[i] = sList[i];
            }
            for (int i = sList.Length; i < sss.Length; i++)
            {
                var clone = (GameObject)Instantiate(sList[0].gameObject);
                clone.transform.parent = sList[0].transform.parent;
                clone.transform.localScale = new Vector3(16, 25, 1);
                newSpriteList[i] = clone.GetComponent<UISprite>();
            }
            sList = newSpriteList;
        }

        float space = 0;
        float l = 16;
        float beginX = -(l * sss.Length + (sss.Length - 1) * space) / 2f + 6;
        float z = sList[0].transform.localPosition.z;
        for (int i = 0; i < sss.Length; i++)
        {
            sList[i].transform.localPosition = new Vector3(beginX, 0, z);
            sList[i].spriteName = sss[i].ToString();
            sList[i].GetComponent<UISprite>().MakePixelPerfect();
            beginX += l + space;
        }
    }

    /// <summary>
    /// Plain data for one cell; SetShowStyle reads HasDraw, IsDrawing and DrawNumber.
    /// </summary>
    public class DayRewardsInfo
    {
        public int DayIndex;
        public bool HasDraw;
        public bool IsDrawing;
        public int DrawNumber;

        public DayRewardsInfo()
        {
            
        }

        public DayRewardsInfo(int dayIndex, bool hasDraw, bool isDrawing, int drawNumber)
        {
            DayIndex = dayIndex;
            HasDraw = hasDraw;
            IsDrawing = isDrawing;
            DrawNumber = drawNumber;
        }
    }
}
