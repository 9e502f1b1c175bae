/*
 * Holds login inputs whose strings start as "" rather than null. ToString prints the proxy address
 * through Utils.IpString, but no password or hash.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 登录任务的变量: 账号, 密码(或其MD5), 代理服务器的地址.
    /// </summary>
    public class VarLogin
    {
        public string Account = "";
        public bool UsePswMd5;
        public string PswMd5 = "";
        public string Password = "";
        public uint ip;
        public int port;

        public override string ToString()
        {
            return string.Format("{0}: account={1}, md5={2}, proxy={3}:{4}", GetType().Name, Account, UsePswMd5, Utils.IpString(ip), port);
        }
    }
}
