/*
 * Builds the gem tab's pay-type dropdown from DShop's app pay types. Awake clones one row per
 * type, grows the dropdown background to fit, hides the divider on the last row and shows the
 * current type. Picking a row whose app is not installed only shows a toast. Any other pick is
 * stored in DShop, and the gem list reloads for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISwitchPayType : MonoBehaviour {
    private PayTypeIcon[] Icons = new PayTypeIcon[] {
        new PayTypeIcon("default","ZhiFuFangShi_ZhiFuBao"),
        new PayTypeIcon("alipay","ZhiFuFangShi_ZhiFuBao"),
        new PayTypeIcon("alipayv2","ZhiFuFangShi_ZhiFuBao"),
        new PayTypeIcon("weixin","ZhiFuFangShi_WeiXin"),
        new PayTypeIcon("newsky","ZhiFuFangShi_QiTa")
    };

    public UISwitchPayTypeItem Current;
    public GameObject DownList;
    public GameObject TemplateItem;

    /// <summary>
    /// Unknown types fall back to the "default" entry, which is in Icons, so the recursion ends
    /// after one step.
    /// </summary>
    public string GetIcon(string type) {
        foreach (PayTypeIcon icon in Icons) {
            if (icon.name == type) {
                return icon.img;
            }
        }
        return GetIcon("default");
    }

    private UISwitchPayTypeItem CloneItem(int index) {
        GameObject gm = GameObject.Instantiate(TemplateItem) as GameObject;
        gm.transform.parent = TemplateItem.transform.parent;
        gm.transform.localScale = Vector2.one;
        // Rows step down 40 units each; index 2 sits 80 below the template.
        gm.transform.localPosition = TemplateItem.transform.localPosition - new Vector3(0, index * 40, 0);
        gm.name = "item_" + index;
        gm.SetActive(true);
        return gm.GetComponent<UISwitchPayTypeItem>();
    }

    private void SetCurrent(UISwitchPayTypeItem item) {
        Current.Name.text = item.Name.text + "支付";
        Current.Icon.spriteName = item.Icon.spriteName;
    }
    void Awake() {
        DownList.SetActive(false);
        List<PayTypeInfo> payTypeInfo = DShop.Singleton.GetAppPayTypes();
        string currentPayType = DShop.Singleton.GetCurrentPayType();

        // The background fits one row and grows by 40 for each extra row; three types add 80.
        DownList.GetComponent<UISprite>().height += (payTypeInfo.Count - 1) * 40;

        TemplateItem.SetActive(false);
        int i = 0;
        foreach (var v in payTypeInfo) {
            UISwitchPayTypeItem item = CloneItem(i);
            item.SetData(GetIcon(v.type), v.name);
            item.PayType = v.type;
            item.IsExist = v.exist;
            if (payTypeInfo.IndexOf(v) == payTypeInfo.Count - 1) {
                item.HideLine();
            }
            // If no type matches currentPayType, Current keeps whatever it already showed.
            if (v.type == currentPayType) {
                SetCurrent(item);
            }
            i++;
        }
    }

    public void OnClickSelect() {
        DownList.SetActive(!DownList.activeSelf);
    }

    public void OnClickPayItem(GameObject obj) {
        UISwitchPayTypeItem item = obj.GetComponent<UISwitchPayTypeItem>();
        DownList.SetActive(false);
        if (!item.IsExist) {
            ToastMgr.Show(string.Format("您未安装{0}，不可使用该支付类型，请选择别的支付类型", item.Name.text));
            return;
        }
        SetCurrent(item);
        DShop.Singleton.SetCurrentPayType(item.PayType);
        UIShop.LoadGemList();
    }

    public void OnClickMask() {
        DownList.SetActive(false);
    }
}

/// <summary>
/// Maps a pay type key to a sprite name, which GetIcon looks up by name.
/// </summary>
[Serializable]
public class PayTypeIcon {
    public string name;
    public string img;
    public PayTypeIcon(string name, string img) {
        this.name = name;
        this.img = img;
    }
}
