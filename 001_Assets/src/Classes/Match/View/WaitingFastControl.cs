/*
 * Shows the full-match waiting page: a joined/limit count, a progress bar, a quit button and a
 * details button. Awake reads the limit and the current count from MatchData. After a 1 s delay it
 * polls MatchData.CurJoinNum every 0.5 s and redraws only when the value changes. Quitting
 * registers a handler for the match-act reply, sends a leave request and blocks the button for 3
 * s. OnDestroy removes that handler.
 */
using UnityEngine;
using System;
using System.Collections;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    /// <summary>
    /// 已满人等待开赛页面
    /// </summary>
    public class WaitingFastControl : MonoBehaviour
    {
        public UILabel MatchUserLabel;
        public UILabel CurNumLabel;
        public UISprite NumBar;

        private int m_CurNum = 0;
        private int m_LimitNum = 1;
        private bool m_QuitBtnEnabled = true;   // 退出按钮，是否可以响应事件

        void Awake()
        {
            m_LimitNum = MatchData.SuperLimitNum;
            // A limit of 0 or less is forced to 1, so the bar-width division below never divides
            // by zero.
            if (m_LimitNum <= 0)
            {
                m_LimitNum = 1;
            }
            m_CurNum = MatchData.CurJoinNum;
            // Every "0" character in the label's current text is replaced by the limit; for
            // example, a text of "0" with a limit of 10 reads "10".
            MatchUserLabel.text = MatchUserLabel.text.Replace("0", m_LimitNum.ToString());
            RefreshJoinNum(m_CurNum);

            InvokeRepeating("RefreshByUpdateMsg", 1, 0.5f);
        }

        /// <summary>
        /// 刷新比赛更新消息显示
        /// </summary>
        void RefreshByUpdateMsg()
        {
            if (m_CurNum != MatchData.CurJoinNum)
            {
                m_CurNum = MatchData.CurJoinNum;
                RefreshJoinNum(m_CurNum);
            }
        }

        /// <summary>
        /// 刷新当前报名人数
        /// </summary>
        public void RefreshJoinNum(int curNum)
        {
            CurNumLabel.text = string.Format("{0}/{1}人", curNum, m_LimitNum);
            // This is the full bar width in pixels. The bar width is 520 × joined / limit, so 3 of
            // 10 gives 156, and the bar is hidden while nobody has joined.
            int totalWidth = 520;
            if (curNum <= 0)
            {
                NumBar.gameObject.SetActive(false);
            }
            else
            {
                if (!NumBar.gameObject.activeSelf)
                {
                    NumBar.gameObject.SetActive(true);
                }
                if (curNum > m_LimitNum)
                {
                    m_CurNum = m_LimitNum;
                }
                float barValue = ((float)totalWidth * curNum / m_LimitNum);
                NumBar.width = Mathf.RoundToInt(barValue);
            }
        }

        /// <summary>
        /// 退赛
        /// </summary>
        /// <param name="quitBtn"></param>
        void OnQuitMatch(GameObject quitBtn)
        {
            if (!m_QuitBtnEnabled)
            {
                return;
            }

            // The flag is cleared here and set back by WaitEnableBtn after 3 s, so any clicks
            // during that window are ignored.
            m_QuitBtnEnabled = false;
            StartCoroutine(WaitEnableBtn());

            // The handler is registered before the request goes out, so the reply is routed to
            // HandleQuitMatchResp.
            MatchMsgHandler.SetReqRespHandler((byte)GameCmd.Sub.Sub_Match_MatchActResp, HandleQuitMatchResp);
            MatchMsgHandler.SendMatchActReqMsg(MatchData.EntryId, eMatchRequest.MatchRequestType_LeaveMatch, false);
        }
        /// <summary>
        /// 等待3秒
        /// </summary>
        IEnumerator WaitEnableBtn()
        {
            yield return new WaitForSeconds(3.0f);
            m_QuitBtnEnabled = true;
        }

        /// <summary>
        /// 退赛响应
        /// </summary>
        private bool HandleQuitMatchResp(MsgItem item)
        {
            MatchSvr_MatchActResp resp = (MatchSvr_MatchActResp)item.msg;
            if (resp.Success)
            {
                CommModule.GetScoreHonorGoldpoint(MatchAdapt.SelfUid, MatchAdapt.GameId);
                string failInfo = resp.FailInfo;
                // FailInfo is copied into a local first. On success, that message is queued to pop
                // up after the "MatchSubList" scene loads.
                MatchModule.AddNextSceneAction(() =>
                {
                    PopMessageUtil.showPopMessage(failInfo, 1);
                });
                MatchModule.LoadAppScenes("MatchSubList");
            }
            else
            {
                string failInfo = resp.FailInfo;
                if (string.IsNullOrEmpty(failInfo))
                {
                    failInfo = MatchModule.GetLanguageText("op_failed");
                }
                Dialog.ShowOnlyMessage(failInfo);
            }
            return true;
        }

        /// <summary>
        /// 查看档位详情（比赛详情），和比赛奖励
        /// </summary>
        private void OnViewDetail(GameObject detailBtn)
        {
            MatchDetailPanel.Show(MatchData.EntryId, default(emMatchType));
        }

        void OnDestroy()
        {
            MatchMsgHandler.RemoveReqRespHandler((byte)GameCmd.Sub.Sub_Match_MatchActResp);
        }
    }
}
