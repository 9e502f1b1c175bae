/*
 * Defines the red-packet exchange: a fetch request and its result, then a request for the users
 * who fetched a packet and the reply with that list. The requests build their bodies from
 * constructor arguments and zero their user-data slots. The fetch reply unpacks integers followed
 * by fixed-size UTF-8 buffers, which are decoded when read. The list reply derives from
 * HeadBodyTail over RedPacketRankListNode and reads the inherited flag and bNum, its own counts,
 * and then the inherited buffer.
 */
using System;

namespace Eldeto.Common
{
    /// <summary> 取红包请求(1) </summary>
    public class WPServer2_RedPacketFetchReq : BasePacker
    {
        /// <summary>
        /// _SIZE 24 is six 4-byte integers. The three user-data slots are sent as 0, because the
        /// constructor zeroes them and no shown code writes them afterwards.
        /// </summary>
        public const int _SIZE = 24;

        private int iRedPacketID;

        private int iUserID;

        private int iAskID;

        private int iUserData0;

        private int iUserData1;

        private int iUserData2;

        protected override void packMsgBody()
        {
            packField(iRedPacketID);
            packField(iUserID);
            packField(iAskID);
            packField(iUserData0);
            packField(iUserData1);
            packField(iUserData2);
        }

        /// <summary>
        /// These fields are private, so the constructor is the only place that sets them, and each
        /// request carries exactly the packet, user and ask IDs given here.
        /// </summary>
        public WPServer2_RedPacketFetchReq(int redPacketId, int userId, int askId)
        {
            iRedPacketID = redPacketId;
            iUserID = userId;
            iAskID = askId;
            iUserData0 = 0;
            iUserData1 = 0;
            iUserData2 = 0;
        }


        public override string ToString()
        {
            return String.Format("{0}: iRedPacketID={1}, iUserID={2}, iAskID={3}, iUserData0={4}, iUserData1={5}, iUserData2={6}",
                base.ToString(), iRedPacketID, iUserID, iAskID, iUserData0, iUserData1, iUserData2);
        }
    }

    /// <summary> 取红包应答(2) </summary>
    public class WPServer2_RedPacketFetchResp : BasePacker
    {
        /// <summary>
        /// _SIZE 584 = 14 integers (56 bytes) + 48 + 384 + 96 bytes of text.
        /// </summary>
        public const int _SIZE = 584;

        private const int EM_TITLE_UTF = 48 /* 红包标题大小(UTF) */;
        private const int EM_PRISE_UTF = 96 /* 红包每份详情大小(UTF) */;
        private const int EM_DESC_UTF = 384 /* 红包描述大小(UTF) */;
        /// <summary>
        /// The three buffers have different lengths: 48 for the title, 384 for the description and
        /// 96 for the prize text.
        /// </summary>
        private byte[] strRPTitle = new byte[EM_TITLE_UTF];
        private byte[] strRPDesc = new byte[EM_DESC_UTF];
        private byte[] strPriseDesc = new byte[EM_PRISE_UTF];


        /// <summary> 状态（CWP_Server.h中RedPacketStateNtfy） </summary>
        public int iStateType;

        /// <summary> 红包ID </summary>
        public int iRedPacketID;

        /// <summary> 红包类型 0：定额 1：不定额 </summary>
        public int iRedPacketType;

        /// <summary> 抽取红包用户ID </summary>
        public int iUserID;

        /// <summary> 抽取结果 0：成功 1：红包已经过期； 2：无领取次数了，不可抢； 3：用户不符合本红包要求; 4：红包领完了 </summary>
        public int iFetchRes;

        /// <summary> 抽取编号 </summary>
        public int iAskID;

        /// <summary> 红包奖励类型1, E_PRISE_MAINTYPE </summary>
        public int iPriseMainType;

        /// <summary> 红包奖励类型2, E_PRISE_SUBTYPE </summary>
        public int iPriseSubType;

        /// <summary> 红包奖励数量1 </summary>
        public int iPriseNum;

        /// <summary> 红包奖励数量2, 总奖励数量，要求等于个人获得的iPriseNum之和 </summary>
        public int iGloblePriseNum;

        /// <summary> 红包奖励Icon </summary>
        public int iPriseIcon;

        /// <summary> 红包相关数据1 </summary>
        public int iUserData0;

        /// <summary> 红包相关数据2 </summary>
        public int iUserData1;

        /// <summary> 红包相关数据3 </summary>
        public int iUserData2;


