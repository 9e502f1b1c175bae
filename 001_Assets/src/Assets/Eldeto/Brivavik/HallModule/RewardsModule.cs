/*
 * Handles common-category server messages for the rewards UI. A recovery notice is cached and
 * later shown as a popup. A money adjustment for the logged-in user is written into several global
 * user records. Every message that gets past the category check is then passed to an optional
 * per-instance handler. The static handler registered in Awake reaches the live component only
 * through the static self field, so a recovery notice arriving with no instance is kept until one
 * exists. Money changes, here or through RefreshUserMoney, end by firing the static refresh event,
 * whose subscribers belong to the scene they subscribed in.
 */
using UnityEngine;
using Eldeto.Common;
using System;

public class RewardsModule : MonoBehaviour
{
    public const string TEXT_PATH = "Text/module";
    public const float BASE_Z = -100f;

    /// <summary>
    /// Set in Awake to the latest awakened instance; the static HandleMsgs reaches instance members
    /// only through it.
    /// </summary>
    static RewardsModule self = null;
    protected UiMsgHandler m_Handler;

    //监听游戏币刷新
    static System.Action s_RefreshMoneyCallBack = null;
    static string LastCallSceneName = string.Empty;
    /// <summary>
    /// Subscribing from a scene other than the recorded one first drops every earlier subscriber.
    /// For example, subscribe in scene A, load scene B and subscribe again, and only the scene B
    /// handler remains.
    /// </summary>
    public static event System.Action RefreshMoneyCallBack
    {
        add
        {
            if (!Application.loadedLevelName.Equals(LastCallSceneName))
            {
                s_RefreshMoneyCallBack = null;
                LastCallSceneName = Application.loadedLevelName;
            }
            s_RefreshMoneyCallBack += value;
        }
        remove { s_RefreshMoneyCallBack -= value; }
    }
    /// <summary>
    /// A recovery message waiting to be shown and the Time.time it arrived; Start shows it at once,
    /// Update after more than a second.
    /// </summary>
    protected static MsgItem s_RecoveryMsg = null;
    protected static float s_RecoveryTime = 0f;

    public const string BASE_PATH = "";

    public static short GameId
    {
        get { return (short)GlobalData.GAME_ID; }
    }

    public static uint LoginUserId
    {
        get { return (uint)GlobalData.CurrentUser.Uid; }
    }

    void Awake()
    {
        self = this;
        CommModule.AddStaticUiMsgHandler(HandleMsgs);
    }

    void Start()
    {
        // Shows a recovery message that arrived before this instance existed.
        HandleCachedRecoveryMsg();
    }

    void Update()
    {
        if (s_RecoveryMsg != null)
        {
            // A message cached at Time.time 5.0 is shown on the first frame after 6.0, then
            // cleared.
            if (Time.time - s_RecoveryTime > 1f)
            {
                HandleCachedRecoveryMsg();
            }
        }
    }

    /// <summary>
    /// Returns true when the message counts as consumed; only COMM-category messages are examined.
    /// </summary>
    protected static bool HandleMsgs(MsgItem item)
    {
        if (item.idMain != (int)MessageCategory.COMM)
        {
            return false;
        }

        if (item.idSub == (byte)0xA8 )
        {
            Log("RewardsModule----WPServer_RecoverCury");
            // Any earlier cached recovery message is shown first so the new one can take its slot
            // without being lost.
            if (self != null)
            {
                self.HandleCachedRecoveryMsg();
            }

            s_RecoveryMsg = item;
            s_RecoveryTime = Time.time;

            return true;
        }

        // The update goes on to the instance handler whatever the user; only the current user's
        // records change.
        if (item.idSub == (byte)WPSubMessage.SUB_WPServer_ADJUSTMONEY)
        {
            var info = (WP_WPServerUpdateScoreMoney)item.msg;
            Log("RewardsModule----WP_WPServerUpdateScoreMoney--userid=" + info._userID + "; money=" + info.eMoney);
            if (info._userID == GlobalData.CurrentUser.Uid)
            {
                // The same eMoney value is written to all four records, including the score field.
                GlobalData.CurrentUser.Coin = info.eMoney;
                SelfUserInfo.Coin = (int)info.eMoney;
                HallLogic.m_selfinfo.iMoney = info.eMoney;
                HallLogic.m_selfinfo.iScores = info.eMoney;

                CallRefreshMoneyBack();
            }
        }

        // Handler exceptions are logged, not rethrown, and the message counts as handled even when
        // the handler threw.
        if (self != null && self.m_Handler != null)
        {
            try
            {
                self.m_Handler(item);
            }
            catch (Exception e)
            {
                Log(e.ToString());
            }
            return true;
        }
        return false;
    }

