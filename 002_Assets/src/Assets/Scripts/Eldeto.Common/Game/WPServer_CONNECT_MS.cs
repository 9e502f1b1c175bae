/*
 * First hall login request, made of a single uint flag word. ToBytes writes it into a fresh 4-byte
 * buffer through packInt, and packMsgBody writes it through packField.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 登录HALL，第0步
    /// </summary>
    public class WPServer_CONNECT_MS : BasePacker
    {
        new public const int _SIZE = 4;

        // 大厅请求游戏列表采用这种方式，当返回一个在200001B之前的旧游戏服务器的话，大厅会终止下载，提示客户版本太旧，不让登录
        public const uint FLAG_NO_CHECK_HALL_VERSION = 0x02;
        public uint iRequest;
        // TCP服务器向MS发起认证请求
        public WPServer_CONNECT_MS(uint iRequest = 0x00)
        {
            this.iRequest = FLAG_NO_CHECK_HALL_VERSION;
        }

        public override byte[] ToBytes()
        {
            var ret = new byte[_SIZE];
            int offset = 0;

            // The cast only reinterprets the bits, so a flag word above int.MaxValue is still
            // written as the same four bytes.
            packInt(ret, (int)iRequest, ref offset);

            return ret;
        }

        protected override void packMsgBody()
        {
            packField(iRequest);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", base.ToString(), iRequest);
        }
    }
}
