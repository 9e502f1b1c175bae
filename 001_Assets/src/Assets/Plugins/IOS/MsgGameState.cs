/*
 * Carries the game state as one byte, converting MjGameStateType to byte when packing and back
 * when unpacking. It also formats the message id and state for logs.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgGameState:MsgBase
    {
        public MsgGameState()
            : base(0x10000Au)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the message id is set before the state.
        /// </summary>
        public MsgGameState(MjGameStateType state)
            : this()
        {
            m_GameState = state;
        }
#region MsgGameState类
        private MjGameStateType m_GameState;

        public MjGameStateType GameState
        {
            get { return m_GameState; }
            set { m_GameState = value; }
        }
        #endregion
#region 重载函数
        public override bool Pack(byte[] buff, ref int offset)
        {
            // The cast to byte means the enum's values must fit in one byte to survive a round
            // trip.
            PackUtility.PackInto<byte>('B', (byte)m_GameState, buff, ref offset);
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            // Any byte is accepted and cast, including values the enum does not name.
            m_GameState = (MjGameStateType)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
        #endregion
        #region New: 重载函数
        public override string ToString()
        {
            // GetHexMsgId supplies the digits printed after "0x".
            return string.Format("MsgId: 0x{0} [ClassName: MsgGameState: GameState={1}]",
                GetHexMsgId(),
                m_GameState);
        }
        #endregion
    }
}
