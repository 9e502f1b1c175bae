using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 胡牌信息 包含 胡牌牌，胡牌数量，胡牌倍数
    /// </summary>
    public class CanHuCardInfo
    {
        /// <summary>
        /// 胡牌牌
        /// </summary>
        private byte m_Card;
        /// <summary>
        /// 胡牌数量
        /// </summary>
        private byte m_CardNum;
        /// <summary>
        /// 胡牌倍数
        /// </summary>
        private byte m_Fan;

        public CanHuCardInfo()
        {
        }

        /// <summary>
        /// 胡牌牌
        /// </summary>
        public MjUICardType Card
        {
            get { return (MjUICardType)m_Card; }
            set { m_Card = (byte)value; }
        }

        /// <summary>
        /// 胡牌数量
        /// </summary>
        public byte CardNum
        {
            get { return m_CardNum; }
            set { m_CardNum = value; }
        }

        /// <summary>
        /// 胡牌倍数
        /// </summary>
        public byte Fan
        {
            get { return m_Fan; }
            set { m_Fan = value; }
        }

        /// <summary>
        /// 胡牌
        /// </summary>
        /// <param name="buff"></param>
        /// <param name="offset"></param>
        public void Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackList<byte>('B', new byte[] { m_Card, m_Fan, m_CardNum}, buff, ref offset);
        }

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="buff"></param>
        /// <param name="offset"></param>
        public void UnPack(byte[] buff, ref int offset)
        {
            byte[] _res = PackUtility.UnPackList<byte>('B', buff, ref offset);
            m_Card = _res[0];
            m_Fan = _res[1];
            m_CardNum = _res[2];
        }

        public override string ToString()
        {
            return string.Format("CanHuCardInfo[Card={0}, CardNum={1}, Fan={2}]",
				Card, CardNum, Fan);
        }
    }
}
