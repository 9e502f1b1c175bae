/*
 * Outgoing one-byte ready request: the constructor stores the byte and packMsgBody writes it as
 * the whole body, with IDs resolved through Dicts by type name.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 在房间中举手准备 (3/82)
    /// </summary>
    public class WPServer_Room_IamReady : BasePacker
    {
        public new const int _SIZE = 1;

        public byte byRequest;

        public WPServer_Room_IamReady(byte request)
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
