/*
 * One pay-type row: SetData fills in the icon and label, and HideLine hides its separator.
 */
using UnityEngine;

// 支付方式下拉表的一项
public class UISwitchPayTypeItem : MonoBehaviour
{
    public UILabel Name;
    public UISprite Icon;
    public GameObject Line;
    public string PayType;
    public bool IsExist;

    public void SetData(string sprite, string name)
    {
        Icon.spriteName = sprite;
        Name.text = name;
    }

    public void HideLine()
    {
        Line.SetActive(false);
    }
}
