/*
 * Carries two dice values, one byte each, under the dice change-card id. Pack writes Dice1 then
 * Dice2 and UnPack reads them back in the same order, so the body is exactly two bytes; dice of 3
 * and 5 travel as the bytes 3, 5.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgDiceChangeCard : MsgBase
    {
        /// <summary>
        /// 骰子1
        /// </summary>
        private byte m_Dice1;
        /// <summary>
        /// 骰子2
        /// </summary>
        private byte m_Dice2;

        public MsgDiceChangeCard()
            : base(MsgFactory.MSG_HBXLCHMJ_DICECHANGECARD)
        {
        }

        /// <summary>
        /// 骰子1
        /// </summary>
        public byte Dice1
        {
            get { return m_Dice1; }
            set { m_Dice1 = value; }
        }
        /// <summary>
        /// 骰子2
        /// </summary>
        public byte Dice2
        {
            get { return m_Dice2; }
            set { m_Dice2 = value; }
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Dice1, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_Dice2, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            // The read order must match Pack; swapping these lines would swap the two dice on
            // every received message.
            m_Dice1 = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Dice2 = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }

        public override string ToString()
        {
            return string.Format("[MsgDiceChangeCard: Dice1={0}, Dice2={1}]", Dice1, Dice2);
        }

    }
}
