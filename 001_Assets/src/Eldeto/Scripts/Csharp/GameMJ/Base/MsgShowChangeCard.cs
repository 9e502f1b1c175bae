/*
 * Carries a seat byte and the change-three cards for that seat. Pack writes the seat, then the
 * cards as a byte list via MjUICardList.Convert, and UnPack reads them in the same order; the seat
 * has no property and is only set by UnPack.
 */
using System;
using System.Text;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgShowChangeCard : MsgBase
    {
        /// <summary>
        /// 玩家索引
        /// </summary>
        private byte m_Idx;
        /// <summary>
        /// 换三张
        /// </summary>
        private MjUICardType[] m_ChangedCards;
        public MsgShowChangeCard()
            : base(MsgFactory.MSG_HBXLCHMJ_SHOWCHANGECARD)
        {
        }

        /// <summary>
        /// 换三张
        /// </summary>
        public MjUICardType[] ChangedCards
        {
            get { return m_ChangedCards; }
            set { m_ChangedCards = value; }
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Idx, buff, ref offset);
            PackUtility.PackList<byte>('B', MjUICardList.Convert(m_ChangedCards), buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_Idx = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            // The card count comes from the buffer; unlike MsgChooseCards, neither side checks for
            // three cards.
            m_ChangedCards = MjUICardList.Convert(PackUtility.UnPackList<byte>('B', buff, ref offset));
            return true;
        }

        public override string ToString()
        {
            return string.Format("MsgShowChangeCard[m_Idx={0},  m_ChangedCards={1}]", m_Idx,
                                 MjUICardList.ToString(m_ChangedCards));
        }
    }
}
