/*
 * Lists the sub-entries of one parent match and keeps them current from server messages. Show or
 * SetParentId stores the parent id, and Start registers HandleMsgs and requests that parent's sub
 * list. The list reply builds one MatchSubEntryItem per open entry into m_EntryItems. Later
 * replies look up rows in that array by entry id to update join buttons, sign-up counts, icons and
 * start-time tips, so they have no effect until the list exists. A money reply updates the global
 * balance and the top bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Common;
using Eldeto.Game.Common;
using Eldeto.Game.PublicModule.AwardRoom;
namespace Eldeto.Game.PublicModule.Match
{
    public class MatchSubEntryPanel : MonoBehaviour
    {
        //Instance 在 Awake 时.
        public static MatchSubEntryPanel Instance = null;
        /// <summary>
        /// Zero until a sub list reply with open entries builds m_EntryItems; after that, the
        /// number of rows shown.
        /// </summary>
        public int SubEntryNum
        {
            get
            {
                if (m_EntryItems == null)
                {
                    return 0;
                }
                else
                {
                    return m_EntryItems.Length;
                }
            }
        }
        void Awake()
        {
            Instance = this;
            // For a ManualHeight of 640, moveH is 160 and the panel moves up 80. The clip center
            // moves down 80 in local space, so it stays put on screen, and the clip height grows
            // by 160, widening the visible list by 80 each way. At a height of 480 nothing
            // changes.
            float moveH = ScreenAdaptUtil.ManualHeight - 480f;
            transform.localPosition = transform.localPosition + new Vector3(0, moveH / 2, 0);
            UIPanel panel = gameObject.GetComponent<UIPanel>();
            Vector4 cr = panel.clipRange;
            //裁剪框要减半
            cr.y = cr.y - moveH / 2;
            cr.w = cr.w + moveH;
            panel.clipRange = cr;
        }
        void Start()
        {
            CommModule.Singleton.RegUiMsgHandler(new UiMsgHandler(HandleMsgs));
            // ParentEntryId must already be set through Show or SetParentId when this runs.
            CommModule.ReqMatchEntrySub(MatchAdapt.SelfUid, MatchAdapt.GameId, ParentEntryId, MatchAdapt.TagId, (int)MatchAdapt.Version);
        }

        /// <summary>
        /// Returns true after any idMain 7 message, even an idSub with no case, and false
        /// otherwise. The 3/103 case sets both LastScore and CurrentUserMoney and refreshes the top
        /// bar when one exists.
        /// </summary>
        bool HandleMsgs(MsgItem item)
        {
            switch (item.idMain)
            {
                case 7:
                    switch (item.idSub)
                    {
                        case 59:
                            MatchModule.Log("---MatchSubEntryPanel-----HandleMsgs--item=" + item.ToString());
                            HandleSubListResp(((MatchSvr_MatchEntrySubListResp2)item.msg));
                            break;
                        case 37:
                            MatchModule.Log("---MatchSubEntryPanel-----HandleMsgs--item=" + item.ToString());
                            HandleMatchActResp((MatchSvr_MatchActResp)item.msg);
                            break;
                        case 56:
                            MatchModule.Log("---MatchSubEntryPanel-----HandleMsgs--item=" + item.ToString());
                            HandleMatchPicList((MatchSvr_List_Picpass)item.msg);
                            break;
                        case 64:
                            HandleStatsQueryResp((MatchSvr_MatchEntryStatsListResp)item.msg);
                            break;
                    }
                    break;
                case 3:
                    if (item.idSub == 103)
                    {
                        WPServer_CommonInfo_Res data = (WPServer_CommonInfo_Res)item.msg;
                        Global.LastScore = Global.CurrentUserMoney = BaseConfig.Instance().GetCommonInfoResMoney(data);

                        //更新金额显示
                        if (null != MatchSubEntryTop.Self)
                        {
                            MatchSubEntryTop.Self.SetValueList();
                        }
                    }
                    return false;
                default:
                    return false;
            }
            return true;
        }

        void HandleSubListResp(MatchSvr_MatchEntrySubListResp2 msg)
        {
            // The first child of List is the row template and becomes the first row itself. When
            // some entries are closed, the open ones are copied in order into a shorter array. For
            // example, five items with the second closed leave four, keeping indexes aligned with
            // the rows built below.
            GameObject item_tem = transform.FindChild("List").GetChild(0).gameObject;
            int itemTotalNum = 0;
            MatchEntrySub[] items = null;
            if (msg.bNum > 0)
            {
                items = msg.Items.ToArray();
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].IsOpen)
                    {
                        itemTotalNum++;
                    }
                }
                if (items.Length != itemTotalNum && itemTotalNum > 0)
                {
                    MatchEntrySub[] temItems = new MatchEntrySub[itemTotalNum];
                    int j = 0;
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items[i].IsOpen)
                        {
                            temItems[j] = items[i];
                            j++;
                        }
                    }
                    items = temItems;
                }
            }

            // Covers both an empty reply and one with no open entries: the template is hidden and
            // m_EntryItems is left as it was.
            if (itemTotalNum == 0)
            {
                PopMessageUtil.showPopMessage("No sub entry in this match", 1);
                item_tem.SetActive(false);
                return;
            }

            m_EntryItems = new MatchSubEntryItem[itemTotalNum];
            item_tem.SetActive(true);
            m_EntryItems[0] = item_tem.GetComponent<MatchSubEntryItem>();

            float x = item_tem.transform.localPosition.x, y = item_tem.transform.localPosition.y, z = item_tem.transform.localPosition.z;

            // Clones take the template's parent and scale and step down 110 units each, so three
            // rows sit at y, y-110 and y-220.
            for (int i = 1; i < m_EntryItems.Length; i++)
            {
                GameObject go = (GameObject)Instantiate(item_tem);
                go.transform.parent = item_tem.transform.parent;
                go.transform.localScale = item_tem.transform.localScale;
                y -= 110;//UIPanel Item Offset;
                go.transform.localPosition = new Vector3(x, y, z);
                m_EntryItems[i] = go.GetComponent<MatchSubEntryItem>();
            }

            // The tip color is the fifth parsed color, so sub_entry_item_colors needs at least
            // five comma-separated values. Row i is named Entry_i and gets items[i].
            Color[] colorList = GetItemColors();
            m_TipColor = colorList[4];

            for (int i = 0; i < m_EntryItems.Length; i++)
            {
                m_EntryItems[i].gameObject.name = "Entry_" + i;
                m_EntryItems[i].SetItemColors(colorList);
                m_EntryItems[i].SetData(items[i]);
            }
        }

        void HandleMatchActResp(MatchSvr_MatchActResp msg)
        {
            // The common-info request goes out before any checks, so the balance refresh arrives
            // through HandleMsgs as 3/103 whatever the result. Replies for entries not in the list
            // stop here.
            CommModule.GetCommonInfo(Global.CurrentUserId_uint, conn.GAME_ID, 0, 0);
            MatchSubEntryItem entry = FindEntryItemById(msg.entryID);
            if (entry == null)
            {
                return;
            }
            Boolean isShowDetailPanel = MatchDetailPanel.IsShow();
            // A failure meaning already applied or not applied only sets the join button to true
            // or false. Other failures show an error only when the detail panel is closed, falling
            // back to the op_failed text.
            if (!msg.Success)
            {
                if (msg.Result == MatchSvr_MatchActResp.MSA_RESULT_ALREADY_APPLY)
                {
                    MatchModule.Log("---MatchSubEntryPanel-----HandleMatchActResp--Set join button status as cancel");
                    entry.SetJoinBtnStatus(true);//Maybe this difference by two adjacent response.
                }
                else if (msg.Result == MatchSvr_MatchActResp.MSA_RESULT_NOT_APPLY)
                {
                    MatchModule.Log("---MatchSubEntryPanel-----HandleMatchActResp--Set join button status as join");
                    entry.SetJoinBtnStatus(false);//Maybe this difference by two adjacent response.
                }
                else if (!isShowDetailPanel)
                {
                    String errorStr = msg.FailInfo;
                    MatchModule.Log("---MatchSubEntryPanel-----HandleMatchActResp--Error: " + errorStr);
                    if (String.IsNullOrEmpty(errorStr))
                    {
                        errorStr = MatchModule.GetLanguageText("op_failed");
                    }
                    Dialog.ShowOnlyMessage(errorStr);
                }
                return;
            }

			if(!isShowDetailPanel)
			{
				CommModule.GetScoreHonorGoldpoint(MatchAdapt.SelfUid, MatchAdapt.GameId);
			}
			
            // On success, Apply sets the button true and adds 1 to the sign-up count, and anything
            // else sets it false and subtracts 1. FailInfo is shown unless the detail panel is
            // open. For SUPERFAST matches it is queued for the next scene instead, and a non-Apply
            // request also loads the hall.
            if (msg.RequestType == eMatchRequest.Apply)
            {
                entry.SetJoinBtnStatus(true);
                entry.RefreshJoinNum(1);
                if (!isShowDetailPanel)
                {
                    String signUpStr = msg.FailInfo;
                    if (entry.MatchType == emMatchType.SUPERFAST)
                    {
                        MatchModule.AddNextSceneAction(() => {
                            PopMessageUtil.showPopMessage(signUpStr, 1);            
                        });
                    }
                    else
                    {
                        PopMessageUtil.showPopMessage(signUpStr, 1);
                    }
                }
            }
            else
            {
                entry.SetJoinBtnStatus(false);
                entry.RefreshJoinNum(-1);
                if (!isShowDetailPanel)
                {
                    String signUpStr = msg.FailInfo;
                    if (entry.MatchType == emMatchType.SUPERFAST)
                    {
                        MatchModule.AddNextSceneAction(() => {
                            PopMessageUtil.showPopMessage(signUpStr, 1);          
                        });
                        MatchModule.LoadAppScenes(MatchAdapt.HallSceneName);
                    }
                    else
                    {
                        PopMessageUtil.showPopMessage(signUpStr, 1);
                    }
                }
            }
        }

        void HandleMatchPicList(MatchSvr_List_Picpass msg)
        {
            // Only rank-type picture lists apply. Each unit maps p1, used as an entry id, to
            // PicName as the icon url. A repeated p1 within one message makes Dictionary.Add
            // throw, and icons that arrive before the rows exist are dropped.
            if (msg.PicType != MatchSvr_List_Picpass.EM_PIC_TYPE.MatchSubEntry_Rank)
            {
                MatchModule.Log("MatchSubEntryPanel.cs---HandleMatchPicList--Type is not MatchSubEntry_Rank");
                return;
            }
            if (msg.bNum <= 0)
            {
                MatchModule.Log("MatchSubEntryPanel.cs---HandleMatchPicList--bNum=0");
                return;
            }
            MPicPassUnit[] iconList = msg.Items.ToArray();
            Dictionary<uint, String> iconDic = new Dictionary<uint, string>();
            for (int i = 0; i < iconList.Length; i++)
            {
                //Here Use PicName As IconUrl
                iconDic.Add((uint)iconList[i].p1, iconList[i].PicName);
            }
            if (m_EntryItems == null)
            {
                return;
            }
            for (int i = 0; i < m_EntryItems.Length; i++)
            {
                if (iconDic.ContainsKey(m_EntryItems[i].EntryId))
                {
                    m_EntryItems[i].SetIconImg(iconDic[m_EntryItems[i].EntryId]);
                }
            }
        }

        void HandleStatsQueryResp(MatchSvr_MatchEntryStatsListResp msg)
        {
            if (msg.bNum <= 0)
            {
                return;
            }
            MatchEntryStats[] items = msg.Items.ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                MatchSubEntryItem itemObj = FindEntryItemById(items[i].entryID);
                if (itemObj != null)
                {
                    // The local count is brought to the server count by passing the difference: a
                    // server count of 25 against a local 20 gives +5, and a lower server count
                    // gives a negative step. Entries with startTimeLeft below 60 also get a time
                    // tip.
                    itemObj.RefreshJoinNum((Int16)(items[i].signupNum - itemObj.SignUpNum));
                    if (items[i].startTimeLeft < 60)
                    {
                        String tipStr = MatchModule.GetMatchSignupHint(itemObj.MatchName, items[i].startTimeLeft);
                        MatchModule.Log("HandleStatsQueryResp--tip=" + tipStr);
                        ShowTimeTip(itemObj, tipStr);
                    }
                }
            }
        }

        Color[] GetItemColors()
        {
            // The result has one color per comma-separated part of the trimmed text, in order.
            String[] colorStrList = MatchModule.GetLanguageText("sub_entry_item_colors").Trim().Split(new char[] { ',' });
            Color[] colorList = new Color[colorStrList.Length];
            for (int i = 0; i < colorStrList.Length; i++)
            {
                colorList[i] = MatchModule.ParseColor(colorStrList[i]);
            }
            return colorList;
        }

        /// <summary>
        /// Linear search that returns the first row with the id, or null when none matches or the
        /// rows are not built.
        /// </summary>
        public MatchSubEntryItem FindEntryItemById(uint entryId)
        {
            if (m_EntryItems != null)
            {
                for (int i = 0; i < m_EntryItems.Length; i++)
                {
                    if (m_EntryItems[i].EntryId == entryId)
                    {
                        return m_EntryItems[i];
                    }
                }
            }
            return null;
        }

        public void ShowTimeTip(uint entryId, String tip)
        {
            MatchSubEntryItem item = FindEntryItemById(entryId);
            ShowTimeTip(item, tip);
        }

        /// <summary>
        /// With no row, the tip goes to the general pop tip. Otherwise the first two characters of
        /// the prefab label, if it has that many, are kept as a prefix before the tip is colored
        /// and handed to the row.
        /// </summary>
        protected void ShowTimeTip(MatchSubEntryItem item, String tip)
        {
            if (item == null)
            {
                MatchModule.ShowPopTip(tip, false);
                return;
            }

            GameObject go_tem = Resources.Load("Match/Prefabs/MatchSubTip") as GameObject;
            GameObject go_tip = Instantiate(go_tem) as GameObject;
            UILabel label = go_tip.GetComponentInChildren<UILabel>();
            if (label.text.Length >= 2)
            {
                tip = label.text.Substring(0, 2) + tip;
            }

            label.text = tip;
            label.color = m_TipColor;

            item.ShowTimeTip(go_tip);
        }

        private MatchSubEntryItem[] m_EntryItems;
        private Color m_TipColor;

        /// <summary>
        /// Static so the id set before the scene load is still there when Start sends the request.
        /// </summary>
        private static uint ParentEntryId;
        public static void Show(uint parentId)
        {
            ParentEntryId = parentId;
            MatchModule.LoadAppScenes("MatchSubList");
        }

        public static void SetParentId(int parentId)
        {
            ParentEntryId = (uint)parentId;
        }
    }
}
