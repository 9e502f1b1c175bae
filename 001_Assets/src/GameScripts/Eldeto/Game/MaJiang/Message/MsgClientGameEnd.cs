/*
 * A message with a fixed id and no body: Pack and UnPack write and read nothing and always return
 * true.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgClientGameEnd : MsgBase
    {
        public MsgClientGameEnd()
            : base(0x10000Du)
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
