/*
 * Shows the end-of-match result screen. A static Show call stores the outcome and loads the
 * MatchResult scene. Start then reads that stored outcome to fill in the rank icon, a localized
 * description and a column of award rows from MatchData. While the screen is open, HandleMsgs
 * reacts to two server disconnect messages, and OnApplicationPause reacts to a long background
 * pause. The buttons return to the hall, open the rank view or apply for the next match, whose
 * reply is handled in HandleNextMatchResp.
 */
using System;
using System.Linq;
using UnityEngine;
using Eldeto.Common;
using Eldeto.Game;
using Eldeto.Game.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchResult : MonoBehaviour
    {
        public static String NextJoinHint = String.Empty;
        /// <summary>
        /// Static so it survives the scene load started by Show; Start and the rank helpers read it
        /// once the new scene is up. It stays Win until Show sets it.
        /// </summary>
        private static ResultTypes mIsWin = ResultTypes.Win;

        public enum ResultTypes
        {
            Robot = -2,
            Fail = 0,
            Win = 1
        }

        /// <summary>
        /// Start looks up children named icon_rank, des and award/item, and SetData must come after
        /// those lookups because it uses all three. The award template is hidden so only its clones
        /// show.
        /// </summary>
        void Start()
        {
            NextJoinHint = String.Empty;
            CommModule.Singleton.RegUiMsgHandler(new UiMsgHandler(HandleMsgs));

            mRankIcon = transform.FindChild("icon_rank").GetComponent<UISprite>();
            mLabelDes = transform.FindChild("des").GetComponent<UILabel>();
            mAwardItemTem = transform.FindChild("award/item").gameObject;
            mAwardItemTem.SetActive(false);

            SetData();
        }

        /// <summary>
        /// Both recognized messages open the same dialog leading to BackToLogin: the first only
        /// when IsError is set, the second only for the CUT type. The method returns false either
        /// way.
        /// </summary>
        bool HandleMsgs(MsgItem item)
        {
            if (item.idMain == 1 && item.idSub == 255)
            {
                SCMDisconnectOrHeartMissed data = (SCMDisconnectOrHeartMissed)item.msg;
                if (data.IsError)
                {
                    Dialog.Show(MatchAdapt.GetLanguageText("server_cut"), BackToLogin, true);
                }
            }
            else if (item.idMain == 3 && item.idSub == 144)
            {
                WP_Bank_Server_Cut data = (WP_Bank_Server_Cut)item.msg;
                if (data.CutType == WP_Bank_Server_Cut.OP.CUT)
                {
                    Dialog.Show(MatchAdapt.GetLanguageText("server_cut"), BackToLogin, true);
                }
            }
            return false;
        }

        void BackToLogin(Boolean isok)
        {
            if (isok == true)
            {
                HallModule.Singleton.Disconnect();
                MatchModule.LoadAppScenes(MatchAdapt.StartSceneName);
            }
        }

        void SetData()
        {
            mRankIcon.spriteName = GetRankIcon();
            mRankIcon.MakePixelPerfect();

            // The text key follows the enum name in lower case, so Win gives match_result_win and
            // Robot gives match_result_robot.
            String des = MatchModule.GetLanguageText("match_result_" + (mIsWin + "").ToLower());
			des = des.Replace("{name}", MatchAdapt.SelfNickname);
            des = des.Replace("{match}", MatchData.MatchName);
            des = des.Replace("{rank}", GetRankName());

            // The first award clone sits at the template's position and each later one 30 units
            // lower, so three awards land at y, y-30 and y-60. An icon is set only when
            // AwardPicList has a key of the form aType_aID.
            Vector3 v3 = mAwardItemTem.transform.localPosition;
            foreach (MatchAwardUnit award in MatchData.MatchAward)
            {
                GameObject itemGo = Instantiate(mAwardItemTem) as GameObject;
                if (MatchData.AwardPicList.ContainsKey(award.aType + "_" + award.aID))
                {
                    WebImage.Set(itemGo.transform.FindChild("icon").gameObject, MatchData.AwardPicList[award.aType + "_" + award.aID]);
                }
                itemGo.transform.FindChild("name").GetComponent<UILabel>().text = award.Name + " X " + award.aNum;
                itemGo.transform.parent = mAwardItemTem.transform.parent;
                itemGo.transform.localScale = mAwardItemTem.transform.localScale;
                itemGo.transform.localPosition = v3;
                itemGo.SetActive(true);
                v3.y -= 30;
            }

            mLabelDes.text = des;
        }

        /// <summary>
        /// Any non-Win result uses icon_4. A win with rank 1 to 3 uses icon_1 to icon_3, and any
        /// other winning rank, including 0, also gets icon_4.
        /// </summary>
        String GetRankIcon()
        {
            if (mIsWin != ResultTypes.Win)
            {
                return "icon_" + 4;
            }
            else if (MatchData.SelfRank > 0 && MatchData.SelfRank < 4)
            {
                return "icon_" + MatchData.SelfRank;
            }
            else
            {
                return "icon_" + 4;
            }
        }

        /// <summary>
        /// For a non-Win result the raw rank number is returned. For a win, ranks 1, 2 and 3 each
        /// map to a fixed text, and every other rank keeps the default text set before the switch.
        /// </summary>
        String GetRankName()
        {
            if (mIsWin != ResultTypes.Win)
            {
                return MatchData.SelfRank.ToString();
            }
            else
            {
                String result = "安慰奖";
                switch (MatchData.SelfRank)
                {
                    case 1:
                        result = "冠军";
                        break;
                    case 2:
                        result = "亚军";
                        break;
                    case 3:
                        result = "季军";
                        break;
                }
                return result;
            }
        }

        void EventClickBack()
        {
            MatchModule.Log("Click Button Back To Hall Scenes Name=" + MatchAdapt.HallSceneName);
            HallTabs.ShowTabIndex = 1;
            MatchModule.LoadAppScenes(MatchAdapt.HallSceneName);
        }

        void EventClickRank()
        {
            MatchModule.Log("Click Button Look MatchRank, Params=" + MatchData.EntryId + "," + MatchRankType.All + "," + false);
            MatchRank.Show(MatchData.EntryId, MatchRankType.All, false);
        }

        void EventClickNext()
        {
            MatchModule.Log("Click Button Next Match, Params=" + MatchData.EntryId + "," + eMatchRequest.Apply + "," + true);
            // The reply handler for request 37 is set before the request is sent.
            MatchMsgHandler.SetReqRespHandler(37, new UiMsgHandler(HandleNextMatchResp));
            MatchMsgHandler.SendMatchActReqMsg(MatchData.EntryId, eMatchRequest.Apply, true);
        }

        void EventClickAward()
        {
            MatchModule.Log("Click Award Icon");

            AwardRoom.AwardRoom.Show();
        }

        Boolean HandleNextMatchResp(MsgItem item)
        {
			MatchSvr_MatchActResp data = (MatchSvr_MatchActResp)item.msg;
			// A reply saying the player has already applied is treated like success. The hint is
			// copied into a local so the queued action shows this reply's text after the hall
			// loads. Nothing happens if the hall scene is already loaded.
			if (data.Success || data.Result == MatchSvr_MatchActResp.MSA_RESULT_ALREADY_APPLY)
            {
				if (Application.loadedLevelName != MatchAdapt.HallSceneName)
				{
					var hint = data.FailInfo;
					NextJoinHint = hint;
					
					MatchModule.AddNextSceneAction(() => {
						PopMessageUtil.showPopMessage(hint, 1);
					});
					
					HallTabs.ShowTabIndex = 1;
					MatchModule.LoadAppScenes(MatchAdapt.HallSceneName);
				}
            }
            else
            {
                String opFailedHint = data.FailInfo;
                if (String.IsNullOrEmpty(opFailedHint))
                {
                    // The op_failed text plus the result code replaces an empty FailInfo.
                    opFailedHint = MatchModule.GetLanguageText("op_failed") + "(Code=" + data.result + ")";
                }
                Dialog.ShowOnlyMessage(opFailedHint);
            }
			return true;
        }
		
		/// <summary>
		/// Stores the outcome that Start reads, so the scene must be opened through here.
		/// </summary>
		public static void Show(ResultTypes isWin)
        {
            mIsWin = isWin;
            MatchModule.Log("Show MatchResult ,IsWin=" + isWin);
            MatchModule.LoadAppScenes("MatchResult");
        }

		/// <summary>
		/// Pausing records the current tick count. On resume, if more than MAX_CNT_TICKS have
		/// passed, the handler is unregistered, the queue is cleared and a dialog leads to
		/// OnDisconnect. The zero check skips a resume that has no recorded pause.
		/// </summary>
		void OnApplicationPause(bool paused){
			if(paused){
				mTicksWhenPause = DateTime.Now.Ticks;
			} else {
				if(mTicksWhenPause != 0 && DateTime.Now.Ticks - mTicksWhenPause > MAX_CNT_TICKS){
					if(CommModule.Singleton != null){
						CommModule.Singleton.UnRegUiMsgHandler(new UiMsgHandler(HandleMsgs));
					}
					CommModule.ClearMsgQueue();
					
					ShowDialogWithTimer(OnDisconnect, "因为您长时间不操作，网络已断开。请重新登录。");
				}
			}
		}
		
		void ShowDialogWithTimer(DialogXlch.ClickDelegate methodName, String text){
			Dialog.Show(text, methodName, true, true);
		}
		
		/// <summary>
		/// Unlike BackToLogin, this returns to Global.BackSceneName through SceneManager.
		/// </summary>
		public void OnDisconnect(Boolean isok){
			if(isok == true){
				HallModule.Singleton.Disconnect();
				SceneManager.LoadAppScenes(Global.BackSceneName);
			}
		}

		/// <summary>
		/// DateTime ticks are 100 ns each, so this is 60 seconds. A 90 second pause (900,000,000
		/// ticks) brings up the dialog; a 30 second pause does not.
		/// </summary>
		const long MAX_CNT_TICKS = 600000000L;

		private UISprite mRankIcon;
        private UILabel mLabelDes;
		private GameObject mAwardItemTem;
		private long mTicksWhenPause;
    }
}
