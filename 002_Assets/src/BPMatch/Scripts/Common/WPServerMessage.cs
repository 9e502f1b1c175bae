/*
 * A receive-only public chat packet. unpackMsgBody reads the body field by field into fixed-width
 * values and two UTF-8 byte buffers, and the Color and TextMsg properties decode those buffers on
 * each read. The size, 1 + 1 + 2 + 4 + 64 + 4 + 4 + 4 + 768 = 852 bytes, depends on the two
 * buffer-length constants.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 公共聊天消息
    /// </summary>
    public class WPServer_Message : BasePacker
    {
        public const int _SIZE = 1 + 1 + 2 + 4 + 64 + 4 + 4 + 4 + 768;

        private const int ROOM_CHAT_COLO_LEN = 64;
        /// <summary>
        /// Sets the length of strInfo and also the last term of _SIZE, so changing it changes both
        /// the expected layout and _SIZE.
        /// </summary>
        private const int ROOM_CHAT_INFO_LEN = 256 + 512;   // 原来只有 256

        public byte byChatType;             // 聊天类型
        public byte byChatArea;             // 聊天区域类型
        public ushort wTime;                // 消息间隔
        public uint dwServerID;             // 服务器ID，默認為 0
        public byte[] strColor = new byte[ROOM_CHAT_COLO_LEN];       // 文本颜色
        public uint dwBord;                 // 喇叭代表的玩家 ID
        public uint dwUserData0;            // 为0时后服务器会自动补充自己的userID
        public uint dwUserData1;            // 预留
        public byte[] strInfo = new byte[ROOM_CHAT_INFO_LEN];        // 聊天附加信息

        /// <summary>
        /// 聊天类型定义
        /// </summary>
        public enum EM_CHAT_TYPE
        {
            EM_CHAT_TYPE_SYSTEM = 0x0000,				// 系统信息
            EM_CHAT_TYPE_MATCH = 0x0001,				// 报名不成功，比赛已经开始，请下次参加
            EM_CHAT_TYPE_BUGLE = 0x0002,				// 喇叭
            EM_CHAT_TYPE_GM = 0x0003			// GM喇叭
        }

        /// <summary>
        /// 聊天区域类型定义
        /// </summary>
        public enum EM_CHAT_AREA
        {
            /// <summary>
            /// The area values are the distinct bits 1, 2 and 4, stored in the byte byChatArea.
            /// </summary>
            EM_CHAT_AREA_HALL_TOP = 0x0001,			// 大厅通知栏
            EM_CHAT_AREA_GAME_TOP = 0x0002,			// 房间通知栏
            EM_CHAT_AREA_POPUP = 0x0004			    // 弹出对话框
        }

        public string Color { get { return Utils.Utf8BytesToUtf8String(strColor); } }

        public string TextMsg { get { return Utils.Utf8BytesToUtf8String(strInfo); } }

        /// <summary>
        /// Both buffers are read at their full fixed length, so dwBord always starts at offset 1 +
        /// 1 + 2 + 4 + 64 = 72 in the body.
        /// </summary>
        protected override void unpackMsgBody()
        {
            base.unpackField(out byChatType);
            base.unpackField(out byChatArea);
            base.unpackField(out wTime);
            base.unpackField(out dwServerID);
            base.unpackField(strColor);
            base.unpackField(out dwBord);
            base.unpackField(out dwUserData0);
            base.unpackField(out dwUserData1);
            base.unpackField(strInfo);
        }
    }
}
