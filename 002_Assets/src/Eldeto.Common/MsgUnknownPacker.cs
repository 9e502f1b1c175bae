/*
 * Packer that carries its own message ids: the four-argument constructor stores them in w, and
 * GetMsgIds returns w, or the base ids when the parameterless constructor left it null.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 不经 Dicts 的消息: 打包时用自带的 ids (w).
    /// </summary>
    public class MsgUnknownPacker : BasePacker
    {
        protected Pub.CMsgIds w;

        public MsgUnknownPacker()
        {
        }

        public MsgUnknownPacker(byte idMain, byte idSub, bool isCustomed, uint idRes)
        {
            w = new Pub.CMsgIds(idMain, idSub, isCustomed, idRes);
        }

        protected override Pub.CMsgIds GetMsgIds()
        {
            return w ?? base.GetMsgIds();
        }
    }
}
