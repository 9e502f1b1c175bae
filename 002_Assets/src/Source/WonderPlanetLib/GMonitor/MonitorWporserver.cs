/*
 * Decodes two server messages that share the same 28-byte player record: a 4-byte user ID, an
 * 8-byte honour total and four 4-byte user-data ints. Each class reads its fields in unpackMsgBody
 * in declaration order. Each class then exposes the honour total, and through HonourChanged it
 * exposes the first user-data slot as the honour delta. The two classes differ only in the command
 * they answer, so a layout change to one normally needs the same change in the other.
 */
using System;

namespace Eldeto.Common
{
    /// <summary>
    /// 玩家额外信息更新 CMD_WP_WPServer_UpdateSpecial = 219, 对应SERVER_CMD_WP_WP_UPDATESPECIAL
    /// </summary>
    public class WP_WPServer_UpdateSpecial : BasePacker
    {
        /// <summary>
        /// 4 + 8 + 4 + 4 + 4 + 4 = 28 bytes, the sum of the six field widths read in unpackMsgBody.
        /// </summary>
        public const int _SIZE = 4 + 8 + 4 + 4 + 4 + 4;

        public uint userID = 0;
        public long i64Honour = 0;
        public int iUserData0 = 0;
        public int iUserData1 = 0;
        public int iUserData2 = 0;
        public int iUserData3 = 0;

        protected override void unpackMsgBody()
        {
            // The call order fixes the wire layout; swapping two of these lines would put one
            // field's bytes into another field.
            unpackField(out userID);
            unpackField(out i64Honour);
            unpackField(out iUserData0);
            unpackField(out iUserData1);
            unpackField(out iUserData2);
            unpackField(out iUserData3);
        }

        /// <summary>
        /// 玩家荣誉值
        /// </summary>
        public Int64 HonourAll { get { return i64Honour; } }

        /// <summary>
        /// 荣誉值改变值，逻辑端也可以理解为是新产生的荣誉
        /// </summary>
        public int HonourChanged { get { return iUserData0; } }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}, {4}, {5}, {6}",
                base.ToString(), userID, i64Honour,
                iUserData0, iUserData1, iUserData2, iUserData3);
        }
    }


    /// <summary>
    /// 应答玩家额外信息请求 CMD_WP_WPSERVER_RESP_EXTRAINFO = 220, 对应SERVER_CMD_WP_WP_RESPEXTRAINFO
    /// </summary>
    public class WP_WPServer_RespExtraInfo : BasePacker
    {
        /// <summary>
        /// Same 28-byte layout and read order as WP_WPServer_UpdateSpecial.
        /// </summary>
        public const int _SIZE = 4 + 8 + 4 + 4 + 4 + 4;
        
        public uint userID = 0;
        public Int64 i64Honour = 0;
        public Int32 iUserData0 = 0;
        public Int32 iUserData1 = 0;
        public Int32 iUserData2 = 0;
        public Int32 iUserData3 = 0;
        
        protected override void unpackMsgBody()
        {
            unpackField(out userID);
            unpackField(out i64Honour);
            unpackField(out iUserData0);
            unpackField(out iUserData1);
            unpackField(out iUserData2);
            unpackField(out iUserData3);
        }

        /// <summary>
        /// 玩家荣誉值
        /// </summary>
        public Int64 HonourAll { get { return i64Honour; } }

        /// <summary>
        /// 荣誉值改变值，逻辑端也可以理解为是新产生的荣誉
        /// </summary>
        public int HonourChanged { get { return iUserData0; } }

        /// <summary>
        /// Prints the base description and then all six raw fields, including the three user-data
        /// slots that have no named accessor.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}, {4}, {5}, {6}",
                base.ToString(), userID, i64Honour,
                iUserData0, iUserData1, iUserData2, iUserData3);
        }
    }
}
