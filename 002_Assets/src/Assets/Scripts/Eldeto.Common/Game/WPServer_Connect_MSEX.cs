/*
 * Extended connect request with a 44-byte body: iRequest, a 32-byte UTF-8 channel buffer,
 * dwHallVer and dwUserData, which packMsgBody packs in that order. The Channel property is the
 * only member that reads or writes the buffer as text.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 取带入包信息交易：扩充 1
    /// </summary>
    public class WPServer_Connect_MSEX : BasePacker
    {
        new public const int _SIZE = 44;     // sizeof(DWORD) * 3 + 32; 

        // TCP服务器向MS发起认证请求
        public WPServer_Connect_MSEX()
        {
        }

        public WPServer_Connect_MSEX(uint request, string channel, uint hallVer, uint userData = 0)
        {
            iRequest = request;
            Channel = channel;

            dwHallVer = hallVer;

            dwUserData = userData;
        }

        const int LEN = 32; // szChannel字段长度
        public uint iRequest;

        public string Channel
        {
            get { return Utils.Utf8BytesToUtf8String(strChannel); }
            // The strChannel initializer runs before any constructor body, so this copy always has
            // a buffer to write into. Text longer than 32 bytes throws, and a shorter value
            // overwrites only its own length, leaving older bytes after it in place.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strChannel, 0); }
        }

        byte[] strChannel = new byte[LEN];

        public uint dwHallVer;
        public uint dwUserData;

        protected override void packMsgBody()
        {
            packField(iRequest);
            packField(strChannel);
            packField(dwHallVer);
            packField(dwUserData);
        }

        public override string ToString()
        {
            return string.Format("{0}: Channel={1}, dwHallVer={2}, dwUserData={3}, iRequest={4}", base.ToString(), Channel, dwHallVer, dwUserData, iRequest);
        }
    }
}