    public static void Log(string txt)
    {
        FileLog.Log("RewardModule", FileLog.Level.I, string.Empty, txt);
    }

    /// <summary>
    /// Fires only while the current scene is the one subscribers registered in, so handlers left
    /// over from an earlier scene are not called.
    /// </summary>
    static void CallRefreshMoneyBack()
    {
        if (s_RefreshMoneyCallBack != null && Application.loadedLevelName.Equals(LastCallSceneName))
        {
            s_RefreshMoneyCallBack();
        }
    }

    /// <summary>
    /// Removing before adding keeps a handler from being added twice, so repeated registration
    /// still calls it once per message.
    /// </summary>
    public void RegisterMsgHandler(UiMsgHandler handler)
    {
        if (m_Handler == null)
        {
            m_Handler = handler;
        }
        else
        {
            if (m_Handler != null)
            {
                m_Handler -= handler;
            }
            m_Handler += handler;
        }
    }

    public void UnRegisterMsgHandler(UiMsgHandler handler)
    {
        if (m_Handler != null)
        {
            m_Handler -= handler;
        }
    }

    public void SendMsg(object msg)
    {
        HallModule.Singleton.SendMsg(msg, 100);
    }

    public void ShowTopPopText(string txt)
    {
        PopMessageUtil.showPopMessage(txt, PopMessageUtil.PopMessageType.TIP);
        DebugManager.LogError("ShowTopPopText: {0}", txt);
    }

    /// <summary>
    /// Adds priseNum to one field chosen by prizeType; an unknown type only logs, yet the refresh
    /// event still fires.
    /// </summary>
    public static void RefreshUserMoney(int priseNum, int prizeType)
    {
        if (prizeType == (byte)EM_MONEY_TYPE.GOLDEN)
        {
            GlobalData.CurrentUser.Golden += priseNum;
            Log("-------RewardsModule.cs-----RefreshUserMoney---Golden=" + GlobalData.CurrentUser.Golden + "---priseNum=" + priseNum);
        }
        else if (prizeType == (byte)EM_MONEY_TYPE.COIN)
        {
            // Only HallLogic's iMoney changes in this branch; the logged Coin is read from
            // GlobalData.
            HallLogic.m_selfinfo.iMoney += priseNum;
            Log("-------RewardsModule.cs-----RefreshUserMoney---Coin=" + GlobalData.CurrentUser.Coin + "---priseNum=" + priseNum);
        }
        else if (prizeType == (byte)EM_MONEY_TYPE.SCORE)
        {
            HallLogic.m_selfinfo.iScores += priseNum;
            Log("-------RewardsModule.cs-----RefreshUserMoney---Score=" + HallLogic.m_selfinfo.iScores + "---priseNum=" + priseNum);
        }
        else
        {
            Log("------RewardsModule.cs----RefreshUserMoney----not handle this prize type---" + prizeType + "--" + (EM_MONEY_TYPE)prizeType);
            Debug.LogError("------RewardsModule.cs----RefreshUserMoney----not handle this prize type---" + prizeType + "--" + (EM_MONEY_TYPE)prizeType);
        }
        CallRefreshMoneyBack();
    }

    protected void HandleCachedRecoveryMsg()
    {
        // Clearing after display makes a second call do nothing.
        if (s_RecoveryMsg == null)
        {
            return;
        }

        HandleRecoveryMsg( (WPServer_RecoverCury)s_RecoveryMsg.msg );
        s_RecoveryMsg = null;
    }

    protected void HandleRecoveryMsg(WPServer_RecoverCury msg)
    {
        Log("------HandleRecoveryMsg------msg.iValvecrny=" + msg.iValvecrny + "---msg.iPriseNum=" + msg.iPriseNum);
        string txt = GetLanguageText("rewards_recovercury");
        // The localized template's placeholders valvecrny and prizenum are replaced with the
        // message's numbers.
        txt = txt.Replace("valvecrny", msg.iValvecrny.ToString()).Replace("prizenum", msg.iPriseNum.ToString());
        PopMessageUtil.showPopMessage(txt, PopMessageUtil.PopMessageType.TIP);
    }

    void OnDestroy()
    {
        if ( CommModule.Singleton != null )
        {
            CommModule.Singleton.UnRegUiMsgHandler(HandleMsgs);
        }
    }

    public static string GetLanguageText(string key)
    {
        return TextManager.GetLanguageText(TEXT_PATH, key);
    }

    public static void AppendLoginRewards()
    {
        DayDoPanel.Show(true);
    }
}
