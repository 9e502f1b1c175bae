/*
 * Request whose whole 4-byte body is the game id passed to the constructor; packMsgBody hands
 * iGameId to packField, and ToString prints it beside the base description.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 获取映射地址
    /// </summary>
    public class WCServer_Client_Request_Proxy : BasePacker
    {
        new public const int _SIZE = 4;
        public uint iGameId;

        public WCServer_Client_Request_Proxy(uint gameId)
        {
            iGameId = gameId;
        }

        protected override void packMsgBody()
        {
            packField(iGameId);
        }

        public override string ToString()
        {
            return string.Format("{0}: gameId = {1}", base.ToString(), iGameId);
        }
    }
}
