// 主消息号
public enum MainMsgID : byte
{
    /// <summary>
    /// Same value 3 as Command.MDM_Game and WP_Main_MsgID_EN.Main_ID_Item.
    /// </summary>
    eMainMsgID_WPHall = 3,
}
