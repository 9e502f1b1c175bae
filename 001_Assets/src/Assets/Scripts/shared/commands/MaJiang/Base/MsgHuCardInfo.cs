/*
 * Carries a seat and a list of MjHuBaseData records. Each record is sent as a byte list: Pack
 * takes it from Pull and writes it after a count byte. UnPack reads each list and feeds it to Push
 * on a new record.
 */
using System;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	public class MsgHuCardInfo : MsgBase
	{
		private byte m_Idx;
		private MjHuBaseData[] m_HuCardList;

		public MsgHuCardInfo() : base (MsgFactory.MSG_MJ_HUCARDINFO)
		{
			
		}

		public MjHuBaseData[] HuCardList{
			get{ return m_HuCardList;}
			set{ m_HuCardList = value;}
		}

		public SitDirection Idx{
			get{ return (SitDirection)m_Idx ;}
			set{ m_Idx = (byte)value;}
		}

		public override bool Pack(byte[] buff, ref Int32 offset)
		{
			PackUtility.PackInto<byte>('B', m_Idx, buff, ref offset);
			// HuCardList must be set before Pack because its Length is read directly, and its
			// length is cast to a byte.
			PackUtility.PackInto<byte>('B', (byte)m_HuCardList.Length, buff, ref offset);
			for (int i = 0; i < m_HuCardList.Length; ++i)
			{
				PackUtility.PackList<byte>('B', m_HuCardList[i].Pull(),buff,ref offset);
			}
			return true;
		}

		public override bool UnPack(byte[] buff, Int32 offset)
		{
			m_Idx = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			byte length = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			// A zero count leaves m_HuCardList as it was, null on a fresh message.
			if(length>0)
			{
				m_HuCardList = new MjHuBaseData[length];
				for(int i=0;i<length;++i){
					m_HuCardList[i] = new MjHuBaseData();
					// Push rebuilds the record from the byte list that the sender's Pull produced.
					m_HuCardList[i].Push(PackUtility.UnPackList<byte>('B', buff, ref offset));
				}
				
			}
			return true;
		}

        public override string ToString()
        {
            return string.Format("MsgHuCardInfo [Idx={0}, HuCardList={1}]", Idx, MjHuBaseData.ToString(m_HuCardList));
        }
	}
}
