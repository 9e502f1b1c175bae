/*
 * Packet layouts for the match feature. A final-match entry and a rank request can be both written
 * and read, and a rank list is only read. The rank list carries a count wNum and a 1024-byte
 * block, and its Items property hands both to ItemsHelper.GetItems to build RankInfo entries,
 * repeating that work on every read. Where a class has both packMsgBody and unpackMsgBody, the two
 * mirror each other field for field.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    /// <summary>
    /// 申请比赛排名
    /// </summary>
    public class WPServer_EnterFinalMatch : BasePacker
    {
        /// <summary>
        /// A uint and an int, 4 + 4 bytes, written and read in the same order.
        /// </summary>
        public const int _SIZE = 4 + 4;

        /*uint*/
        public uint dwUserID;
        public int iRank;       // 排名, 1开始

        protected override void packMsgBody()
        {
            base.packField(dwUserID);
            base.packField(iRank);
        }
        protected override void unpackMsgBody()
        {
            base.unpackField(out dwUserID);
            base.unpackField(out iRank);
        }
    }

    /// <summary>
    /// 请求比赛排名
    /// </summary>
    public class WPServer_MatchRankReq : BasePacker
    {
        /// <summary>
        /// Four 4-byte integers, 16 bytes.
        /// </summary>
        public const int _SIZE = 16;

        public int iGameID;
        public int iServerID;
        public int rankNum;
        public int iReserved1;

        protected override void packMsgBody()
        {
            base.packField(iGameID);
            base.packField(iServerID);
            base.packField(rankNum);
            base.packField(iReserved1);
        }
        protected override void unpackMsgBody()
        {
            base.unpackField(out iGameID);
            base.unpackField(out iServerID);
            base.unpackField(out rankNum);
            base.unpackField(out iReserved1);
        }
    }

    /// <summary>
    /// One entry inside WPServer_MatchRankList.chrDBOutput, built from that block by
    /// ItemsHelper.GetItems.
    /// </summary>
    public class RankInfo: BasePacker
    {
        public const int _SIZE = 11;

        public uint dwUserID;
        public ushort iRank;
        public byte[] _strNickName = new byte[33];
        public uint dwMoney;

        public string strNickName { get { return Utils.Utf8BytesToUtf8String(_strNickName); } }

        /// <summary>
        /// The wire order is user ID, rank, money, nickname, which differs from the order in which
        /// the fields are declared.
        /// </summary>
        protected override void unpackMsgBody()
        {
            base.unpackField(out dwUserID);
            base.unpackField(out iRank);
            base.unpackField(out dwMoney);
            base.unpackField(out _strNickName);
        }
    }

    /// <summary>
    /// 比赛排名
    /// </summary>
    public class WPServer_MatchRankList : BasePacker
    {
        public const int _SIZE = 4 + 4 + 2 + 2 + 1024;

        /// <summary>
        /// 比赛排名协议数据描述
        /// </summary>
        public enum eLFlag    // flag
        {
            /// <summary>
            /// The three values are separate bits, 0x01, 0x02 and 0x04, so several can be set at
            /// once in flag.
            /// </summary>
            eLFlag_Head = 0x01, // 查询玩家信息过了
            eLFlag_Body = 0x02, // 该玩家信息在聊天数据块中
            eLFlag_Tail = 0x04,
        }

        /*int*/
        public int iGameID;
        public int iServerID;

        /*ushort*/
        public ushort flag;     // 标记, 查询信息包数
        public ushort wNum;     // dbOutput数组里玩家数目

        /*byte[]*/
        public byte[] chrDBOutput = new byte[1024];

        /// <summary>
        /// Parses wNum entries from chrDBOutput each time the getter runs; nothing is cached in
        /// this class.
        /// </summary>
        public List<RankInfo> Items
        { get { return ItemsHelper.GetItems<RankInfo>(chrDBOutput, wNum); } }

        /// <summary>
        /// The header fields come first, 4 + 4 + 2 + 2 bytes, and then the full 1024-byte block is
        /// read whatever wNum is.
        /// </summary>
        protected override void unpackMsgBody()
        {
            base.unpackField(out iGameID);
            base.unpackField(out iServerID);
            base.unpackField(out flag);
            base.unpackField(out wNum);
            base.unpackField(chrDBOutput);
        }
    }
}
