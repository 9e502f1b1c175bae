/*
 * A signal-only message with a fixed id and no fields, so Pack and UnPack touch no bytes and
 * always return true.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgWaitBaseScoreSetting:MsgBase
    {
        public MsgWaitBaseScoreSetting()
            : base(0x10000Fu)
        {
        }

        #region override 父类方法
        public override bool Pack(byte[] buff, ref int offset)
        {
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            return true;
        }
        #endregion
    }
}
