/*
 * Pops up a match ranking list for one entry and fills it from the server's rank reply. Show
 * builds the popup from one of two prefabs, adds this component and wires its buttons. Start then
 * registers HandleRankListResp, sends the rank request and starts a timed fallback to the cached
 * MatchData.RankList. SetRankList rebuilds the RankList child from its prefab on each call,
 * cloning one row per entry, and OnDestroy unregisters the handler.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchRank : MonoBehaviour
    {
        public bool IsLifeBtn = false;
        public uint EntryId;
        public MatchRankType RankType;
        /// <summary>
        /// Set when the live reply arrives, so the fallback does not overwrite it with the cached
        /// list.
        /// </summary>
        bool m_HasRes = false;

        void Start()
        {
            MatchModule.Log("---MatchRank--Start--SendReqRankListMsg--EntryId=" + EntryId + "--RankType=" + RankType);
            CommModule.Singleton.RegUiMsgHandler(HandleRankListResp);
            MatchMsgHandler.SendReqRankListMsg(EntryId, RankType);
            StartCoroutine(WaitCheckResp());
        }

        /// <summary>
        /// Accepts any main id 7, sub id 41 reply without comparing its entry with EntryId.
        /// </summary>
        bool HandleRankListResp(MsgItem item)
        {
            if (item.idMain != 7 || item.idSub != 41)
                return false;
            m_HasRes = true;
            MatchSvr_MatchRank_Resp msg = (MatchSvr_MatchRank_Resp) item.msg;
            MatchModule.Log("---MatchRank--HandleRankListResp--");
            MatchRank_Unit[] items = msg.Items.ToArray();
            MatchData.MatchName = msg.EntryName;
            SetRankList(items);
            return true;
        }

        void SetMatchTitle(string name)
        {            
            Transform popBg = transform.FindChild("PopBg");
            UILabel title = popBg.FindChild("Title").GetComponent<UILabel>();
            title.text = name;
        }

        IEnumerator WaitCheckResp()
        {
            // Waits 0.5 seconds, or 1.5 seconds in the game scene, before falling back to the
            // cache. With neither a reply nor a cache, the popup keeps its prefab content.
            yield return new WaitForSeconds(0.5f);
            if(Application.loadedLevelName.Equals(MatchAdapt.GameSceneName))
            {
                yield return new WaitForSeconds(1);
            }
            if (m_HasRes == false && MatchData.RankList != null)
                SetRankList(MatchData.RankList);
            yield return null;
        }

        void SetRankList(MatchRank_Unit[] items)
        {
            if (this.transform == null)
                return;
            SetMatchTitle(MatchData.MatchName);
            Transform rankList = transform.FindChild("RankList");
            if (rankList != null)
            {
                // Removes the list from an earlier call, so a reply that arrives after the
                // fallback replaces it rather than stacking a second list.
                Destroy(rankList.gameObject);
            }
            GameObject resGameObject = Resources.Load("Match/Prefabs/RankList") as GameObject;
            GameObject go = Instantiate(resGameObject) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = resGameObject.transform.localScale;
            go.transform.localPosition = resGameObject.transform.localPosition;
            go.name = "RankList";
            int depth = GetComponent<UIPanel>().depth;
            UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
            // Starts at index 1, leaving the first panel returned untouched, and lifts the others
            // above this popup's panel. A nested panel at depth 2 under a popup at depth 50
            // becomes 62.
            for(int i=1; i<panels.Length; ++i)
            {
                panels[i].depth += depth + 10;
            }
            UILabel num = go.transform.FindChild("HeadLine/num").GetComponent<UILabel>();
            num.text = MatchAdapt.GetLanguageText("life_name");

            GameObject itemGrid = go.transform.FindChild("ItemGrid").gameObject;
            // An empty or missing list keeps only the header and drops the row grid.
            if (items == null || items.Length == 0)
            {
                Destroy(itemGrid);
                MatchModule.Log("--MatchRank---MatchSvr_MatchRank_Resp---msg.Items==null or length=0--");
                return;
            }
            if(IsLifeBtn)
                go.transform.localPosition += new Vector3(0, 30, 0);

            // Row 0 uses the Item_0Me template and row 1 uses Item_1. Rows 2 and up are clones of
            // Item_1, each stepped down by Item_1's absolute y. With Item_1 at y = -50 and four
            // entries, rows 2 and 3 sit at -100 and -150.
            GameObject[] goArr = new GameObject[items.Length];
            GameObject item0Me = itemGrid.transform.FindChild("Item_0Me").gameObject;
            goArr[0] = item0Me;
            GameObject item1 = itemGrid.transform.FindChild("Item_1").gameObject;
            if (items.Length < 2)
            {
                Destroy(item1);
            }
            else
            {
                goArr[1] = item1;
            }
            float lx = item1.transform.localPosition.x;
            float ly = item1.transform.localPosition.y;
            float lz = item1.transform.localPosition.z;
            float offerY = Mathf.Abs(ly);
            for (int i = 2; i < items.Length; ++i)
            {
                ly -= offerY;
                goArr[i] = Instantiate(item1) as GameObject;
                goArr[i].name = "Item_" + i;
                goArr[i].transform.parent = item1.transform.parent;
                goArr[i].transform.localScale = item1.transform.localScale;
                goArr[i].transform.localPosition = new Vector3(lx, ly, lz);
            }
            BoxCollider collider = itemGrid.GetComponent<BoxCollider>();
            // The grid collider grows by the absolute last y plus one step per entry; for the
            // example above that is 150 + 50 * 4 = 350.
            float incY = Mathf.Abs(ly) + offerY * items.Length;
            collider.size += new Vector3(0, incY);
            for (int i = 0; i < items.Length; i++)
            {
                goArr[i].transform.FindChild("rank").GetComponent<UILabel>().text = items[i].wRank.ToString();
                goArr[i].transform.FindChild("nickname").GetComponent<UILabel>().text = items[i].NickName;
                UILabel numLabe = goArr[i].transform.FindChild("num").GetComponent<UILabel>();
				// Rows with outIndex above zero show the "taotai" language text instead of their
				// match points.
				if(items[i].outIndex > 0)
				{
					numLabe.text = MatchModule.GetLanguageText("taotai");
				}
				else
				{
					numLabe.text = items[i].matchPoint.ToString();
				}
            }
        }

        void OnClickClose()
        {
            Destroy(gameObject);
        }

        void OnUseXuePing()
        {
            MatchBackLife.Show();
            OnClickClose();
        }

        void OnDestroy()
        {
            if(CommModule.Singleton!= null)
                CommModule.Singleton.UnRegUiMsgHandler(HandleRankListResp);
        }

        /// <summary>
        /// Replaces any popup named MatchPopRankList under the centre anchor. The fields are set
        /// right after AddComponent, before Start runs, so the request uses them.
        /// </summary>
        public static void Show(uint entryId, MatchRankType rankType, bool isLifeBtn)
        {
            MatchModule.Log("---MatchRank--Show---entryId=" + entryId + "--rankType=" + rankType);
            Transform parent = MatchAdapt.GetAnchorCenter();
            string goName = "MatchPopRankList";
            Transform popSign = parent.FindChild(goName);
            if (popSign != null)
            {
                Destroy(popSign.gameObject);
            }
            GameObject resObj = null;
            if(isLifeBtn)
                resObj = Resources.Load("Match/Prefabs/PopRankLife") as GameObject;
            else
                resObj = Resources.Load("Match/Prefabs/PopRank") as GameObject;
            GameObject go = Instantiate(resObj) as GameObject;
            go.name = goName;
            go.transform.parent = parent;
            go.transform.localScale = resObj.transform.localScale;
            go.transform.localPosition = resObj.transform.localPosition;
            MatchRank man = go.AddComponent<MatchRank>();
            man.IsLifeBtn = isLifeBtn;
            man.EntryId = entryId;
            man.RankType = rankType;
            // Buttons are wired by name through UIButtonMessage. Close destroys the popup, and in
            // the life variant UseXpBtn opens MatchBackLife and then closes the popup.
            UIButtonMessage msg = go.transform.FindChild("BtnPanel").FindChild("BtnClose").gameObject.AddComponent<UIButtonMessage>();
            msg.target = go;
            msg.trigger = UIButtonMessage.Trigger.OnClick;
            msg.functionName = "OnClickClose";
            if(isLifeBtn)
            {
                UIButtonMessage msg2 = go.transform.FindChild("PopBg").FindChild("UseXpBtn").gameObject.AddComponent<UIButtonMessage>();
                msg2.target = go;
                msg2.trigger = UIButtonMessage.Trigger.OnClick;
                msg2.functionName = "OnUseXuePing";
            }
        }
    }
}
