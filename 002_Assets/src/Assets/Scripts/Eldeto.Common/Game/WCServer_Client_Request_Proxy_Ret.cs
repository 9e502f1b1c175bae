/*
 * Reply to the game-id request: unpackMsgBody reads a 4-byte result code, a 4-byte address and a
 * 2-byte port, matching the 10 bytes of _SIZE.
 */
namespace Eldeto.Common
{

    /// <summary>
    /// 获取映射地址Res
    /// </summary>
    public class WCServer_Client_Request_Proxy_Ret : BasePacker
    {
        new public const int _SIZE = 4 + 4 + 2;

        #region enum def

        private enum _RES
        {
            eSuccess = 0,
            eFail_ServerID = -1,
        }
        #endregion enum def


        public int iRes;
        public uint localIP;
        public ushort localPort;
        #region def of useful property


        public bool Success
        {
            // Only a zero iRes counts as success; any other code, negative or positive, is a
            // failure.
            get { return iRes == 0; }
        }

        #endregion def of useful property

        protected override void unpackMsgBody()
        {
            unpackField(ref iRes);
            unpackField(ref localIP);
            unpackField(ref localPort);
        }

        public override string ToString()
        {
            return string.Format("{0}: success={1}, {2}:{3}", base.ToString(), Success, Utils.IpStringFormated(localIP), localPort);
        }
    }
}
