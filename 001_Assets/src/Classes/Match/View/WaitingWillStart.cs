/*
 * Shows the number of entrants and the seconds until a timed match starts, and opens the match
 * details on click. Start caches the labels and begins TimeOut. TimeOut redraws both labels from
 * MatchData, waits a second, lowers MatchData.TimeStartSeconds by the whole seconds elapsed, and
 * repeats.
 */
using System;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    /// <summary>
    /// 倒数计时，即将开赛等待界面
    /// </summary>
	public class WaitingWillStart : MonoBehaviour
    {
        /// <summary>
        /// Set to the latest instance each time Start runs.
        /// </summary>
        private static WaitingWillStart mSelf;   // 备份自己(如果需要，可以考虑实现为单例)

        /// 报名人数标签
        private UILabel mLabelPeople;

        /// 倒计时标签
        private UILabel mLabelTime;

        //上次更新UI时间
        private DateTime LastUpdateTime = DateTime.Now;

        void Start()
        {
            mSelf = this;

            mLabelPeople = transform.FindChild("people").GetComponent<UILabel>();
            mLabelTime = transform.FindChild("time").GetComponent<UILabel>();
            TimeOut();
        }

        private void UpdateUi()
        {
            mLabelPeople.text = MatchModule.GetLanguageText("waiting_will_start_people").Replace("{num}", MatchData.TimeJoinNum.ToString());
            mLabelTime.text = MatchModule.GetLanguageText("waiting_will_start_time").Replace("{num}", MatchData.TimeStartSeconds.ToString());
        }

        /// 倒计时相关（注：目前这个界面最后是被销毁的）
        private void TimeOut()
        {
            UpdateUi();

            Timer.Wait(1f, () =>
            {
                if (MatchData.TimeStartSeconds > 0)
                {
                    // The elapsed time is truncated to whole seconds and the count is clamped at
                    // 0, so the label settles on 0 while the loop keeps running.
                    MatchData.TimeStartSeconds -= (int)(DateTime.Now - LastUpdateTime).TotalSeconds;
                    if (MatchData.TimeStartSeconds < 0)
                    {
                        MatchData.TimeStartSeconds = 0;
                    }
                }
                TimeOut();
                LastUpdateTime = DateTime.Now;
            });         
        }

        /// <summary>
        /// 点击事件：详情
        /// </summary>
        void EventClickDetail()
        {
            // Opens the details with the Timeing match type, whereas the full-match page passes
            // the type's default value.
            MatchDetailPanel.Show(MatchData.EntryId, emMatchType.Timeing);
        }
	}

}
