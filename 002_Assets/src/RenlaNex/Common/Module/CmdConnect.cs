/*
 * Connect step for a task, holding either a host name or a numeric IPv4 address plus a port.
 * ToString shows the host when set, otherwise the dotted address.
 */
namespace Eldeto.Common
{
    /// <summary> 任务步骤: 连接服务器 (ip 不为0时用 ip). </summary>
    public class CmdConnect
    {
        public string host;
        public uint ip;
        public int port;

        public CmdConnect(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public CmdConnect(uint ip, int port)
        {
            this.ip = ip;
            this.port = port;
        }

        public override string ToString()
        {
            return string.Format("CmdConnect: {0}:{1}", string.IsNullOrEmpty(host) ? Utils.IpString(ip) : host, port);
        }
    }
}
