/*
 * Waiting screen shown between match stages: the static LoadScene stores the wait type and loads
 * the scene, then Awake reads that stored type to pick the title sprite and content prefab. While
 * it exists, the screen registers HandleMsgs with CommModule in Start and removes it in OnDestroy.
 * The handler moves on to the game scene when the player's own seat arrives, and sends login
 * failures, server cuts, hint messages and forced-leave replies to dialogs or scene changes. Pause
 * and resume times are tracked so that more than 60 seconds in the background ends in a disconnect
 * dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    //等待开赛界面
    public class MatchWaiting : MonoBehaviour
    {
        /// <summary>
        /// Values start at 1, so a cast 0 matches no member and would take InitScene's default
        /// branch.
        /// </summary>
        public enum WaitingType:byte
        {
            Fast = 1,       // 比赛人数满人开赛
            WillStart,      // 倒计时即将开赛
            GradeSuccess,   // 晋级等待开赛
            GradeWait,      // 晋级等待其他玩家,人数不足晋级规定
            CombineDesk,    // 未成功升级比赛补齐人数后，无法明牌开赛，等待补齐桌位比赛后开赛
            BackLife,       // 回馈赛等待开赛
            LoginGsFail,      // 等待登录GameServer失败提示界面
        }

        /// 标题图片
        public UISprite TitleSprite;

        //场景名称
        public const string SceneName = "MatchWaiting";
        //等待的类型
        private static WaitingType TypeVal = WaitingType.Fast;

        /// 最大暂停时长，超过这个时长则断开与大厅的连接（单位为ticks，一秒有10000000 ticks）
        private const long MAX_CNT_TICKS = 600000000L;
        /// <summary>
        /// MAX_CNT_TICKS is 600000000 / 10000000 = 60 seconds. Zero here means no pause has been
        /// recorded, which OnApplicationPause checks before comparing.
        /// </summary>
        private long mTicksWhenPause = 0;   // 暂停（切后台）时的当前系统时间
        private bool mPaused = false;       // 是否暂停(切到后台)了

        /// <summary>
        /// TypeVal is static, so the value set by LoadScene before the scene load is still there
        /// when this new instance builds its title and content here.
        /// </summary>
        void Awake()
        {
            HallTabs.ShowTabIndex = 1;
            InitScene();
        }

        void Start()
        {
            // Registered here and removed in OnDestroy, so messages reach this screen only while
            // it exists.
            CommModule.Singleton.RegUiMsgHandler(HandleMsgs);

            // The hint is shown only for the Fast type but cleared in every case, so it cannot pop
            // up on a later load of this screen.
            if (!string.IsNullOrEmpty(MatchResult.NextJoinHint))
            {
                if (TypeVal == WaitingType.Fast)
                {
                    PopMessageUtil.showPopMessage(MatchResult.NextJoinHint,1);
                }

                MatchResult.NextJoinHint = string.Empty;
            }
        }

        /// <summary>
        /// Dispatches on the main and then the sub command id; unmatched ids fall through, and
        /// false is returned in every case.
        /// </summary>
        private bool HandleMsgs(MsgItem item)
        {
            switch (item.idMain)
            {
                case (byte)GameCmd.Main.Main_WPRoom:
                    switch (item.idSub)
                    {
                        case (byte)GameCmd.Sub.Sub_HallLogin:
                            WPServer_HallLogin_Ret loginRet = (WPServer_HallLogin_Ret)item.msg;
                            if (!loginRet.Success)
                            {
                                // Appends the result code in brackets and the server's reason,
                                // e.g. "[3] reason", to the localized prefix.
                                string txt = MatchAdapt.GetLanguageText("hall_login_err") + String.Format("[{0}] {1}", loginRet.iRes, loginRet.FailInfo);
                                Dialog.Show(txt,BackToLogin,true);
                            }
                            break;
                        case (byte)GameCmd.Sub.Sub_UserComeInRoomEX:
                            WP_WPServe_UserComeInRoomEX comeMsg = (WP_WPServe_UserComeInRoomEX)item.msg;
                            // Only the player's own arrival counts; other users entering leave
                            // this screen unchanged.
                            if (comeMsg.userID == MatchAdapt.SelfUid)
                            {
                                MatchModule.Log("Match--WP_WPServe_UserComeInRoomEX--LoadGameScene---");
                                //等待开赛直接进入游戏界面，设置玩家参加比赛的相关信息
                                MatchAdapt.SetChangeDeskState(comeMsg.roomID, comeMsg.roomStation);
                                MatchData.SelfLife = comeMsg.Money;

                                // 如果暂停（切后台）过，则判断时间是否超时（这时候是从后台回前台，再收到用来加快启动的"WP_WPServe_UserComeInRoomEX"消息）
                                // 如果超时了，则断开大厅的网络连接
                                if (mPaused == true)
                                {
                                    // Checked only while mPaused is still true; past 60 seconds
                                    // since the pause, the handler is detached and queued messages
                                    // dropped before the dialog, and the break leaves the inner
                                    // switch so the game scene is not loaded.
                                    if (DateTime.Now.Ticks - mTicksWhenPause > MAX_CNT_TICKS)
                                    {
                                        if (CommModule.Singleton != null)
                                        {
                                            CommModule.Singleton.UnRegUiMsgHandler(HandleMsgs);
                                        }
                                        CommModule.ClearMsgQueue();
                                        ShowDialogWithTimer(OnDisconnect, "因为您长时间不操作，网络已断开。请重新登录。");
                                        break;
                                    }
                                }

                                // Reached with the seat and life already stored by the steps
                                // above.
                                MatchModule.LoadAppScenes(MatchAdapt.GameSceneName);
                            }
                            break;
                        case (byte)GameCmd.Sub.Sub_ServerNeedCut:
                            WP_Bank_Server_Cut cutMsg = (WP_Bank_Server_Cut)item.msg;
                            MatchModule.Log("Match--WP_Bank_Server_Cut--" + cutMsg.ToString());
                            // Run as a coroutine so the delay does not block message handling.
                            StartCoroutine(DoServerCut(cutMsg.CutType));
                            break;
                        case (byte)GameCmd.Sub.Sub_Hint_Msg_EX:
                            {
                                WP_WPServer_Hint_Msg_Ex HintMsg = (WP_WPServer_Hint_Msg_Ex)item.msg;

                                StatisticsUtil.addErrorEvent(SceneName, "Hint_EX " + HintMsg.HintString);

                                MatchModule.Log("Match--WP_WPServer_Hint_Msg_Ex--TypeVal=" + TypeVal + "---msg=" + HintMsg.ToString());
                                // These three flags end in a modal dialog whose confirm returns to
                                // the login scene; any other flag only gets a short pop message.
                                if (HintMsg.flag == (int)WP_WPServer_Hint_Msg_Ex.Level.Sub_LOOP_HINT_MSG_WARNING_EXIT_MIX
                                    || HintMsg.flag == (int)WP_WPServer_Hint_Msg_Ex.Level.Sub_LOOP_HINT_MSG_NEED_CLOSE
                                    || HintMsg.flag == (int)WP_WPServer_Hint_Msg_Ex.Level.Sub_LOOP_HINT_MSG_MIX_NET_FAULT)
                                {
                                    Dialog.Show(HintMsg.HintString, BackToLogin, true);
                                }
                                else
                                {
                                    PopMessageUtil.showPopMessage(HintMsg.HintString, 1);
                                }
                                break;
                            }
                    }
                    break;
                case (byte)GameCmd.Main.Main_Message:
                    if (item.idSub == (byte)GameCmd.Sub.Sub_Match_MatchActResp)
                    {
                        HandleAbandonMatchResp(item);
                    }
                    break;
            }
            return false;
        }

        private void BackToLogin(bool isok)
        {
            // A false answer does nothing; a true one drops the hall connection and loads the
            // start scene.
            if (isok)
            {
                (HallModule.Singleton as RootModule).Disconnect();
                MatchModule.LoadAppScenes(MatchAdapt.StartSceneName);
            }
        }

        IEnumerator DoServerCut(WP_Bank_Server_Cut.OP cutType)
        {
            // Waits one second for every cut type and two for OP_Free; only OP_Shutdown then logs
            // an error event and shows a dialog leading back to login, so other types end after
            // the wait with no visible effect.
            yield return new WaitForSeconds(1.0f);
            if (cutType == WP_Bank_Server_Cut.OP.OP_Free)
            {
                yield return new WaitForSeconds(1.0f);
            }
            if (cutType == WP_Bank_Server_Cut.OP.OP_Shutdown)
            {
                StatisticsUtil.addErrorCodeEvent(SceneName, "WP_Bank_Server_Cut");
                Dialog.Show(MatchAdapt.GetLanguageText("server_cut"), BackToLogin, true);
            }
        }

        /// <summary>
        /// 处理放弃比赛响应
        /// </summary>
        /// <param name="item"></param>
        private void HandleAbandonMatchResp(MsgItem item)
        {
            MatchSvr_MatchActResp resp = (MatchSvr_MatchActResp)item.msg;
            // Only the forced-leave response is handled; replies to other request types are
            // ignored here.
            if (resp.RequestType != eMatchRequest.MatchRequestType_LeaveMatchForce)
            {
                return;
            }
            // On success the match flag is cleared and the hall scene loaded; on failure the
            // server text is shown, or the localized op_failed text when that is null or empty.
            if (resp.Success)
            {
                MatchData.IsMatchGaming = false;
                MatchModule.LoadAppScenes(MatchAdapt.HallSceneName);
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
        }
        
        /// <summary>
        /// 初始化场景
        /// </summary>
        private void InitScene()
        {
            string contentName = string.Empty;
            // Each wait type picks a title sprite and a content prefab name; LoginGsFail reuses
            // the CombineDesk title, and any unlisted value gets the GradeWait look.
            switch (TypeVal)
            { 
                case WaitingType.Fast:      // 比赛人数满人开赛
                    TitleSprite.spriteName = "title_waiting";
                    contentName = "WaitingFast";
                    break;
                case WaitingType.GradeWait: // 本轮发桌后剩余玩家人数不足淘汰数量，则本轮人数不足晋级规定，当前晋级玩家进入等待界面
                    TitleSprite.spriteName = "title_jinji_wait";
                    contentName = "WaitingGradeWait";
                    break;
                case WaitingType.GradeSuccess:// 晋级等待开赛
                    TitleSprite.spriteName = "title_jinji";
                    contentName = "WaitingGradeSuccess";
                    break;
                case WaitingType.BackLife:     // 回馈赛等待开赛
                    TitleSprite.spriteName = "title_xp";
                    contentName = "WaitingBackLife";
                    break;
                case WaitingType.WillStart:     // 倒计时即将开赛
                    TitleSprite.spriteName = "title_will_start";
                    contentName = "WaitingWillStart";
                    break;
                case WaitingType.CombineDesk:    // 未成功升级比赛补齐人数后，无法明牌开赛，等待补齐桌位比赛后开赛
                    TitleSprite.spriteName = "title_desk_wait";
                    contentName = "WaitingCombineDesk";
                    break;
                case WaitingType.LoginGsFail:    // 无法登录GameServer
                    TitleSprite.spriteName = "title_desk_wait";
                    contentName = "WaitingFail";
                    break;
                default:
                    TitleSprite.spriteName = "title_jinji_wait";
                    contentName = "WaitingGradeWait";
                    break;
            }
            // Resizes the sprite to the native size of the sprite just chosen.
            TitleSprite.MakePixelPerfect();

            // The path is built from contentName, e.g. Match/Prefabs/WaitingFast for the Fast
            // type.
            var recc = Resources.Load("Match/Prefabs/" + contentName) as GameObject;
            var obj = Instantiate(recc) as GameObject;
            // Setting the parent keeps the world transform, so the prefab's local scale and
            // position are copied back afterwards to keep its authored layout.
            obj.transform.parent = transform;
            obj.transform.localScale = recc.transform.localScale;
            obj.transform.localPosition = recc.transform.localPosition;

            MatchModule.Log("--------ShowUI(" + contentName + ")--------");
        }

        void OnDestroy()
        {
            // The null check skips unregistering when no CommModule singleton exists.
            if (CommModule.Singleton != null)
            {
                CommModule.Singleton.UnRegUiMsgHandler(HandleMsgs);
            }
        }

        /// <summary>
        /// 当前是否为满人赛等待
        /// </summary>
        public static bool IsFullMatchWait()
        {
            // True only while this scene is loaded and the stored type is Fast; a TypeVal left
            // over after leaving the scene does not count.
            if (Application.loadedLevelName.Equals(SceneName)
                && TypeVal == WaitingType.Fast)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 加载等待界面
        /// </summary>
        /// <param name="type"></param>
        public static void LoadScene(WaitingType type)
        {
            //已经打开
            if (type == TypeVal && Application.loadedLevelName.Equals(SceneName))
            {
                return;
            }
            // Stored before the load so the new scene's Awake builds the view for this type; a
            // different type while already on this screen reloads the scene.
            TypeVal = type;
            MatchModule.LoadAppScenes(SceneName);
        }

        // 监测程序暂停事件（手机切到后台）
        void OnApplicationPause(bool paused)
        {
            // Holds the latest state, so it turns false again on resume.
            mPaused = paused;
            // 暂停（切到后台）了则记录系统时间
            if (paused == true)
            {
                // DateTime.Now.Ticks counts 100-nanosecond units, the same unit as MAX_CNT_TICKS.
                mTicksWhenPause = DateTime.Now.Ticks;
            }
            else // 从后台回到前台了则判断暂停的时间是否超过最大的时长
            {
                // The zero test skips a resume with no recorded pause. Example: paused at tick T
                // and resumed at T + 700000000 (70 s), which exceeds 600000000, so the handler is
                // detached, the queue cleared and the disconnect dialog shown.
                if (mTicksWhenPause != 0 && DateTime.Now.Ticks - mTicksWhenPause > MAX_CNT_TICKS)
                {
                    if (CommModule.Singleton != null)
                    {
                        CommModule.Singleton.UnRegUiMsgHandler(HandleMsgs);
                    }
                    CommModule.ClearMsgQueue();
                    ShowDialogWithTimer(OnDisconnect, "因为您长时间不操作，网络已断开。请重新登录。");
                }
            }
        }

        void ShowDialogWithTimer(DialogXlch.ClickDelegate methodName, string text)
        {
            // Passes both trailing flags as true; both timeout paths use this with OnDisconnect.
            Dialog.Show(text, methodName, true, true);
        }

        public void OnDisconnect(bool isok)
        {
            // Only a true answer disconnects and loads Global.BackSceneName; false leaves the
            // screen as it is.
            if (isok)
            {
                (HallModule.Singleton as RootModule).Disconnect();
                SceneManager.LoadAppScenes(Global.BackSceneName);//断开大厅连接，回到登录界面!
            }
        }
    }
}
