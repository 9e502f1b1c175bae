/*
 * Outgoing one-byte request: the constructor stores the byte and packMsgBody writes it, while
 * BasePacker looks up the message IDs in Dicts by full type name.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 请求离开房间 (3/62)
    /// </summary>
    public class WPServer_RoomLeft : BasePacker
    {
        public new const int _SIZE = 1;

        public byte byRequest;

        public WPServer_RoomLeft(byte request)
        {
            byRequest = request;
        }

        protected override void packMsgBody()
        {
            packField(byRequest);
        }

        public override string ToString()
        {
            return string.Format("{0}: byRequest={1}", base.ToString(), byRequest);
        }
    }
}
