/*
 * Defines the room user-list exchange: a request with two parameters and a reply made of
 * variable-length user entries. Each WPRoomUserInfo reads five fixed fields, then a one-byte name
 * length, then exactly that many nickname bytes. GetSize reports 21 bytes plus that name length
 * for each entry. The reply itself only reads the inherited flag, bNum and buffer.
 */
using System;

namespace Eldeto.Common
{
    /// <summary> 房间用户列表请求（92, SUB1） </summary>
    public class WPServer2_RoomUserList_Req : BasePacker
    {
        public const int _SIZE = 8;

        public int iParam1;
        public int iParam2;


        public WPServer2_RoomUserList_Req(int param1 = 0, int param2 = 0)
        {
            iParam1 = param1;
            iParam2 = param2;
        }


        protected override void packMsgBody() { packField(iParam1); packField(iParam2); }

        public override string ToString()
        {
            return String.Format("{0}: iParam1={1}, iParam2={2}",
                base.ToString(), iParam1, iParam2);
        }
    }

    /// <summary> 房间用户列表(单个) </summary>
    public class WPRoomUserInfo : BasePacker, ISelfSize
    {
        private const int SIZE_NICK = 49 /* 昵称SIZE */;
        /// <summary>
        /// 21 bytes: five 4-byte fields plus the 1-byte length prefix.
        /// </summary>
        private const int SIZE_FIXED = 4 + 4 + 4 + 4 + 4 + 1;

        /// <summary>
        /// _SIZE 70 is 21 fixed bytes plus the 49-byte nickname size.
        /// </summary>
        public const int _SIZE = 70;

        public uint dwUserid;
        public int iLogo;
        public int iMoney;
        public int iParam1;
        public int iParam2;
        public byte nameLen;

        private byte[] strNickName = new byte[SIZE_NICK];


        /// <summary>
        /// The entry size varies with the name: nameLen 6 gives 21 + 6 = 27 bytes.
        /// </summary>
        public int GetSize() { return SIZE_FIXED + nameLen; }

        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserid);
            unpackField(ref iLogo);
            unpackField(ref iMoney);
            unpackField(ref iParam1);
            unpackField(ref iParam2);
            unpackField(ref nameLen);
            // The buffer is replaced by one exactly nameLen bytes long, so the read is sized by
            // the length prefix rather than the 49-byte default. nameLen 0 gives an empty array.
            strNickName = new byte[nameLen];
            unpackField(strNickName);
        }

        public string NickName { get { return Utils.Utf8BytesToUtf8String(strNickName); } }

        public override string ToString()
        {
            return String.Format("{0}: dwUserid={1}, iLogo={2}, iMoney={3}, iParam1={4}, iParam2={5}, nameLen={6}, NickName={7}",
                base.ToString(), dwUserid, iLogo, iMoney, iParam1, iParam2, nameLen, NickName);
        }
    }

    /// <summary> 房间用户列表应答（92, SUB2） </summary>
    public class WPServer2_RoomUserList_Resp : HeadBodyTail<WPRoomUserInfo>
    {
        private const int SIZE_LIST = 1000;

        /// <summary>
        /// _SIZE 1002 = the 1000-byte list size + 2 bytes.
        /// </summary>
        public const int _SIZE = 1002;

        protected override void unpackMsgBody()
        {
            unpackField(ref flag);
            unpackField(ref bNum);
            // The list bytes are read after flag and bNum.
            unpackField(buff);
        }
    }
}
