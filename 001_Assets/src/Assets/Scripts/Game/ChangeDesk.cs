/*
 * Static state for one desk change: while CurrentInstance.IsDoing is set, HandleMeComeInRoomEX
 * claims the own room entry message, and InitAfterChangeDesk, which needs CurrentInstance set,
 * clears the flag and rebuilds the table.
 */
using Eldeto.Common;
using Eldeto.Game.MaJiang.Base;

//比赛中换桌: 换桌时自己的进入房间消息重新初始化牌桌
public class ChangeDesk
{
    public static ChangeDesk CurrentInstance = null;
    public static ushort LastRoomId;
    public static byte LastRoomStation;

    public bool IsDoing;

    //换桌期间的房间消息, 未处理的交给 MessageUtil
    public bool HandleMsg(object msg)
    {
        return false;
    }

    public static bool HandleMeComeInRoomEX(WP_WPServe_UserComeInRoomEX msg)
    {
        return CurrentInstance != null && CurrentInstance.IsDoing;
    }

    public static void InitAfterChangeDesk()
    {
        CurrentInstance.IsDoing = false;
        MaJiangGameModule.Instance.ChangeDeskInit();
    }
}
