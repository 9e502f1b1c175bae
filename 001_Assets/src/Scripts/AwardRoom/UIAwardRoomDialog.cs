/*
 * Popup for choosing how to claim an award. Show records the item and, unless a dialog already
 * exists, instantiates the dialog prefab under the UI camera; that instance's Start makes it the
 * tracked object. A selection sends the claim with a parameter taken from the choice's parent
 * name, then destroys the popup.
 */
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.AwardRoom
{
    public class UIAwardRoomDialog : MonoBehaviour
    {
        private static GameObject mCurrentObject;
        private static AwardItem mCurrentGoods;

        void Start()
        {
            mCurrentObject = this.gameObject;
        }


        /// <summary>
        /// 显示选择领取方式之类
        /// </summary>
        public static void Show(AwardItem info)
        {
            mCurrentGoods = info;
            // A live dialog is reused with the new item; once the tracked object is destroyed,
            // Unity's null comparison treats it as null, so the next call builds a fresh dialog.
            if (mCurrentObject != null) { return; }
            GameObject src = Resources.Load("Prefabs/SelectDialog") as GameObject;
            GameObject tmp = Instantiate(src) as GameObject;
            tmp.transform.parent = UICamera.mainCamera.transform;
            tmp.transform.localScale = src.transform.localScale;
            tmp.transform.localPosition = src.transform.localPosition;
        }

        void EventClickClose()
        {
            Destroy(mCurrentObject);
        }

        void EventSelect(GameObject obj)
        {
            AwardRoom.Log("Select " + obj.transform.parent.name + ",ItemId=" + mCurrentGoods.id);
            // A parent named "item2" gives param 2; if the rest of the name is not an integer,
            // int.Parse throws before any message is sent.
            int param = int.Parse(obj.transform.parent.name.Replace("item", string.Empty));
            AwardMsg.SEND_MSG_AWARDROOM_PICKUP(mCurrentGoods.id, param);
            EventClickClose();
        }
    }
}
