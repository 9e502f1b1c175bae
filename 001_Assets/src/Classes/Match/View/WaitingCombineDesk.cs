/*
 * Shows a waiting-for-seats message with the waiting player count and an animated dot trail,
 * refreshed every 0.3 s from MatchData. Awake caches MatchData.GroupDeskStatus and sets the
 * give-up and rank buttons, which are visible only while that status is 1. UpdateData applies the
 * buttons again whenever the status changes. Both the Escape key and the give-up button ask for
 * confirmation before sending a forced leave request.
 */
using System;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    // 等待补齐桌位界面
	public class WaitingCombineDesk: MonoBehaviour
    {
        public GameObject BtnGiveup;    // 放弃比赛按钮
        public GameObject BtnRank;      // 查看排名按钮

        /// <summary>
        /// 等到人数标签
        /// </summary>
        private UILabel mLabelWaitingNum;
        private string mLabelStr;
        private int mAnim = 0;
        /// <summary>
        /// Holds the last group status applied to the buttons. It is compared on each refresh so
        /// that SetBtnsActive runs only when the status changes.
        /// </summary>
        private byte m_GroupStatus;

        void Awake()
        {
            m_GroupStatus = MatchData.GroupDeskStatus;
            SetBtnsActive();
        }

        void Start()
        {
            KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(gameObject, KeyCode.Escape,
            delegate()
            {
                Dialog.Show(MatchModule.GetLanguageText("giveup_match"), delegate(bool isOk)
                {
                    if (isOk)
                    {
                        MatchMsgHandler.SendMatchActReqMsg(MatchData.EntryId, eMatchRequest.MatchRequestType_LeaveMatchForce, false);
                    }
                }, "确 定", "取 消");
                return true;
            }));

            mLabelWaitingNum = transform.FindChild("label").GetComponent<UILabel>();

            UpdateData();
        }

        private void SetBtnsActive()
        {
            bool isEnable = MatchData.GroupDeskStatus == 1;
            // Only BtnGiveup's current state decides whether to toggle, and BtnRank is always set
            // along with it.
            if (BtnGiveup.activeSelf != isEnable)
            {
                BtnGiveup.SetActive(isEnable);
                BtnRank.SetActive(isEnable);
            }
        }

        //更新UI显示
        private void UpdateData()
        {
            // Status 1 selects the "waiting_combine_empty" text and any other status selects
            // "waiting_combine". The "{num}" placeholder is filled in below.
            mLabelStr = MatchModule.GetLanguageText("waiting_combine" + (MatchData.GroupDeskStatus == 1 ? "_empty" : string.Empty));
            string str = ".";
            // One base dot is followed by mAnim % 5 extra dots, so the trail cycles from 1 to 5
            // dots; with mAnim = 7 it shows three.
            for (int i = 0; i < mAnim % 5; i++)
            {
                str += ".";
            }

            mLabelWaitingNum.text = mLabelStr.Replace("{num}", MatchData.GradeWaitPlayerNum.ToString()) + str;
            mAnim++;

            if (m_GroupStatus != MatchData.GroupDeskStatus)
            {
                m_GroupStatus = MatchData.GroupDeskStatus;
                SetBtnsActive();
            }

            Timer.Wait(0.3f, () =>
            {
                UpdateData();
            });
        }

        /// <summary>
        /// 点击事件：放弃比赛
        /// </summary>
        void EventClickGiveUp()
        {
            Dialog.Show(MatchModule.GetLanguageText("giveup_match"), delegate(bool isOk)
            {
                if (isOk)
                {
                    MatchMsgHandler.SendMatchActReqMsg(MatchData.EntryId, eMatchRequest.MatchRequestType_LeaveMatchForce, false);
                }
            }, "确 定", "取 消"); 
        }

        /// <summary>
        /// 点击事件：查看排名
        /// </summary>
        void EventClickRank()
        {
            MatchRank.Show(MatchData.EntryId, MatchRankType.All, false);
        }
    }
}
