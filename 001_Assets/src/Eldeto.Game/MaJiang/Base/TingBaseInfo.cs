/*
 * Describes one discard choice for a ready hand: the card that may be played, a total byte, and
 * the CanHuCardInfo entries for the cards that would then win. Pack writes the card, the total and
 * a count byte, then each entry's own packed form. UnPack reads the same sequence and builds new
 * entries, so both sides must also agree on the CanHuCardInfo layout. m_TotalNum has no property
 * and only changes when UnPack reads it.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class TingBaseInfo
    {
        /// <summary>
        /// 可以打出去的牌
        /// </summary>
        private byte m_CanPlayCard;
        /// <summary>
        /// 可以胡的总数量
        /// </summary>
        private byte m_TotalNum;
        /// <summary>
        /// 可以胡的牌信息
        /// </summary>
        private CanHuCardInfo[] m_CanHuCardList;

        public TingBaseInfo()
        {
        }
        /// <summary>
        /// 可以打出去的牌
        /// </summary>
        public MjUICardType CanPlayCard
        {
            get { return (MjUICardType)m_CanPlayCard; }
            set { m_CanPlayCard = (byte)value; }
        }
        /// <summary>
        /// 可以胡的牌信息
        /// </summary>
        public CanHuCardInfo[] CanHuCardList
        {
            get { return m_CanHuCardList; }
            set { m_CanHuCardList = value; }
        }
        /// <summary>
        /// 打包
        /// </summary>
        /// <param name="buff"></param>
        /// <param name="offset"></param>
        public void Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_CanPlayCard, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_TotalNum, buff, ref offset);
            // A null list is sent as count 0 with no entries. The length is cast to byte, so a
            // list of 257 entries would be sent with count 1 and only its first entry written.
            byte _count = (byte)(m_CanHuCardList == null ? 0 : m_CanHuCardList.Length);
            PackUtility.PackInto<byte>('B', _count, buff, ref offset);
            for (byte _index = 0; _index < _count; _index++)
            {
                m_CanHuCardList[_index].Pack(buff, ref offset);
            }
        }
        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="buff"></param>
        /// <param name="offset"></param>
        public void UnPack(byte[] buff, ref int offset)
        {
            m_CanPlayCard = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_TotalNum = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            byte _count = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            // A count of 0 leaves m_CanHuCardList as it was, which is null on a new instance.
            if (_count > 0)
            {
                m_CanHuCardList = new CanHuCardInfo[_count];
                for (byte _index = 0; _index < _count; _index++)
                {
                    // Each entry is created here before its UnPack because CanHuCardInfo.UnPack
                    // fills an existing object; it reads card, fan and count in that order.
                    m_CanHuCardList[_index] = new CanHuCardInfo();
                    m_CanHuCardList[_index].UnPack(buff, ref offset);
                }
            }
        }

        public override string ToString()
        {
            // ToString leaves out the total byte.
            return string.Format("TingBaseInfo[CanPlayCard={0}, CanHuCardList={1}]",
				CanPlayCard, MsgBase.ListToString(CanHuCardList));
        }
    }
}
