/*
 * Carries the current change-three step and a move type as two bytes, step first. The move type is
 * kept as a raw byte and only cast to Change3Types in the property, so a byte with no named
 * Change3Types value still round-trips unchanged.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgChangeCardStep : MsgBase
    {
        /// <summary>
        /// 当前步骤
        /// </summary>
        private byte m_Step;
        /// <summary>
        /// 移动数据
        /// </summary>
        private byte m_MoveType;
        public MsgChangeCardStep()
            : base(MsgFactory.MSG_HBXLCHMJ_CHANGECARDSTEP)
        {
        }
        /// <summary>
        /// 当前步骤
        /// </summary>
        public byte Step
        {
            get { return m_Step; }
            set { m_Step = value; }
        }
        /// <summary>
        /// 移动数据
        /// </summary>
        public Change3Types MoveType
        {
            get { return (Change3Types)m_MoveType; }
            set { m_MoveType = (byte)value; }
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Step, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_MoveType, buff, ref offset);
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            // Reads in Pack's order; the step must come before the move type.
            m_Step = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_MoveType = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }

        public override string ToString()
        {
            return string.Format("[MsgChangeCardStep: Step={0}, MoveType={1}]", Step, MoveType);
        }

    }
}
