/*
 * Asks for a hall version check by sending a software id and a hall version as two uints; ToBytes
 * and packMsgBody both put dwSoftID first and dwHallVer second.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 检查大厅版本
    /// </summary>
    public class WPServer_CheckHallVer : BasePacker
    {
        new public const int _SIZE = 8;
        public uint dwSoftID;
        public uint dwHallVer;

        // TCP服务器向MS发起验证客户端版号请求
        public WPServer_CheckHallVer(uint dwSoftID, uint dwHallVer)
        {
            this.dwSoftID = dwSoftID;
            this.dwHallVer = dwHallVer;
        }

        public override byte[] ToBytes()
        {
            // 8 is _SIZE written out: two 4-byte fields, with softId at offset 0 and hallVer at
            // offset 4.
            var ret = new byte[8];
            int offset = 0;

            packInt(ret, (int)dwSoftID, ref offset);
            packInt(ret, (int)dwHallVer, ref offset);

            return ret;
        }

        protected override void packMsgBody()
        {
            packField(dwSoftID);
            packField(dwHallVer);
        }

        public override string ToString()
        {
            return string.Format("{0}: softId={1}, hallVer={2}", base.ToString(), dwSoftID, dwHallVer); ;
        }
    }
}
