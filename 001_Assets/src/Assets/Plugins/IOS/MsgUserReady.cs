/*
 * Marks a player as ready by seat index and is serialised only as a Python pickle. Dumps writes an
 * object of class UserReadyMsg holding nMsgID and nIdx, and Loads reads nIdx back.
 */
using System;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgUserReady : MsgBase, IPickleDumpLoad
    {
        public MsgUserReady()
            : base(0x110000u)
        {
        }
        
        private byte m_Idx;
        public byte Idx
        {
            get { return m_Idx; }
            set { m_Idx = value; }
        }

        #region override 父类方法
        public override string ToString()
        {
            // Casts the index to SitDirection so logs show a readable seat.
            return string.Format("[MsgUserReady: Idx={0}]", (SitDirection)m_Idx);
        }
        #endregion

        #region IPickleDumpLoad 成员

        public string Dumps()
        {
            // Uses the same pickle layout as the other Dumps methods. The key nIdx is four
            // characters long, so its short-string length entry is _0x04 rather than the _0x06
            // used for nMsgID.
            return "(c__main__\nUserReadyMsg\nq" + PickleUtility.HEX_STR._0x01 + "oq" + PickleUtility.HEX_STR._0x02 + "}q" + PickleUtility.HEX_STR._0x03 +
                "(U" + PickleUtility.HEX_STR._0x06 + "nMsgIDq" + PickleUtility.HEX_STR._0x04 + PickleUtility.PkInt((int)m_MsgId) +
                "U" + PickleUtility.HEX_STR._0x04 + "nIdxq" + PickleUtility.HEX_STR._0x05 + PickleUtility.PkInt(m_Idx) + "ub.";
        }

        public void Loads(string msgStr, byte[] msgBuff)
        {
            // Narrows the parsed int to a byte, keeping only its low eight bits.
            Idx = (byte)PickleUtility.ParseIntMember(msgStr, msgBuff, "nIdx");
        }
        #endregion
    }
}
