/*
 * Base for messages that carry nothing but their id, with a pickle-style text form. Dumps joins
 * the namespace, m_PyClassName, fixed markers from PickleUtility.HEX_STR and the id encoded by
 * PickleUtility.PkInt; m_PyClassName starts empty and subclasses can replace it.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 卡片不需要添加数据的时候，使用这个类中的属性，发送消息
    /// </summary>
    public abstract class MsgOnlyIdBase : MsgBase, IPickleDumpLoad
    {
        protected string m_PyNamespace = "c__main__";
        protected string m_PyClassName = string.Empty;

        public MsgOnlyIdBase(uint msgId) : base(msgId)
        {

        }
        public string Dumps()
        {
            // The id is cast to int before encoding, so an id above int.MaxValue would be encoded
            // as a negative number.
            return "(" + m_PyNamespace + "\n" + m_PyClassName + "\n" + "q" + PickleUtility.HEX_STR._0x01 + "oq" + PickleUtility.HEX_STR._0x02 + "}q" + PickleUtility.HEX_STR._0x03 + "U" + PickleUtility.HEX_STR._0x06 + "nMsgIDq" + PickleUtility.HEX_STR._0x04 + PickleUtility.PkInt((int)m_MsgId) + "sb.";
        }

        public void Loads(string msgStr, byte[] msgBuff)
        {
        }
    }
}
