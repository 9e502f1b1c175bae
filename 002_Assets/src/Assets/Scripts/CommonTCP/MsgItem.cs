/*
 * Carries one decoded message to UI handlers as a main ID, a sub ID and a payload object.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 交给界面处理的一条消息: 主/子命令码和消息对象 (未知消息为原始字节).
    /// </summary>
    public class MsgItem
    {
        public byte idMain;
        public byte idSub;
        public object msg;

        public MsgItem(byte idMain, byte idSub, object msg)
        {
            this.idMain = idMain;
            this.idSub = idSub;
            this.msg = msg;
        }

        public static MsgItem Clone(object obj)
        {
            var item = obj as MsgItem;
            // Returns null for anything that is not a MsgItem; the copy shares the same msg
            // object.
            return item == null ? null : new MsgItem(item.idMain, item.idSub, item.msg);
        }

        public override string ToString()
        {
            // Main 3 and sub 63 print as "0x03--3F", followed by the payload's ToString.
            return string.Format("0x{0:X2}--{1:X2} {2}", idMain, idSub, msg);
        }
    }
}
