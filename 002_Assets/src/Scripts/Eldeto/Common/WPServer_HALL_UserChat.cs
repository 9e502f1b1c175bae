/*
 * Chat packet with sender and target user ids, chat type, color and a fixed 256-byte UTF-8 text
 * field. packMsgBody and unpackMsgBody walk the fields in the same order, and ChatMsg converts
 * between that byte field and a string.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 牌桌聊天 (3/86): 发出时是自己的话, 收到时是同桌玩家的话
    /// </summary>
    public class WPServer_HALL_UserChat : BasePacker
    {
        /// <summary>
        /// 4 + 4 + 1 + 1 + 256 = 266 bytes, in the order the fields are packed.
        /// </summary>
        public new const int _SIZE = 4 + 4 + 1 + 1 + 256;

        public uint dwUserID;
        public uint dwToUserID;     // 0: 全桌
        public byte byChatType;
        public byte byColor;
        private byte[] strChat = new byte[256];

        public WPServer_HALL_UserChat()
        {
        }

        public WPServer_HALL_UserChat(uint userId, string chatMsg, uint toUserId, byte chatType, byte color)
        {
            dwUserID = userId;
            ChatMsg = chatMsg;
            dwToUserID = toUserId;
            byChatType = chatType;
            byColor = color;
        }

        public string ChatMsg
        {
            get { return Utils.Utf8BytesToUtf8String(strChat); }
            // Setting clears all 256 bytes and copies the UTF-8 text, cutting it at 256 bytes.
            // Reading stops at the first 0.
            set { Utils.ArrayCopy(value, strChat); }
        }

        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(dwToUserID);
            packField(byChatType);
            packField(byColor);
            packField(strChat);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out dwUserID);
            unpackField(out dwToUserID);
            unpackField(out byChatType);
            unpackField(out byColor);
            unpackField(strChat);
        }

        public override string ToString()
        {
            return string.Format("{0}: userID={1}, to={2}, type={3}, msg={4}", base.ToString(), dwUserID, dwToUserID, byChatType, ChatMsg);
        }
    }
}
