/*
 * Carries a seat index, the current stage of change-three processing and the cards involved. The
 * body is the seat byte, the stage byte, then the cards as a byte list, read back by UnPack in the
 * same order. The seat has no property and is only set by UnPack.
 */
using System;
using System.Text;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgChangCardUserComeIn2 : MsgBase
    {
        /// <summary>
        /// 换张处理过程
        /// </summary>
        public enum ProcessState : byte
        {
            Null = 0,
            /// <summary>
            /// Nothing shares the value 0 with Null, so the two names compare equal and formatting
            /// a 0 may show either name.
            /// </summary>
            Nothing = Null,
            WaitingChoose = 1,      //等待选牌
            Dice = 2,               //摇骰子
            Move = 3,               //移动
            Show = 4,               //展示结果
            End = 5,                //处理结束

        }

        /// <summary>
        /// 该玩家的位置
        /// </summary>
        private byte m_Idx;

        /// <summary>
        /// 表示现在应该处理那一步
        /// </summary>
        private ProcessState m_ModuleProcess;
        /// <summary>
        /// 换张阔的牌
        /// </summary>
        private MjUICardType[] m_ChangeCards;

        public MsgChangCardUserComeIn2()
            : base(MsgFactory.MSG_HBXLCHMJ_CHANGECARDUSERCOMEIN2)
        {
        }
        /// <summary>
        /// 换张阔的牌
        /// </summary>
        public MjUICardType[] ChangeCards
        {
            get { return m_ChangeCards; }
            set { m_ChangeCards = value; }
        }

        public ProcessState ModuleProcess
        {
            get { return m_ModuleProcess; }
            set { m_ModuleProcess = value; }
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Idx, buff, ref offset);
            PackUtility.PackInto<byte>('B', (byte)m_ModuleProcess, buff, ref offset);
            // The cards are turned into bytes by MjUICardList.Convert and written as a list, which
            // UnPack reads back without a fixed count.
            PackUtility.PackList<byte>('B', MjUICardList.Convert(m_ChangeCards), buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_Idx = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            // The byte is cast without a range check, so a value such as 9 becomes an unnamed
            // ProcessState that still packs back as 9.
            m_ModuleProcess = (ProcessState)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_ChangeCards = MjUICardList.Convert(PackUtility.UnPackList<byte>('B', buff, ref offset));
            return true;
        }

        public override string ToString()
        {
            return string.Format("[MsgChangCardUserComeIn2: m_ModuleProcess={0}, ChangeCards={1}]"
                , m_ModuleProcess, MjUICardList.ToString(m_ChangeCards));
        }

    }
}
