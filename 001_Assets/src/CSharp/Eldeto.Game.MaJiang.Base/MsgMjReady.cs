/*
 * Carries a list of card types as message 0x310012: Pack converts TingList to bytes with
 * MjUICardList.Convert and writes them as one byte list, and UnPack reads that list back and
 * converts it to card types.
 */
using System;
using System.Text;

using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	
	public class MsgMjWhoTing : MsgBase
	{
		private MjUICardType[] m_TingList;
		public MjUICardType[] TingList { get { return m_TingList; } set { m_TingList = value; } }
		
		public MsgMjWhoTing ()
			: base(0x310012u)
		{
		}
		
		#region 数据打包

        public override bool Pack(byte[] buff, ref int offset)
        {
			PackUtility.PackList<byte>('B', MjUICardList.Convert(m_TingList), buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
			byte[] arrayByte = PackUtility.UnPackList<byte>('B', buff, ref offset);
			m_TingList = MjUICardList.Convert(arrayByte);
			
            return true;
        }
		#endregion		
	}
}
