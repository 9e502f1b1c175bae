/*
 * Defines message 0x310010, which carries each seat's hand size, the discards, flower cards, hands
 * and table piles. Pack writes the hand-size list first, then four sections, each a one-byte count
 * followed by that many entries. UnPack reads the same sections in the same order, so the two must
 * change together. Card lists travel as byte lists converted through MjUICardList, and each pile
 * entry packs and unpacks itself through MjPileInfo.
 */
using System;
using System.Text;

using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	public class MsgMjPlayCardInfo : MsgBase
	{		
		private MjUICardList[] m_CardRiver;
		/// <summary>
		/// 弃牌
		/// </summary>
		public MjUICardList[] CardRiver { get { return m_CardRiver; } set { m_CardRiver = value; } }		
		
		private MjUICardList[] m_Flower;
		/// <summary>
		/// 花牌
		/// </summary>
		public MjUICardList[] Flower { get { return m_Flower; } set { m_Flower = value; } }		
		
		private MjUICardList[] m_CardHand;
		/// <summary>
		/// 所有人手牌
		/// </summary>
		public MjUICardList[] CardHand { get { return m_CardHand; } set { m_CardHand = value; } }		
			
		/// <summary>
		/// Defaults to four slots, one per seat; UnPack's eight-byte case writes into this existing
		/// array rather than replacing it.
		/// </summary>
		byte[] m_HandCardNum = new byte[4];
		/// <summary>
		/// 手牌数量(direct order)
		/// </summary>
		public byte[] HandCardNum { get { return m_HandCardNum; } set { m_HandCardNum = value; } }
		
		private MjPileInfoList[] m_CardPiles;
		/// <summary>
		/// 牌堆
		/// </summary>
		public MjPileInfoList[] CardPiles { get { return m_CardPiles; } set { m_CardPiles = value; } }				
		public MsgMjPlayCardInfo():base(0x310010u){}
		#region 数据打包
		/// <summary>
		/// Advances the caller's offset past every byte written.
		/// </summary>
		public override bool Pack ( byte[] buff,ref int offset )
        {
			// 手牌为定长
			PackUtility.PackList<byte>('B', m_HandCardNum, buff, ref offset);
			
			// 弃牌
            byte rlen = (byte)(m_CardRiver == null ? 0 : m_CardRiver.Length);
			byte i = 0;
			
            // Each count is stored as a single byte and the length is cast to fit, so counts above
            // 255 wrap: an array of 300 is sent as 44 entries. A null array is sent as count 0.
            PackUtility.PackInto<byte>('B', rlen, buff, ref offset);
            for (i = 0; i < rlen; i++)
            {
				PackUtility.PackList<byte>('B', MjUICardList.Convert(m_CardRiver[i]), buff, ref offset);
            }
			
			// 花牌
            rlen = (byte)(m_Flower == null ? 0 : m_Flower.Length);
            PackUtility.PackInto<byte>('B', rlen, buff, ref offset);
            for (i = 0; i < rlen; i++)
            {
				PackUtility.PackList<byte>('B', MjUICardList.Convert(m_Flower[i]), buff, ref offset);
            }
			
			// 所有人手牌
            rlen = (byte)(m_CardHand == null ? 0 : m_CardHand.Length);
            PackUtility.PackInto<byte>('B', rlen, buff, ref offset);
            for (i = 0; i < rlen; i++)
            {
				PackUtility.PackList<byte>('B', MjUICardList.Convert(m_CardHand[i]), buff, ref offset);
            }
						
			// 牌桌牌堆
            rlen = (byte)(m_CardPiles == null ? 0 : m_CardPiles.Length);
            PackUtility.PackInto<byte>('B', rlen, buff, ref offset);
            for (i = 0; i < rlen; i++)
            {
                // Each pile is prefixed by its own entry count, giving a two-level list: the outer
                // count, then for each pile a count and that many MjPileInfo records.
                PackUtility.PackInto<byte>('B', (byte)m_CardPiles[i].Length, buff, ref offset);

                for (int j = 0; j < m_CardPiles[i].Length; j++)
                {
					m_CardPiles[i][j].Pack(buff, ref offset);
                }
            }
            return true;
        }

        /// <summary>
        /// offset is taken by value, so the caller's position is not advanced; reads must follow
        /// exactly the section order that Pack writes.
        /// </summary>
        public override bool UnPack(byte[] buff, int offset)
        {
            // 手牌数量
            byte[] arrayByte = PackUtility.UnPackList<byte>('B', buff, ref offset);
            // 手牌全牌局展示，长度不变，数值为0的标示此玩家手牌为空
			if(arrayByte.Length == 8)
			{
				for (int j = 0; j < 4; j++) m_HandCardNum[j] = arrayByte[j+4];
			}
			else
			{
				m_HandCardNum = arrayByte;
			}

            byte i = 0;
				
            // A zero count skips the section and leaves the field as it was, which is null on a
            // new instance.
            byte len = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			// 弃牌
			if (len > 0)
			{
	            m_CardRiver = new MjUICardList[len];
	            for (i = 0; i < len; ++i)
	            {
	                arrayByte = PackUtility.UnPackList<byte>('B', buff, ref offset);
					// A null or empty list leaves that slot null, so readers of CardRiver, Flower
					// and CardHand must allow null entries.
					if (arrayByte != null && arrayByte.Length > 0)
					{
						m_CardRiver[i] = new MjUICardList(arrayByte);
					}
	            }			
			}

            len = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			// 花牌
			if (len > 0)
			{
	            m_Flower = new MjUICardList[len];
	            for (i = 0; i < len; ++i)
	            {
	                arrayByte = PackUtility.UnPackList<byte>('B', buff, ref offset);
					if (arrayByte != null && arrayByte.Length > 0)
					{
						m_Flower[i] = new MjUICardList(arrayByte);
					}
	            }							
			}
			
            len = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			// 所有人手牌
			if (len > 0)
			{
	            m_CardHand = new MjUICardList[len];
	            for (i = 0; i < len; ++i)
	            {
	                arrayByte = PackUtility.UnPackList<byte>('B', buff, ref offset);
					if (arrayByte != null && arrayByte.Length > 0)
					{
						m_CardHand[i] = new MjUICardList(arrayByte);
					}
	            }								
			}
			
            len = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			// 牌桌牌堆
			if (len > 0)
			{
	            m_CardPiles = new MjPileInfoList[len];
	            for (i = 0; i < len; ++i)
	            {
	                byte x = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
					
					// A pile with zero entries leaves its slot in CardPiles null.
					if (x > 0)
					{
						MjPileInfo[] pi = new MjPileInfo[x];
						
						for (byte j = 0; j < x; ++j)
						{
							pi[j] = new MjPileInfo();
							pi[j].UnPack(buff, ref offset);
						}
						
						m_CardPiles[i] = new MjPileInfoList(pi);
					}					
	            }						
			}
			
            return true;
        }
		#endregion		
				
		/// <summary>
		/// Shows only hands, discards and piles, each formatted by the static ToString helper of
		/// its list type.
		/// </summary>
		public override string ToString()
		{			
			string str = "MsgMjPlayCardInfo [ \r\n                                                CardHand={0};\r\n                                                CardRiver={1};\r\n                                                CardPiles={2};\r\n                                             ]";
						
			return string.Format(str,
			                     MjUICardList.ToString(m_CardHand),
			                     MjUICardList.ToString(CardRiver),
			                     MjPileInfoList.ToString(m_CardPiles));
		} 
	}
}
