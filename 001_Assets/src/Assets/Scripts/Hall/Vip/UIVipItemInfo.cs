/*
 * VIP table row: SetInfo fills the name, description and rights and collapses the detail; a click
 * toggles the detail.
 */
using UnityEngine;

// VIP 表的一行: 名称和说明, 点开显示各项权限
public class UIVipItemInfo : MonoBehaviour
{
    public UILabel Name;
    public UILabel Desc;
    public GameObject Detail;
    public UILabel Rights;

    public void SetInfo(VipDataManager.ItemInfo info)
    {
        Name.text = info.Name;
        Desc.text = info.Desc;
        string text = "";
        foreach (var right in info.Rights)
            text += right.Name + ": " + right.Desc + "\n";
        // Two rights give "A: x\nB: y"; the trim drops the newline after the last right.
        Rights.text = text.TrimEnd('\n');
        Detail.SetActive(false);
    }

    public void TriggerOnClick()
    {
        Detail.SetActive(!Detail.activeSelf);
    }

    void OnClick()
    {
        TriggerOnClick();
    }
}
