/*
 * Carries a seat, a one-byte total score and a list of CanHuCardInfo records. Pack writes the
 * seat, the score, a count byte and then each record. UnPack reads them back in that order, and
 * each record reads its own fields through the shared ref offset.
 */
using System;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	public class MsgChaTing : MsgBase
	{
		private  byte m_Seat;
        private byte m_TotalScore;
		private CanHuCardInfo[] m_TingHuCardList;

		public MsgChaTing() : base (MsgFactory.MSG_HBXLCHMJ_CT)
		{

		}

		public CanHuCardInfo[] TingHuCardList
		{
			get{ return m_TingHuCardList; }
			set{ m_TingHuCardList = value; }
		}

		public override bool Pack(byte[] buff, ref Int32 offset)
		{
			PackUtility.PackInto<byte>('B', m_Seat, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_TotalScore, buff, ref offset);
            // A null list is written as count 0; because the count is a byte, at most 255 records
            // fit.
            byte length = (byte)(this.m_TingHuCardList == null ? 0 : this.m_TingHuCardList.Length);
            PackUtility.PackInto<byte>('B', length, buff, ref offset);
            for (byte i = 0; i < length; i++)
            {
                m_TingHuCardList[i].Pack(buff, ref offset);
            }
			return true;
		}
		
		public override bool UnPack(byte[] buff, Int32 offset)
		{
			m_Seat = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_TotalScore = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            byte length = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            // A zero count leaves m_TingHuCardList as it was, null on a fresh message, rather than
            // an empty array.
            if (length > 0)
            {
                m_TingHuCardList = new CanHuCardInfo[length];
                for (byte i = 0; i < length; i++)
                {
                    m_TingHuCardList[i] = new CanHuCardInfo();
                    // Each record advances the shared offset by its own size, so records must be
                    // read strictly in order.
                    m_TingHuCardList[i].UnPack(buff, ref offset);
                }
            }
			return true;
		}

        public override string ToString()
        {
            return string.Format("MsgChaTing[MsgId={0}, TingHuCardList={1}]", m_MsgId, MsgBase.ListToString(TingHuCardList));
        }
	}
	
}
