/*
 * Defines the messages for setting a base score. One carries the proposed base score, a timeout, a
 * state value and a seat. The other two carry no fields, so only the message id passed to MsgBase
 * tells agreement apart from refusal.
 */
using System;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 设置分数底呼叫消息
    /// </summary>
    public class MsgUserScoreSetting : MsgBase
    {
        private uint 	m_BaseScore = 0;
        /// <summary>
        /// Held as a byte but sent as a four-byte uint. UnPack reads four bytes and casts back,
        /// keeping only the low eight bits, so a received 300 becomes 44.
        /// </summary>
        private byte 	m_TimeOut = 0;
        private uint 	m_State = 0;
        private byte  m_UserIdx = 0;
        public MsgUserScoreSetting() : base ((uint)MaJiangMsgDef.MSGID_SCORE_MGR_SETTING) {}
        public uint State { get { return m_State; } set { m_State = value; } }
        public SitDirection UserIdx { get { return (SitDirection)m_UserIdx; } set{ m_UserIdx = (byte)value; } }
        public uint BaseScore { get { return m_BaseScore; } set { m_BaseScore = value; } }
        public byte TimeOut { get { return m_TimeOut; } set { m_TimeOut = value; } }
        /// <summary>
        /// Layout is the base score, timeout and state as four-byte values, then the seat as one
        /// byte.
        /// </summary>
        public override bool Pack(byte[] buff, ref int offset)
        {
            Utility.Convert.PackUtility.PackInto<uint>('I', m_BaseScore, buff, ref offset);
            Utility.Convert.PackUtility.PackInto<uint>('I', m_TimeOut, buff, ref offset);
            Utility.Convert.PackUtility.PackInto<uint>('I', m_State, buff, ref offset);
            Utility.Convert.PackUtility.PackInto<byte>('B', m_UserIdx, buff, ref offset);
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            m_BaseScore = Utility.Convert.PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            m_TimeOut = (byte)Utility.Convert.PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            m_State = (uint)Utility.Convert.PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            m_UserIdx = Utility.Convert.PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
        public override string ToString()
        {
            return string.Format("MsgUserScoreSetting[BaseScore={0}, TimeOut={1}, State={2}, UserIdx={3}]", 
                m_BaseScore, 
                m_TimeOut, 
                m_State, 
                UserIdx);
        }
    }
    /// <summary>
    /// 拒绝分数底设置消息
    /// </summary>
    public class MsgUserRefuseScoreSet : MsgBase
    {
        public MsgUserRefuseScoreSet() : base ((uint)MaJiangMsgDef.MSGID_SCORE_MGR_REFUSE) {}
        /// <summary>
        /// No payload: Pack writes nothing and leaves the offset unchanged.
        /// </summary>
        public override bool Pack(byte[] buff, ref int offset)
        {
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            return true;
        }
    }
    /// <summary>
    /// 同意分数底设置消息
    /// </summary>
    public class MsgUserAgreeScoreSet : MsgBase
    {
        /// <summary>
        /// Same empty layout as the refusal message; only the id passed to the base differs.
        /// </summary>
        public MsgUserAgreeScoreSet() : base ((uint)MaJiangMsgDef.MSGID_SCORE_MGR_OK) {}
        public override bool Pack(byte[] buff, ref int offset)
        {
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            return true;
        }
    }
}
