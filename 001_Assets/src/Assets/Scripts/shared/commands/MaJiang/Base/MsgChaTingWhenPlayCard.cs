/*
 * Carries a seat and a list of TingBaseInfo records. Pack writes the seat, a count byte and then
 * each record's own Pack output. UnPack mirrors this, creating each record and letting it read
 * itself through the shared ref offset.
 */
using System;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	/// <summary>
	/// 出牌提示听牌信息
	/// </summary>
	public class MsgChaTingWhenPlayCard : MsgBase
	{
		private  byte m_Seat;
        private TingBaseInfo[] m_TingPlayCardList;

		public MsgChaTingWhenPlayCard() : base (MsgFactory.MSG_HBXLCHMJ_CT_PLAYCARD)
		{
		
		}

        /// <summary>
        /// 听牌组合信息
        /// </summary>
        /// <value>The ting play card list.</value>
        public TingBaseInfo[] TingPlayCardList
		{
			get{ return m_TingPlayCardList; }
			set{ m_TingPlayCardList = value; }
		}
		

		public override bool Pack(byte[] buff, ref Int32 offset)
		{
			PackUtility.PackInto<byte>('B', m_Seat, buff, ref offset);
            // A null list is sent as count 0; the count is a byte, so at most 255 records fit.
            byte idx2 = (byte)(this.m_TingPlayCardList == null ? 0 : this.m_TingPlayCardList.Length);
			PackUtility.PackInto<byte>('B', idx2, buff, ref offset);
            for (byte i = 0; i < idx2; i++)
			{
                m_TingPlayCardList[i].Pack(buff, ref offset);
			}
			return true;
		}
		
		public override bool UnPack(byte[] buff, Int32 offset)
		{
			m_Seat = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			byte length = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            // A zero count leaves m_TingPlayCardList unchanged, null on a fresh message, instead
            // of an empty array.
            if (length > 0)
            {
                m_TingPlayCardList = new TingBaseInfo[length];
                for (byte i = 0; i < length; i++)
                {
                    m_TingPlayCardList[i] = new TingBaseInfo();
                    // Each record advances the shared offset past its own bytes before the next
                    // record is read.
                    m_TingPlayCardList[i].UnPack(buff, ref offset);
                }
            }
			return true;
		}

        public override string ToString()
        {
            return string.Format("MsgChaTingWhenPlayCard[TingBaseInfo list={0}]", MsgBase.ListToString(TingPlayCardList));
        }
	}
	
}
