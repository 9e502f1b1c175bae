/*
 * Delivery form for a physical award. It is reached through Show, which keeps the item in a static
 * field and loads the goods scene. Start labels the form, binds Escape to returning to the award
 * room and, when an item was stored, shows its picture, name and description. Submitting validates
 * the three inputs in order and stops at the first failure with that field's dialog; otherwise it
 * sends the claim with the name, phone and address.
 */
using UnityEngine;
using Eldeto.Common;
using System.Text.RegularExpressions;

namespace Eldeto.Game.PublicModule.AwardRoom
{
    /// <summary>
    /// 实物领取
    /// </summary>
    public class UIAwardGoods : MonoBehaviour
    {
        #region  Awake
        void Start()
        {
            //设置键盘时间为返回按钮
            KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(gameObject, KeyCode.Escape, () =>
            {
                EventClickBack();
                return true;
            }));

            AwardRoom.SetText(transform.FindChild("main/UserInfo/tip").gameObject, "getGoods_tip");

            // No item is drawn if this scene loads without a prior Show.
            if (mGoodsInfo != null)
            {
                InitUI();
            }
        }
        #endregion

        #region  Func
        void InitUI()
        {
            WebImage.Set(transform.FindChild("main/GoodsInfo/icon").gameObject, mGoodsInfo.url);		//图片
            transform.FindChild("main/GoodsInfo/name").GetComponent<UILabel>().text = mGoodsInfo.name;
            transform.FindChild("main/GoodsInfo/info").GetComponent<UILabel>().text = mGoodsInfo.info;
        }
        #endregion

        #region  Event
        private static AwardItem mGoodsInfo;
        public static void Show(AwardItem info)
        {
            mGoodsInfo = info;
            SceneManager.LoadScenes("AwardGetGoods");
        }
        public UIInput UserName;
        public UIInput UserTel;
        public UIInput UserAddress;
        bool CheckSubmitData()
        {
            // Checks run name, then phone, then address, and only the first failing field gets a
            // dialog; a name needs at least 2 characters and an address at least 6.
            if (UserName.text.Length < 2)
            {
                //名字
                Dialog.Show(AwardRoom.GetText("check_user_name"), (isOk) =>
                {

                }, true);
                return false;
            }
            else if (!Regex.IsMatch(UserTel.text, @"^\d{11}$"))
            {
                //手机号码
                Dialog.Show(AwardRoom.GetText("check_user_tel"), (isOk) =>
                {

                }, true);
                return false;
            }
            else if (UserAddress.text.Length < 6)
            {
                //地址
                Dialog.Show(AwardRoom.GetText("check_user_address"), (isOk) =>
                {

                }, true);
                return false;
            }
            return true;
        }

        void EvnetClickSubmit()
        {
            if (!CheckSubmitData())
            {				//检查数据不通过时
                return;
            }
            // The phone passed the 11-digit check, so long.Parse receives only digits; unlike the
            // charge form, any leading digit is accepted here.
            AwardMsg.SEND_MSG_AWARDROOM_PICKUP_BAG(mGoodsInfo.id, UserName.text, long.Parse(UserTel.text), UserAddress.text);
        }
        void EventClickBack()
        {
            SceneManager.LoadScenes("AwardRoom");
        }
        #endregion
    }
}
