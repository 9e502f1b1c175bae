/*
 * Shows one match entry as a list row: title, start-time text, fee condition, sign-up count, a
 * badge sprite and a join/quit button. SetData must run first, because it stores the entry that
 * the properties and the methods which write to it use. A click sends an apply or cancel request
 * and keeps the button disabled until the entry's sign-up flag changes or about five seconds pass.
 * For entries starting soon, a coroutine asks the server for the entry status again on a shrinking
 * schedule. A tip object can temporarily take the place of the time label.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using Eldeto.Common;
using Eldeto.Game.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchSubEntryItem : MonoBehaviour
    {
        public UILabel TitleLabel;
        public UILabel TimeLabel;
        public UILabel JoinNumLabel;
        public UILabel FeeLabel;

        public UISprite TuiguangImage;

        public UIButton BtnJoin;

        /// <summary>
        /// Set by SetData; the properties fall back to defaults while it is null, but
        /// SetJoinBtnStatus, RefreshJoinNum and OnClickItem read it directly.
        /// </summary>
        private MatchEntrySub m_EntryData = null;

        /// <summary>
        /// The tip currently shown in place of the time label, if any.
        /// </summary>
        private GameObject m_TipObj = null;

        void Awake()
        {
        }

        public uint EntryId
        {
            get
            {
                if (m_EntryData != null)
                {
                    return m_EntryData.entryID;
                }
                else
                {
                    return 0;
                }
            }
        }

        public string MatchName
        {
            get
            {
                return TitleLabel.text;
            }
        }
        public emMatchType MatchType
        {
            get
            {
                if (m_EntryData != null)
                {
                    return m_EntryData.MatchType;
                }
                else
                {
                    return emMatchType.MATCH_NUMBER;
                }
            }
        }

        public Boolean IsSelfSign
        {
            get
            {
                if (m_EntryData != null)
                {
                    return m_EntryData.IsSelfSign;
                }
                else
                {
                    return false;
                }
            }
        }

        public UInt16 SignUpNum
        {
            get
            {
                if (m_EntryData != null)
                {
                    return m_EntryData.signUpNum;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Expects at least four colors, applied in order to title, time, fee and join-count
        /// labels.
        /// </summary>
        public void SetItemColors(Color[] colorList)
        {
            TitleLabel.color = colorList[0];
            TimeLabel.color = colorList[1];
            FeeLabel.color = colorList[2];
            JoinNumLabel.color = colorList[3];
        }

        public void SetData(MatchEntrySub entry)
        {
            m_EntryData = entry;
            TitleLabel.text = entry.EntryName;
            // A change of zero does not alter the count; it only rewrites the label's digits with
            // the entry's stored sign-up number.
            RefreshJoinNum(0);
            // Passes the entry's own flag back in, so the button style and any open tip match the
            // new data.
            SetJoinBtnStatus(IsSelfSign);

            switch (entry.hotLabel)
            {
                case eHotLabel.RECOMMEND:
                    TuiguangImage.spriteName = "hot";
                    break;
                case eHotLabel.NEW:
                    TuiguangImage.spriteName = "xin";
                    break;
                case eHotLabel.INSTANT:
                    TuiguangImage.spriteName = "jjks";
                    break;
                default:
                    TuiguangImage.spriteName = string.Empty;
                    break;
            }

            if (entry.MatchType == emMatchType.SUPERFAST)
            {
                // Every "0" character in the localized text is replaced by the entry's start
                // number.
                TimeLabel.text = MatchModule.GetLanguageText("super_fast_limit").Replace("0", entry.startNum.ToString());
            }
            else
            {
                MatchTime[] mtList = entry.StartTimeList.ToArray();
                string timeStr = string.Empty;
                // With fewer than two start times the label is left empty; the second entry is the
                // one displayed.
                if (mtList != null && mtList.Length > 1)
                {
                    //First is Today
                    DateTime first = new DateTime((int)mtList[0].year, (int)mtList[0].month, (int)mtList[0].day);
                    string[] dayStrArr = MatchModule.GetLanguageText("detail_time").Split(new char[] { ',' });
                    // Both dates are built without a time of day, so the difference is in whole
                    // days: the 10th and the 13th give 3, which takes the month/day branch below.
                    TimeSpan days = new DateTime((int)mtList[1].year, (int)mtList[1].month, (int)mtList[1].day) - first;
                    if (days.TotalDays == 1)
                    {
                        timeStr = timeStr + dayStrArr[1];
                    }
                    else if (days.TotalDays == 2)
                    {
                        timeStr = timeStr + dayStrArr[2];
                    }
                    else if (days.TotalDays > 2)
                    {
                        timeStr = timeStr + mtList[1].month.ToString() + dayStrArr[3] + mtList[1].day.ToString() + dayStrArr[4];
                    }
                    // Hour and minute are zero-padded, so 9 and 5 become "09:05".
                    timeStr = timeStr + mtList[1].hour.ToString().PadLeft(2, '0') + ":" + mtList[1].minute.ToString().PadLeft(2, '0');

                    if (days.TotalHours < 4)
                    {
                        StartCoroutine(WaitRefreshStatus(days.TotalSeconds));
                    }

                }

                TimeLabel.text = timeStr;
            }

            MatchSignUpUnit[] fees = entry.SignUpList.ToArray();
            string conditionStr = String.Empty, feeStr = String.Empty;
            MatchDetailPanel.PutFeeConditionText(fees, ",", 2, out conditionStr, out feeStr);
            // Keeps the first four characters of the label's existing text as a prefix and appends
            // the condition text; the label must already hold at least four characters.
            FeeLabel.text = FeeLabel.text.Substring(0, 4) + conditionStr;
        }

        public void SetIconImg(String url)
        {
            WebImage.Set(transform.FindChild("Icon").gameObject, url);
        }

        /// <summary>
        /// Stores the flag on the entry as a byte (1 or 0). When the user is no longer signed up,
        /// any open tip is removed almost at once.
        /// </summary>
        public void SetJoinBtnStatus(Boolean isSelfSign)
        {
            m_EntryData.isSelfSign = (byte)(isSelfSign ? 1 : 0);
            if (m_TipObj != null && !isSelfSign)
            {
                StartCoroutine(WaitHideTip(0.010f));
            }
            MatchDetailPanel.SetJoinBtnStyle(BtnJoin, IsSelfSign == false);
        }

        /// <summary>
        /// Applies a signed change and clamps at zero: a count of 2 with change -5 stores 0. Every
        /// run of digits in the label text is replaced by the new count.
        /// </summary>
        public void RefreshJoinNum(Int16 changeNum)
        {
            int newNum = m_EntryData.signUpNum + changeNum;
            newNum = newNum > 0 ? newNum : 0;
            m_EntryData.signUpNum = (UInt16)newNum;
            if (null != JoinNumLabel)
            {
                JoinNumLabel.text = Regex.Replace(JoinNumLabel.text, @"(\d+)", m_EntryData.signUpNum.ToString());
            }
        }

        void OnClickJoinOrQuit()
        {
            // Disabled before the request is sent, so repeated clicks cannot send duplicate
            // requests while one is pending.
            BtnJoin.enabled = false;
            StartCoroutine(WaitEnableBtn(IsSelfSign));
            if (IsSelfSign)
            {
                MatchMsgHandler.SendMatchActReqMsg(EntryId, eMatchRequest.Cancel, false);
            }
            else
            {
                MatchMsgHandler.SendMatchActReqMsg(EntryId, eMatchRequest.Apply, false);
            }
        }

        /// <summary>
        /// Polls every 0.5 s, at most 10 times (about 5 s), until the sign-up flag differs from its
        /// value at click time, then re-enables the button either way.
        /// </summary>
        IEnumerator WaitEnableBtn(Boolean lastIsSign)
        {
            int tryTimes = 0;
            while (tryTimes < 10 && IsSelfSign == lastIsSign)
            {
                tryTimes++;
                yield return new WaitForSeconds(0.5f);
            }

            BtnJoin.enabled = true;
        }

        /// <summary>
        /// If a tip is already shown, only its label text is updated, and the passed object is not
        /// used further. Otherwise the tip is placed under the time label's grandparent with the
        /// same scale and position as the time label's parent, which is hidden, and it is removed
        /// after 5 s.
        /// </summary>
        public void ShowTimeTip(GameObject tipObj)
        {
            Transform timeLabelParent = TimeLabel.transform.parent;
            string tipName = "Tip";
            if (m_TipObj != null)
            {
                m_TipObj.GetComponentInChildren<UILabel>().text = tipObj.GetComponentInChildren<UILabel>().text;
                return;
            }
            m_TipObj = tipObj;

            tipObj.name = tipName;
            tipObj.transform.parent = timeLabelParent.parent;
            tipObj.transform.localScale = timeLabelParent.localScale;
            tipObj.transform.localPosition = timeLabelParent.localPosition;
            timeLabelParent.gameObject.SetActive(false);
            tipObj.SetActive(true);

            StartCoroutine(WaitHideTip(5f));
        }

        /// <summary>
        /// Unity treats a destroyed object as null, so after this runs ShowTimeTip can adopt a new
        /// tip.
        /// </summary>
        IEnumerator WaitHideTip(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (m_TipObj != null)
            {
                DestroyObject(m_TipObj);
                TimeLabel.transform.parent.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Waits longer while the start is far off: 600 s above an hour, 300 s above 30 min, 120 s
        /// above 10 min, 60 s above 3 min, then 15 s. For example, 200 s left waits 60, leaving
        /// about 140, then waits 15 s at a time.
        /// </summary>
        IEnumerator WaitRefreshStatus(double leftSeconds)
        {
            float starTime = Time.time;
            while (leftSeconds > 0)
            {
                float waitSeconds = 0f;
                if (leftSeconds > 3600)
                {
                    waitSeconds = 600f;
                }
                else if (leftSeconds > 1800)
                {
                    waitSeconds = 300f;
                }
                else if (leftSeconds > 600)
                {
                    waitSeconds = 120f;
                }
                else if (leftSeconds > 180)
                {
                    waitSeconds = 60f;
                }
                else
                {
                    waitSeconds = 15f;
                }
                yield return new WaitForSeconds(waitSeconds);

                // Subtracts the time actually elapsed rather than the planned wait, then sends one
                // status request per wake-up until the remaining time is used up.
                leftSeconds -= (Time.time - starTime);
                starTime = Time.time;

                Debug.Log("WaitRefreshStatus--EntryId=" + EntryId + "---To ReqMatchEntryStatus");
                CommModule.ReqMatchEntryStatus(MatchAdapt.SelfUid, EntryId, MatchAdapt.Version, MatchAdapt.GameId, MatchAdapt.TagId);
            }
            yield return null;
        }

        void OnClickItem()
        {
            MatchDetailPanel.Show(EntryId, m_EntryData.MatchType, JoinNumLabel);
        }
    }
}
