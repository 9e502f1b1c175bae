/*
 * Carries two option lists, score values as uints and timeouts as bytes, packed one list after the
 * other.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgRequstBaseScoreSetting:MsgBase
    {
        public MsgRequstBaseScoreSetting()
            : base(0x10000Eu)
        {
        }

        private uint[] m_CanSetScores;
        public uint[] CanSetScores
        {
            get { return m_CanSetScores; }
            set { m_CanSetScores = value; }
        }
        private byte[] m_CanSetTimeout;
        public byte[] CanSetTimeout
        {
            get { return m_CanSetTimeout; }
            set { m_CanSetTimeout = value; }
        }

        #region override 父类方法
        public override bool Pack(byte[] buff, ref int offset)
        {
            // UnPack reads the lists in this same order, so swapping them would break decoding.
            PackUtility.PackList<uint>('I', m_CanSetScores, buff, ref offset);
            PackUtility.PackList<byte>('B', m_CanSetTimeout, buff, ref offset);
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            // The results replace both arrays outright, and whatever UnPackList returns for an
            // empty list is stored as it is.
            m_CanSetScores = PackUtility.UnPackList<uint>('I', buff, ref offset);
            m_CanSetTimeout = PackUtility.UnPackList<byte>('B', buff, ref offset);
            return true;
        }
        #endregion
    }
}
