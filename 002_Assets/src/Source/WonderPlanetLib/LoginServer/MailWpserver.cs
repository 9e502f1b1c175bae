/*
 * Requests a page of mail and decodes the reply. WPServer_Mail_Req packs four ints.
 * WPServer_Mail_Resp reads a header and then a raw buffer that its HeadBodyTail base treats as
 * MailNode records. Each MailNode is a fixed 504-byte record whose text fields are fixed buffers,
 * decoded as UTF-8 only when a property is read.
 */
using System;
using System.Runtime.InteropServices;          // StructLayout, Marshal, Ptr   // for mono

namespace Eldeto.Common
{
    /// <summary>
    /// 客户端邮件请求包 WPServer_Mail_Req，对应SERVER_CMD_MAIL
    /// </summary>
    public class WPServer_Mail_Req : BasePacker
    {
        /// <summary>
        /// Four 4-byte ints, 16 bytes in all, written in the order user ID, game ID, current index,
        /// user data.
        /// </summary>
        public const int _SIZE = 4 + 4 + 4 + 4;    // 16

        public Int32 iUserID;
        public Int32 iGameID;
        public Int32 iCurIndex;
        public Int32 iUserData;

        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iCurIndex);
            packField(iUserData);
        }

        /// <summary>
        /// 设置邮件请求
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="gameID"></param>
        /// <param name="curIndex"></param>
        public WPServer_Mail_Req(int userID, int gameID, int curIndex, 
            int userData)
        {
            iUserID = userID;
            iGameID = gameID;
            iCurIndex = curIndex;
            iUserData = userData;
        }
    }

    /// <summary>
    /// 一个邮件节点，对应 MAIL_NODE
    /// </summary>
    public class MailNode : BasePacker
    {
        /// <summary>
        /// 4 + 1 + 1 + 1 + 1 + 32 + 48 + 384 + 32 = 504 bytes, matching the fields read in
        /// unpackMsgBody.
        /// </summary>
        public const int _SIZE = 4 + 1 + 1 + 1 + 1     // iMailID bySendType byShowType byUserData[2]
            + CONST_TIME_LEN        // 邮件时间
            + EM_MAIL_TITLE         // 邮件标题
            + EM_MAILE_BODY         // 邮件内容
            + CONST_SENDER_LEN;     // 发件人

        /// <summary>
        /// The order must match the wire record. The ID, the two type bytes and the two user-data
        /// bytes come before the four text buffers, and the two user-data bytes are read into
        /// separate fields.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out iMailID);
            unpackField(out bySendType);
            unpackField(out byShowType);
            unpackField(out byUserData0);
            unpackField(out byUserData1);
            unpackField(strTime);
            unpackField(strMailTitle);
            unpackField(strMailBody);
            unpackField(strSender);
        }

        public string Time { get { return Utils.Utf8BytesToUtf8String(strTime); } }
        public string MailTitle { get { return Utils.Utf8BytesToUtf8String(strMailTitle); } }
        public string MailBody { get { return Utils.Utf8BytesToUtf8String(strMailBody); } }
        public string Sender { get { return Utils.Utf8BytesToUtf8String(strSender); } }

        /// <summary>
        /// Both casts are unchecked, so an unlisted byte value passes through as an unnamed enum
        /// value.
        /// </summary>
        public EM_SOURCE_TYPE SourceType { get { return (EM_SOURCE_TYPE)bySendType; } }
        public EM_SHOW_TYPE ShowType { get { return (EM_SHOW_TYPE)byShowType; } }   // 事件类型转换为ENUM，主要供外部使用

        private const int CONST_SENDER_LEN = 32;
        private const int CONST_TIME_LEN = 32;
        private const int EM_MAIL_TITLE = 48;
        private const int EM_MAILE_BODY = 384;

        private byte[] strTime = new byte[CONST_TIME_LEN];
        private byte[] strMailTitle = new byte[EM_MAIL_TITLE];
        private byte[] strMailBody = new byte[EM_MAILE_BODY];
        private byte[] strSender = new byte[CONST_SENDER_LEN];

        public Int32 iMailID;
        public byte bySendType;
        public byte byShowType;
        public byte byUserData0;
        public byte byUserData1;
    }

    /// <summary>
    /// 客户端邮件应答包 WPServer_Mail_Resp
    /// </summary>
    public class WPServer_Mail_Resp : HeadBodyTail<MailNode>
    {
        public const int _SIZE = 1024;

        private Int32 iUserID;

        /// <summary>
        /// This reply reads flag before bNum, the reverse of the shop and prop configuration
        /// replies. It then reads the user ID and puts the remaining bytes into buff, so keep this
        /// order when editing.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out flag);
            unpackField(out bNum);
            unpackField(out iUserID);
            unpackField(buff);
        }
    }
}
