/*
 * Two receive-only packets carry a hint text from the server. The plain one reads a single
 * 256-byte UTF-8 buffer. The extended one first reads a 16-bit flag word and a 16-bit string ID,
 * then the same 256-byte buffer. Each class fills its fields in unpackMsgBody in wire order, and
 * the string properties decode the raw bytes on every read instead of storing a string.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 服务端给浏览器的提示信息
    /// </summary>
    public class WP_WPServer_Hint_Msg : BasePacker
    {
        /// <summary>
        /// Equals the length of hintStr, which is the only field in the body.
        /// </summary>
        public const int _SIZE = 256;

        // 长度+'\0'
        private byte[] hintStr = new byte[256];

        /// <summary>
        /// Decodes the whole 256-byte buffer each time it is read; nothing is cached.
        /// </summary>
        public string HintString { get { return Utils.Utf8BytesToUtf8String(hintStr); } }

        protected override void unpackMsgBody()
        {
            base.unpackField(hintStr);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", base.ToString(), HintString);
        }
    }
    /// <summary>
    /// 服务端给浏览器的提示信息, 扩展功能
    /// </summary>
    public class WP_WPServer_Hint_Msg_Ex : BasePacker
    {
        public const int _SIZE = 4 + 256;

        /// <summary>
        /// Tests bit 0x01 of flag. For example, flag 0x41 gives 0x41 &amp; 0x01 = 1, so true, while
        /// 0x40 gives false.
        /// </summary>
        public bool isCutReason { get { return ((int)OP.HTEX_CUTREASON & flag) != 0; } }

        public enum OP
        {
            HTEX_CUTREASON = 0x01,      // 表明此消息包含了被踢原因 
            HTEX_CHAT_BAN = 0x02,       // 禁言
            HTEX_STRONGBOX = 0x04,       // 全局宝箱开启
            HTEX_IRECHARGE = 0x08,       // 快速兑换
            HTEX_CLOSEROOM = 0x10,       // 房间结算，个人退出
            HTEX_CUTSERVER = 0x20,       // 房间结算，全部退出
            HTEX_GAMEFRAME = 0x40,       // 框架问题
            HTEX_CHG_BANK_PSW_RES = 0x80,  // 修改银行密码通知
            HTEX_PERFECT_AWARD = 0x100,  // 完美奖励
            HTEX_MATCH = 0x200,  // 比赛相关
            HTEX_LOGIN_DUPLICATE = 0x400,    // 登录时重复，比如PC已登录，又登录手机，返回本框架错误
            HTEX_ROOM_KICKED = 0x800,        // 被踢出房间
        }
        /// <summary>
        /// Each Level member reuses the value of one OP bit, so a Level can be tested against flag
        /// the same way as the matching OP.
        /// </summary>
        public enum Level { Sub_LOOP_HINT_MSG_NEED_CLOSE = OP.HTEX_CUTREASON, Sub_LOOP_HINT_MSG_MIX_NET_FAULT = OP.HTEX_GAMEFRAME, Sub_LOOP_HINT_MSG_WARNING_EXIT_MIX = OP.HTEX_LOGIN_DUPLICATE }

        // 私有房间ID
        public enum EM_STRID
        {
            PRIVATEROOM_DISMISS         = 1, // 房间已解散

        }

        private byte[] hintStr = new byte[256];		// 长度+'\0'

        public ushort flag;			// 标志位, 见 OP
        public ushort strid;		// 消息字符串ID, 如果为了解决字符串多国语言, 且flag含有此值则转译此ID, 如果没有多国语言, 直接显示hintStr

        public string HintString { get { return Utils.Utf8BytesToUtf8String(hintStr); } }

        /// <summary>
        /// A strid with no matching member still casts, and then prints as its number.
        /// </summary>
        public EM_STRID StrId { get { return (EM_STRID)strid; } }

        /// <summary>
        /// The three reads must keep this order, 2 + 2 + 256 bytes, which matches _SIZE.
        /// </summary>
        protected override void unpackMsgBody()
        {
            base.unpackField(out flag);
            base.unpackField(out strid);
            base.unpackField(hintStr);
        }

        public override string ToString()
        {
            // OP has no Flags attribute, so a combined flag such as 0x41 has no single name and
            // (OP)flag prints as 65.
            return string.Format("{0}: flag={1}({2}), strid={3}({4}), {5}", base.ToString(), flag, (OP)flag, strid, StrId, HintString);
        }

        public override string GetBuryingPointResult()
        {
            // Reports the flag word in decimal, so 0x400 becomes "1024".
            return flag.ToString();
        }
    }
}
