/*
 * Carries one seat's pick of exactly three cards for the change-three step, plus a flag for
 * whether the pick was made automatically. Pack writes the seat byte, the flag as 1 or 0, then the
 * three cards as a byte list, and UnPack reads the same three parts in that order, so both sides
 * must keep this layout.
 */
using System;
using System.Text;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgChooseCards : MsgBase
    {
        /// <summary>
        /// 座位位置索引
        /// </summary>
        private SitDirection m_Idx;
        /// <summary>
        /// 客户端选择牌
        /// </summary>
        private MjUICardType[] m_ChooseCards;
        /// <summary>
        /// 是否为托管选择换牌
        /// </summary>
        private Boolean m_IsAuto;

        public MsgChooseCards()
            : base(MsgFactory.MSG_HBXLCHMJ_CHOOSECARD)
        {
        }

        /// <summary>
        /// 客户端选择牌
        /// </summary>
        public MjUICardType[] ChooseCards
        {
            get { return m_ChooseCards; }
            set { m_ChooseCards = value; }
        }

        /// <summary>
        /// 玩家位置
        /// </summary>
        public SitDirection Idx
        {
            get { return m_Idx; }
            set { m_Idx = value; }
        }

        /// <summary>
        /// 是否为托管
        /// </summary>
        public Boolean IsAuto
        {
            get { return m_IsAuto; }
            set { m_IsAuto = value; }
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', (byte)m_Idx, buff, ref offset);
            PackUtility.PackInto<byte>('B', (byte)(m_IsAuto == true ? 1 : 0), buff, ref offset);
            // The check runs after the seat and flag bytes are written, so when it throws, buff
            // already holds those two bytes and offset has moved by two.
            if (m_ChooseCards == null || m_ChooseCards.Length != 3)
            {
                throw new ArgumentException("--MsgChooseCards--ChooseCards must has 3 cards");
            }
            // MjUICardList.Convert turns the card enums into the bytes that PackList writes as a
            // list.
            PackUtility.PackList<byte>('B', MjUICardList.Convert(m_ChooseCards), buff, ref offset);
            return true;
        }
        /// <summary>
        /// offset is passed by value, so the reads below advance only this local copy and the
        /// caller's offset is unchanged.
        /// </summary>
        public override bool UnPack(byte[] buff, int offset)
        {
            m_Idx = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            // Any nonzero byte counts as true; for example a 2 reads as auto.
            m_IsAuto = PackUtility.UnPackFrom<byte>('B', buff, ref offset) > 0 ? true : false;
            // The card count comes from the buffer, and unlike Pack this path does not require
            // three cards.
            m_ChooseCards = MjUICardList.Convert(PackUtility.UnPackList<byte>('B', buff, ref offset)); ;
            return true;
        }

        public override string ToString()
        {
            return string.Format("[MsgChooseCards: ChooseCards={0}, Idx={1}, IsAuto={2}]", MjUICardList.ToString(m_ChooseCards), Idx, m_IsAuto);
        }

    }
}
