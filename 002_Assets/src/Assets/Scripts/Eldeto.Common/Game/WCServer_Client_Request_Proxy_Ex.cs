/*
 * Builds a fixed 24-byte request that carries a game id, a network type, a provider type and three
 * reserved integers, written as six 4-byte fields in declaration order. The constructor that takes
 * enums casts both to int and forwards to the int constructor. The NetType and ProviderType
 * properties cast the stored ints back, so a value outside either enum passes through unchanged as
 * a raw number.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 扩方法获取映射地址
    /// </summary>
    public class WCServer_Client_Request_Proxy_Ex : BasePacker
    {
        /// <summary>
        /// Six 4-byte fields: 6 × 4 = 24.
        /// </summary>
        new public const int _SIZE = 24;
        public uint iGameId;
        public int iNetType;
        public int iProvider;
        public int iReserved1;
        public int iReserved2;
        public int iReserved3;

        /// <summary>
        /// The order of these calls sets the byte layout of the message, so reordering them changes
        /// what is sent.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iGameId);
            packField(iNetType);
            packField(iProvider);
            packField(iReserved1);
            packField(iReserved2);
            packField(iReserved3);
        }

        public WCServer_Client_Request_Proxy_Ex(uint gameId, EM_NET_TYPE netType, EM_PROVIDER_TYPE provider, int reserved1 = 0, int reserved2 = 0, int reserved3 = 0)
            : this(gameId, (int)netType, (int)provider, reserved1, reserved2, reserved3)
        {
        }
        public WCServer_Client_Request_Proxy_Ex(uint gameId, int netType, int provider, int reserved1 = 0, int reserved2 = 0, int reserved3 = 0)
        {
            iGameId = gameId;
            iNetType = netType;
            iProvider = provider;
            iReserved1 = reserved1;
            iReserved2 = reserved2;
            iReserved3 = reserved3;
        }

        public EM_NET_TYPE NetType
        {
            get { return (EM_NET_TYPE)iNetType; }
        }

        public EM_PROVIDER_TYPE ProviderType
        {
            get { return (EM_PROVIDER_TYPE)iProvider; }
        }

        public override string ToString()
        {
            return string.Format("{0}: iGameId={1}, iNetType={2}({3}), iProvider={4}({5}), iReserved1={6}, iReserved2={7}, iReserved3={8}", base.ToString(), iGameId, iNetType, NetType, iProvider, ProviderType, iReserved1, iReserved2, iReserved3);
        }
    }
}
