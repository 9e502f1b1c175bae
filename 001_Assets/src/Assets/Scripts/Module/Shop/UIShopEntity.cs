/*
 * Shows the physical-goods tab, priced in JinQuan. Start requests the ENTITY list and, half a
 * second later, the stock counts. InitUI names rows "item_" plus the item id, so SetItemStock can
 * find a row from an id in the stock reply. goodsType sets each row's action: phone top-ups and
 * physical goods open ShopExchange, and any other type sends a buy request directly. SwitchButton
 * and ClickItem toggle a row's btn_open and btn_close pair.
 */
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;
using Eldeto.Net;
using LitJson;
using UnityEngine;
using Eldeto.Public.UiShop;

public class UIShopEntity : MonoBehaviour {
    /// <summary>
    /// Stored in each row's data under "action" and compared as ints in EventClickItemButton.
    /// </summary>
    public enum BtnAction {
        ONLINE,//在线支付
        TEL,//电话充值支付
        GOODS,//实物购买
    }
    private static UIShopEntity mSelf;
    public UITable Table;
    public GameObject Template;
    private Dictionary<string, Hashtable> mDataMap = new Dictionary<string, Hashtable>();
    private List<GameObject> ObjList = new List<GameObject>();
    private int mItemCount = 0;

    void Start() {
        mSelf = this;
        this.Template.SetActive(false);
        ShopMsgHandle.Init();
        ShopMsgHandle.ShopListLoad(ENUM_SHOP_TYPE.ENTITY);
        // 0.5s 由于界面onenable可能会比ShopListLoadHandle晚
        Timer.Wait(0.5f, delegate() {
            ShopMsgHandle.SMSG_ShopStockReq(ShopStock);
        });
    }
    void OnEnable() {
        Table.Reposition();
    }
    public void EventClickItemButton(GameObject obj) {
        Hashtable data = mDataMap[obj.transform.parent.name];
        // price is the raw payPrice checked against HallLogic.SelfGoldPoint; no discount applies
        // on this tab.
        if (!UIShop.CheckJinQuan((int)data["price"])) {
            return;
        }
        if ((int)data["action"] == (int)BtnAction.TEL) {
            ShopExchange.Show((int)data["id"], (int)BtnAction.TEL);
        } else if ((int)data["action"] == (int)BtnAction.GOODS) {
            ShopExchange.Show((int)data["id"], (int)BtnAction.GOODS);
        } else {
            ShopMsgHandle.SMSG_ShopBuyReq((int)data["id"]);
        }
    }
    
    void AddItem(Hashtable data) {
        mItemCount++;
        GameObject item = GameObject.Instantiate(Template) as GameObject;
        // Two items with the same id share a key, and the later one replaces the earlier in
        // mDataMap.
        item.name = "item_" + data["id"];
        item.transform.parent = Template.transform.parent;
        item.transform.localScale = Template.transform.localScale;
        item.SetActive(true);
        WebImage.Set(item.transform.FindChild("icon").gameObject, (string)data["icon"]);

        item.transform.FindChild("name").GetComponent<UILabel>().text = (string)data["name"];
        item.transform.FindChild("detail/des").GetComponent<UILabel>().text = (string)data["des"];

        UILabel lablePrice = item.transform.FindChild("price/price").GetComponent<UILabel>();
        lablePrice.text = ((int)data["price"]).ToString();

        mDataMap[item.name] = data;
        // Keeping the row object in its data lets SetItemStock reach its "num" label.
        data["obj"] = item;
        ObjList.Add(item);
    }
    public void SwitchButton(GameObject obj) {
        // Clicking btn_open shows btn_close and hides btn_open, and the reverse.
        string target = obj.name == "btn_open" ? "btn_close" : "btn_open";
        obj.transform.parent.FindChild(target).gameObject.SetActive(true);
        obj.SetActive(false);
    }
    public void ClickItem(GameObject obj) {
        GameObject objOpen = obj.transform.FindChild("btn_open").gameObject;
        GameObject objClose = obj.transform.FindChild("btn_close").gameObject;
        // Whichever of the pair is active gets passed on, so each click flips the pair.
        SwitchButton(objOpen.activeSelf ? objOpen : objClose);
    }
    void TestData() {
        for (int i = 0; i < 20; i++) {
            Hashtable data = new Hashtable();
            data["id"] = i;
            data["icon"] = "http://img2.bdstatic.com/img/image/ysbz28.jpg";
            data["name"] = (i * 1000) + "游戏币";
            data["des"] = "[ff5698]1:表情包1天[-]\n2:表情包2天\n[ff22ee]3:道具描述数据[-]";
            data["action"] = BtnAction.ONLINE;
            if ((i % 2) == 0) {
                data["action"] = BtnAction.TEL;
            }
            if ((i % 3) == 0) {
                data["action"] = BtnAction.GOODS;
            }
            this.AddItem(data);
        }
    }
    public static void InitUI(List<UiShopListItem> list) {
        if (mSelf == null) {
            return;
        }
        foreach (var item in mSelf.ObjList) {
            GameObject.Destroy(item);
        }
        mSelf.ObjList.Clear();
        mSelf.mDataMap.Clear();
        foreach (UiShopListItem temItem in list) {
            // A positive param2 hides the item until ServerTime.StampTime reaches it.
            if ((temItem.param2 > 0) && ServerTime.StampTime < (temItem.param2)) {
                continue;
            }
            Hashtable data = new Hashtable();
            data["id"] = temItem.id;
            data["icon"] = temItem.UrlPic;
            data["name"] = temItem.Name;
            data["des"] = temItem.Desc;
            data["price"] = temItem.payPrice;
            // goodsType ENUM_GOODS_TYPE_CELLPHONE yields TEL, so a click opens ShopExchange
            // instead of buying.
            switch (temItem.goodsType) {
                case (int)ENUM_GOODS_TYPE.ENUM_GOODS_TYPE_CELLPHONE:
                    data["action"] = BtnAction.TEL;
                    break;
                case (int)ENUM_GOODS_TYPE.ENUM_GOODS_TYPE_ENTITY_GOODS:
                    data["action"] = BtnAction.GOODS;
                    break;
                default:
                    data["action"] = BtnAction.ONLINE;
                    break;
            }
            mSelf.AddItem(data);

        }
        Timer.Wait(0.2f, delegate() {
            mSelf.Table.Reposition();
        });
    }

    public static void SetItemStock(int id, int num) {
        // Negative counts and ids with no matching row are ignored, which leaves the "num" label
        // hidden.
        if (mSelf == null || num < 0) {
            return;
        }
        string key = "item_" + id;
        if (mSelf.mDataMap.ContainsKey(key)) {
            GameObject obj = (GameObject)mSelf.mDataMap[key]["obj"];
            UILabel label = obj.transform.FindChild("num").GetComponent<UILabel>();
            label.text = "剩余数量：" + num;
            label.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Callback for SMSG_ShopStockReq; only rows that already exist when it runs get a stock label.
    /// </summary>
    void ShopStock(List<ShopStockUnit> list) {
        foreach (ShopStockUnit unit in list) {
            SetItemStock(unit.id, unit.iStock);
        }
    }
    static public void Show() {
        SceneManager.LoadScenes(UIShop.SCENE_ENTITY);
    }
}
