/*
 * Sets up and runs the mahjong game scene. Awake resets the shared static game state and the
 * message center, and Start wires up sound, settings and the server message handler, then enters
 * the game, starts a periodic consistency check and replays room-entry messages cached before the
 * scene loaded. Update watches the checker's flags and shows the offline dialog once before
 * stopping per-frame game updates. GamingData keeps static per-table state: four players indexed
 * by seat, the local seat, and conversions between seat directions and on-screen orientations.
 */
using UnityEngine;
using System.Collections;
using Eldeto.Game.MaJiang.Base;
using Eldeto.Common;
using Eldeto.Game.PublicModule.Interact;
using Eldeto.Game.PublicModule.Match;
using System;

public class GameRootPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened panel overwrites any earlier one.
    /// </summary>
    public static GameRootPanel Instance = null;

    private CheckMjHelper m_Checker;

    private AudioSource BgMusic;
    public Transform PanelTip;

    void Awake()
    {
        Instance = this;
        FileLog.Log("AllMSG", FileLog.Level.I, "GameRootPanel", "Awake");

		// DateTime(0) is zero ticks, the smallest DateTime value.
		PrepareLeaveTime.LastGameEndTime = new System.DateTime(0);

        GamingData.Init();
        GameUtil.clearData();
        Count.CleanAll();
        GameUtil.Init();

        ScoreSetting.SetScoreLabel(ScoreSetting.score);

        // Initialised here in Awake so it is ready before Start registers ReceiveAllMsgs and
        // replays cached messages into it.
        GameMsgHandleCenter.Init();
    }

    void Start()
    {
        // 卸载其他场景的Assets
        UnloadAssets.Append();

        BountyMedal.Show();

        BgMusic = SoundManager.PlayAlone("10-0-0-0", SoundType.BG, true);
        BgMusic.volume = GameMain.BgMusic;

        SoundManager.SwitchConfig(GameMain.DefualtSound);

        Setting.RegisterReceive(OnSettingChange);

        CommModule.Singleton.RegUiMsgHandler(GameMsgHandleCenter.ReceiveAllMsgs);
        MaJiangGameModule.Instance.EnterGame();
        
        m_Checker = new CheckMjHelper();
        StartCoroutine(m_Checker.LoopCheck());

        MJPUIhelper.SetState(MJPUIOPState.RADIO);

        // Replayed only after the handler is registered and EnterGame has run, then cleared so a
        // later Start does not feed the same messages twice.
        HandleUserComeInRoomExMsgCache();

		KeyEvent.Regist (new KeyEvent.ObjectKeyEvent (gameObject, KeyCode.Escape, delegate () {

			// While leaving is not allowed, Escape is consumed without leaving the game.
			if(!MatchModule.IsCanLeaveGame()) {
				return true;
			}
			FileLog.Log ("AllMSG", FileLog.Level.I, "GameRootPanel--KeyEvent.Regist--KeyCode.Escape--from gaming scene jump to Hall", string.Empty);

			MaJiangGameModule.Instance.SetLastServer ();
			
			MaJiangGameModule.Instance.ExitGame ();
			
			SceneManager.LoadAppScenes ("RoomChoose");
			return true;

		}));
    }

    private void HandleUserComeInRoomExMsgCache()
    {
        Debugger.LogTime("GlobalController.UserComeInRoomEXMsgCache Count=" + GlobalController.UserComeInRoomEXMsgCache.Count);

        foreach (MsgItem msg in GlobalController.UserComeInRoomEXMsgCache)
        {
            Debugger.LogTime("HandleUserComeInRoomExMsgCache:" + msg);
            GameMsgHandleCenter.ReceiveAllMsgs(msg);
        }

        Debugger.LogTime("HandleUserComeInRoomExMsgCache.Clear");
        GlobalController.UserComeInRoomEXMsgCache.Clear();
    }

    private void OnSettingChange()
    {
        if (BgMusic != null)
		{
			BgMusic.volume = GameMain.BgMusic;
		}
    }

    void Update()
    {
        // Once offline has been flagged or shown, Update returns early, so GameUtil.Update no
        // longer runs.
        if (m_Checker.HasShowOffline || MaJiangGameModule.Instance.IsOffline)
        {
            return;
        }

        if (m_Checker.ToForceOffline)
        {
            // Both flags are set before the dialog is shown, so the early return above stops it
            // from being shown again on later frames.
            MaJiangGameModule.Instance.IsOffline = true;

            m_Checker.HasShowOffline = true;
			FileLog.Log("AllMSG", FileLog.Level.I, "Offline", "GameRootPanel---Update----m_Checker.ToForceOffline=true---UserHeaderUtil.showOffLineDialog()");
			StatisticsUtil.addErrorCodeEvent("gaming", "ToForceOffline");
			UserHeaderUtil.showOffLineDialog();
        }

        GameUtil.Update();
    }

	/// <summary>
	/// Reruns the whole Awake and Start sequence, so each call resets static data, registers
	/// handlers and the Escape key again, and starts a coroutine on a new checker.
	/// </summary>
	public void GamingCutUserBack()
	{
		Awake ();
		Start ();
	}

	void OnDestroy()
	{	
		// Offline flags and UI state are cleared only when the scene is not being left for an
		// offline re-entry; IsGameSceneOfflineRein itself is reset either way.
		if (!GameMain.IsGameSceneOfflineRein) {
			GameMain.IsOfflineReIn = false;
			
			HallLogic.IsCutUserReturn = false;

			MJPUIhelper.Clear();
		}

		GameMain.IsGameSceneOfflineRein = false;
	}

    void HelpDestroy(GameObject obj)
    {
        Destroy(obj);
    }

    private class CheckMjHelper
    {
        private bool m_ToForceOffline;
        public bool HasShowOffline;
        private bool m_IsDoing = true;
        private bool m_IsCorrect = true;

        public bool ToForceOffline
        {
            get { return m_ToForceOffline; }
            set { m_ToForceOffline = value; }
        }

        /// <summary>
        /// Ticks every 3 seconds. On the first tick seconds goes from 0 to 3, so from the second
        /// tick (about 3 seconds in) the loop ends and forces offline if the game module still has
        /// no messages.
        /// </summary>
        public IEnumerator LoopCheck()
        {
            m_IsDoing = true;
            float waitSeconds = 3f;
            float seconds = 0f;

            while (m_IsDoing)
            {
                bool isCurOk = IsMjNumCorrect();
                // A single bad count is only recorded in m_IsCorrect; two bad counts on
                // consecutive ticks are needed before the loop stops and forces offline.
                if (!isCurOk && !m_IsCorrect)
                {
                    m_IsDoing = false;
                    m_ToForceOffline = true;
                    DebugManager.LogErr("--CheckMjNumHelper--Error!!!--mjnum is error---");
                }
                m_IsCorrect = isCurOk;

                if (seconds < 3f)
                {
                    seconds += waitSeconds;
                }
                else if (!MaJiangGameModule.Instance.HasReceiveMsgs)
                {
                    m_IsDoing = false;
                    m_ToForceOffline = true;
                    DebugManager.LogErr("--CheckMjNumHelper--Error!!!----not receive mj msgs---");
                }

                yield return new WaitForSeconds(waitSeconds);
            }
        }

        private bool IsMjNumCorrect()
        {
            if (MaJiangGameModule.Instance.GameState != MjGameStateType.PlayCard)
            {
                return true;
            }

            // Counts the current seat's tiles as hand tiles plus 3 per peng/gang group, so a gang
            // also counts as 3. For example, 10 in hand and 1 group gives 13 and passes, while 8
            // in hand and 1 group gives 11 and fails. Outside the PlayCard state the count is
            // always accepted.
            MajiangFu pai = GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai;
            int handCount = pai.shouzhong.MjList.Count;
            int pileCount = 0;
            if (pai.pengGangList != null)
            {
                pileCount = pai.pengGangList.Count * 3;
            }

            int total = handCount + pileCount;
            if (total < 13 || total > 14)
            {
                DebugManager.LogErr("----CheckMjNumHelper---" + string.Format("--Count={0}, SZCount={1}, PGcount={2}", total, handCount, pileCount));
                return false;
            }

            return true;
        }

        public void Stop()
        {
            // The loop exits only at its next condition check, which comes after the current wait.
            m_IsDoing = false;
        }
    }
}


