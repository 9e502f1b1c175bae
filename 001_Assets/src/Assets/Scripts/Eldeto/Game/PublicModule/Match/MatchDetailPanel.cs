/*
 * Shows a detail panel for one match entry and drives its join/quit button. Show creates the panel
 * under the bottom anchor, replacing any panel with the same name, and calls LoadDetail, which
 * registers HandleMsgs with CommModule and requests the entry's details. HandleMsgs sends Match
 * replies to three handlers. The detail reply sets colours, awards, start times, fees, conditions
 * and the button state. Rule replies fill three rule sections, and action replies flip the
 * signed-up state and the join count. The static m_JoinNum and mNumLbl carry the count to a label
 * the caller supplied, and closing slides the panel away before it unregisters and destroys
 * itself.
 */
using UnityEngine;
using Eldeto.Common;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Eldeto.Game.PublicModule.Match
{
    public partial class MatchDetailPanel : MonoBehaviour
    {
        //参赛人数
        public static int m_JoinNum = 0;

        /// <summary>
        /// Object name given to every created panel; Show and IsShow find an existing panel under
        /// the bottom anchor by this name.
        /// </summary>
        private const string PANEL_NAME = "MatchDetailPanel";

        /// <summary>
        /// All these labels get their colours from language text when the detail reply arrives, not
        /// from the prefab.
        /// </summary>
        public UILabel TitleLabel = null;
        public UILabel TimeLabel = null;
        public UILabel FeeLabel = null;
        public UILabel ConditionLabel = null;
        public UILabel JoinNumLabel = null;
        public UIButton JoinQuitBtn = null;
        public UILabel AwardList = null;
        /// <summary>
        /// HandleDetailResp expects every child of RuleList to have Name and Info children, and
        /// HandleRuleResp looks up RuleStart, RuleDieOut and RuleProcess by path, so renaming them
        /// in the prefab breaks both.
        /// </summary>
        public GameObject RuleList = null;

        /// <summary>
        /// Set by LoadDetail; the id is sent with join/quit requests and the type selects the time
        /// text and what happens after a successful action.
        /// </summary>
        private uint m_EntryId;
        private emMatchType m_MatchType;

        //按钮是否启用
        private bool m_JoinBtnEnabled = true;

        //有无收到响应
        private bool m_HasRes = false;

        //是否已经报名
        private bool m_IsSelfSign = false;

        /// <summary>
        /// Caller-supplied label that survives across panels, because Show only overwrites it when
        /// a non-null label is passed; after each detail reply every run of digits in its text is
        /// replaced with the join count.
        /// </summary>
        public static UILabel mNumLbl = null;

        private void Awake()
        {
            // The join button is looked up as a sibling named BtnJoin of JoinNumLabel and
            // rate-limited with 0.5; if no such child exists no limit is added.
            Transform btnJoin = JoinNumLabel.transform.parent.FindChild("BtnJoin");
            if (btnJoin != null)
            {
                ButtonClickLimit.Add(btnJoin.gameObject,0.5f);
            }
        }

        //有对应的处理 就返回true 否则返回false 
        private bool HandleMsgs(MsgItem item)
        {
            // Other main commands return false so other registered handlers can take them; every
            // Match sub-message returns true, including ones that reach the empty default branch.
            if (item.idMain != (ushort)eMainMsgCmdDef.en_MainMsgCmd_Match)
                return false;

            switch ((ushort)item.idSub)
            {
                case (ushort)eMatchSubMsg.eMatchDetailResp: //返回比赛详细信息
                    HandleDetailResp(item);
                    break;

                case (ushort)eMatchSubMsg.eMatchRSAwardResp:
                    HandleRuleResp(item);
                    break;

                case (ushort)eMatchSubMsg.eMatchUserConfirmResp: //返回入门询问信息
                    HandleJoinQuitResp(item);

                    break;

                default:

                    break;
            }

            return true;
        }

        public void LoadDetail(uint entryId, emMatchType mType)
        {
            m_EntryId = entryId;
            m_MatchType = mType;
            // The button stays hidden until the detail reply arrives, so it cannot be pressed
            // before m_IsSelfSign is known; the handler is registered before the request is sent
            // so the reply is not missed.
            JoinQuitBtn.gameObject.SetActive(false);

            CommModule.Singleton.RegUiMsgHandler(new UiMsgHandler(HandleMsgs));
            CommModule.ReqMatchDetail2(MatchAdapt.SelfUid, entryId, MatchAdapt.Version);
        }


        private bool HandleDetailResp(MsgItem item)
        {
            // Lets OnClickJoinOrQuit stop answering clicks with the wait dialog.
            m_HasRes = true;

            MatchSvr_MatchDetailResp resp = (MatchSvr_MatchDetailResp)item.msg;
            MatchModule.Log("-----MatchDetailPanel---HandleDetailResp---EntryId=" + resp.entryID + "--Name=" + resp.EntryName);
            JoinQuitBtn.gameObject.SetActive(true);
            // detail_panel_colors must hold at least seven comma-separated colours: 0 title, 1
            // headings, 2 award and rule text, 3 the award item colour as an inline tag, 4 time, 5
            // fee and condition, 6 join count; fewer entries make the indexing below throw.
            string[] colorarray = MatchModule.GetLanguageText("detail_panel_colors").Trim().Split(',');
            Color[] colors = new Color[colorarray.Length];
            for(int i=0;i<colorarray.Length;i++)
            {
               colors[i] = MatchModule.ParseColor(colorarray[i]);
            }
            TitleLabel.color = colors[0];//matchName
            AwardList.transform.parent.FindChild("AwardLabel").GetComponent<UILabel>().color = colors[1];
            AwardList.color = colors[2];//award
            Transform scoreRuleTrans = RuleList.transform;
            // Every child of RuleList gets its Name label in the heading colour and its Info label
            // in the body colour.
            for (int i = 0, j = scoreRuleTrans.childCount; i < j; i++)
            {
                Transform trans = scoreRuleTrans.GetChild(i);
                trans.FindChild("Name").GetComponent<UILabel>().color = colors[1];
                trans.FindChild("Info").GetComponent<UILabel>().color = colors[2];
            }
            TimeLabel.transform.parent.FindChild("LabelTime").GetComponent<UILabel>().color = colors[1];
            TimeLabel.transform.parent.FindChild("LabelFee").GetComponent<UILabel>().color = colors[1];
            TimeLabel.transform.parent.FindChild("LabelCondition").GetComponent<UILabel>().color = colors[1];
            TimeLabel.color = colors[4];
            FeeLabel.color = colors[5];
            ConditionLabel.color = colors[5];
            JoinNumLabel.color = colors[6];


            TitleLabel.text = resp.EntryName;
            float height = 0;
            MatchAwardRankUnit[] awardArray = resp.MatchDetailRespData.AwardRList.ToArray();
            string awardText = string.Empty;
            // Entry 3 is kept from its first '[' onward as a colour tag for the item list, which
            // [-] closes below; the entry must contain '[' or Substring throws.
            string itemColor = colorarray[3].Substring(colorarray[3].IndexOf('['));
            string rankLevel = MatchModule.GetLanguageText("award_level_tpl");//第x名：
            string awardList = MatchModule.GetLanguageText("award_level_list");//x

            float labelX = AwardList.transform.localScale.x;
            float labelY = AwardList.transform.localScale.y;
            // Each award tier becomes one line: the rank template with x replaced, two spaces,
            // then the coloured items. For example rankMin 2, rankMax 5 with items (aNum 3, A) and
            // (aNum 1, B) gives the template with '2-5' followed by '3A + B'.
            for (int i = 0; i < awardArray.Length; i++)
            {
                if (!string.IsNullOrEmpty(awardText))
                {
                    awardText += Environment.NewLine;
                }

                string detailStr = string.Empty;
                // A single rank shows one number, and a range shows min-max.
                if (awardArray[i].rankMax == awardArray[i].rankMin)
                {
                    detailStr += rankLevel.Replace("x", awardArray[i].rankMax.ToString());
                }
                else
                {
                    detailStr += rankLevel.Replace("x", string.Format("{0}-{1}", awardArray[i].rankMin, awardArray[i].rankMax));
                }
                detailStr += "  ";
                string tempStr = string.Empty;
                MatchAwardUnit[] itemArray = awardArray[i].Items.ToArray();
                if (itemArray != null)
                {
                    for (int j = 0; j < itemArray.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(tempStr))
                        {
                            tempStr += " + ";
                        }
                        // A count is put before the name only when it is above 1.
                        if (itemArray[j].aNum > 1)
                            tempStr = tempStr + itemArray[j].aNum + itemArray[j].Name;
                        else
                            tempStr += itemArray[j].Name;
                    }
                }
                detailStr = detailStr + itemColor + tempStr+"[-]";
                awardText += detailStr;

                // Height is estimated per tier from the printed size times the label's local
                // scale. A line that fits lineWidth adds one line height, otherwise it adds line
                // height times (0.1 + wrapped line count); a width of 250 against lineWidth 100
                // adds 3.1 line heights.
                Vector2 size=NGUIText.CalculatePrintedSize(detailStr);
                float width = size.x * labelX;
                float stepheight = size.y * labelY;
                if (width < AwardList.lineWidth)
                {
                    height += stepheight;
                }
                else
                {
                    height += stepheight * (float)(0.1+Math.Ceiling(width / AwardList.lineWidth));
                }

            }
            AwardList.text = awardText;

            // Award text taller than 50 moves the whole RuleList by the excess as a negative y
            // offset; a height of 80 moves it by -30.
            if (height > 50)
            {
                RuleList.transform.localPosition += new Vector3(0, 50 - height, 0);
            }

            if (m_MatchType == emMatchType.SuperFast)
            {
                // The language template has every '0' replaced by startNum.
                TimeLabel.text = MatchModule.GetLanguageText("super_fast_limit").Replace("0", resp.startNum.ToString());
            }
            else
            {
                MatchTime[] timeArray = resp.MatchDetailRespData.StartTimeList.ToArray();
                // With fewer than two start times the label is blank. Otherwise entry 1's time is
                // shown, prefixed according to the whole-day gap from entry 0: 1 day uses
                // detailTimes[1], 2 days uses detailTimes[2], more uses entry 1's month and day
                // with detailTimes[3] and [4], and 0 days has no prefix. detailTimes therefore
                // needs five entries.
                if (timeArray == null || timeArray.Length < 2)
                {
                    TimeLabel.text = string.Empty;
                }
                else
                {
                    DateTime firstDayTime = new DateTime(timeArray[0].year, timeArray[0].month, timeArray[0].day);
                    string[] detailTimes = MatchModule.GetLanguageText("detail_time").Split(',');//"每日|明日|后日|"
                    string timeText = string.Empty;
                    TimeSpan days = new DateTime(timeArray[1].year, timeArray[1].month, timeArray[1].day) - firstDayTime;

                    // maxShowTime limits how many entries are read: 4 for a zero-day gap, 3 for 1
                    // or 2 days and 2 beyond that. Entries from index 2 up to the cap are appended
                    // while they fall on entry 1's date. For example, entries on days 10, 11
                    // (09:05), 11 (14:00) and 12 give detailTimes[1], 09:05, detailTimes[0], '
                    // 14:00' and then [-].
                    int maxShowTime = Math.Min(4, timeArray.Length);
                    if (days.TotalDays == 1)
                    {
                        maxShowTime = Math.Min(3, maxShowTime);
                        timeText += detailTimes[1];
                    }
                    else if (days.TotalDays == 2)
                    {
                        maxShowTime = Math.Min(3, maxShowTime);
                        timeText += detailTimes[2];
                    }
                    else if (days.TotalDays > 2)
                    {
                        maxShowTime = Math.Min(2, maxShowTime);
                        timeText += timeArray[1].month + detailTimes[3] + timeArray[1].day + detailTimes[4];
                    }
                    timeText += timeArray[1].hour.ToString().PadLeft(2, '0') + ":" + timeArray[1].minute.ToString().PadLeft(2, '0');
                    if (maxShowTime >= 2)
                    {
                        timeText += detailTimes[0];
                        DateTime secondDatTime = new DateTime(timeArray[1].year, timeArray[1].month, timeArray[1].day);
                        for (int i = 2; i < maxShowTime; i++)
                        {
                            days = new DateTime(timeArray[i].year, timeArray[i].month, timeArray[i].day) - secondDatTime;
                            // Dates are built from year, month and day only, so the gap is a whole
                            // number of days; the first entry on a later date ends the list.
                            if (days.TotalDays >= 1) break;
                            timeText += "  " + timeArray[i].hour.ToString().PadLeft(2, '0') + ":" + timeArray[i].minute.ToString().PadLeft(2, '0');
                        }
                        timeText += "[-]";
                    }

                    TimeLabel.text = timeText;
                }
            }


            //报名数据
            MatchSignUpUnit[] signList = resp.MatchDetailRespData.SignUpList.ToArray();
            string feeText = string.Empty;
            string conditionText = string.Empty;
            // At most 5 fees and 5 conditions are listed, one per line.
            PutFeeConditionText(signList, Environment.NewLine, 5, out feeText, out conditionText);

            FeeLabel.text = feeText;
            ConditionLabel.text = conditionText;

            // Both the flag and the button style follow the server's isSelfSign;
            // SwitchJoinBtnStatus sets m_IsSelfSign again to the same value.
            m_IsSelfSign = resp.isSelfSign > 0 ? true : false;
            SwitchJoinBtnStatus(!m_IsSelfSign);

            // Every '0' in the join_num template is replaced by the count.
            JoinNumLabel.text = MatchModule.GetLanguageText("join_num").Replace("0", resp.signUpNum.ToString());

            // The static count is the base that later join/quit replies add to or subtract from,
            // and it is pushed into the caller's label.
            m_JoinNum = resp.signUpNum;
            if (null != mNumLbl)
            {
                mNumLbl.text = System.Text.RegularExpressions.Regex.Replace(mNumLbl.text, @"(\d+)", m_JoinNum.ToString());
            }

            MatchModule.Log("--MatchDetailPanel.cs---HandleDetailResp---End--");
            return true;
        }

        /// <summary>
        /// Splits sign-up entries into fees (isConsume) and conditions and joins each list with
        /// separator, keeping at most maxNum per list. The first entry past the limit adds a single
        /// '...' and bumps the counter past maxNum, so later entries are skipped. For example,
        /// maxNum 5 with seven fees gives five fees then '...'. An empty list becomes the 'wu'
        /// language text.
        /// </summary>
        public static void PutFeeConditionText(MatchSignUpUnit[] signList, string separator, int maxNum, out string feeText, out string conditionText)
        {
            feeText = string.Empty;
            conditionText = string.Empty;
            int fee = 0;
            int condition = 0;
            for (int i = 0; i < signList.Length; i++)
            {
                if (signList[i].isConsume)
                {
                    if (fee >= maxNum)
                    {
                        if (fee == maxNum)
                        {
                            fee++;
                            feeText += separator + "...";
                        }
                        continue;
                    }
                    fee++;
                    if (!string.IsNullOrEmpty(feeText)) feeText += separator;
                    // A cNum above 1 goes before the name, so cNum 2 with name X gives '2X'.
                    if (signList[i].cNum > 1)
                    {
                        feeText += signList[i].cNum.ToString() + signList[i].Name;
                    }
                    else
                    {
                        feeText += signList[i].Name;
                    }
                }
                else
                {
                    if (condition >= maxNum)
                    {
                        if (condition == maxNum)
                        {
                            condition++;
                            conditionText += separator + "...";
                        }
                        continue;
                    }
                    condition++;
                    if (!string.IsNullOrEmpty(conditionText)) conditionText += separator;
                    // When CheckIdIsMin returns true, cID and cNum form a bound: a cID at or below
                    // -10000000 gives a less-than-cNum text, a cID equal to cNum gives
                    // greater-than-cNum (or just VIP when the name is VIP), and any other value
                    // gives a cID~cNum range.
                    if (CheckIdIsMin(signList[i]))
                    {
                        if (signList[i].cID <= -10000000)
                        {
                            conditionText += signList[i].Name + "小于" + signList[i].cNum.ToString();
                        }
                        else if (signList[i].cID == signList[i].cNum) //万千元宝/gift_id 要求大于多少
                        {
                            if (signList[i].Name.Equals("VIP"))
                            {
                                conditionText += " VIP ";
                            }
                            else
                            {
                                conditionText += signList[i].Name + "大于" + signList[i].cNum.ToString();
                            }
                        }
                        else
                        {
                            conditionText += signList[i].Name + signList[i].cID.ToString() + "~" + signList[i].cNum.ToString();
                        }
                    }
                    else
                    {
                        // Otherwise the name is shown with cNum appended only when cNum is above
                        // 1.
                        if (signList[i].cNum > 1)
                        {
                            conditionText += signList[i].Name + signList[i].cNum.ToString();
                        }
                        else
                        {
                            conditionText += signList[i].Name;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(feeText)) feeText = MatchModule.GetLanguageText("wu");
            if (string.IsNullOrEmpty(conditionText)) conditionText = MatchModule.GetLanguageText("wu");
        }

        private bool HandleRuleResp(MsgItem item)
        {
            // Each reply fills one of three sections, chosen by ruleStrType, and a reply of any
            // other type changes nothing.
            MatchSvr_MatchDetailRuleResp2 resp = (MatchSvr_MatchDetailRuleResp2)item.msg;
            MatchModule.Log("-MatchDetailPanel.cs---HandleRuleResp--msg=" + resp.ToString());
            float normalHeight = 50;

            if (resp.ruleStrType == eRuleStrType.StartProcess)
            {
                UILabel ruleLabel = RuleList.transform.FindChild("RuleStart/Info").GetComponent<UILabel>();
                ruleLabel.text = resp.RuleInfo;

                float orginalTextHeight = GetLabelHeight(ruleLabel);
                // Start text taller than 50 moves both later sections by the excess as a negative
                // y offset. The offsets add up, so replies for the start and die-out sections can
                // each move RuleProcess.
                if (orginalTextHeight > normalHeight)
                {
                    Vector3 yAdd = new Vector3(0, normalHeight - orginalTextHeight, 0);
                    RuleList.transform.FindChild("RuleDieOut").localPosition += yAdd;
                    RuleList.transform.FindChild("RuleProcess").localPosition += yAdd;
                }

            }
            else if (resp.ruleStrType == eRuleStrType.OutingWay)
            {
                UILabel ruleLabel = RuleList.transform.FindChild("RuleDieOut/Info").GetComponent<UILabel>();
                ruleLabel.text = resp.RuleInfo;

                float orginalTextHeight = GetLabelHeight(ruleLabel);
                // Die-out text taller than 50 moves only the process section below it.
                if (orginalTextHeight > normalHeight)
                {
                    Vector3 yAdd = new Vector3(0, normalHeight - orginalTextHeight, 0);
                    RuleList.transform.FindChild("RuleProcess").localPosition += yAdd;
                }
            }
            else if (resp.ruleStrType == eRuleStrType.RaceProcess)
            {
                UILabel ruleLabel = RuleList.transform.FindChild("RuleProcess/Info").GetComponent<UILabel>();
                ruleLabel.text = resp.RuleInfo;
            }
            return true;
        }

        /// <summary>
        /// Estimates a label's printed height: one line height if the scaled width fits
        /// label.width, otherwise line height times (1 + wrapped line count). A scaled width of 250
        /// in width 100 gives 4 line heights.
        /// </summary>
        private float GetLabelHeight(UILabel label)
        {
            float labelX = label.transform.localScale.x;
            float labelY = label.transform.localScale.y;

            Vector2 size = NGUIText.CalculatePrintedSize(label.text);
            float width = size.x * labelX;
            float height = size.y * labelY;
            if (width < label.width)
            {
                return height;
            }
            else
            {
                return height * (float)(1 + Math.Ceiling(width / label.width));
            }

        }

        private void OnClickClose()
        {
            // Tweens to the mirrored y, the same point Show starts from, over 0.3; when the tween
            // ends it calls OnTweenEndDestroy by name on this object.
            Vector3 p = transform.localPosition;
            TweenPosition tp = TweenPosition.Begin(gameObject, 0.3f, new Vector3(p.x, -p.y, p.z));
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "OnTweenEndDestroy";
        }

        private void OnTweenEndDestroy()
        {
            // The handler is unregistered before the object is destroyed so later Match messages
            // do not reach a destroyed panel; the null check covers CommModule already being gone.
            if (CommModule.Singleton != null)
            {
                CommModule.Singleton.UnRegUiMsgHandler(new UiMsgHandler(HandleMsgs));
            }

            Destroy(this.gameObject);
        }

        //此时处于 没有报名状态 
        private bool IsJoinAction()
        {
            // True only when the button's first child label reads exactly the given text; no label
            // gives false.
            return JoinQuitBtn.gameObject.GetComponentInChildren<UILabel>() != null && JoinQuitBtn.gameObject.GetComponentInChildren<UILabel>().text.Equals("立即报名");
        }

        //点击立即报名按钮
        private void OnClickJoinOrQuit(GameObject joinBtn)
        {
            // Clicks before the detail reply, or while the button is locked, show a wait dialog
            // instead of sending a request.
            if (!m_HasRes || !m_JoinBtnEnabled)
            {
                Dialog.Show(MatchAdapt.GetLanguageText("click_wait_resp"), null, true);
                return;
            }

            // Locks the button until the action reply arrives (HandleJoinQuitResp unlocks it) or 3
            // seconds pass, whichever comes first.
            m_JoinBtnEnabled = false;
            StartCoroutine(WaitEnableBtn());

            // m_IsSelfSign only flips when the reply arrives, so a repeated click still sends the
            // same request type.
            if (m_IsSelfSign)
            {
                MatchMsgHandler.SendMatchActReqMsg(m_EntryId, eMatchRequest.Quit, false);
            }
            else
            {
                MatchMsgHandler.SendMatchActReqMsg(m_EntryId, eMatchRequest.Join, false);
            }
        }

        private IEnumerator WaitEnableBtn()
        {
            yield return new WaitForSeconds(3f);
            m_JoinBtnEnabled = true;
        }

        /// <summary>
        /// On success the player's score data is requested again, the button flips, and both the
        /// local count and MatchData.CurJoinNum change by one. FailInfo is used as the hint text
        /// even on success.
        /// </summary>
        private bool HandleJoinQuitResp(MsgItem item)
        {
            m_JoinBtnEnabled = true;
            MatchModule.Log("---MatchDetailPanel-----HandleJoinQuitResp--item=" + item.ToString());
            MatchSvr_MatchActResp resp = (MatchSvr_MatchActResp)item.msg;
            if (resp.Success)
            {
                CommModule.GetScoreHonorGoldpoint(MatchAdapt.SelfUid, MatchAdapt.GameId);

                if (!m_IsSelfSign)
                {
                    SwitchJoinBtnStatus(false);
                    m_JoinNum++;
                    MatchData.CurJoinNum++;
                    JoinNumLabel.text = MatchModule.GetLanguageText("join_num").Replace("0", m_JoinNum.ToString());

                    string hintText = resp.FailInfo;
                    // For SuperFast matches outside the MatchWaiting scene, the hint is queued to
                    // run in MatchModule.Start of the next scene; hintText is copied into a local
                    // so the queued delegate keeps it.
                    if (m_MatchType == emMatchType.SuperFast && !Application.loadedLevelName.Equals("MatchWaiting"))
                    {
                        MatchModule.AddNextSceneAction(delegate()
                        {
                            PopMessageUtil.showPopMessage(hintText, 1);
                        });
                    }
                    else
                    {
                        PopMessageUtil.showPopMessage(hintText, 1);
                    }
                }
                else
                {
                    SwitchJoinBtnStatus(true);
                    m_JoinNum--;
                    MatchData.CurJoinNum--;
                    JoinNumLabel.text = MatchModule.GetLanguageText("join_num").Replace("0", m_JoinNum.ToString());

                    string hintText = resp.FailInfo;
                    if (m_MatchType == emMatchType.SuperFast)
                    {
                        // Quitting a SuperFast match queues the hint and then loads MatchSubList,
                        // so the hint appears after that scene starts.
                        MatchModule.AddNextSceneAction(delegate()
                        {
                            PopMessageUtil.showPopMessage(hintText, 1);
                        });
                        MatchModule.LoadAppScenes("MatchSubList");
                    }
                    else
                    {
                        PopMessageUtil.showPopMessage(hintText, 1);
                    }
                }
            }
            else
            {
                // Already-participating forces the quit style and withdraw-timeout forces the join
                // style; any other failure shows FailInfo, or op_failed when FailInfo is empty, in
                // a dialog.
                if (resp.Result == MatchSvr_MatchActResp.eResult.HasParticiped)
                {
                    SwitchJoinBtnStatus(false);
                }
                else if (resp.Result==MatchSvr_MatchActResp.eResult.WithdrawHaveTimeOut)
                {
                    SwitchJoinBtnStatus(true);
                }
                else
                {
                    string tempString = resp.FailInfo;
                    if (string.IsNullOrEmpty(tempString))
                    {
                        tempString = MatchModule.GetLanguageText("op_failed");
                    }
                    Dialog.ShowOnlyMessage(tempString);
                }
            }
            return true;
        }

        private void SwitchJoinBtnStatus(bool isJoin)
        {
            if (JoinQuitBtn == null) return;
            MatchModule.Log("SwitchJoinBtnStatus---isJoin=" + isJoin);
            // isJoin true means not signed up; OnClickJoinOrQuit reads the inverse to choose
            // between Join and Quit.
            m_IsSelfSign = !isJoin;

            SetJoinBtnStyle(JoinQuitBtn, isJoin);
        }

        /// <summary>
        /// join_quit_btn_style needs four colours: text and effect for join (0, 1), then for quit
        /// (2, 3). All three sprite states get the same sprite, and nothing changes when the button
        /// has no child label.
        /// </summary>
        public static void SetJoinBtnStyle(UIButton btn, bool isJoin)
        {
            UILabel btnLabel = btn.gameObject.GetComponentInChildren<UILabel>();
            if (btnLabel != null)
            {
                string[] btnArray = MatchModule.GetLanguageText("join_quit_btn_style").Trim().Split(',');

                if (isJoin)
                {
                    btnLabel.text = "报 名";
                    btnLabel.color = MatchModule.ParseColor(btnArray[0]);
                    btnLabel.effectColor = MatchModule.ParseColor(btnArray[1]);
                    btn.hoverSprite = "btn_ok";
                    btn.normalSprite = "btn_ok";
                    btn.pressedSprite = "btn_ok";
                }
                else
                {
                    btnLabel.text = "退 赛";
                    btnLabel.color = MatchModule.ParseColor(btnArray[2]);
                    btnLabel.effectColor = MatchModule.ParseColor(btnArray[3]);
                    btn.hoverSprite = "btn_cancel";
                    btn.normalSprite = "btn_cancel";
                    btn.pressedSprite = "btn_cancel";
                }
            }
        }
        #region 静态方法

        public static void Show(uint entryId, emMatchType mType)
        {
            // Keeps any label stored by an earlier call, since null does not clear mNumLbl.
            Show(entryId, mType, null);
        }

        public static void Show(uint entryId, emMatchType mType, UILabel numLbl)
        {
            if (numLbl != null)
            {
                mNumLbl = numLbl;
            }

            Transform anchorTrans = UiUtils.FindAnchorOrCreat(UIAnchor.Side.Bottom);
            UIAnchor anchor = anchorTrans.GetComponent<UIAnchor>();
            // The anchor is re-enabled on every call and set to keep running.
            anchor.runOnlyOnce = false;
            anchor.enabled = true;

            //是否有存在的详情界面
            Transform existDetailPanel = anchorTrans.FindChild(PANEL_NAME);
            // Only one panel is kept, so an existing one is destroyed before the new one is added.
            if (existDetailPanel != null)
            {
                Destroy(existDetailPanel.gameObject);
            }

            GameObject perfab = Resources.Load("Match/Prefabs/MatchDetail") as GameObject;
            GameObject detailPanel = Instantiate(perfab) as GameObject;
            detailPanel.name = PANEL_NAME;
            detailPanel.transform.parent = anchorTrans;
            detailPanel.transform.localScale = perfab.transform.localScale;
            Vector3 pos = perfab.transform.localPosition;
            // The panel starts at the prefab's mirrored y and tweens to the prefab position over
            // 0.22; OnClickClose reverses this slide.
            detailPanel.transform.localPosition = new Vector3(pos.x, -pos.y, pos.z);
            detailPanel.GetComponent<MatchDetailPanel>().LoadDetail(entryId, mType);
            TweenPosition.Begin(detailPanel, 0.22f, pos);
        }

        public static bool IsShow()
        {
            // True when a panel named PANEL_NAME is found under the bottom anchor.
            Transform anchorTrans = UiUtils.FindAnchorOrCreat(UIAnchor.Side.Bottom);
            Transform existDetailPanel = anchorTrans.FindChild(PANEL_NAME);
            if (existDetailPanel != null)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
