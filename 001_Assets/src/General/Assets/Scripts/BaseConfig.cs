/*
 * Defines the per-game configuration contract: subclasses supply the game ID, server address list,
 * help text and hall UI objects, and may override the virtual hooks for login, tasks, matches,
 * rewards and money. Instance() builds one shared instance lazily from GameConfig and refreshes
 * server time only on that first build. Most virtual defaults do nothing or return fixed values; a
 * few read or write hall state such as the player's money and the global game state.
 */
using Eldeto.Common;
using Eldeto.gd;
using UnityEngine;

public abstract class BaseConfig {

    protected static BaseConfig mInstance;

    public abstract ushort GetGameID();
    public abstract string[] GetIpPort();
    public abstract string GetHelpContent(GameObject parent);
    public abstract void OnStartLogoScene(GameObject parent);
    public abstract GameObject InitHallTop();
    public abstract GameObject InitHallRoomList();
    public abstract GameObject InitHallUserGuide(string msg);
    public abstract void ShowConsummateAward();
    
    /// <summary>
    /// On the first call this fetches the GameConfig instance and calls ServerTime.UpdateTime.
    /// Later calls return the cached mInstance without updating server time again. Because
    /// mInstance is protected, a subclass that sets it before the first call skips both steps.
    /// </summary>
    public static BaseConfig Instance()
    {
        if (mInstance == null)
        {
            mInstance = GameConfig.Instance();
            ServerTime.UpdateTime();
        }

        return mInstance;
    }
    public virtual string GetColorSetingPath()
    {
        return "Text/colorsetting";
    }
    public virtual int GetLoginAniSpeed()
    {
        return 4;
    }
    public virtual void InitWhenLogin(CommModule common)
    {

    }
    public virtual void EnterAwardRoom()
    {

    }

    public virtual void EnterShop()
    {

    }

    /// <summary>
    /// The default money accessors read and write iMoney on HallLogic.m_selfinfo directly;
    /// overrides can point them at another balance.
    /// </summary>
    public virtual int GetMoney()
    {
        return HallLogic.m_selfinfo.iMoney;
    }

    public virtual void SetMoney(int money)
    {
        HallLogic.m_selfinfo.iMoney = money;
    }

    public virtual bool ClickRoom(ClickRoom c)
    {
        return false;
    }
    public virtual bool ShowHonor()
    {
        return false;
    }
    /// <summary>
    /// By default the response's iScore is used as the money value, and it is logged as a warning
    /// first.
    /// </summary>
    public virtual int GetCommonInfoResMoney(WPServer_CommonInfo_Res msg)
    {
        DebugManager.LogWarning("refresh use iscore: " + msg.iScore);
        return msg.iScore;
    }
    public virtual void taskShowTask()
    {

    }
    public virtual void taskShowNewTaskHint(GameObject gameObject)
    {
    }
    public virtual void taskSendGetAllTaskDataMsg(int p, int p_2)
    {

    }
    public virtual void taskHandleTaskMsgs(MsgItem item)
    {

    }
    public virtual void taskLoginTask(long userIDP,int version = 2)
    {

    }
    public virtual string getMoenyLevel(long money)
    {
        return "no impletement";
    }
    
    public virtual void RewardsAddLoginUiToHall()
    {
    }
    public virtual void RewardsAddMoneyCallBack(System.Action callBack)
    { }

    public virtual void HallStart() { }

    public virtual void LoginSuccess(uint uid) { }

    public virtual void HandleCutUserReturn(WP_WPServe_CutUser_Return ret)
    {
        GlobalData.gameState = emGameState.OnGame;
        DebugManager.Log("user cut return: " + ret.roomID + " station: " + ret.roomStation);
    }

    /// <summary>
    /// Only the Reenter and RoomChange cut-return types switch the game state to OnGame; any other
    /// type leaves it unchanged. The room and station are logged in every case.
    /// </summary>
    public virtual void HandleGlobalEnterRoomResp(WPServer_EnterRoomResp ret)
    {
        if (ret.CutReturnType == EM_CUT_RETURN_TYPE.Reenter
            || ret.CutReturnType == EM_CUT_RETURN_TYPE.RoomChange)
        {
            GlobalData.gameState = emGameState.OnGame;
        }
        DebugManager.Log("HandleGlobalEnterRoomResp: " + ret.roomID + " station: " + ret.roomStation);
    }

    public virtual int GetStartTipNum()
    {
        return 1;
    }

    public virtual bool IsMatchGaming
    {
        get { return false; }
    }

    public virtual void MatchInitWhenLogin()
    {
       
    }

    public virtual void MatchClearAfterGame()
    {
       
    }

    public virtual void MatchUpdateMoneyByRankResp(MatchRank_Unit[] rankList)
    {
      
    }
    
    public virtual void MatchOnShowLifeCallSuperfluousInterface(GameObject lifeObj)
    {
        
    }

    /// <summary>
    /// Returns four values in a fixed order: last score, gold ingots, honor and gold points, with
    /// the last two cast to int.
    /// </summary>
    public virtual int[] MatchGetSubTopValueList()
    {
        int[] values = new [] { Global.LastScore, HallLogic.SelfGoldIngots, (int)HallLogic.SelfHonor, (int)HallLogic.SelfGoldPoint };
        return values;
    }

    #region Message
    /// <summary>
    /// When a button object is passed, the message handler registers against it; with the default
    /// null, the parameterless Register is used.
    /// </summary>
    public void RegisterMsg(GameObject btnMsg = null)
    {
        if (btnMsg != null)
        {
            MessageHandler.Singleton.Register(btnMsg);
        }
        else
        {
            MessageHandler.Singleton.Register();
        }

    }

    public virtual void HasRequestedAnnounce()
    {

    }

    public virtual void ShowPropShop(GameObject parent)
    {

    }

    #endregion
}
