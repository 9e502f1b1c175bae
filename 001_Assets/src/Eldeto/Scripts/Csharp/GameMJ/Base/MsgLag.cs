/*
 * A message with an empty body: Pack and UnPack move no bytes, and only the id set in the
 * constructor matters.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgLag : MsgBase
    {
        public MsgLag()
        {
            // The id is set on the field after the base constructor runs rather than passed to it.
            m_MsgId = MsgFactory.MSG_HBXLCHMJ_LAG;
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            return true;
        }
    }
}
