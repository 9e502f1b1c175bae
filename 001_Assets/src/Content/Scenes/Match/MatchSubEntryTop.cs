/*
 * Runs the top bar of the match entry screen: a row of labelled values plus back, award and shop
 * buttons. Names and colors come from one comma-separated localized string, and values come from
 * the game config. Awake stores the instance in the static Self and fills the row. Start registers
 * a UI message handler, which OnDestroy removes again. When the handler sees message main 3, sub
 * 103, a coroutine polls the config values until they differ from the ones shown, then redraws the
 * row.
 */
using System;
using System.Collections;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchSubEntryTop : MonoBehaviour
    {

        public GameObject ValueList;
        public static MatchSubEntryTop Self;

        void Awake()
        {
            Self = this;
            SetValueList();
        }

        void Start()
        {
            CommModule.Singleton.RegUiMsgHandler(new UiMsgHandler(HandleMsgs));
        }

        bool HandleMsgs(MsgItem item)
        {
            if (item.idMain == 3 && item.idSub == 103)
            {
                //修复：调用SUB_MS_GET_COMMON_INFO 来查询用户信息后，client没有立即更新用户金额显示
                StartCoroutine(WaitRefreshValues());
            }
            return true;
        }

        /// <summary>
        /// Checks every 0.2 s, up to 20 times (about 4 s). It redraws once the values differ from
        /// the last shown set, and setting loopNum to -1 ends the loop.
        /// </summary>
        IEnumerator WaitRefreshValues()
        {
            int loopNum = 20;
            while (loopNum > 0)
            {
                loopNum--;
                yield return new WaitForSeconds(0.2f);
                bool isSame = true;
                if (m_OldValList == null)
                {
                    isSame = false;
                }
                else
                {
                    int[] valList = GetValueList();
                    for (int i = 0; i < valList.Length; i++)
                    {
                        if (valList[i] != m_OldValList[i])
                        {
                            isSame = false;
                            break;
                        }
                    }
                }

                if (!isSame)
                {
                    SetValueList();
                    loopNum = -1;
                }
            }
            
        }

        void OnClickBack()
        {
            // Sets the tab index before the hall scene loads.
            HallTabs.ShowTabIndex = 1;
            MatchModule.LoadAppScenes(MatchAdapt.HallSceneName);
        }

        void OnClickAward()
        {
            AwardRoom.AwardRoom.Show();
        }

        void OnClickShop()
        {
            UIShop.Show(0);
        }

        int[] GetValueList()
        {
            return BaseConfig.Instance().MatchGetSubTopValueList();
        }

        /// <summary>
        /// The values last written by SetValueList, used as the comparison baseline.
        /// </summary>
        int[] m_OldValList;

        public void SetValueList()
        {
            int[] valueList = GetValueList();
            m_OldValList = valueList;
            // Entries 0 and 1 are the name and value colors; entries from index 2 on are the
            // labels. For example, "c1,c2,Gold,Gem" with values [5,7] and three children fills
            // Item0 with Gold/5, fills Item1 with Gem/7 and removes Item2.
            String[] nameList = MatchModule.GetLanguageText("sub_top_value_names").Trim().Split(new char[] { ',' });
            String nameColor = nameList[0];
            String valueColor = nameList[1];
            int i = 0;
            int j = 2;
            int childNum = ValueList.transform.childCount;
            int childIndex = 0;
            MatchModule.Log("MatchSubEntryPanel--SetValueList--valArr.Length=" + valueList.Length + "--nameArr.Length="
                + nameList.Length + "--childCount=" + childNum);
            // Stops at whichever runs out first: values, names or children. The children must be
            // named Item0, Item1 and so on in order.
            for (; i < valueList.Length && j < nameList.Length && childIndex < childNum; i++, j++, childIndex++)
            {
                Transform valueItem = ValueList.transform.FindChild("Item" + childIndex);
                valueItem.FindChild("Name").GetComponent<UILabel>().text = String.Format("[{0}]{1}[-]", nameColor,
                    nameList[j]);
                valueItem.FindChild("Value").GetComponent<UILabel>().text = String.Format("[{0}]{1}[-]", valueColor,
                    valueList[i]);
            }
            // Removes the children left without a value or name.
            for (; childIndex < childNum; childIndex++)
            {
                DestroyObject(ValueList.transform.FindChild("Item" + childIndex).gameObject);
            }
        }

        void OnDestroy()
        {
            // Skips removing the handler when the message module no longer exists.
            if (CommModule.Singleton != null)
            {
                CommModule.Singleton.UnRegUiMsgHandler(new UiMsgHandler(HandleMsgs));
            }
        }
    }
}
