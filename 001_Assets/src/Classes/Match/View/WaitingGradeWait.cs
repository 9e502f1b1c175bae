/*
 * Shows the player's rank, how many can advance and how many more are awaited, with a dot trail,
 * plus buttons to give up or view the ranking. Start caches the labels and calls UpdateData.
 * UpdateData rewrites every label from MatchData and reschedules itself every 0.3 s.
 */
using System;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    /// <summary>
    /// 人数不足，晋级等待界面
    /// </summary>
	public class WaitingGradeWait:MonoBehaviour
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
        /// 等待人数总标签
        /// </summary>
	    private UILabel mLabelWaitPlayerNum;
	    private int mAnim = 0;
	    private string mWaitPeopleText;

        void Start ()
	    {
            mLabelRank = transform.FindChild("rank").GetComponent<UILabel>();
            mLabelRankCount = transform.FindChild("rankCount").GetComponent<UILabel>();
            mLabelWaitPlayerNum = transform.FindChild("waitNum").GetComponent<UILabel>();
            mWaitPeopleText = MatchModule.GetLanguageText("grade_wait_people");

            SetData();

            UpdateData();
	    }

        /// <summary>
        /// 数据更新显示
        /// </summary>
	    private void UpdateData()
        {
            string str = ".";
            // mAnim % 5 adds zero to four dots after the first, giving a trail of one to five
            // dots.
            for (int i = 0; i < mAnim % 5; i++)
            {
                str += ".";
            }

            SetData();
            // The count shown is GradeWaitPlayerNum divided by 4 and rounded up, so 9 becomes 3
            // and 8 becomes 2. This overwrites the raw count that SetData has just written.
            mLabelWaitPlayerNum.text = mWaitPeopleText.Replace("{num}", Mathf.CeilToInt(MatchData.GradeWaitPlayerNum / 4f).ToString()) + str;
            mAnim++;

            Timer.Wait(0.3f, () =>
            {
                UpdateData();
            });
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
	    void SetData()
        {
            mLabelRank.text = MatchData.SelfRank.ToString();
            mLabelRankCount.text = MatchData.CanGradeNum.ToString();
            mLabelWaitPlayerNum.text = mWaitPeopleText.Replace("{num}", MatchData.GradeWaitPlayerNum.ToString()); 
        }

        /// <summary>
        /// 点击事件：放弃比赛
        /// </summary>
        void EventClickGiveUp()
        {
            // The forced leave request is sent only when the confirmation dialog reports true.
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
