/*
 * Builds a personal-activity message from a message type and its format arguments, stamps it with
 * a formatted time, and stores it in the personal message list kept by the base MessageManager.
 * InsertMessage calls CreateMessage, then reads the current list through GetMsgList, puts the new
 * entry at index 0 so the newest message comes first, and writes the whole list back with
 * SaveMsgList. CreateMessage picks a template per type, and then swaps the currency word in the
 * finished text depending on the hall's current game id.
 */
using System;
using System.Collections.Generic;

using Eldeto.Common;
/// <summary>
/// 个人消息管理类
/// 1.连续登陆奖励
/// 2.定时段登陆
/// 3.游戏时长
/// 4.积分低于xx，系统赠送
/// 5.参与活动
/// 6.强制退出房间
/// 7.成功充值
/// </summary>
public class PersonalMsgManager : MessageManager
{
    /// <summary>
    /// Inserting before saving means the saved list already holds the new entry, and repeated calls
    /// keep the newest message at the head.
    /// </summary>
    public static void InsertMessage(PersonalMessageType pType, params object[] args)
    {   
        Message message = CreateMessage(pType, args);
        DebugManager.Log("------------------插入一条个人动态消息------------------"+pType);
        List<Message> messageList = MessageManager.GetMsgList(MsgType.TYPE_PERSONAL);
        //消息插入列表顶部
        messageList.Insert(0,message);
        //保存消息至缓存
        SaveMsgList(MsgType.TYPE_PERSONAL,messageList);
       
    }

    /// <summary>
    /// Each case reads args by position, so callers must pass them in the template's order and
    /// count, e.g. PERSONAL_TYPE_CONTINUE_LOGIN with (3, 50) yields "连续登录3天，获得50积分！", while passing
    /// only one argument makes args[1] throw IndexOutOfRangeException.
    /// </summary>
    private static Message CreateMessage(PersonalMessageType pType, params object[] args) {
       Message message = new Message();
       message.Time = MessageManager.GetFormatTime2();

       switch (pType)
       {
           case PersonalMessageType.PERSONAL_TYPE_CONTINUE_LOGIN:
               message.Content = string.Format("连续登录{0}天，获得{1}积分！",args[0],args[1]);
               break;
           case PersonalMessageType.PERSONAL_TYPE_GAME_TIME:
               message.Content = string.Format("您领取了一次宝箱奖励，系统赠送您{0}积分！", args[0]);
               break;
           case PersonalMessageType.PERSONAL_TYPE_RECOVER_SCORE_MONEY:
               message.Content = string.Format("您的积分不足{0}，系统再赠送您{1}积分！", args[0],args[1]);
               break;
           case PersonalMessageType.PERSONAL_TYPE_JOIN_ACTIVITY:
               message.Content = string.Format("恭喜您，参与{0}活动，获得奖励{1}积分！",args[0],args[1]);
               break;
           case PersonalMessageType.PERSONAL_TYPE_FORCE_QUIT:
               message.Content = string.Format("您在游戏中强制退出了，系统扣除您{0}积分！",args[0]);
               break;
           case PersonalMessageType.PERSONAL_TYPE_SUCCESSFUL_RECHARGE:
               message.Content = string.Format("恭喜您，成功充值{0}积分！",args[0]);
               break;
           case PersonalMessageType.PERSONAL_TYPE_SPECIFIED_TIME_LOGIN:
               message.Content = string.Format("恭喜您在周末登录，获得{0}积分！",args[0]);
               break;
       }

       // The replacement runs on the finished string, so it also changes 积分 inside argument text
       // such as an activity name; ids 214 and 217 get 金币, 219 gets 筹码, and every other id keeps
       // 积分.
       if (HallModule.Singleton.GameId == 214 || HallModule.Singleton.GameId == 217)
        {
            message.Content = message.Content.Replace("积分", "金币");
       } 
	   if (HallModule.Singleton.GameId == 219)
        {
            message.Content = message.Content.Replace("积分", "筹码");
        } 
       return message;
    }
}
