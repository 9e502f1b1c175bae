/*
 * Announces whose turn it is along with a timeout, packed as two single bytes in turn-then-timeout
 * order, which UnPack reads back in the same order. ToString shows the turn both as an enum name
 * and as its raw byte.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgGameSetTurn:MsgBase
    {
        public MsgGameSetTurn()
            : base(0x10000Cu)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the message id is set before the fields.
        /// </summary>
        public MsgGameSetTurn(SitDirection turn, byte timeout)
            : this()
        {
            m_NewTurn = turn;
            m_Timeout = timeout;
        }

        private SitDirection m_NewTurn;
        public SitDirection NewTurn
        {
            get { return m_NewTurn; }
            set { m_NewTurn = value; }
        }
        
        private byte m_Timeout;
        public byte Timeout
        {
            get { return m_Timeout; }
            set { m_Timeout = value; }
        }

        #region override 父类方法
        public override bool Pack(byte[] buff, ref int offset)
        {
            // Casting the seat to byte means only values from 0 to 255 survive a round trip.
            PackUtility.PackInto<byte>('B', (byte)m_NewTurn, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_Timeout, buff, ref offset);
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            // Any byte becomes a SitDirection, named or not, and the byte field in ToString shows
            // the raw value in such cases.
            m_NewTurn = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Timeout = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
        #endregion

        public override string ToString()
        {
            return string.Format("MsgId: 0x{0} [ClassName: MsgGameSetTurn: NewTurn={1} (byte={2}), Timeout={3}]",
                GetHexMsgId(),
                m_NewTurn,
                (byte)m_NewTurn,
                m_Timeout);
        }
    }
}