        /// <summary> 红包标题 </summary>
        public string RPTitle { get { return Utils.Utf8BytesToUtf8String(strRPTitle); } }

        /// <summary> 红包描述 </summary>
        public string RPDesc { get { return Utils.Utf8BytesToUtf8String(strRPDesc); } }

        /// <summary> 红包奖励描述 </summary>
        public string PriseDesc { get { return Utils.Utf8BytesToUtf8String(strPriseDesc); } }

        /// <summary> 红包类型 </summary>
        public EM_RedPacketType RedPacketType { get { return (EM_RedPacketType)iRedPacketType; } }

        /// <summary> 状态（CWP_Server.h中RedPacketStateNtfy） </summary>
        public EM_StateType StateType { get { return (EM_StateType)iStateType; } }

        /// <summary>
        /// A fetch result of 0 is the only success, and codes 1 to 4 and any other value count as
        /// failures.
        /// </summary>
        public bool Success { get { return iFetchRes == 0; } }

        protected override void unpackMsgBody()
        {
            // The fourteen integers come first and the three text buffers last, in title,
            // description, prize order, and this must match the sender's layout exactly.
            unpackField(ref iStateType);
            unpackField(ref iRedPacketID);
            unpackField(ref iRedPacketType);
            unpackField(ref iUserID);
            unpackField(ref iFetchRes);
            unpackField(ref iAskID);
            unpackField(ref iPriseMainType);
            unpackField(ref iPriseSubType);
            unpackField(ref iPriseNum);
            unpackField(ref iGloblePriseNum);
            unpackField(ref iPriseIcon);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(ref iUserData2);
            // _SIZE counts each buffer at its full length, so a short title still takes all 48
            // bytes.
            unpackField(strRPTitle);
            unpackField(strRPDesc);
            unpackField(strPriseDesc);
        }

        public override string ToString()
        {
            // The second slot prints OK or Fail from Success, and the raw code appears again later
            // as iFetchRes.
            return String.Format("{0}: {1}, iStateType={2}, iRedPacketID={3}, iRedPacketType={4}, iUserID={5}, iFetchRes={6}, iAskID={7}, iPriseMainType={8}, iPriseSubType={9}, iPriseNum={10}, iGloblePriseNum={11}, iPriseIcon={12}, iUserData0={13}, iUserData1={14}, iUserData2={15}, RPTitle={16}, RTDesc={17}, PriseDesc={18}",
                base.ToString(), Success ? "OK" : "Fail", iStateType, iRedPacketID, iRedPacketType, iUserID, iFetchRes, iAskID, iPriseMainType, iPriseSubType, iPriseNum, iGloblePriseNum, iPriseIcon, iUserData0, iUserData1, iUserData2, RPTitle, RPDesc, PriseDesc);
        }

        public override string GetBuryingPointResult()
        {
            // Reports iFetchRes as a decimal string, for example "4" when the packet is fully
            // claimed.
            return iFetchRes.ToString();
        }


        /// <summary> 红包类型 </summary>
        public enum EM_RedPacketType
        {
            CERTAIN = 0, /* 定额红包 */
            RANDOM = 1, /* 不定额红包 */
        };

        /// <summary> 状态（CWP_Server.h中RedPacketStateNtfy） </summary>
        public enum EM_StateType
        {
            NOTICE = 0, /* 公告 */
            FETCHRESP = 1, /* 领取成功 */
            CANCEL = 2, /* 取消 */
        };
    }

    /// <summary> 领取用户列表请求(3) </summary>
    public class WPServer2_RedPacketRankListReq : BasePacker
    {
        /// <summary>
        /// _SIZE 20 is five 4-byte integers. The constructor zeroes the three user-data slots, but
        /// they stay public and can be changed before packing.
        /// </summary>
        public const int _SIZE = 20;

        /// <summary> 红包ID </summary>
        public int iRedPacketID;

        /// <summary> 请求用户ID </summary>
        public int iUserID;

        /// <summary> 请求相关数据1 </summary>
        public int iUserData0;

        /// <summary> 请求相关数据2 </summary>
        public int iUserData1;

        /// <summary> 请求相关数据3 </summary>
        public int iUserData2;


        public WPServer2_RedPacketRankListReq(int redPacketId, int userId)
        {
            iRedPacketID = redPacketId;
            iUserID = userId;
            iUserData0 = 0;
            iUserData1 = 0;
            iUserData2 = 0;
        }


