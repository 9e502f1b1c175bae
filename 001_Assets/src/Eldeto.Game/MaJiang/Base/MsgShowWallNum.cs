/*
 * Carries the remaining wall card count as one byte, so the count is limited to 0 through 255;
 * Pack writes it and UnPack reads it back.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 【军运会】 显示牌墙剩余牌数
    /// </summary>
    public class MsgShowWallNum : MsgBase
    {
        /// <summary>
        /// 剩余数量
        /// </summary>
        private byte m_Num;

        public MsgShowWallNum()
            : base(MsgFactory.MSG_GAME_SHOWWALLNUM)
        {
        }

        /// <summary>
        /// 剩余牌数
        /// </summary>
        public byte Num
        {
            get { return m_Num; }
            set { m_Num = value; }
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Num, buff, ref offset);
            return true;
        }

        /// <summary>
        /// The body is just this byte; reading advances only the local offset, not the caller's.
        /// </summary>
        public override bool UnPack(byte[] buff, int offset)
        {
            m_Num = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
        public override string ToString()
        {
            return string.Format("[MsgShowWallNum: Num={0}]", Num);
        }
    }
}
