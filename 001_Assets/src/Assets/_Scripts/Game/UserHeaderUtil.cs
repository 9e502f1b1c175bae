/*
 * Draws the four seat headers from GamingData.CardPlayers at prepare or gaming positions chosen by
 * currentType, which assignUser sets before redrawing every seat. It also tracks one open user
 * info panel with its seat and updates the own win count and rate.
 */
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

//牌桌四个座位的头像(昵称, 金币, 头像, 托管), 准备时和游戏中的位置不同
public class UserHeaderUtil
{
    public enum UserHeaderPositionType { prepare, gaming }

    public static UserHeaderPositionType currentType = UserHeaderPositionType.prepare;
    private static GameObject s_InfoPanel;
    /// <summary>
    /// A value of -1 means no info panel is open; HideUserInfoPanel restores it.
    /// </summary>
    private static int s_InfoIndex = -1;

    public static Transform GetHeader(int seat)
    {
        return GameRootPanel.Instance.transform.Find("Header_" + GamingData.translateTheDir((SitDirection)seat));
    }

    public static Vector3 GetGamingHeaderPos(Orientation dir)
    {
        switch (dir)
        {
            case Orientation.Self: return new Vector3(-380, -140, 0);
            case Orientation.Right: return new Vector3(380, 60, 0);
            case Orientation.Against: return new Vector3(240, 190, 0);
        }
        // Any other orientation falls through to (-380, 60).
        return new Vector3(-380, 60, 0);
    }

    private static Vector3 GetPrepareHeaderPos(Orientation dir)
    {
        switch (dir)
        {
            case Orientation.Self: return new Vector3(0, -120, 0);
            case Orientation.Right: return new Vector3(300, 0, 0);
            case Orientation.Against: return new Vector3(0, 140, 0);
        }
        // Any other orientation falls through to (-300, 0).
        return new Vector3(-300, 0, 0);
    }

    public static void ini()
    {
        currentType = UserHeaderPositionType.prepare;
        HideUserInfoPanel();
    }

    public static void iniRoomUser()
    {
        for (int i = 0; i < 4; i++)
        {
            comeIn(i);
        }
    }

    public static void assignUser(UserHeaderPositionType type)
    {
        currentType = type;
        iniRoomUser();
    }

    public static void comeIn(int seat)
    {
        if (GameRootPanel.Instance == null) return; // no table up (a seat's message in the hall): the table draws the seats when it opens
        UserInfo user = GamingData.CardPlayers[seat];
        Transform header = GetHeader(seat);
        // The header of an empty or departed seat is hidden before returning, so a stale name does
        // not stay on screen.
        header.gameObject.SetActive(user != null && !user.leave);
        if (user == null || user.leave)
            return;
        Orientation dir = GamingData.translateTheDir((SitDirection)seat);
        // The position follows currentType; Self, for example, sits at (0, -120) while preparing
        // and at (-380, -140) in play.
        header.localPosition = currentType == UserHeaderPositionType.gaming ? GetGamingHeaderPos(dir) : GetPrepareHeaderPos(dir);
        header.Find("name").GetComponent<UILabel>().text = user.Nickname;
        header.Find("money").GetComponent<UILabel>().text = user.Money.ToString();
        header.Find("head").GetComponent<UISprite>().spriteName = user.Sex ? "nan1" : "nv1";
        // The banker mark shows only in the gaming layout, on the seat equal to GamingData.Banker.
        header.Find("banker").gameObject.SetActive(currentType == UserHeaderPositionType.gaming && GamingData.Banker == (SitDirection)seat);
        GameObject click = header.Find("header").gameObject;
        HeadClick hc = click.GetComponent<HeadClick>();
        // The click component is added once and reused; each redraw resets its seat and enables
        // it.
        if (hc == null)
            hc = click.AddComponent<HeadClick>();
        hc.direction = (byte)seat;
        hc.Enable = true;
    }

    public static void UserLeave(int seat)
    {
        if (GameRootPanel.Instance == null) return;
        GetHeader(seat).gameObject.SetActive(false);
    }

    public static void InitUserByTableUserEx()
    {
        iniRoomUser();
    }

    public static void caculateWin(UserInfo user)
    {
        // Integer percent truncates: 7 wins of 9 give 700/9 = 77, stored as "77%", and no games
        // give "0%" instead of a division by zero.
        user.win = (user.totalGameNumber > 0 ? user.winNumber * 100 / user.totalGameNumber : 0) + "%";
    }

    //一局结束: 更新自己的局数和胜率
    public static void updateUserWin()
    {
        UserInfo me = GamingData.CardPlayers[(int)GamingData.CurrentIdx];
        me.totalGameNumber++;
        // A win is counted when HuUtil.hasHu is set at the end of the round.
        if (HuUtil.hasHu)
            me.winNumber++;
        caculateWin(me);
        GameMain.TotalGameNum = me.totalGameNumber;
        GameMain.MyWinRate = me.win;
    }

    public static void RefreshMyHeadMoney()
    {
        // Copies the own coin total from GameMain, then redraws the own header with it.
        GamingData.CardPlayers[(int)GamingData.CurrentIdx].Money = GameMain.Coin;
        comeIn((int)GamingData.CurrentIdx);
    }

    public static void SetRobotHeadSprite(SitDirection seat, bool isRobot)
    {
        GetHeader((int)seat).Find("robot").gameObject.SetActive(isRobot);
    }

    public static int getCurrentUserInfoPanelIndex()
    {
        return s_InfoIndex;
    }

    public static void setCurrentUserInfoPanel(GameObject panel, byte seat)
    {
        s_InfoPanel = panel;
        s_InfoIndex = seat;
    }

    public static void HideUserInfoPanel()
    {
        // With no panel open, this only resets the index to -1.
        if (s_InfoPanel != null)
            s_InfoPanel.SetActive(false);
        s_InfoPanel = null;
        s_InfoIndex = -1;
    }

    //断线: 提示后返回大厅
    public static void showOffLineDialog()
    {
        // Either button exits the game and returns to RoomChoose, since isOK is ignored.
        Dialog.Show(GameMain.Get("offline"), delegate(bool isOK)
        {
            MaJiangGameModule.Instance.ExitGame();
            SceneManager.LoadAppScenes("RoomChoose");
        });
    }
}
