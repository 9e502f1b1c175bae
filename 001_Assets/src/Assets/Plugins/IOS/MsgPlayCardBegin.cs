/*
 * A message with only an id and no body fields, which also sets its pickle class name to
 * PlayCardBeginMsg.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgPlayCardBegin : MsgOnlyIdBase
    {
        public MsgPlayCardBegin()
            : base(0x10000Bu)
        {
            m_PyClassName = "PlayCardBeginMsg";
        }
    }
}
