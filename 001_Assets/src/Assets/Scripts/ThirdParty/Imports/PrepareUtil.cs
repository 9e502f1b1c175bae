/*
 * Runs the ready phase from GamingData.CardPlayers: ini clears the own flag and shows the button,
 * PrepareAction sends ready and marks the own seat, and completePrepare hides everything at start.
 * The button and the seat hints are looked up by name under PanelRoot on every call.
 */
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

//准备: 准备按钮(带离开倒计时)和各座位的"已准备"标记
public class PrepareUtil
{
    private static GameObject PrepareButton
    {
        get { return GameObject.Find("PanelRoot").transform.Find("PrepareButton").gameObject; }
    }

    private static GameObject GetHint(int seat)
    {
        return GameObject.Find("PanelRoot").transform.Find("Prepared_" + GamingData.translateTheDir((SitDirection)seat)).gameObject;
    }

    public static void ini()
    {
        // This is cleared before Prepare runs, so the button is shown and not hidden.
        GamingData.CardPlayers[(int)GamingData.CurrentIdx].prepared = false;
        hidePreparedHint();
        Prepare();
    }

    //显示准备按钮
    public static void Prepare()
    {
        GameObject button = PrepareButton;
        // A player who is already ready gets no button, and the hints are left as they are.
        if (GamingData.CardPlayers[(int)GamingData.CurrentIdx].prepared)
        {
            button.SetActive(false);
            return;
        }
        button.SetActive(true);
        // The leave countdown is added only once, even if Prepare runs again.
        if (button.GetComponent<PrepareLeaveTime>() == null)
            button.AddComponent<PrepareLeaveTime>();
        showPreparedHint();
    }

    //点击准备
    public static void PrepareAction()
    {
        MaJiangGameModule.Instance.DoReady();
        GamingData.CardPlayers[(int)GamingData.CurrentIdx].prepared = true;
        GameObject button = PrepareButton;
        // The countdown component is removed so that the next Prepare adds a new one.
        if (button.GetComponent<PrepareLeaveTime>() != null)
            Object.Destroy(button.GetComponent<PrepareLeaveTime>());
        button.SetActive(false);
        showPreparedHint();
    }

    public static void autoStart()
    {
        if (GameMain.IsAutoStart)
            PrepareAction();
    }

    //游戏开始 (结算时也调用); 自己的准备标记留到牌局结束: 被踢时据此选原因
    public static void completePrepare()
    {
        PrepareButton.SetActive(false);
        hidePreparedHint();
        // With the own seat at 2 during play, seats 0, 1 and 3 are cleared and seat 2 keeps its
        // flag; at GameEnd all four are cleared.
        for (int i = 0; i < 4; i++)
            if (i != (int)GamingData.CurrentIdx || MaJiangGameModule.Instance.GameState == MjGameStateType.GameEnd)
                GamingData.CardPlayers[i].prepared = false;
    }

    public static void showPreparedHint()
    {
        for (int i = 0; i < 4; i++)
        {
            UserInfo user = GamingData.CardPlayers[i];
            // An empty or departed seat gets no hint even if its flag is set.
            GetHint(i).SetActive(user != null && !user.leave && user.prepared);
        }
    }

    public static void hidePreparedHint()
    {
        for (int i = 0; i < 4; i++)
            HideOnePreparedHint(i);
    }

    public static void HideOnePreparedHint(int seat)
    {
        GetHint(seat).SetActive(false);
    }
}
