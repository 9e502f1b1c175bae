/*
 * Shows the player's rank, how many can advance and a countdown, with buttons to open the
 * back-life panel or the full ranking. Start finds the labels, fills them from MatchData, then
 * starts TimeOut. TimeOut reschedules itself every second to lower a local copy of the wait time
 * and redraw it. Because the countdown lives in this component's own field,
 * MatchData.WaitBackLifeTime is read only once, at start.
 */
using System;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    /// <summary>
    /// 等待回馈赛，无法使用信鸽等待
    /// </summary>
	public class WaitingBackLife:MonoBehaviour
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
        /// 倒计时时间
        /// </summary>
        private int mTime;
        /// <summary>
        /// 上次更新UI时间
        /// </summary>
        private DateTime LastUpdateTime = DateTime.Now;
        /// <summary>
        /// 倒计时标签
        /// </summary>
        private UILabel mLabelTime;

        void Start ()
	    {
            // The rank texts and both tips sit under the "rank" child, while the countdown label
            // is found separately under "BtnUse/num".
            var transParent = transform.FindChild("rank");
            transParent.FindChild("Label").GetComponent<UILabel>().text = MatchModule.GetLanguageText("grade_rank_text");
            mLabelRank = transParent.FindChild("rankMy").GetComponent<UILabel>();
            mLabelRankCount = transParent.FindChild("rankCount").GetComponent<UILabel>();
            mLabelTime = transform.FindChild("BtnUse/num").GetComponent<UILabel>();

            var color = MatchModule.GetLanguageText("grade_rank_color");
            mTime = MatchData.WaitBackLifeTime;
            // The colour prefix and the closing "[-]" wrap each number in NGUI colour markup, so a
            // rank of 5 is shown as the prefix followed by "5[-]".
            mLabelRank.text = color + MatchData.SelfRank.ToString() + "[-]";
            mLabelRankCount.text = color + MatchData.CanGradeNum.ToString() + "[-]";
            mLabelTime.text = mTime.ToString();

            var label  = transParent.FindChild("Tip1").GetComponent<UILabel>();
            label.text = color + label.text + "[-]";
            label = transParent.FindChild("Tip2").GetComponent<UILabel>();
            label.text = color + label.text + "[-]";

            TimeOut();
	    }

        /// <summary>
        /// 倒计时处理
        /// </summary>
	    private void TimeOut()
        {
            Timer.Wait(1f, () =>
            {
                if (mTime > 0)
                {
                    // The time since the last tick is truncated to whole seconds, so a 1.4 s gap
                    // subtracts 1. The result is clamped at 0, and the label keeps being redrawn
                    // after it reaches 0.
                    mTime -= (int)(DateTime.Now - LastUpdateTime).TotalSeconds;
                    if (mTime < 0)
                    {
                        mTime = 0;
                    }
                }
                mLabelTime.text = mTime.ToString();
                TimeOut();
                LastUpdateTime = DateTime.Now;
            });
        }

        /// <summary>
        /// 点击事件：使用
        /// </summary>
	    void EventClickUse()
	    {
            MatchBackLife.Show();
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
