/*
 * Static adapter between the match module and the host game. It reads user, game and version
 * identifiers from host globals, names the scenes, computes the UI width, and injects the match
 * list and its tab bar into the hall. AddUiToHall builds the match list under a centered anchor,
 * attaches a TabChanged callback that requests rooms, then hands both the existing room panel and
 * the match list to HallTabs. ShowBaseScore and the two BaseConfig forwards are the hooks used
 * during a game.
 */
using System;
using System.Linq;
using UnityEngine;
using Eldeto.Common;
using Eldeto.Game.PublicModule;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchAdapt
    {
        public const bool IsValid = true;
        public const string BASE_PATH = "Match/";
        public static ushort Version = 2;
        public static uint SelfUid
        {
            get
            {
                return HallLogic.m_selfinfo.dwUserID;
            }
        }
        public static string SelfNickname
        {
            get
            {
                return GlobalData.CurrentUser.Nickname;
            }
        }
        public static ushort GameId
        {
            get
            {
                return BaseConfig.Instance().GetGameID();
            }
        }

        public static string TagId
        {
            get
            {
                return conn.TGID;
            }
        }

        public static string StartSceneName
        {
            get
            {
                return "Start";
            }
        }
        public static string HallSceneName
        {
            get
            {
                return "RoomChoose";
            }
        }
        public static string GameSceneName
        {
            get
            {
                return "gaming";
            }
        }

        /// <summary>
        /// Width in UI units along the long screen side. With s = (short/480)*854/long, an s above
        /// 1 gives 854; otherwise the result is 480*long/short. E.g. 1280x720: s = 1.5*854/1280 ≈
        /// 1.0008, result 854; 2400x1080: s ≈ 0.80, result 480*2400/1080 ≈ 1066.7. Orientation does
        /// not matter because min and max are used.
        /// </summary>
        public static float ManualWidth
        {
            get
            {
                float standadWidth = 480;
                float standadHeight = 854;
                float minl = Mathf.Min(Screen.width, Screen.height);
                float maxl = Mathf.Max(Screen.width, Screen.height);
                float scaleNumber = (minl / standadWidth) * standadHeight / maxl;

                float resultWidth = standadWidth;
                float resultHeight = scaleNumber;
                if (resultHeight > 1f)
                {
                    resultWidth = standadWidth * resultHeight;
                }
                return resultWidth * maxl / minl;
            }
        }
        /// <summary>
        /// 比赛入场时需要全部隐藏的按钮
        /// </summary>
        public static void HideMatchNoUseBtns()
        {
            // Buttons are found by object name and pushed 3000 units along x rather than
            // deactivated; missing ones are skipped, and a second call shifts the found ones a
            // further 3000.
            string[] hideList = new string[] { "huanzhuo", "zhunbei", "btnFace", "btnChat" };
            for (int i = 0; i < hideList.Length; i++)
            {
                GameObject temp = GameObject.Find(hideList[i]);
                if (temp != null)
                {
                    temp.transform.localPosition += new Vector3(3000, 0, 0);
                }
            }
        }

        public static void SetChangeDeskState(ushort roomId, ushort station)
        {
        }

        public static void InitMatchWhenLogin()
        {
            // Resets the in-match flag that gates ShowBaseScore before the message handlers are
            // initialized.
            MatchData.IsMatchGaming = false;
            MatchMsgHandler.Init();
        }

        public static string GetLanguageText(string key)
        {
            return TextManager.GetLanguageText("Match/Text/Match", key);
        }

        public static void AddUiToHall()
        {
            //ADD新增比赛场
            GameObject p = Resources.Load("Match/Prefabs/HallMatchList") as GameObject;
            GameObject phallmatch = GameObject.Instantiate(p) as GameObject;
            phallmatch.name = "MatchRoomList";
            // The match list goes under the centered anchor, which is created if it is absent.
            Transform mainCameraTransform = MatchAdapt.GetAnchorCenter();
            phallmatch.transform.parent = mainCameraTransform;
            phallmatch.transform.localScale = Vector3.one;
            phallmatch.transform.localPosition = p.transform.localPosition;
            TabChanged temptc = phallmatch.AddComponent<TabChanged>();
            // Each time the match tab is selected, the list is requested again; HallMatchRoomList
            // uses its one-hour cache when it is fresh.
            temptc.OnTabSelected = (GameObject contentObj) =>
            {
                HallMatchRoomList tempList = contentObj.GetComponent<HallMatchRoomList>();
                if (tempList != null)
                {
                    tempList.ReqRoomList();
                }
            };

            p = Resources.Load("Match/Prefabs/TabsControl") as GameObject;
            GameObject ptab = GameObject.Instantiate(p) as GameObject;
            ptab.name = "MatchTabsControl";
            ptab.transform.parent = UICamera.mainCamera.transform;
            ptab.transform.localScale = Vector3.one;
            ptab.transform.localPosition = p.transform.localPosition;
            HallTabs tempTabs = ptab.GetComponent<HallTabs>();
            // The hall's existing room panel is found by name and becomes tab 0; if it is not
            // found, InitTab shows nothing.
            tempTabs.PanelList[0] = GameObject.Find("room_panel");
            tempTabs.PanelList[1] = phallmatch;
            // Called again because HallTabs.Awake ran during Instantiate, before PanelList was
            // filled.
            tempTabs.InitTab();
        }
        public static Transform GetAnchorCenter()
        {
            // Reuses an existing Anchor child of the UI camera or creates one with a centered
            // UIAnchor, so repeated calls share one anchor.
            Transform trans = UICamera.mainCamera.transform.FindChild("Anchor");
            if (trans == null)
            {
                GameObject obj = new GameObject();
                obj.name = "Anchor";
                obj.transform.parent = UICamera.mainCamera.transform;
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.transform.localPosition = new Vector3(0f, 0f, 0f);
                UIAnchor uiAnchor = obj.AddComponent<UIAnchor>();
                uiAnchor.uiCamera = UICamera.mainCamera;
                uiAnchor.side = UIAnchor.Side.Center;
                trans = obj.transform;
            }
            return trans;
        }

        public static void ShowBaseScore(uint score)
        {
            MatchModule.Log("ShowBaseScore--score=" + score);
            // Outside a match the score is ignored and not stored.
            if (MatchData.IsMatchGaming)
            {
                MatchData.BaseScore = score;
                // A pop tip appears only when MatchPhase.IsNeedShow is false; the phase view
                // refreshes whenever an instance exists.
                if (!MatchPhase.IsNeedShow)
                {
                    string showMsg = GetLanguageText("cur_base_score") + score;
                    MatchModule.ShowPopTip(showMsg, true);
                }
                if (MatchPhase.Instance != null)
                {
                    MatchPhase.Instance.RefreshData();
                }
            }
        }
        public static void UpdateMoneyByRankResp(MatchRank_Unit[] rankList)
        {
            BaseConfig.Instance().MatchUpdateMoneyByRankResp(rankList);
        }
        public static void ClearAfterGame()
        {
            BaseConfig.Instance().MatchClearAfterGame();
        }
    }
}
