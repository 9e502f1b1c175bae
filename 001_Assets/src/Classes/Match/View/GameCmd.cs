/*
 * Main and sub message numbers that the match waiting screen checks, kept as two nested enums.
 */
namespace Eldeto.Common
{
    // 比赛等待界面关心的消息号
    public class GameCmd
    {
        public enum Main { Main_WPRoom = 3, Main_Message = 7 }
        public enum Sub { Sub_HallLogin = 37, Sub_Hint_Msg_EX = 50, Sub_UserComeInRoomEX = 94, Sub_ServerNeedCut = 144, Sub_Match_MatchActResp = 37 }
    }
}
