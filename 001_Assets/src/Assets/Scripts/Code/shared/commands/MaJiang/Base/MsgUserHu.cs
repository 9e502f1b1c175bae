/*
 * Carries the result of a hand: the end type, the hu results, every player's hand cards and every
 * player's piles. Pack writes them in that order, and UnPack reads them back in the same order.
 * Each list is preceded by its own count, so each reader knows how many items follow. Hu results
 * are serialized to a string by MjBaseResult.Dumps and parsed back by Loads.
 */
using System;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	public class MsgUserHu : MsgBase
	{
		private  byte m_EndType;
        //胡牌结果
		private MjBaseResult[] m_HuRstList;
		private MjUICardList[] m_CardHand;
		private MjPileInfoList[] m_CardPiles;
		public MsgUserHu() : base (MsgFactory.MSG_MJ_USERHU)
		{
		
		}
		
		public MjUICardList[] CardHand
		{
			get{ return m_CardHand; }
			set{ m_CardHand = value; }
		}

		public MjPileInfoList[] CardPiles
		{
			get{ return m_CardPiles; }
			set{ m_CardPiles = value; }
		}
        /// <summary>
        /// 胡牌结果
        /// </summary>
		public MjBaseResult[] HuRstList
        {
			get{ return m_HuRstList; }
			set{ m_HuRstList = value; }
		}

		public MjEndType EndType
		{
			get{ return (MjEndType)m_EndType; }
			set{ m_EndType = (byte)value; }
		}

		public override bool Pack(byte[] buff, ref Int32 offset)
		{
			// EndType is held as one byte but written as a uint, so UnPack reads a uint and
			// narrows it back to a byte.
			PackUtility.PackInto<uint>('I', m_EndType, buff, ref offset);
            // 胡牌结果
			string str = MjBaseResult.Dumps(m_HuRstList);
			// Latin-1 maps each char to one byte, so the ushort prefix is both the char count and
			// the byte count of the dump, which must stay under 65536.
			byte[] pk = System.Text.Encoding.Latin1.GetBytes(str); // pickle 每个字符即一个字节
			PackUtility.PackInto<ushort>('H', (ushort)pk.Length, buff, ref offset);
			PackUtility.PackOnlyBytes(pk, 0, buff, ref offset);
            
            byte wPlayerIdx = 0;
			//手牌
            byte wPlayerNum = (byte)m_CardHand.Length;
			PackUtility.PackInto<byte>('B', wPlayerNum, buff, ref offset);
            for (wPlayerIdx = 0; wPlayerIdx < wPlayerNum; ++wPlayerIdx)
            {
                PackUtility.PackList<byte>('B', MjUICardList.Convert(m_CardHand[wPlayerIdx]), buff, ref offset)
                    ;                
            }
            wPlayerNum = (byte)m_CardPiles.Length;
            //堆牌
            PackUtility.PackInto<byte>('B', wPlayerNum, buff, ref offset);
            for (wPlayerIdx = 0; wPlayerIdx < wPlayerNum; ++wPlayerIdx)
			{
                // Each player's pile list carries its own byte count so UnPack knows how many
                // MjPileInfo records to read for that player.
                PackUtility.PackInto<byte>('B', (byte)m_CardPiles[wPlayerIdx].Length, buff, ref offset);
                for (int j = 0; j < m_CardPiles[wPlayerIdx].Length; j++)
				{
					m_CardPiles[wPlayerIdx][j].Pack(buff, ref offset);
				}
			}
			return true;
		}

		public override bool UnPack(byte[] buff, Int32 offset)
		{
			m_EndType = (byte)PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            //胡牌结果
			int strLen = PackUtility.UnPackFrom<ushort>('H', buff, ref offset);
			// Loads receives the offset by value and cannot advance it, which is why the offset is
			// moved by strLen by hand on the next line.
			HuRstList = MjBaseResult.Loads(buff,offset,strLen, this.m_MsgId);
			offset += strLen;
            
            byte wPlayerIdx = 0;
			//手牌
			strLen = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			// A zero count skips allocation and leaves m_CardHand as it was before this call,
			// which is null on a freshly built message.
			if (strLen > 0)
			{
                m_CardHand = new MjUICardList[strLen];
                for (wPlayerIdx = 0; wPlayerIdx < strLen; ++wPlayerIdx)
                {
                    m_CardHand[wPlayerIdx] = new MjUICardList(PackUtility.UnPackList<byte>('B', buff, ref offset));
                }
			}

            //堆牌
			strLen = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			if (strLen > 0)
			{
                m_CardPiles = new MjPileInfoList[strLen];
                for (wPlayerIdx = 0; wPlayerIdx < strLen; ++wPlayerIdx)
                {
                    byte pileLen = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
                    // A player with zero piles keeps a null slot in m_CardPiles rather than an
                    // empty list.
                    if (pileLen > 0)
                    {
                        var pileInfos = new MjPileInfo[pileLen];
                        for (byte j = 0; j < pileLen; j++)
                        {
                            pileInfos[j] = new MjPileInfo();
                            pileInfos[j].UnPack(buff, ref offset);
                        }

                        m_CardPiles[wPlayerIdx] = new MjPileInfoList(pileInfos);
                    }
                }
			}
			return true;
		}
	}
}
