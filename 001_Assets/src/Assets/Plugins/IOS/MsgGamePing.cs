/*
 * A ping message whose only payload is a 32-bit send time, written and read with the 'L' format
 * code.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgGamePing:MsgBase
    {
        public MsgGamePing()
            : base(0x100009u)
        {
        }

        private uint m_SendTime;
        public uint SendTime
        {
            get { return m_SendTime; }
            set { m_SendTime = value; }
        }

        #region override 父类方法
        /// <summary>
        /// Writes only the send time. UnPack uses the same 'L' code, which keeps the packed width
        /// the same in both directions.
        /// </summary>
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<uint>('L', m_SendTime, buff, ref offset);
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            m_SendTime = PackUtility.UnPackFrom<uint>('L', buff, ref offset);
            return true;
        }
        #endregion
    }
}
