/*
 * Popup that lists the four life-restoring props with ids 7 to 10, shows how many the player owns,
 * and sends a use request for the chosen one. Awake records the instance in a static, registers
 * UseResult with Props and an Escape handler, builds the data from Props.MyProps, and clones one
 * row per prop from the Content/Item template. When a use succeeds, UseResult decrements the local
 * count and rebuilds the rows; every result also triggers a rank list request. Show opens the
 * prefab only when no live instance exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchBackLife : MonoBehaviour
    {
        /// <summary>
        /// The live popup, read by the static UseResult and Show. It compares equal to null once
        /// the popup is destroyed, so Show can open a new one without an explicit reset.
        /// </summary>
        static MatchBackLife mSelf;

        GameObject mItemListParent;

        GameObject mItemTemplate;

        /// <summary>
        /// Maps each row object to its prop data; EventClickUse looks up the clicked row here, and
        /// ReLoadUI destroys exactly these rows, never the template.
        /// </summary>
        Dictionary<GameObject, PropsInfo> mMap = new Dictionary<GameObject, PropsInfo>();

        /// <summary>
        /// Static, so the data built by one popup is what UseResult edits after a use.
        /// </summary>
        static List<PropsInfo> mData = new List<PropsInfo>();

        /// <summary>
        /// An instance field that starts false, so the registration runs once per popup instance.
        /// </summary>
        bool mHasRegistCallBack = false;

        public class PropsInfo
        {
            public int id;
            public int icon;
            public int info;
            public int num;

            public string GetIcon()
            {
                return "icon_" + icon;
            }
            public string GetInfo()
            {
                // Wraps the restored amount in NGUI color markup using a configured color.
                string color = SetColor.GetColor16("match/backlife_info_num");
                return "使用后可以恢复[" + color + "]" + info + "[-]生命值";
            }
            public string GetNum()
            {
                return "我拥有的数量:" + num;
            }
        }

        void Awake()
        {
            mSelf = this;
            if (!mHasRegistCallBack)
            {
                Props.RegistUiCallBack(UseResult);
                mHasRegistCallBack = true;
            }
            //屏幕菜单ESC事件划分替代 Win8使用
            KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(gameObject, KeyCode.Escape, () =>
            {
                EvnetClickClose();
                return true;
            }));

            mItemListParent = transform.FindChild("Content").gameObject;
            mItemTemplate = transform.FindChild("Content/Item").gameObject;

            SetDataFromProps();
            InitUI();
        }

        public void ReLoadUI()
        {
            MatchModule.Log("MatchBackLife ReLoadUI");
            foreach (GameObject obj in mMap.Keys)
            {
                Destroy(obj);
            }
            mMap.Clear();
            InitUI();
        }

        void InitUI()
        {
            Vector3 pos = mItemTemplate.transform.localPosition;

            foreach (PropsInfo item in mData)
            {
                GameObject obj = GameObject.Instantiate(mItemTemplate) as GameObject;
                obj.transform.parent = mItemTemplate.transform.parent;
                obj.transform.localPosition = pos;
                obj.transform.localScale = mItemTemplate.transform.localScale;
                // Rows stack downward 85 units apart, e.g. at the template's y, y-85, y-170 and
                // y-255.
                pos.y -= 85;
                obj.SetActive(true);

                SetItemData(obj, item);
                mMap[obj] = item;
            }
            // The template is hidden after cloning; clones are activated explicitly so they still
            // show when later cloned from the hidden template.
            mItemTemplate.SetActive(false);
            NGUITools.AddWidgetCollider(mItemListParent);
        }

        void SetItemData(GameObject obj, PropsInfo data)
        {
            obj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = data.GetIcon();
            obj.transform.FindChild("info").GetComponent<UILabel>().text = data.GetInfo();
            obj.transform.FindChild("num").GetComponent<UILabel>().text = data.GetNum();
            // The use button appears only when the player owns at least one.
            obj.transform.FindChild("BtnUse").gameObject.SetActive(data.num > 0);
        }

        static void SetDataFromProps()
        {
            mData.Clear();
            // Ids 7..10 map to icons icon_1..icon_4; the amount comes from language text, and
            // int.Parse throws if that text is not a number.
            for (int i = 7; i <= 10; i++)
            {
                MatchBackLife.PropsInfo info = new MatchBackLife.PropsInfo();
                info.id = i;
                info.icon = i - 6;
                info.info = int.Parse(MatchModule.GetLanguageText("backlife_num_" + i));
                info.num = GetNumFromProps(i);
                mData.Add(info);
            }
        }
        static int GetNumFromProps(int propsId)
        {
            // Returns the count of the first matching stack, or 0 when the player has none.
            foreach (ItemData itemData in Props.MyProps)
            {
                if (itemData.iItemID == propsId)
                {
                    return (int)itemData.iItemNum;
                }
            }
            return 0;
        }
        void EvnetClickClose()
        {
            Destroy(gameObject);
        }

        void EventClickUse(GameObject obj)
        {
            // Stops once the relive count has reached its total, showing the limit in the message.
            if (MatchData.ReliveTotal == MatchData.CurRelive)
            {
                string msg = MatchModule.GetLanguageText("backlife_out").Replace("{num}", MatchData.ReliveTotal + "");
                Dialog.Show(msg, (res) => { }, true);
                return;
            }
            // The click comes from the BtnUse child, so its parent is the row key in mMap.
            obj = obj.transform.parent.gameObject;
            if (!mMap.ContainsKey(obj))
            {
                Dialog.Show(MatchModule.GetLanguageText("backlife_fail"), (res) => { }, true);
                return;
            }
            PropsReqUseItem useItem = new PropsReqUseItem();
            useItem.itemid = mMap[obj].id;  //物品ID号

            Props.use(useItem);
        }

        static void UseResult(PropsRepData data)
        {
            // Sent for every prop result, before checking whether the popup is still open.
            MatchMsgHandler.SendReqRankListMsg(MatchData.EntryId, MatchRankType.Active);

            if (mSelf == null)
            {
                return;
            }

            if (data.type() == PropsOpType.UseItemRep)
            {
                PropsRepUseResult usedata = (PropsRepUseResult)data;
                MatchModule.Log("Receive UsePropsResult ,Data=Code" + usedata.result + ",PropsId" + usedata.itemid);
                // A nonzero result is a failure, and the counts stay as they were.
                if (usedata.result != 0)
                {
                    Dialog.Show(MatchModule.GetLanguageText("backlife_fail"), (res) => { }, true);

                    return;
                }

                PropsInfo[] infos = mData.ToArray();
                foreach (PropsInfo info in infos)
                {
                    if (info.id == usedata.itemid)
                    {
                        MatchModule.ShowPopTip(MatchModule.GetLanguageText("backlife_success").Replace("{num}", info.info + ""));
                        // Only the local copy is decremented; the view is rebuilt from it through
                        // ReLoadUI.
                        info.num--;
                        mData.Clear();
                        mData.AddRange(infos);
                        mSelf.ReLoadUI();
                    }
                }
            }
        }

        public static void Show()
        {
            MatchModule.Log("Call Show Windows MatchBackLife");
            if (mSelf != null)
            {
                MatchModule.Log("MatchBackLife Is Show No Need Show Again");
                return;
            }
            GameObject p = Resources.Load("Match/Prefabs/PopBackLife") as GameObject;
            GameObject mPop = GameObject.Instantiate(p) as GameObject;
            mPop.transform.parent = UICamera.mainCamera.transform;
            mPop.transform.localScale = p.transform.localScale;
            mPop.transform.localPosition = p.transform.localPosition;
        }
    }
}
