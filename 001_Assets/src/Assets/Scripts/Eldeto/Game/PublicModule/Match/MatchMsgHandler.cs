/*
 * Routes incoming match messages into the shared MatchData state and the match UI, and builds and
 * sends match requests. Init registers HandleMsgs once as a static UI message handler. HandleMsgs
 * dispatches on main id 3 (money updates for the local user and the screens shown around a game)
 * and on main id 7 (match push, update, rank and list messages). It hands push hints to
 * HandlePushUiMsg and update hints to HandleUpdateUiMsg. Most main id 3 cases act only while
 * MatchData.IsMatchGaming is true. A one-shot table lets callers attach a handler to the next
 * reply with a given sub id, and every Send method funnels through SendMsg.
 */
using UnityEngine;
using System.Collections.Generic;
using Eldeto.Common;
using RenbeRio.Helper;
using Eldeto.Game.Interface;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchMsgHandler
    {
        /// <summary>
        /// Maps a sub id to a handler for one-shot replies. SetReqRespHandler creates it on first
        /// use, and HandleMsgs consults it only for main id 7 messages that none of the fixed sub
        /// ids claimed.
        /// </summary>
        static Dictionary<byte, UiMsgHandler> ReqRespMsgMapper;

        public MatchMsgHandler()
        {
        }
        #region 比赛的消息处理

        /// <summary>
        /// Set on the first Init call and never cleared in this class, so later calls return before
        /// reading settings or registering again.
        /// </summary>
        static bool s_HasInit = false;
        public static void Init()
        {
            Debugger.LogTimeErr("InitMatchWhenLogin");
            if (s_HasInit)//不然每次场次数据过来，都insert一个新的消息处理函数
            {
                return;
            }
            else
            {
                s_HasInit = true;
            }

            // The post-game rank popup is on by default and turns off only when the language text
            // gameend_showrank trims to exactly "0".
            MatchData.IsGameEndShowRank = true;
            if (MatchAdapt.GetLanguageText("gameend_showrank").Trim().Equals("0"))
            {
                MatchData.IsGameEndShowRank = false;
            }
            CommModule.AddStaticUiMsgHandler(HandleMsgs);
        }

        /// <summary>
        /// Returns true for every main id 3 message except sub id 144, even for sub ids the switch
        /// does not list. For main id 7 it returns true when a fixed sub id or a one-shot handler
        /// takes the message, and false otherwise. It also returns false for any other main id.
        /// </summary>
        public static bool HandleMsgs(MsgItem item)
        {
            if (item.idMain == 3)
            {
                //目前游戏里的大厅消息也放这里处理了
                switch (item.idSub)
                {
                    case 144:
                        //游戏过半 不再是比赛状态
                        MatchData.IsMatchGaming = false; // 如果A把比赛场的钱全下完，停在原界面，B在另一个界面充钱，A杀入另一个游戏，A在取消界面回到大厅，此时不应该是比赛了
                        return false;
                    case 80:
                        // Sub ids 80, 40 and 94 each copy the local user's money into
                        // MatchData.SelfLife, and only during a match; updates for other users are
                        // ignored.
                        if (MatchData.IsMatchGaming)
                        {
                            WP_WPServerUpdateScoreMoney money = (WP_WPServerUpdateScoreMoney)item.msg;
                            if (money._userID != MatchAdapt.SelfUid)
                                break;
                            MatchData.SelfLife = money.eMoney;
                        }
                        break;
                    case 40:
                        if (MatchData.IsMatchGaming)
                        {
                            WPServer_Hall_UserData22 data = (WPServer_Hall_UserData22)item.msg;
                            // Stops at the first node for the local user, so a later node for the
                            // same user in this batch is not applied.
                            foreach (WPServer_Hall_UserData22_Node node in data.Items)
                            {
                                if (node._userID != MatchAdapt.SelfUid)
                                    continue;
                                MatchData.SelfLife = node.eMoney;
                                break;
                            }
                        }
                        break;
                    case 94:
                        if (MatchData.IsMatchGaming)
                        {
                            WP_WPServe_UserComeInRoomEX money = (WP_WPServe_UserComeInRoomEX)item.msg;
                            if (money._userID != MatchAdapt.SelfUid)
                                break;
                            MatchData.SelfLife = money.Money;
                        }
                        break;
                    case 84:
                        //进入大厅
                        if (MatchData.IsMatchGaming)
                        {
                            // Builds the popup sequence once so both branches below run the same
                            // steps. First the rank widget opens, but only when both the total and
                            // own rank are positive. Then the back-life window opens with its
                            // relive flag. Last comes the phase label, or a pop tip with the round
                            // hint when config disables that label.
                            TimerHandle showRankLife = new TimerHandle(() =>
                            {
                                if (MatchData.RankTotal > 0 && MatchData.SelfRank > 0)
                                {
                                    GameRankLife.Show();
                                }
                                //回退购买比赛币window
                                GameBackLife.Show(MatchData.ReliveTotal > 0);
                                //打开轮次
                                if (MatchPhase.IsNeedShow)
                                    MatchPhase.Show();
                                else
                                    MatchModule.ShowPopTip(MatchData.RoundHint, true);
                            });

                            // Outside the game scene the popups are deferred by 2 seconds through
                            // HelperTimer; inside it they open at once.
                            if (!Application.loadedLevelName.Equals(MatchAdapt.GameSceneName))
                            {
                                HelperTimer.Wait(2f, () =>
                                {
                                    showRankLife();
                                }, "null");
                            }
                            else
                            {                                
                                showRankLife();
                            }
                        }
                        break;

                    case 85:
                        // Acts only while a match is running and the game scene is loaded. The
                        // rank popup opens with the stored entry id before the match bag UI is
                        // cleared.
                        if(MatchData.IsMatchGaming && Application.loadedLevelName.Equals(MatchAdapt.GameSceneName))
                        {
                            //游戏结算
                            if (MatchData.IsGameEndShowRank)
                                MatchRank.Show(MatchData.EntryId, MatchRankType.Active, false);
                            //清除比赛背包ui
                            MatchAdapt.ClearAfterGame();
                        }
                        break;
                    case 83:
                        //游戏内二次进入
                        if(MatchData.IsMatchGaming && Application.loadedLevelName.Equals(MatchAdapt.GameSceneName))
                        {
                            // Creates the rank and back-life widgets only when the rank widget is
                            // not already present, while the phase label is shown or refreshed
                            // every time.
                            if(GameRankLife.Instance == null)
                            {
                                GameRankLife.Show();
                                GameBackLife.Show(MatchData.ReliveTotal > 0);
                            }
                            MatchPhase.Show();
                        }
                        break;
                }
                
                return true;
            }
            if (item.idMain != 7)
                return false;
            if (item.idSub == 38)
                return HandlePushUiMsg(item);
            if (item.idSub == 39)
                return HandleUpdateUiMsg(item);

            if (item.idSub == 48)
            {
                // Totals and relive counts are stored for every rank update, but own rank and the
                // in-game widgets are refreshed only when the update targets the local user. The
                // casts narrow the values to int and byte.
                MatchSvr_MatchRankUpdate msg = (MatchSvr_MatchRankUpdate)item.msg;
                MatchData.RankTotal = (int)msg.rankTotal;
                MatchData.ReliveTotal = (byte)msg.reliveTotal;
                MatchData.CurRelive = (byte)msg.curRelive;
                if (msg.dwTargetUserID == MatchAdapt.SelfUid)
                {
                    MatchData.SelfRank = (int)msg.dwTargetRank;
                    if(Application.loadedLevelName.Equals(MatchAdapt.GameSceneName))
                    {
                        GameRankLife.Show();
                        GameBackLife.Show(MatchData.ReliveTotal > 0);
                        MatchPhase.Show();
                    }
                }
                return true;
            }
            if(item.idSub == 49)
            {
                // Restores entry id, own rank and rank total from the message and marks the match
                // as running, without opening any UI.
                MatchSvr_Match_CutReturn msg = (MatchSvr_Match_CutReturn)item.msg;
                MatchData.EntryId = msg.entryID;
                MatchData.SelfRank = msg.rank;
                MatchData.RankTotal = msg.rankTotal;
                MatchData.IsMatchGaming = true;
                return true;
            }
            if (item.idSub == 42)
            {
                MatchData.IsMatchGaming = true;
                MatchSvr_ReqClientLogin_GS msg = (MatchSvr_ReqClientLogin_GS)item.msg;
                MatchData.EntryId = msg.dwEntryID;
                return true;
            }
            if (item.idSub == 41)
            {
                MatchSvr_MatchRank_Resp msg = (MatchSvr_MatchRank_Resp)item.msg;
                MatchData.MatchName = msg.EntryName;
                // The list is cached in MatchData, where MatchRank falls back to it when its own
                // request gets no reply in time. Money is synced from the list only during a
                // match.
                MatchData.RankList = msg.Items.ToArray();
                if (MatchData.IsMatchGaming)
                    MatchAdapt.UpdateMoneyByRankResp(MatchData.RankList);
                return true;
            }
            if (item.idSub == 56)
            {
                MatchSvr_List_Picpass msg = (MatchSvr_List_Picpass)item.msg;
                foreach (MPicPassUnit unit in msg.Items)
                {
                    // Keys join p1 and p2 with an underscore, so p1 = 3 and p2 = 1 give "3_1". A
                    // later unit with the same pair overwrites the picture name.
                    MatchData.AwardPicList[unit.p1 + "_" + unit.p2] = unit.PicName;
                }
                return true;
            }
            // Reached only by sub ids that none of the checks above matched, so a one-shot handler
            // for 38, 39, 41, 42, 48, 49 or 56 never runs. The handler's return value is ignored
            // and its entry is removed after the call, so it fires at most once per registration.
            if (ReqRespMsgMapper != null && ReqRespMsgMapper.ContainsKey(item.idSub))
            {
                ReqRespMsgMapper[item.idSub](item);
                ReqRespMsgMapper.Remove(item.idSub);
                return true;
            }
            // Anything left is logged with its message type name and reported as not handled.
            MatchModule.Log("---MatchMsgHandler.cs--No Handle: " + item.msg.GetType().Name);
            return false;
        }

        /// <summary>
        /// Start-time hints and disqualification are handled first and return early without
        /// touching the stored entry. Every other hint overwrites the current entry id and name and
        /// clears the match bag UI before its own case runs.
        /// </summary>
        static bool HandlePushUiMsg(MsgItem item)
        {
            MatchSvr_MatchPushUIMsg msg = (MatchSvr_MatchPushUIMsg) item.msg;
            //开赛时间提示
            if (msg.HintType == (eUiHintPush.BeforeStart) || msg.HintType == (eUiHintPush.BeforeStartCountdown))
            {
                // A hint is shown only under 3600 seconds: param1 = 1800 shows one, 3600 or more
                // shows nothing. The message counts as handled either way.
                if (msg.param1 < 3600)
                {
                    string tip = string.Empty;
                    // With the sub-entry panel open, the tip goes into that panel for the
                    // message's entry and leaves the name out. Otherwise a pop tip carrying the
                    // entry name is shown.
                    if (MatchSubEntryPanel.Instance != null)
                    {
                        tip = MatchModule.GetMatchSignupHint(string.Empty, msg.param1);
                        MatchSubEntryPanel.Instance.ShowTimeTip(msg.dwEntryID, tip);
                    }
                    else//游戏中
                    {
                        tip = MatchModule.GetMatchSignupHint(msg.EntryName, msg.param1);
                        MatchModule.ShowPopTip(tip, false);
                    }
                }
                return true;
            }
            //剥夺比赛资格
            if (msg.HintType == (eUiHintPush.TakeAwayMatchJoin))
            {
                //不知道为什么roomsvr不会更新自己的money，所以这里要更新
                CommModule.GetScoreHonorGoldpoint(MatchAdapt.SelfUid, MatchAdapt.GameId);
                // The callback ignores the button result. It returns to the hall only when the
                // waiting scene is loaded and the stored entry equals the one in the message, so a
                // disqualification for another entry leaves the current screen as it is.
                Dialog.Show(msg.StrParam,(isOk) => 
                {
                    //第一轮还未开始就被取消资格后，等待中的ui也要能返回大厅。
                    //wait 和 waitaftergame 的场景都叫"MatchWaiting"，目前都可在以下情况退出： 第一轮还未开始 和 第一轮结束后不能进入下一轮
                    if (Application.loadedLevelName.Equals("MatchWaiting") && MatchData.EntryId == msg.dwEntryID)
                    {
                        MatchModule.LoadAppScenes(MatchAdapt.HallSceneName);
                    }
                }, true);                
                return true;
            }
            //以下消息比赛ID都要更新
            MatchData.EntryId = msg.dwEntryID;
            MatchData.MatchName = msg.EntryName;
            MatchAdapt.ClearAfterGame();
            // Hint types not listed here still get the entry update and clearing above and return
            // true.
            switch (msg.HintType)
            {
                case eUiHintPush.QuickMatching:
                    MatchData.CurJoinNum = msg.param1;
                    MatchData.SuperLimitNum = msg.param2;
                    MatchSubEntryPanel.SetParentId(msg.param3);
                    MatchWaiting.LoadScene(MatchWaiting.WaitingType.Fast);
                    break;
                case eUiHintPush.WillStart:
                    MatchData.TimeStartSeconds = msg.param1;
                    MatchData.TimeJoinNum = msg.param2;
                    MatchSubEntryPanel.SetParentId(msg.param3);
                    MatchWaiting.LoadScene(MatchWaiting.WaitingType.WillStart);
                    break;
                case eUiHintPush.GradeWaiting:
                    MatchData.GradeWaitPlayerNum = (int)msg.param1;
                    MatchData.SelfRank = (int)msg.param2;
                    MatchData.CanGradeNum = (int)msg.param3;
                    MatchWaiting.LoadScene(MatchWaiting.WaitingType.GradeWait);
                    break;
                case eUiHintPush.GradeSuccess:
                    MatchData.SelfLife = msg.param1;
                    MatchData.GradeSuccessWaitTime = msg.param2;
                    MatchData.SelfRank = msg.param3;
                    MatchWaiting.LoadScene(MatchWaiting.WaitingType.GradeSuccess);
                    break;
                case eUiHintPush.GradeFail:
                    MatchData.SelfLife = msg.param1;
                    MatchData.SelfRank = (int)msg.param2;
                    // GradeFail ends the match, and param3 picks the screen. A value of -1 loads
                    // the waiting scene in its failure mode with StrParam as the tip. A value of
                    // -2 shows the robot result, and any other value shows the fail result; both
                    // store the award list first.
                    MatchData.IsMatchGaming = false;
                    if(msg.param3 == -1)
                    {
                        WaitingFail.Tip = msg.StrParam;
                        MatchWaiting.LoadScene(MatchWaiting.WaitingType.LoginGsFail);
                    }
                    else
                    {
                        MatchData.MatchAward = msg.AwardList;
                        if (msg.param3 == -2)
                        {
                            MatchResult.Show(MatchResult.ResultTypes.Robot);
                        }
                        else
                        {
                            MatchResult.Show(MatchResult.ResultTypes.Fail);
                        }
                    }
                    break;
                case eUiHintPush.BackLifeGrade:
                    MatchData.SelfLife = msg.param1;
                    MatchData.NeedAddLife = msg.param2;
                    MatchData.WaitBackLifeTime = msg.param3;
                    MatchData.SelfRank = (int)msg.param4;
                    MatchData.CanGradeNum = (int)msg.param5;
                    MatchWaiting.LoadScene(MatchWaiting.WaitingType.BackLife);
                    break;
                case eUiHintPush.GameOver:
                    MatchData.IsMatchGaming = false;
                    if (msg.param4 <= 0)      // 总冠军数量<=0证明已经没奖励了
                    {
                        // The tip is queued to run after the next scene loads, with "name" in the
                        // language text replaced by the match name, and then the hall scene is
                        // loaded.
                        MatchModule.AddNextSceneAction(() =>
                        {
                            MatchModule.ShowPopTip(MatchAdapt.GetLanguageText("anomaly_end").Replace("name", MatchData.MatchName));
                        });
                        MatchModule.LoadAppScenes(MatchAdapt.HallSceneName);
                    }
                    else
                    {
                        // Otherwise param1 becomes own rank and the award list is shown in the win
                        // result.
                        MatchData.SelfRank = (int)msg.param1;
                        MatchData.MatchAward = msg.AwardList;
                        MatchResult.Show(MatchResult.ResultTypes.Win);
                    }
                    break;
                case eUiHintPush.CombineDesk:
                    MatchData.GroupDeskStatus = (byte)msg.param1;
                    MatchData.GradeWaitPlayerNum = (int)msg.param2;
                    MatchWaiting.LoadScene(MatchWaiting.WaitingType.CombineDesk);
                    break;
                case eUiHintPush.RoundBegin:
                    // The round hint is stored even outside the game scene, where the sub id 84
                    // path and MatchPhase.RefreshData read it later.
                    MatchData.RoundHint = msg.StrParam;
                    //轮次提示
                    if(Application.loadedLevelName.Equals(MatchAdapt.GameSceneName))
                    {
                        if (MatchPhase.IsNeedShow)
                            MatchPhase.Show();
                        else
                            MatchModule.ShowPopTip(MatchData.RoundHint);
                    }
                    break;
            }
            return true;
        }
        
        /// <summary>
        /// Only stores counters and ranks. It opens no UI, ignores unlisted hint values and always
        /// returns true.
        /// </summary>
        static bool HandleUpdateUiMsg(MsgItem item)
        {
            MatchSvr_MatchPushUI_Update msg = (MatchSvr_MatchPushUI_Update)item.msg;
            // The raw hint value is cast to eUiHintUpdate, and the params are narrowed to int
            // below.
            eUiHintUpdate hint = (eUiHintUpdate)msg.hintType;
            switch (hint)
            {
                case eUiHintUpdate.QuickMatching:
                    MatchData.CurJoinNum = (int)msg.param1;
                    MatchData.SuperLimitNum = (int)msg.param2;
                    break;
                case eUiHintUpdate.Grade:
                    MatchData.GradeWaitPlayerNum = (int)msg.param1;
                    MatchData.SelfRank = (int)msg.param2;
                    break;
                case eUiHintUpdate.Rank:
                    MatchData.SelfRank = (int)msg.param1;
                    break;
            }
            return true;
        }

        #endregion        

        #region 快速处理协议交互的 单一handler
        /// <summary>
        /// Replaces any handler already waiting on the same sub id. HandleMsgs looks the handler up
        /// only for main id 7 messages.
        /// </summary>
        public static void SetReqRespHandler(byte idSub, UiMsgHandler handler)
        {
            if (ReqRespMsgMapper == null)
            {
                ReqRespMsgMapper = new Dictionary<byte, UiMsgHandler>();
            }
            ReqRespMsgMapper[idSub] = handler;
        }
        /// <summary>
        /// Does nothing when no map exists yet or the id has no handler.
        /// </summary>
        public static void RemoveReqRespHandler(byte idSub)
        {
            if (ReqRespMsgMapper == null)
            {
                return;
            }
            if (ReqRespMsgMapper.ContainsKey(idSub))
                ReqRespMsgMapper.Remove(idSub);
        }
        public static void SendMatchActReqMsg(uint entryId, eMatchRequest reqType, bool isNextMatch)
        {
            // Clears MatchResult.NextJoinHint before each action request is sent.
            MatchResult.NextJoinHint = string.Empty;
            MatchSvr_MatchActReq msg = new MatchSvr_MatchActReq(MatchAdapt.SelfUid, entryId, reqType, isNextMatch);
            SendMsg(msg);
        }
        public static void SendReqMatchDetailMsg(uint entryId)
        {
            MatchSvr_MatchDetailReq req = new MatchSvr_MatchDetailReq(MatchAdapt.SelfUid, entryId);
            SendMsg(req);
        }
        public static void SendReqRoomListMsg()
        {
            MatchSvr_MatchEntryReq req = new MatchSvr_MatchEntryReq(MatchAdapt.SelfUid, MatchAdapt.GameId, MatchAdapt.TagId);
            SendMsg(req);
        }

        public static void SendReqSubRoomListMsg(uint parentEntryId)
        {
            MatchSvr_MatchEntrySubReq req = new MatchSvr_MatchEntrySubReq(MatchAdapt.SelfUid, MatchAdapt.GameId,
                                                                          parentEntryId, MatchAdapt.TagId, 1);
            SendMsg(req);
        }
        
        /// <summary>
        /// The reply arrives as main id 7, sub id 41, which both HandleMsgs and
        /// MatchRank.HandleRankListResp read.
        /// </summary>
        public static void SendReqRankListMsg(uint entryId, MatchRankType rankType)
        {
            MatchSvr_MatchRank_Req req = new MatchSvr_MatchRank_Req(MatchAdapt.SelfUid, entryId, (byte)rankType, 20);
            SendMsg(req);
        }

        /// <summary>
        /// Every request in this class goes through here; it is logged and then passed to
        /// HallModule.Singleton.SendMsg.
        /// </summary>
        public static void SendMsg(object msg)
        {
            MatchModule.Log("SendMsg:" + msg);
            HallModule.Singleton.SendMsg(msg, 100);
        }

        #endregion

    }
}
