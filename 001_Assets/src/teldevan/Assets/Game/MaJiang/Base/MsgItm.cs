/*
 * Carries one string, the kick reason, which Pack writes and UnPack reads through PackUtility's
 * string helpers. The reason starts empty, so a message packed without setting it still writes a
 * string field.
 */
using System;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 玩家被踢下线
    /// 发给玩家个人
    /// </summary>
    public class MsgUserKickSelf : MsgBase
    {
        private string m_Reason = string.Empty;
        public MsgUserKickSelf() : base ((uint)MaJiangMsgDef.MSGID_KICK_SELF) {}
        public string Reason { get { return m_Reason; } set { m_Reason = value; } }
        public override bool Pack(byte[] buff, ref int offset)
        {
            Utility.Convert.PackUtility.PackString(m_Reason, buff, ref offset);
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            m_Reason = Utility.Convert.PackUtility.UnPackString(buff, ref offset);
            return true;
        }
    }
}
