/*
 * Form for exchanging a shop item. Show opens a tel-only or goods prefab and stores the shop id.
 * Submit validates the inputs, sends a buy request carrying the collected text and closes the
 * panel. The static mSelf stops Show from opening another panel while an earlier one is alive.
 */
using System.Text.RegularExpressions;
using Eldeto.Common;
using UnityEngine;

public class ShopExchange : MonoBehaviour
{
    private const string SPLIT_FLAG = "|@|";

    public UIInput InputTel;
    public UIInput InputName;
    public UIInput InputAddress;
    private string mPostData;

    public static ShopExchange mSelf;
    private int mShopId;

    void Start()
    {
        mSelf = this;
        // Escape destroys the panel the same way Cancel does.
        KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(gameObject, KeyCode.Escape, () => { Destroy(gameObject); return true; }));
    }

    void EventClickSubmit()
    {
        Submit();
    }

    void EventClickCancel()
    {
        Destroy(gameObject);
    }

    private void Submit()
    {
        if (CheckData())
        {
            ShopMsgHandle.SMSG_ShopBuyWithStrReq(mShopId, mPostData);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The phone must be exactly 11 digits. A prefab without a name field sends just the phone.
    /// Otherwise the name needs 2 or more characters and the address 6 or more, and the result is
    /// phone|@|name|@|address.
    /// </summary>
    private bool CheckData()
    {
        if (!Regex.IsMatch(InputTel.value, @"^\d{11}$"))
        {
            Dialog.Show(Props.GetText("check_user_tel"), (isOk) => { });
            return false;
        }
        mPostData = InputTel.value;

        if (InputName == null) return true;
        if (InputName.value.Length < 2 )
        {
            Dialog.Show(Props.GetText("check_user_name"), (isOk) => { });
            return false;
        }
        if (InputAddress.value.Length < 6)
        {
            Dialog.Show(Props.GetText("check_user_address"), (isOk) => { });
            return false;
        }
        mPostData += SPLIT_FLAG + InputName.value + SPLIT_FLAG + InputAddress.value;
        return true;
    }

    public static void Show(int id, int type)
    {
        if (mSelf != null) return;
        // Type 1 loads ExchangeTel; any other value loads ExchangeGoods.
        string file = type == 1 ? "ExchangeTel" : "ExchangeGoods";
        GameObject panel = Instantiate(Resources.Load("Shop/" + file, typeof(GameObject))) as GameObject;
        panel.transform.parent = UICamera.mainCamera.transform;
        panel.transform.localScale = new Vector3(1, 1, 1);
        panel.transform.localPosition = new Vector3(0, 0, -200);
        panel.GetComponent<ShopExchange>().mShopId = id;
    }

}
