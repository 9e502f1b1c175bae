/*
 * Static list shared across scenes that holds room entry MsgItems until they are replayed.
 */
using System.Collections.Generic;
using Eldeto.Common;

//进入牌桌场景前收到的进入房间消息, 牌桌场景开始时重放
public class GlobalController
{
    public static List<MsgItem> UserComeInRoomEXMsgCache = new List<MsgItem>();
}
