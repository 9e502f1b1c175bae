/*
 * Shows the coin tab. Start requests the COIN list, and InitUI, given that list, waits for VIP
 * data before it rebuilds the rows. Each row is a clone of Template, and its generated name keys
 * its data in mDataMap. A click looks that data up by the button's parent name, checks the gem
 * balance and, after confirmation, sends a buy request with the item id.
 */
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;
using LitJson;
using UnityEngine;
using Eldeto.Public.UiShop;

public class UIShopCoin : MonoBehaviour {
    public UITable Table;
    public GameObject Template;
    private int mItemCount = 0;
    private static UIShopCoin mSelf;
    /// <summary>
    /// Keys are the row names made in AddItem; values hold id, display strings and the integer
    /// buy_price.
    /// </summary>
    private Dictionary<string, Hashtable> mDataMap = new Dictionary<string, Hashtable>();
    private List<GameObject> ObjList = new List<GameObject>();

    void Start() {
        mSelf = this;
        this.Template.SetActive(false);
        ShopMsgHandle.ShopListLoad(ENUM_SHOP_TYPE.COIN);
    }
    void OnEnable() {
        Table.Reposition();
    }

    void EventClickItemButton(GameObject obj) {
        Hashtable data = mDataMap[obj.transform.parent.name];
        if (!UIShop.CheckGem((int)data["buy_price"])) {
            return;
        }
        string text = UIShop.GetText("buy_confirm_coin", data["price"], (data["name"]));
        Dialog.Show(text, (isOk) => {
            UIShop.Log("BUY=" + isOk + ",DATA=" + (string)data["name"] + "-" + "price" + data["price"]);
            if (isOk) {
                ShopMsgHandle.SMSG_ShopBuyReq((int)data["id"]);
            }
        }, "确 定", "取 消");
    }

    void AddItem(Hashtable data) {
        // The counter is never reset, so row names stay unique across rebuilds.
        mItemCount++;
        GameObject item = GameObject.Instantiate(Template) as GameObject;
        item.name = "item_" + mItemCount;
        // Sharing the template's parent places the clone under the UITable that Reposition lays
        // out.
        item.transform.parent = Template.transform.parent;
        item.transform.localScale = Template.transform.localScale;
        item.SetActive(true);
        WebImage.Set(item.transform.FindChild("icon").gameObject, (string)data["icon"]);

        item.transform.FindChild("name").GetComponent<UILabel>().text = (string)data["name"];
        item.transform.FindChild("info").GetComponent<UILabel>().text = (string)data["info"];

        UILabel lablePrice = item.transform.FindChild("price/price").GetComponent<UILabel>();
        UILabel lableSubPrice = item.transform.FindChild("price/sub_price").GetComponent<UILabel>();
        lablePrice.text = (string)data["price"];
        lableSubPrice.text = (string)data["sub_price"];
        // For VIP users sub_price holds the undiscounted price, and that label gets
        // UILabelDelStyle.
        if (HallLogic.IsVip) {
            UILabelDelStyle.Set(lableSubPrice, true);
        }

        mDataMap[item.name] = data;
        ObjList.Add(item);
    }
    void TestData() {
        for (int i = 0; i < 20; i++) {
            Hashtable data = new Hashtable();
            data["id"] = i;
            data["icon"] = "http://img2.bdstatic.com/img/image/ysbz28.jpg";
            data["name"] = (i * 1000) + "游戏币";
            data["info"] = "￥1RMB = 10000 COIN";
            data["price"] = "原价" + (i * 10);
            data["sub_price"] = "VIP折扣价" + (i * 8);
            this.AddItem(data);
        }
    }
    public static void InitUI(List<UiShopListItem> list) {
        if (mSelf == null) {
            return;
        }
        //删除旧的数据
        VipDataManager vipData = mSelf.gameObject.AddComponent<VipDataManager>();
        // Rows change only inside this callback, after VipDataManager delivers its list; mSelf is
        // checked again because the scene may be gone by then.
        vipData.OnReceiveVipList = delegate(VipDataManager.ItemInfo[] infos) {
            if (mSelf == null) {
                return;
            }
            foreach (var item in mSelf.ObjList) {
                GameObject.Destroy(item);
            }
            mSelf.ObjList.Clear();
            mSelf.mDataMap.Clear();
            int disPrecent = VipDataManager.GetDiscount(VipDataManager.RightTypes.JettonDiscount);
            foreach (UiShopListItem temItem in list) {
                // Items with a positive param2 stay hidden while ServerTime.StampTime is still
                // below it.
                if ((temItem.param2 > 0) && ServerTime.StampTime < (temItem.param2)) {
                    continue;
                }
                Hashtable data = new Hashtable();
                data["id"] = temItem.id;
                data["icon"] = temItem.UrlPic;
                data["name"] = temItem.Name;
                data["info"] = temItem.Desc;
                if (HallLogic.IsVip) {
                    // Integer division truncates: payPrice 99 at a discount value of 85 gives 8415
                    // / 100 = 84 charged to VIP users, while non-VIP users pay 99 and see 84 as
                    // the VIP price.
                    data["buy_price"] = ((temItem.payPrice) * disPrecent) / 100;
                    data["price"] = (((temItem.payPrice) * disPrecent) / 100).ToString();
                    data["sub_price"] = "原价" + (temItem.payPrice);
                } else {
                    data["buy_price"] = (temItem.payPrice);
                    data["price"] = (temItem.payPrice).ToString();
                    data["sub_price"] = "VIP折扣价" + ((temItem.payPrice) * disPrecent) / 100;
                }
                mSelf.AddItem(data);
            }

            Timer.Wait(0.2f, delegate() {
                mSelf.Table.Reposition();
            });
        };
    }
}
