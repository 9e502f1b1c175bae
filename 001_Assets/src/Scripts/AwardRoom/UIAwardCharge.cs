/*
 * Phone top-up form for a virtual award. Show stores the chosen item in a static field and loads
 * the charge scene; Start then binds Escape to the back action and fills in the item's picture,
 * name and description. Submit checks the phone number and sends the claim with an empty name and
 * address, and AwardMsg handles the claim reply.
 */
using UnityEngine;
using Eldeto.Common;
using System.Text.RegularExpressions;

namespace Eldeto.Game.PublicModule.AwardRoom
{
    /// <summary>
    /// 话费充值
    /// </summary>
    public class UIAwardCharge : MonoBehaviour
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

            AwardRoom.SetText(transform.FindChild("main/UserInfo/tip").gameObject, "getCharge_tip");

            // Skipped when the scene opens without a prior Show, so the item widgets keep their
            // authored content.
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
            SceneManager.LoadScenes("AwardCharge");
        }
        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        bool CheckSubmitData()
        {
            // Accepts exactly 11 digits starting with 1: 13800000000 passes, while 23800000000 or
            // any 10-digit entry fails.
            if (!Regex.IsMatch(UserTel.text, @"^1\d{10}$"))
            {
                //手机号码
                Dialog.Show(AwardRoom.GetText("check_user_tel"), (isOk) =>
                {

                }, true);
                return false;
            }
            return true;
        }

        public UIInput UserTel;

        void EvnetClickSubmit()
        {
            if (!CheckSubmitData())
            {				//检查数据不通过时
                return;
            }
            // long.Parse cannot fail here, because the pattern admits only 11 digits, well inside
            // the range of long.
            AwardMsg.SEND_MSG_AWARDROOM_PICKUP_BAG(mGoodsInfo.id, string.Empty, long.Parse(UserTel.text), string.Empty);
        }
        void EventClickBack()
        {
            SceneManager.LoadScenes("AwardRoom");
        }
        #endregion
    }
}