public class GamingData
{
    public static int LeaveCount = 0;

    public static bool IsRobot = false;

    public static int BaseScore = 1;

    public static int WaitingSeconds = 15;

    public static SitDirection _CurrentIdx;
    public static SitDirection CurrentIdx
    {
        get { return GamingData._CurrentIdx; }
        set 
        {
            GamingData._CurrentIdx = value;           
			// Each assignment logs the new value together with a full stack trace.
			FileLog.Log("AllMSG", FileLog.Level.I, string.Format("GamingData Set CurrentIdx Value={0},{1} StackTrace= {2}", value, (byte)value, new System.Diagnostics.StackTrace()));
        }
    }
    //用来标示庄家
    public static SitDirection Banker;
    //用来提示轮到哪个玩家出牌
    public static SitDirection SetTurn;

    public static byte[] PiaoVals = new byte[4];

    public static UserInfo[] CardPlayers = new UserInfo[4];

    public static void Init()
    {
        LeaveCount = 0;
        IsRobot = false;
        // Seats start at West, and all four slots get placeholder users marked as left.
        CurrentIdx = SitDirection.West;
        CardPlayers[0] = getTestUser(0);
        CardPlayers[1] = getTestUser(1);
        CardPlayers[2] = getTestUser(2);
        CardPlayers[3] = getTestUser(3);

        for (int i = 0; i < PiaoVals.Length; i++)
        {
            PiaoVals[i] = 0;
        }
    }

