/*
 * Carries only a seat byte for the change-three consistency check; the seat has no property, so it
 * is set only by UnPack and Pack writes it back as read.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgCheckHandCards : MsgBase
    {
        /// <summary>
        /// 玩家位置索引
        /// </summary>
        private byte m_Idx;
        public MsgCheckHandCards()
            : base(MsgFactory.MSG_HBXLCHMJ_CHANGECARD_CHECK)
        {
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Idx, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_Idx = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }
}
