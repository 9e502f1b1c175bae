/*
 * Decodes a 128-byte UTF-8 address text from the center server into a fixed buffer and exposes it
 * as a string.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 中心服推送的连接地址 (2/11): "ip:port"
    /// </summary>
    public class WCServer_CenterIPList : BasePacker
    {
        public new const int _SIZE = STR_NUM;

        private byte[] strIpList = new byte[STR_NUM];

        public string IpListString
        {
            get { return Utils.Utf8BytesToUtf8String(strIpList); }
        }

        protected override void unpackMsgBody()
        {
            // Fills all 128 bytes with no length prefix; bytes beyond the received data keep their
            // previous values.
            unpackField(strIpList);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", base.ToString(), IpListString);
        }
    }
}
