/*
 * Reuses MsgUserHu's body and packing, changing only the message id after the base constructor has
 * set its own.
 */
namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 牌局结算
    /// </summary>
    public class MsgMjGameResult : MsgUserHu
    {
        public MsgMjGameResult()
            : base()
        {
            m_MsgId = MsgFactory.MSG_MJBASE_RST_BASE;
        }

    }
}
