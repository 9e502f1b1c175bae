/*
 * Carries one seat's chosen piao value: the seat as a byte, then the value as a byte, read back in
 * the same order.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 玩家选择 飘
    /// </summary>
    public class PlayerPiaoMsg : MsgBase
    {
        /// <summary>
        /// 操作玩家索引
        /// </summary>
        private SitDirection m_Idx;
        /// <summary>
        /// 飘值
        /// </summary>
        private byte m_PiaoVal;

        public PlayerPiaoMsg()
            : base(MsgFactory.MSG_HBXLCHMJ_PLAYERPIAO)
        {
        }

        /// <summary>
        /// 操作玩家索引
        /// </summary>
        public SitDirection Idx
        {
            get { return m_Idx; }
            set { m_Idx = value; }
        }
        /// <summary>
        /// 飘值
        /// </summary>
        public byte PiaoVal
        {
            get { return m_PiaoVal; }
            set { m_PiaoVal = value; }
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            // SitDirection is cast to byte, so only values that fit in a byte travel intact.
            PackUtility.PackInto<byte>('B', (byte)m_Idx, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_PiaoVal, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            // The byte is cast back without checking that it names a SitDirection, so any value
            // round-trips.
            m_Idx = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_PiaoVal = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }

        public override string ToString()
        {
            // Formats the raw fields, so the seat shows as its SitDirection name or, for an
            // unnamed value, as a number.
            return string.Format("PlayerPiaoMsg[Idx={0}, PiaoVal={1}]",
				m_Idx, m_PiaoVal);
        }
    }
}
