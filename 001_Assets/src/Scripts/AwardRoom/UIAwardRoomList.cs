/*
 * Award list screen. Start caches the list container, row template and empty-list tip, then builds
 * one row per entry of AwardRoom.AwardList. When a list reply arrives, ReLoadUI destroys those
 * rows and rebuilds them through the static instance pointer. Each row is mapped back to its item,
 * so a click on a row's button picks the claim path from the item's getWay: coins are claimed
 * directly, virtual items open the charge form and goods open the delivery form. Back requests
 * fresh user data, then runs BackFunc or loads the room selection scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.AwardRoom
{
    public class UIAwardRoomList : MonoBehaviour
    {
        /// <summary>
        /// Set in Start; ReLoadUI does nothing until then, and Start's own InitUI covers a list
        /// that arrived earlier.
        /// </summary>
        private static UIAwardRoomList mSelf;

        private GameObject mItemParentObject;
        private GameObject mItemTemplate;
        private GameObject mTipObject;
        public static AwardDelegate BackFunc;

        /// <summary>
        /// Links each built row to its item; only clones are added, so the template is never
        /// destroyed by ReLoadUI.
        /// </summary>
        Dictionary<GameObject, AwardItem> mMap = new Dictionary<GameObject, AwardItem>();

        void SetupColors()
        {

        }

        void Start()
        {
            mSelf = this;

            //设置键盘时间为返回按钮
            KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(gameObject, KeyCode.Escape, () =>
            {
                EventClickBack();
                return true;
            }));

            mItemParentObject = transform.FindChild("main/ItemList").gameObject;
            mItemTemplate = transform.FindChild("main/ItemList/item").gameObject;
            mTipObject = transform.FindChild("tip").gameObject;


            AwardRoom.SetText(mTipObject.transform.FindChild("label1").gameObject, "list_lb_tip1");
            AwardRoom.SetText(mTipObject.transform.FindChild("label2").gameObject, "list_lb_tip2");

            InitUI();
            SetupColors();
        }

        /// <summary>
        /// 重新加载界面
        /// </summary>
        public static void ReLoadUI()
        {
            AwardRoom.Log("ReLoadUI");
            if (mSelf == null) { return; }
            foreach (var item in mSelf.mMap.Keys)
            {
                Destroy(item);
            }

            mSelf.mMap.Clear();
            mSelf.InitUI();
        }

        void InitUI()
        {
            // The tip is shown only when the list is empty.
            mTipObject.SetActive(AwardRoom.AwardList.Count < 1);
            // Rows start at the template's position and step down 85 units each: a template at y 0
            // puts three rows at 0, -85 and -170.
            Vector3 offY = mItemTemplate.transform.localPosition;
            foreach (var item in AwardRoom.AwardList)
            {
                GameObject child = Instantiate(mItemTemplate) as GameObject;
                child.transform.parent = mItemTemplate.transform.parent;
                child.transform.localScale = mItemTemplate.transform.localScale;
                child.transform.localPosition = offY;
                offY.y -= 85;

                child.SetActive(true);
                SetItemData(child, item);
                mMap[child] = item;
            }
            // The template is hidden after cloning, while each clone was activated above, so only
            // the clones stay visible.
            mItemTemplate.SetActive(false);

            // Runs after the rows are built, so the container's widget bounds include them.
            NGUITools.AddWidgetCollider(mItemParentObject);
        }
        void SetItemData(GameObject obj, AwardItem data)
        {
            WebImage.Set(obj.transform.FindChild("icon").gameObject, data.url);
            obj.transform.FindChild("name").GetComponent<UILabel>().text = data.name;
            obj.transform.FindChild("info").GetComponent<UILabel>().text = data.info;
            obj.transform.FindChild("get").GetComponent<UILabel>().text = data.getWayName;
            // The claim button and the claimed marker are mutually exclusive, switched by the
            // receive flag.
            obj.transform.FindChild("button").gameObject.SetActive(!data.receive);
            obj.transform.FindChild("receive").gameObject.SetActive(data.receive);
        }

        void EventClickItemButton(GameObject obj)
        {
            AwardRoom.Log("ClickUseButton GameObject Name =" + obj.name);
            // The click comes from the row's button, so its parent row is the key into mMap.
            obj = obj.transform.parent.gameObject;
            // A row missing from mMap shows the generic claim-failure dialog and sends nothing.
            if (!mMap.ContainsKey(obj))
            {
                AwardRoom.Log("In List Not Fond This Item");
                Dialog.Show(AwardRoom.GetText("get_award_fail"), (isOk) =>
                {

                }, true);
                return;
            }
            AwardRoom.Log("Use Item Data = " + mMap[obj]);
            switch (mMap[obj].getWay)
            {
                case GetWayType.COIN:
                    AwardMsg.SEND_MSG_AWARDROOM_PICKUP(mMap[obj].id, 0);
                    break;
                case GetWayType.VIRTUAL:	//话费充值
                    UIAwardCharge.Show(mMap[obj]);
                    break;
                case GetWayType.GOODS:		//实物
                    UIAwardGoods.Show(mMap[obj]);
                    break;
            }

        }
        void EventClickBack()
        {
            // User data is requested before leaving, whichever exit is taken.
            AwardMsg.SEND_UPDATE_USER_DATA();
            if (BackFunc != null)
            {
                BackFunc();
            }
            else
            {
                SceneManager.LoadScenes("RoomChoose");
            }
        }
        //*********************************************
        //*********************************************
        //测试数据
        public static void SetTestData()
        {
            // Appends seven sample items to the shared list: getWay cycles through the casts of 1,
            // 2 and 3, and items with odd ids are marked claimed.
            for (int i = 0; i < 7; i++)
            {
                AwardItem item = new AwardItem();
                item.id = i;
                item.name = "奖品名称" + i;
                item.info = "奖品描述" + i;
                item.getWay = (GetWayType)(i % 3 + 1);
                item.receive = (i % 2 == 1);
                AwardRoom.AwardList.Add(item);
            }
        }
    }
}
