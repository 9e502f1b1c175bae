/*
 * Static state shared by the match module and read and written by the hall list, the popups and
 * the message handlers; values last for the app's lifetime unless reset, as IsMatchGaming is at
 * login.
 */
using System.Collections.Generic;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchData
    {
        public static uint EntryId = 0;
        public static bool IsMatchGaming = false;

        public static int SuperLimitNum = 0;
        public static int CurJoinNum = 0;
        public static List<MatchAwardUnit> MatchAward = new List<MatchAwardUnit>();

        public static int RankTotal = 0;
        /// <summary>
        /// Cleared when the hall room list is destroyed.
        /// </summary>
        public static MatchRank_Unit[] RankList = null;

        public static int TimeStartSeconds = 60;

        public static int TimeJoinNum = 100;

        public static int SelfRank = 0;

        public static int SelfLife = 0;

        public static int NeedAddLife = 0;

        public static byte ReliveTotal = 0;
        /// <summary>
        /// EventClickUse refuses a relive when this equals ReliveTotal.
        /// </summary>
        public static byte CurRelive = 0;

        public static string RoundHint = string.Empty;

        public const byte LeftRoomFlag = 0x01;

        public static byte GroupDeskStatus = 0;

        public static bool IsGameEndShowRank = true;
        public static int CanGradeNum = 0;

        public static int WaitBackLifeTime = 10;

        public static int GradeWaitPlayerNum = 0;


        public static int GradeSuccessWaitTime = 10;

        /// <summary>
        /// Set by ShowBaseScore, and only while a match is running.
        /// </summary>
        public static uint BaseScore = 0;

        public static Dictionary<string, string> AwardPicList = new Dictionary<string, string>();

        public static string MatchName = "谁是掼蛋王";
    }
}
