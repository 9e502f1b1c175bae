/*
 * Packet layouts for game and room control. They cover cut notices, leave and room-index requests,
 * room state updates, jetton and bank money queries, per-server score limits, per-room fee notices
 * and online user counts. Request types only write in packMsgBody and reply types only read in
 * unpackMsgBody, and each _SIZE is the sum of its field widths. The score-limit list arrives as a
 * count plus a 1024-byte block, which Items turns into ST_GameScoreLimit objects through
 * ItemsHelper.GetItems on each read.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    #region 单个游戏输赢上下限
    public class WP_Bank_Server_Cut : BasePacker
    {
        public const int _SIZE = 1;

        /// <summary>
        /// Read as a byte and exposed as OP through CutType.
        /// </summary>
        public byte byCutType;     // 剔出类型

        /// <summary>
        /// 剔出类型
        /// </summary>
        public enum OP
        {
            EM_CUT_MAINSERVER = 0,     // 主服务器被踢出
            EM_CUT_GAMESERVER = 1,     // 游戏服务器被踢出
            /// <summary>
            /// These alias names share the values 0 and 1 with the two base members, so a byCutType
            /// of 0 matches several names.
            /// </summary>
            CUT_USER = EM_CUT_MAINSERVER, OP_CUT_USER_CUT = CUT_USER,
            CUT = EM_CUT_MAINSERVER, OP_Shutdown = EM_CUT_MAINSERVER, OP_Free = EM_CUT_GAMESERVER,
        }

        /// <summary>
        /// Any byte is cast without a check, and values other than 0 and 1 stay numeric.
        /// </summary>
        public OP CutType { get { return (OP)byCutType; } }

        protected override void unpackMsgBody()
        {
            base.unpackField(out byCutType);
        }

        public override string ToString()
        {
            // Several OP names share a value, so Enum.ToString picks one of them, and which one it
            // picks is not guaranteed.
            return string.Format("{0}: {1}({2})", base.ToString(), byCutType, CutType);
        }
    }

    /// <summary>
    /// 个人请求离开房间
    /// </summary>
    public class WPServer_Special_LeftRoom : BasePacker
    {
        public const int _SIZE = 1;

        public byte byRequest;

        protected override void packMsgBody()
        {
            base.packField(byRequest);
        }
    }

    /// <summary>
    /// 客户端请求房间号
    /// </summary>
	public class WPServer_ClientRoomIndex : BasePacker
    {
        public const int _SIZE = 1;

        public byte byIndex;

        protected override void packMsgBody()
        {
            base.packField(byIndex);
        }
    }

    /// <summary>
    /// 更新游戏房间信息
    /// </summary>
    public class WPServer_UpdateRoomState : BasePacker
    {
        /// <summary>
        /// 1 + 2 = 3 bytes: the room index byte, then the 16-bit info word.
        /// </summary>
        public const int _SIZE = 3;

        public byte byIndex;
        public ushort iRoomInfo;

        protected override void unpackMsgBody()
        {
            base.unpackField(out byIndex);
            base.unpackField(out iRoomInfo);
        }
    }

    /// <summary>
    /// 大厅游戏房间统计金额请求
    /// </summary>
    public class WPServer_Get_JettonMoney : BasePacker
    {
        /// <summary>
        /// 4 + 2 = 6 bytes: the user ID, then the game ID.
        /// </summary>
        public const int _SIZE = 4 + 2;

        public uint dwUserID;
        public ushort wGameID;

        protected override void packMsgBody()
        {
            base.packField(dwUserID);
            base.packField(wGameID);
        }
    }

    /// <summary>
    /// 大厅游戏房间统计金额请求Resp
    /// </summary>
	public class WPServer_Res_JettonMoney : BasePacker
    {
        /// <summary>
        /// Three 4-byte ints, 12 bytes.
        /// </summary>
        public const int _SIZE = 4 * 3;

        public enum _RES
        {
            eFail = -1,
            eSuccess = 0,
        }

        public int iRes;
        public int iJettonMoney;
        public int iBankMoney;

        /// <summary>
        /// Only iRes 0 counts as success; the money fields are read whatever the result is.
        /// </summary>
        public bool Success { get { return iRes == (int)_RES.eSuccess; } }

        protected override void unpackMsgBody()
        {
            base.unpackField(out iRes);
            base.unpackField(out iJettonMoney);
            base.unpackField(out iBankMoney);
        }
    }

    /// <summary>
    /// 活动游戏服的金币限制
    /// </summary>
    public class ST_GameScoreLimit : BasePacker
    {
        /// <summary>
        /// 2 + 4 + 4 = 10 bytes per entry in WPServer_ScoreLimitList.listInfo.
        /// </summary>
        public const int _SIZE = 2 + 4 + 4;

        public ushort serverID;
        public int iLowLimit;
        public int iHighLimit;

        protected override void unpackMsgBody()
        {
            base.unpackField(out serverID);
            base.unpackField(out iLowLimit);
            base.unpackField(out iHighLimit);
        }

        /// <summary>
        /// Right-aligns both limits to six characters and shows a half-open range, so limits of 100
        /// and 5000 print as "[   100,   5000)".
        /// </summary>
        public override string ToString()
        {
            // serverId=0, limit=[       0,      0)
            return string.Format("{0}: serverId={1}, limit=[{2,6}, {3,6})", base.ToString(), serverID, iLowLimit, iHighLimit);
        }
    }

    /// <summary>
    /// 游戏服金币限制列表
    /// </summary>
    public class WPServer_ScoreLimitList : BasePacker
    {
        /// <summary>
        /// At 10 bytes per entry, the 1024-byte block holds at most 102 whole ST_GameScoreLimit
        /// records.
        /// </summary>
        public const int _SIZE = 2 + 1024;

        public ushort wUserNum;
        public byte[] listInfo = new byte[1024];

        protected override void unpackMsgBody()
        {
            base.unpackField(out wUserNum);
            base.unpackField(listInfo);
        }

        /// <summary>
        /// Parses wUserNum entries from listInfo on every read, and ToString reads it too.
        /// </summary>
        public List<ST_GameScoreLimit> Items
        { get { return ItemsHelper.GetItems<ST_GameScoreLimit>(listInfo, wUserNum); } }

        public override string ToString()
        {
            return FmtHelper.ToString(base.ToString(), Items, true);
        }
    }
    /// <summary>
    /// Same layout and reads as WPServer_ScoreLimitList; only the size constant is redeclared, with
    /// the same value.
    /// </summary>
    public class WPServer_ScoreLimit : WPServer_ScoreLimitList { public new const int _SIZE = 2 + 1024; }
    #endregion

    #region 单个房间缴费控制通知
    public class WPServer_Room_GameFee : BasePacker
    {
        /// <summary>
        /// Four 4-byte ints, 16 bytes, read in the declared order.
        /// </summary>
        public const int _SIZE = 4 * 4;

        public int   iRoundGameTime;// 本轮游戏时长
        public int   iTotalGameTime;// 连续游戏时长
        public int   iRoundGameFee;	// 本轮游戏费用
        public int   iTotalGameFee;	// 连续游戏费用

        protected override void unpackMsgBody()
        {
            base.unpackField(out iRoundGameTime);
            base.unpackField(out iTotalGameTime);
            base.unpackField(out iRoundGameFee);
            base.unpackField(out iTotalGameFee);
        }
    }

    public class WPServer_Room_OnlineFee : BasePacker
    {
        /// <summary>
        /// Two signed 16-bit counts, 4 bytes.
        /// </summary>
        public const int _SIZE = 2 * 2;

        public short sRoundOnlineNum;// 本轮在线人数
        public short sTotalOnlineNum;// 连续在线人数

        protected override void unpackMsgBody()
        {
            base.unpackField(out sRoundOnlineNum);
            base.unpackField(out sTotalOnlineNum);
        }
    }
    #endregion

    public class WPServer_Req_GameUser_Num : BasePacker
    {
        /// <summary>
        /// The body is just the 16-bit game ID.
        /// </summary>
        public const int _SIZE = 2;

        public ushort wGameID;

        protected override void packMsgBody()
        {
            base.packField(wGameID);
        }
    }

    /// <summary>
    /// 游戏在线人数请求Resp
    /// </summary>
    public class WPServer_Resp_GameUser_Num : BasePacker
    {
        /// <summary>
        /// 2 * 3 = 6 bytes: a 4-byte iRes followed by the 2-byte wUserNum.
        /// </summary>
        public const int _SIZE = 2 * 3;

        public enum _RES
        {
            eFail = -1,
            eSuccess = 0,
        }

        public int iRes;
        public ushort wUserNum;

        /// <summary>
        /// Only iRes 0 counts as success; -1 and any other value give false.
        /// </summary>
        public bool Success { get { return iRes == (int)_RES.eSuccess; } }

        protected override void unpackMsgBody()
        {
            base.unpackField(out iRes);
            base.unpackField(out wUserNum);
        }
    }
}