        protected override void packMsgBody()
        {
            packField(iRedPacketID);
            packField(iUserID);
            packField(iUserData0);
            packField(iUserData1);
            packField(iUserData2);
        }

        public override string ToString()
        {
            return String.Format("{0}: iRedPacketID={1}, iUserID={2}, iUserData0={3}, iUserData1={4}, iUserData2={5}",
                base.ToString(), iRedPacketID, iUserID, iUserData0, iUserData1, iUserData2);
        }
    }

    /// <summary> 领取用户列表节点 </summary>
    public class RedPacketRankListNode : BasePacker, ISelfSize
    {
        /// <summary>
        /// _SIZE 92 = 3 integers (12 bytes) + a 48-byte nickname + 32 bytes of user data.
        /// </summary>
        public const int _SIZE = 92;

        private const int EM_USERDATA = 32 /* 用户长数据域 */;
        private const int EM_NICKNAME_UTF = 48 /* 昵称SIZE(UTF) */;

        /// <summary> 用户ID, &lt; 0 则为空位 </summary>
        public int iUserID;

        /// <summary> 领取数量 </summary>
        public int iPriseNum;

        /// <summary> Logo </summary>
        public int iLogo;

        private byte[] strNickName = new byte[EM_NICKNAME_UTF];
        private byte[] strUserData = new byte[EM_USERDATA];


        /// <summary>
        /// Each node reports a fixed 92 bytes whatever its nickname holds, unlike WPRoomUserInfo,
        /// whose size depends on its name length.
        /// </summary>
        public int GetSize() { return _SIZE; }

        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iPriseNum);
            unpackField(ref iLogo);
            // The nickname comes before the user data, and swapping them would misread both
            // because their lengths differ.
            unpackField(strNickName);
            unpackField(strUserData);
        }


        /// <summary> 昵称 </summary>
        public string NickName { get { return Utils.Utf8BytesToUtf8String(strNickName); } }

        /// <summary> 用户长数据 </summary>
        public string UserData { get { return Utils.Utf8BytesToUtf8String(strUserData); } }

        public override string ToString()
        {
            return String.Format("{0}: iUserID={1}, iPriseNum={2}, iLogo={3}, NickName={4}, UserData={5}",
                base.ToString(), iUserID, iPriseNum, iLogo, NickName, UserData);
        }
    }

    /// <summary> 领取用户列表应答(4) </summary>
    public class WPServer2_RedPacketRankListResp : HeadBodyTail<RedPacketRankListNode>
    {
        /// <summary>
        /// _SIZE 990 leaves 2 bytes beyond the seven 4-byte integers (28) and the 960-byte list
        /// area. 960 bytes hold at most ten whole 92-byte nodes (920 bytes).
        /// </summary>
        public const int _SIZE = 990;
        private const int RD_LISTBUF_LEN = 960 /* 数组空间大小 */;

        /// <summary> 红包ID </summary>
        public int iRedPacketID;

        /// <summary> 请求用户ID </summary>
        public int iUserID;

        /// <summary> 本红包被领取的人数 = 领过里面没有自己的+自己领过的 </summary>
        public int iFetchUserNum;

        /// <summary> 本红包领取的份数 = 领过里面没有自己领过的次数+自己领过的 </summary>
        public int iPriseFetchNum;

        /// <summary> 领取相关数据1 </summary>
        public int iUserData0;

        /// <summary> 领取相关数据2 </summary>
        public int iUserData1;

        /// <summary> 领取相关数据3 </summary>
        public int iUserData2;


        protected override void unpackMsgBody()
        {
            // The inherited flag and bNum are read before this packet's own fields, so they come
            // ahead of the red-packet ID on the wire.
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(ref iRedPacketID);
            unpackField(ref iUserID);
            unpackField(ref iFetchUserNum);
            unpackField(ref iPriseFetchNum);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(ref iUserData2);
            // The list bytes come last, after all seven header integers.
            unpackField(buff);
        }

        public override string ToString()
        {
            // Only the header fields are printed, and the nodes in the buffer are not listed.
            return String.Format("{0}: iRedPacketID={1}, iUserID={2}, iFetchUserNum={3}, iPriseFetchNum={4}, iUserData0={5}, iUserData1={6}, iUserData2={7}",
                base.ToString(), iRedPacketID, iUserID, iFetchUserNum, iPriseFetchNum, iUserData0, iUserData1, iUserData2);
        }
    }
}
