/*
 * Shows the top match entries as a horizontal row of room buttons cloned from the panel's first
 * child. ReqRoomList either reuses a static list cached by any instance within the last hour, or
 * registers HandleRoomListMsg and asks the server. Both paths end in SetMatchList, which rebuilds
 * the rows only when the entry ids or their order have changed. The cache, its timestamp and the
 * handler key 58 are shared through statics and MatchMsgHandler, and OnDestroy removes that key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class HallMatchRoomList : MonoBehaviour
    {
        /// <summary>
        /// Shared across instances so a recreated panel can skip the server request; it is set to
        /// null after an empty response, so the next request goes to the server.
        /// </summary>
        private static MatchEntryTop[] CachedTopMatchList = null;
        private static DateTime CatchdTime = System.DateTime.Now;
        private MatchEntryTop[] MatchList;
        private GameObject m_RoomTpl;
        private string m_TplRoomName = "RoomTpl";
        /// <summary>
        /// Maps each shown entryID to its slot index; SetMatchList compares it with a new list to
        /// decide whether the rows must be rebuilt.
        /// </summary>
        private Dictionary<uint, int> m_RoomIds = new Dictionary<uint, int>();
        /// <summary>
        /// The template's original local y, kept because Awake moves the template 3000 units up out
        /// of view; clones are placed back at this y.
        /// </summary>
        private float m_Y;

        void Awake()
        {
            // The first child must be the room template; without one the whole list object is
            // destroyed.
            if (gameObject.transform.childCount > 0)
            {
                m_RoomTpl = gameObject.transform.GetChild(0).gameObject;
            }
            if (m_RoomTpl == null)
            {
                DebugManager.LogErr("--HallMatchRoomList.cs--Not find room first--");
                Destroy(gameObject);
                return;
            }
            m_Y = m_RoomTpl.transform.localPosition.y;
            m_RoomTpl.transform.localPosition += new Vector3(0, 3000, 0);
            // The fixed name lets SetMatchList skip the template when it destroys old rows.
            m_RoomTpl.name = m_TplRoomName;
        }

        public void ReqRoomList()
        {
            bool isUseCatchd = false;
            if (CachedTopMatchList != null)
            {
                TimeSpan timeSpan = System.DateTime.Now - CatchdTime;
                // The cache is used only when it is strictly between zero and sixty minutes old:
                // fetched 30 minutes ago it is reused, 75 minutes ago the server is asked again,
                // and a timestamp in the future also refetches.
                if (timeSpan.TotalMinutes > 0 && timeSpan.TotalMinutes < 60)
                {
                    isUseCatchd = true;
                }
            }

            if (isUseCatchd)
            {
                MatchModule.Log("---ReqRoomList---Use Catchd match list--time=" + CatchdTime.ToString("yyyy-MM-dd HH:mm:ss"));

                MatchList = CachedTopMatchList;
                SetMatchList(MatchList);
            }
            else
            {
                MatchModule.Log("---ReqRoomList---");
                // The handler is registered before the request is sent, so the response reaches
                // this instance.
                MatchMsgHandler.SetReqRespHandler(58, HandleRoomListMsg);
                CommModule.ReqMatchEntryTop(MatchAdapt.SelfUid, MatchAdapt.GameId, MatchAdapt.Version, MatchAdapt.TagId);
            }
        }

        private bool HandleRoomListMsg(MsgItem item)
        {
            MatchSvr_MatchEntryTopListResp matchSvr_MatchEntryTopListResp = (MatchSvr_MatchEntryTopListResp)item.msg;
            MatchModule.Log("-----HallMatchRoomList---HandleRoomListMsg---MatchSvr_MatchEntryListResp--bNum=" + matchSvr_MatchEntryTopListResp.bNum);
            // With zero entries the list becomes null and SetMatchList leaves any existing rows
            // untouched.
            if (matchSvr_MatchEntryTopListResp.bNum > 0)
            {
                MatchList = matchSvr_MatchEntryTopListResp.Items.ToArray();
            }
            else
            {
                MatchList = null;
            }
            CachedTopMatchList = MatchList;
            CatchdTime = System.DateTime.Now;
            SetMatchList(MatchList);
            return true;
        }

        private void SetMatchList(MatchEntryTop[] matchList)
        {
            // Unity's overloaded null check is true once this component is destroyed, so a
            // response that arrives after the panel is gone is dropped.
            if (this == null || this.gameObject == null || this.gameObject.transform == null)
            {
                return;
            }
            if (matchList == null || matchList.Length <= 0)
            {
                return;
            }
            // More than one child means rows from an earlier call exist alongside the template.
            if (this.transform.childCount > 1)
            {
                int childCount = transform.childCount;
                bool isNoNeedChange = false;
                // Rows are kept only if the count matches (children minus the template) and each
                // entryID sits at the same index; e.g. old {5:0, 9:1} with new [5, 9] returns
                // early, while new [9, 5] rebuilds.
                if (matchList.Length == (childCount - 1) && m_RoomIds.Count == matchList.Length)
                {
                    isNoNeedChange = true;
                    for (int i = 0; i < matchList.Length; i++)
                    {
                        if (!(m_RoomIds.ContainsKey(matchList[i].entryID)))
                        {
                            isNoNeedChange = false;
                            break;
                        }
                        if (m_RoomIds[matchList[i].entryID] != i)
                        {
                            isNoNeedChange = false;
                            break;
                        }
                    }
                }

                if (isNoNeedChange)
                {
                    return;
                }

                // Children are copied to an array first and destroyed afterwards, so the loop does
                // not walk a hierarchy it is changing; the template is spared by its name.
                GameObject[] distroyObjs = new GameObject[childCount];
                for (int i = 0; i < childCount; i++)
                {
                    distroyObjs[i] = transform.GetChild(i).gameObject;
                }

                for (int i = 0; i < distroyObjs.Length; i++)
                {
                    if (distroyObjs[i].name != m_TplRoomName)
                    {
                        Destroy(distroyObjs[i]);
                    }
                }
            }

            MatchModule.Log("HallMatchRoomList.cs---SetMatchList--");
            float x = m_RoomTpl.transform.localPosition.x;
            float y = m_Y;
            float z = m_RoomTpl.transform.localPosition.z;
            // Rows start at the template's x and step 280 units right, e.g. three entries sit at
            // x, x+280 and x+560.
            float xAddNum = 280f;
            m_RoomIds.Clear();
            GameObject[] objList = new GameObject[matchList.Length];

            for (int i = 0; i < matchList.Length; i++)
            {
                m_RoomIds[matchList[i].entryID] = i;
                GameObject robj = (GameObject)Instantiate(m_RoomTpl);
                robj.transform.parent = this.transform;
                robj.transform.localScale = m_RoomTpl.transform.localScale;
                robj.transform.localPosition = new Vector3(x, y, z);
                objList[i] = robj;
                x += xAddNum;
            }

            // The clip width is set to ManualWidth so the visible area matches the adapted screen
            // width; this needs a UIPanel on this object.
            Vector4 oldRegion = gameObject.GetComponent<UIPanel>().baseClipRegion;
            gameObject.GetComponent<UIPanel>().baseClipRegion = new Vector4(oldRegion.x, oldRegion.y, MatchAdapt.ManualWidth, oldRegion.w);
            for (int i = 0; i < matchList.Length; i++)
            {
                // Names follow Room_{entryID}, which OnClickRoom parses back into the id.
                objList[i].name = string.Format("Room_{0}", matchList[i].entryID);
                objList[i].GetComponent<UISprite>().spriteName = GetSpriteNameByType(matchList[i].MatchTopType);
                objList[i].GetComponent<MatchTopRoomClick>().EntryId = matchList[i].entryID;
                UILabel nameLabel = objList[i].transform.FindChild("NameLabel").GetComponent<UILabel>();
                nameLabel.text = matchList[i].EntryName;
            }
        }

        /// <summary>
        /// Any type not listed gets the default sprite.
        /// </summary>
        private string GetSpriteNameByType(eMatchTopType topType)
        {
            string spriteName = string.Empty;
            switch (topType)
            {
                case eMatchTopType.MatchTopHot:
                    spriteName = "hot_100";
                    break;
                case eMatchTopType.MatchTopHonor:
                    spriteName = "honor_101";
                    break;
                case eMatchTopType.MatchTopJetton:
                    spriteName = "jetton_102";
                    break;
                case eMatchTopType.MatchTopJinquan:
                    spriteName = "jinquan_104";
                    break;
                case eMatchTopType.MatchTopPhone:
                    spriteName = "phone_107";
                    break;
                default:
                    spriteName = "default";
                    break;
            }
            return spriteName;
        }

        private void OnClickRoom(GameObject roomObj)
        {
            // Reads the clicked object's parent name: Room_12 gives 12, the text after the last
            // underscore. A name that does not parse as uint opens nothing.
            string name = roomObj.transform.parent.gameObject.name;
            int index = name.LastIndexOf('_');
            string id = name.Substring(index + 1);
            uint entryId = 0;
            Debug.Log("OnClickRoom--roomObj=" + roomObj);
            if (uint.TryParse(id, out entryId))
            {
                MatchSubEntryPanel.Show(entryId);
            }
        }

        private void OnDestroy()
        {
            // Clears the shared rank list and the response handler that ReqRoomList registered.
            MatchData.RankList = null;
            MatchMsgHandler.RemoveReqRespHandler(58);
        }
    }
}
