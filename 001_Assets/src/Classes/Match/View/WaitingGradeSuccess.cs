/*
 * Shows the player's rank, how many can advance and the time left before the promoted round
 * starts, with an animated dot trail. Start fills the labels and then starts two self-rescheduling
 * loops. TimeOut lowers MatchData.GradeSuccessWaitTime every second, and UpdateData redraws every
 * 0.3 s from MatchData. Because the remaining time is stored in MatchData rather than in this
 * component, the value changes for every reader of that field.
 */
using System;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    /// <summary>
    /// 晋级等待开赛界面
    /// </summary>
	public class WaitingGradeSuccess:MonoBehaviour
	{
        /// <summary>
        /// 排名标签
        /// </summary>
        private UILabel mLabelRank;
        /// <summary>
        /// 可晋级总数
        /// </summary>
        private UILabel mLabelRankCount;
        /// <summary>
        /// 等待开赛时间标签
        /// </summary>
        private UILabel mLabelWaitStartTime;
        private int mAnim = 0;
        /// <summary>
        /// A language template whose "{num}" placeholder is replaced by the seconds left.
        /// </summary>
        private string mWaitTimeText;
        /// <summary>
        /// 上次更新UI时间
        /// </summary>
        private DateTime LastUpdateTime = DateTime.Now;

        void Start ()
	    {
            transform.FindChild("rank").GetComponent<UILabel>().text = MatchModule.GetLanguageText("grade_rank_text");
            mLabelRank = transform.FindChild("rankMy").GetComponent<UILabel>();
            mLabelRankCount = transform.FindChild("rankCount").GetComponent<UILabel>();
            mLabelWaitStartTime = transform.FindChild("waitNum").GetComponent<UILabel>();
            mWaitTimeText = MatchModule.GetLanguageText("grade_success_time");

            SetData();
            TimeOut();
            UpdateData();
	    }
        /// <summary>
        /// 数据更新显示
        /// </summary>
        private void UpdateData()
        {
            string str = ".";
            // The trail has one to five dots, cycling with mAnim % 5; for example, mAnim = 3 gives
            // four dots.
            for (int i = 0; i < mAnim % 5; i++)
            {
                str += ".";
            }

            // SetData writes the bare seconds into the wait label, and the next line replaces that
            // with the templated text plus dots.
            SetData();
            mLabelWaitStartTime.text = mWaitTimeText.Replace("{num}", MatchData.GradeSuccessWaitTime.ToString()) + str;
            mAnim++;

            Timer.Wait(0.3f, () =>
            {
                UpdateData();
            });
        }

        /// <summary>
        /// 倒数计时
        /// </summary>
	    private void TimeOut()
        {
            Timer.Wait(1f, () =>
            {
                if (MatchData.GradeSuccessWaitTime > 0)
                {
                    // The time since the last tick is cut to whole seconds before subtracting,
                    // then clamped at 0. Once the value is 0 the loop keeps running but no longer
                    // changes it.
                    MatchData.GradeSuccessWaitTime -= (int)(DateTime.Now - LastUpdateTime).TotalSeconds;
                    if (MatchData.GradeSuccessWaitTime < 0)
                    {
                        MatchData.GradeSuccessWaitTime = 0;
                    }
                }

                TimeOut();
                LastUpdateTime = DateTime.Now;
            });
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
	    void SetData()
        {
            var color = MatchModule.GetLanguageText("grade_rank_color");
            mLabelRank.text = color + MatchData.SelfRank.ToString()+ "[-]";
            mLabelRankCount.text = color + MatchData.CanGradeNum.ToString() + "[-]";
            mLabelWaitStartTime.text = MatchData.GradeSuccessWaitTime.ToString();
        }

        /// <summary>
        /// 点击事件：放弃比赛
        /// </summary>
	    void EventClickGiveUp()
	    {
            // Sends the forced leave request straight away, without a confirmation dialog.
            MatchMsgHandler.SendMatchActReqMsg(MatchData.EntryId, eMatchRequest.MatchRequestType_LeaveMatchForce, false);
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
