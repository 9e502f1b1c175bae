/*
 * Shows the gem tab, bought with real money. Start calls UIShop.LoadGemList, whose reply reaches
 * SetData. SetData wraps each raw record with display fields and keeps the record itself under
 * "data". A click turns that record into a GoodsInfo and hands it to the Android or iOS purchase
 * helper a frame later. AndroidCallBack forwards the platform result to MallAndroidHelper and
 * requests fresh gold ingot counts.
 */
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;
using LitJson;
using UnityEngine;
using Eldeto.Public.UiShop;

public class UIShopGem : MonoBehaviour {
    private static UIShopGem mSelf;

    public UITable Table;
    public GameObject Template;
    public GameObject SwitchPayType;
    private Dictionary<string, Hashtable> mDataMap = new Dictionary<string, Hashtable>();

    private List<GameObject> ObjList = new List<GameObject>();
    private int mItemCount = 0;

    void Awake() {
        // When the pay-type switch is shown, the list's clip height (w) becomes 300 and the table
        // moves to y 80.
        if (IsNeedShowSwitchPayType()) {
            UIPanel panel = this.Table.GetComponent<UIPanel>();
            Vector4 clip = panel.clipRange;
            clip.w = 300;
            panel.clipRange = clip;
            Vector3 tPos = this.Table.transform.localPosition;
            tPos.y = 80;
            this.Table.transform.localPosition = tPos;
        }
    }
    void Start() {
        mSelf = this;
        this.Template.SetActive(false);
        UIShop.LoadGemList();
    }
    void OnEnable() {
        Table.Reposition();
        SwitchPayType.SetActive(IsNeedShowSwitchPayType());
    }

    void OnDisable() {
        SwitchPayType.SetActive(false);
    }

    bool IsNeedShowSwitchPayType() {
        // Because the test is != 1, the switch also shows when the pay-type list is empty, not
        // only with two or more types.
        return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) && DShop.Singleton.GetAppPayTypes().Count != 1;
    }

    void EventClickItemButton(GameObject obj) {
        Hashtable data = mDataMap[obj.transform.parent.name];
        GoodsInfo info = GetBuyInfo((Hashtable)data["data"]);
        UIShop.Log("Buy Info = " + info.ToString());
        RoomChoose.UserValuesToUpdate |= (UserValueTypes)(UserValueTypes.ELDETO_USER_VALUE_TYPE_ALL - UserValueTypes.ELDETO_USER_VALUE_TYPE_GOLD_INGOTS);
        StartCoroutine(BuyCoroutine(info));
    }

    public IEnumerator BuyCoroutine(GoodsInfo info) {
        // The purchase starts one frame after the click; on platforms other than Android and iOS
        // nothing is bought.
        yield return null;
        if (Application.platform == RuntimePlatform.Android) {
            MallAndroidHelper.buy(gameObject, info);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            MallIOSHelper.buy(info);
        }
    }

    void AddItem(Hashtable data) {
        mItemCount++;
        GameObject item = GameObject.Instantiate(Template) as GameObject;
        item.name = "item_" + mItemCount;
        item.transform.parent = Template.transform.parent;
        item.transform.localScale = Template.transform.localScale;
        item.SetActive(true);
        WebImage.Set(item.transform.FindChild("icon").gameObject, (string)data["icon"]);

        item.transform.FindChild("name").GetComponent<UILabel>().text = (string)data["name"];

        UILabel lable = item.transform.FindChild("price/price").GetComponent<UILabel>();
        lable.text = (string)data["price"];
        item.transform.FindChild("price/hot").gameObject.SetActive((bool)data["hot"]);

        mDataMap[item.name] = data;
        ObjList.Add(item);
    }
    static public void SetData(List<Hashtable> list) {
        if (mSelf == null) {
            return;
        }
        // mDataMap is not cleared, but old keys never collide with new ones because mItemCount
        // keeps growing.
        foreach (var item in mSelf.ObjList) {
            GameObject.Destroy(item);
        }
        mSelf.ObjList.Clear();

        foreach (var temp in list) {
            Hashtable item = new Hashtable();
            item["data"] = temp;
            item["icon"] = (string)temp["picpass"];
            item["name"] = (string)temp["name"];
            // Display text only; GetBuyInfo parses the untouched price from the raw record.
            item["price"] = (string)temp["price"] + " 元";
            // Only the exact string "1" marks an item as hot.
            item["hot"] = ((string)temp["hot"] == "1");
            mSelf.AddItem(item);
        }
        Timer.Wait(0.2f, delegate() {
            mSelf.Table.Reposition();
        });
    }

    GoodsInfo GetBuyInfo(Hashtable data) {
        GoodsInfo info = new GoodsInfo();
        info.gameid = GlobalData.GAME_ID;
        info.uid = GlobalData.CurrentUser.Uid;
        // int.Parse throws FormatException if itemid, price or count is not an integer string.
        info.itemid = int.Parse((string)data["itemid"]);
        info.name = (string)data["name"];
        info.price = int.Parse((string)data["price"]);
        info.rate = (string)data["rate"];
        info.count = int.Parse((string)data["count"]);
        info.subinfo = (string)data["expand"];
        return info;
    }

    // 安卓端支付后回调
    void AndroidCallBack(string str) {
        MallAndroidHelper.CallBack(str);
        CommModule.ReqGoldIngots(0, 0);
    }

    void TestData() {
        for (int i = 0; i < 20; i++) {
            Hashtable data = new Hashtable();
            data["icon"] = "http://img.baidu.com/img/image/shijue.jpg";
            data["name"] = (i * 1000) + "游戏币";
            data["price"] = (i * 10) + "元";
            data["hot"] = (i % 2) == 0;
            this.AddItem(data);
        }
    }
}