    static UserInfo getTestUser(int index)
    {
        UserInfo item = new UserInfo();
        item.Nickname = "tczq " + index;
        item.Golden = 999;
        item.Coin = 1234;
        // Only the placeholder at index 1 gets Sex set to true and prepared set to false.
        if (index == 1)
        {
            item.Sex = true;
            item.prepared = false;
        }

        item.leave = true;

        return item;
    }

    //把数据方向转换成角色视方向
    public static Orientation translateTheDir(SitDirection dataDir)
    {
        // Adding 4 keeps the difference non-negative before the modulo. For example, a seat value
        // of 1 with CurrentIdx at 3 gives (1-3+4)%4 = 2.
        int index = ((byte)dataDir - (byte)CurrentIdx + 4) % 4;
        return (Orientation)(byte)index;
    }

    public static Orientation translateTheDir(SitDirection targetDir, SitDirection oriDir)
    {
        int index = ((byte)targetDir - (byte)oriDir + 4) % 4;
        return (Orientation)(byte)index;
    }

    //把角色视方向转换成数据方向
    public static SitDirection reverseTranslateTheDir(Orientation viewDir)
    {
        // The inverse of translateTheDir: for view 2 with CurrentIdx at 3, (2+3)%4 = 1 gives back
        // the original seat value.
        int index = ((byte)viewDir + (byte)CurrentIdx) % 4;
        return (SitDirection)(byte)index;
    }

    public static SitDirection GetSitById(uint uid)
    {
        // Reads Uid on every slot, so all four entries must be non-null.
        for (byte i = 0; i < CardPlayers.Length; i++)
        {
            if (CardPlayers[i].Uid == uid)
            {
                return (SitDirection)i;
            }
        }
        // A uid that matches no player also returns East, so ExistUserById is needed to tell this
        // apart from a real East seat.
        return SitDirection.East;
    }

    public static bool ExistUserById(uint uid)
    {
        for (byte i = 0; i < CardPlayers.Length; i++)
        {
            if (CardPlayers[i].Uid == uid)
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsAllPlayersPrepared()
    {
        if (CardPlayers == null)
        {
            return false;
        }

        for (int i = 0; i < CardPlayers.Length; i++)
        {
            // Returns false at the first unprepared player. Right after Init the placeholder at
            // index 1 is unprepared, so this returns false until real player data replaces it.
            if (CardPlayers[i].prepared == false)
            {
                return false;
            }
        }

        return true;
    }
}
