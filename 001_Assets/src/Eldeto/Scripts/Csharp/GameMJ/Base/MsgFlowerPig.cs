/*
 * Carries a seat byte followed by a flag byte for whether that seat is a flower pig, written and
 * read in that order.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgFlowerPig : MsgBase
    {
        /// <summary>
        /// 玩家索引
        /// </summary>
        private byte m_Seat;
        /// <summary>
        /// 是否为花猪
        /// </summary>
        private byte m_IsPig;

        public MsgFlowerPig()
            : base(MsgFactory.MSG_HBXLCHMJ_PIG)
        {
        }
        /// <summary>
        /// The flag is stored as a byte: the setter writes 1 or 0, and any nonzero byte read from
        /// the wire, such as 2, reads as true.
        /// </summary>
        public bool IsPig
        {
            get { return m_IsPig > 0 ? true : false; }
            set { m_IsPig = (byte)(value == true ? 1 : 0); }
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Seat, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_IsPig, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            // The seat has no property, so this read is the only way it changes.
            m_Seat = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_IsPig = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }
}
