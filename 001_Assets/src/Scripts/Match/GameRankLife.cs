/*
 * Shows the player's match rank as "rank/total" and their remaining life on a HUD panel,
 * refreshing both labels once a second from MatchData. Show builds one instance from a prefab and
 * parents it under a per-side anchor beneath the UI camera, placed by a comma-separated language
 * setting; once an instance exists, later calls only refresh it. Awake sets the shared static
 * Instance and either starts refreshing at once or hides the panel and rechecks for a running
 * match one second later.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Eldeto.Game.PublicModule.Match
{
    public class GameRankLife : MonoBehaviour
    {
        /// <summary>
        /// Last values written to the labels, compared with MatchData so each label is only
        /// rewritten when its values change.
        /// </summary>
        private int m_RankTotal = 0;
        private int m_SelfRank = 0;
        private int m_SelfLife = 0;
        private UILabel uRankLabel = null;
        private UILabel uLifeLabel = null;

        public static GameRankLife Instance = null;

        void Awake()
        {
            Instance = this;
            if (MatchData.IsMatchGaming)
            {
                InitSet();
            }
            else
            {
                // Hides the panel 1000 units up while waiting; WaitCheckIsMatching subtracts the
                // same offset before showing it.
                this.transform.localPosition += new Vector3(0f, 1000f, 0f);
                StartCoroutine(WaitCheckIsMatching());
            }
            this.gameObject.AddComponent<SetPanelDepth>();
            NGUITools.MakePixelPerfect(this.transform.FindChild("bg"));
        }

        IEnumerator WaitCheckIsMatching()
        {
            yield return new WaitForSeconds(1f);
            if (MatchData.IsMatchGaming)
            {
                this.transform.localPosition -= new Vector3(0f, 1000f, 0f);
                InitSet();
            }
            else
            {
                // Still no match after the one-second wait, so the panel is removed instead of
                // being shown.
                Destroy(this.gameObject);
            }
        }

        private void InitSet()
        {
            uRankLabel = transform.FindChild("RankVal").GetComponent<UILabel>();
            uLifeLabel = transform.FindChild("LifeVal").GetComponent<UILabel>();

            // RefreshData needs the labels fetched above, which is why Show refreshes only when
            // both label fields are set.
            InvokeRepeating("RefreshData", 0f, 1f);
        }

        public void RefreshData()
        {
            if (m_SelfRank != MatchData.SelfRank || m_RankTotal != MatchData.RankTotal)
            {
                m_SelfRank = MatchData.SelfRank;
                m_RankTotal = MatchData.RankTotal;
                // For example, rank 3 of 20 players displays "3/20".
                uRankLabel.text = m_SelfRank.ToString() + "/" + m_RankTotal.ToString();
            }
            if (m_SelfLife != MatchData.SelfLife)
            {
                m_SelfLife = MatchData.SelfLife;
                uLifeLabel.text = m_SelfLife.ToString();
            }
        }

        private void OnClickRank()
        {
            bool isBack = false;
            // The rank window is opened with isBack true only when ReliveTotal is above zero.
            if (MatchData.ReliveTotal > 0)
            {
                isBack = true;
            }
            MatchRank.Show(MatchData.EntryId, MatchRankType.Active, isBack);
        }

        public static void Show()
        {
            if (Instance != null)
            {
                if (Instance.uRankLabel != null && Instance.uLifeLabel != null)
                {
                    Instance.RefreshData();
                }
                return;
            }

            GameObject srcObj = Resources.Load("Match/Prefabs/GameRankLife") as GameObject;
            GameObject tmpObj = GameObject.Instantiate(srcObj) as GameObject;
            tmpObj.name = "GameRankLife";
            GameRankLife tmp = tmpObj.GetComponent<GameRankLife>();

            GameObject parentObj = null;
            UIAnchor.Side pos = UIAnchor.Side.TopLeft;
            // The setting reads "Side,x,y" or "Side,x,y,relX,relY"; with five or more fields the
            // relative anchor offsets are used and x and y are reset to zero.
            string[] tmpArr = MatchAdapt.GetLanguageText("rank_life_pos").Split(',');
            float x = 0;
            float y = 0;
            float relativeX = 0;
            float relativeY = 0;
            bool isUserSelfDefine = (tmpArr.Length >= 5);
            if (isUserSelfDefine)
            {
                relativeX = float.Parse(tmpArr[3].Trim());
                relativeY = float.Parse(tmpArr[4].Trim());
            }
            try
            {
                pos = (UIAnchor.Side)Enum.Parse(typeof(UIAnchor.Side), tmpArr[0].Trim());
                x = float.Parse(tmpArr[1].Trim());
                y = float.Parse(tmpArr[2].Trim());
            }
            catch (Exception e)
            {
                // On a bad side name or number, falls back to TopLeft and the prefab's own local x
                // and y.
                Debug.LogError(e.ToString());
                pos = UIAnchor.Side.TopLeft;
                x = srcObj.transform.localPosition.x;
                y = srcObj.transform.localPosition.y;
            }

            // With side TopLeft this looks for "AnchorTopLeft"; an existing anchor is reused,
            // otherwise one is created with a UIAnchor on that side.
            string strParentName = "Anchor" + pos.ToString();
            Transform parentTrans = UICamera.mainCamera.transform.FindChild(strParentName);
            if (parentTrans != null)
            {
                parentObj = parentTrans.gameObject;
            }
            else
            {
                parentObj = new GameObject();
                parentObj.name = strParentName;
                parentObj.transform.parent = UICamera.mainCamera.transform;
                parentObj.transform.localScale = new Vector3(1f, 1f, 1f);
                parentObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                //anchor
                UIAnchor uAnchor = parentObj.AddComponent<UIAnchor>();
                uAnchor.uiCamera = UICamera.mainCamera;
                uAnchor.side = pos;
            }
            if (isUserSelfDefine)
            {
                x = y = 0;
                // The offset is set on the shared anchor object, so it also moves any other
                // children parented to that anchor.
                UIAnchor uAnchor = parentObj.GetComponent<UIAnchor>();
                uAnchor.relativeOffset.x = relativeX;
                uAnchor.relativeOffset.y = relativeY;
            }

            tmpObj.transform.parent = parentObj.transform;
            tmpObj.transform.localScale = srcObj.transform.localScale;
            // Keeps the prefab's z so the panel's depth is unchanged while x and y come from the
            // setting.
            tmpObj.transform.localPosition = new Vector3(x, y, srcObj.transform.localPosition.z);
            //复活栏
            BaseConfig.Instance().MatchOnShowLifeCallSuperfluousInterface(tmpObj);
        }
    }

}
