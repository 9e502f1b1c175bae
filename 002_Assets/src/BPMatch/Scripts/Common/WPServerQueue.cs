/*
 * Packets for the hall queue. The client sends a join or leave request and a confirm answer, and
 * receives a result code, queue counts and a confirm notice. Each class writes in packMsgBody,
 * reads in unpackMsgBody, or does both, and the order of its field calls is the byte layout that
 * _SIZE counts. The region at the end holds a login packet that writes and reads a length word
 * followed by a 1024-byte block.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 加入/离开排队
    /// </summary>
	public class WPServer_HallQueueJoin : BasePacker
    {
        /// <summary>
        /// 1 + 4 + 1 = 6 bytes, written in the order bIsQuene, iMinMoney, byReason.
        /// </summary>
        public const int _SIZE = 1 + 4 + 1;

        // 房间排队相关
        public byte bIsQuene;		// 设置为1, 清除为0
        public int iMinMoney;		// 房间 ID，为 0 则服务端查找自己所在的房间
        public byte byReason;		// 排队请求的理由, WPServer_HallQueueJoinResult.RES

        protected override void packMsgBody()
        {
            base.packField(bIsQuene);
            base.packField(iMinMoney);
            base.packField(byReason);
        }
    }

    /// <summary>
    /// 加入/离开结果
    /// </summary>
    public class WPServer_HallQueueJoinResult : BasePacker
    {
        public const int _SIZE = 1;

        /// <summary>
        /// Numbering starts at 1 and runs to 7 in declaration order, so a byResult of 0 matches no
        /// member.
        /// </summary>
        public enum RES
        {
            eRes_SuccessIn = 1,								// 成功排队
            eRes_AlreadyIn,									// 已经排队
            eRes_CanNotQuit,								// 无法退出排队
            eRes_SuccessQuit,								// 退出排队
            eRes_SuccessQuit_Seat,							// 因入座而退出排队
            eRes_SuccessQuit_Arrange,						// 因人够人而退出排队
            eRes_SuccessQuit_TimeOut,						// 因入座超时而退出排队
        }

        // RES
        public byte byResult;

        protected override void unpackMsgBody()
        {
            base.unpackField(out byResult);
        }
    }

    /// <summary>
    /// 排队信息, 发出时机如下:
    /// 1. 成功加入或离开排队请求
    /// 2. 当排队的人数重新达到MinUsers、重新不够MinUsers时
    /// </summary>
	public class WPServer_HallQueueInfo : BasePacker
    {
        /// <summary>
        /// Three ushorts and one byte, 2 + 2 + 2 + 1 = 7 bytes.
        /// </summary>
        public const int _SIZE = 2 + 2 + 2 + 1;

        // 房间排队相关(都发出去)
        public ushort wQueneUsers;	// 排队人数
        public ushort wMinUsers;	// 排队要求
        public ushort wAgreeUsers;	// 同意排队人数
        public byte bArrangeSucess;	// 是否入座

        /// <summary>
        /// Mirrors unpackMsgBody field for field, so a packet written here reads back unchanged.
        /// </summary>
        protected override void packMsgBody()
        {
            base.packField(wQueneUsers);
            base.packField(wMinUsers);
            base.packField(wAgreeUsers);
            base.packField(bArrangeSucess);
        }

        protected override void unpackMsgBody()
        {
            base.unpackField(out wQueneUsers);
            base.unpackField(out wMinUsers);
            base.unpackField(out wAgreeUsers);
            base.unpackField(out bArrangeSucess);
        }
    }

    /// <summary>
    /// 人够了, 是否开始确认请求
    /// </summary>
	public class WPServer_HallQueue_ConfirmReq : BasePacker
    {
        /// <summary>
        /// The send side of the confirm step; the receive side is WPServer_HallQueue_Confirm, and
        /// both are one byte.
        /// </summary>
        public const int _SIZE = 1;

        // 房间排队相关
        public byte bAgree;	

        protected override void packMsgBody()
        {
            base.packField(bAgree);
        }
    }

    /// <summary>
    /// 人够了, 是否开始确认通知
    /// </summary>
	public class WPServer_HallQueue_Confirm : BasePacker
    {
        public const int _SIZE = 1;

        // 房间排队相关, 0无计数, 1-255计数引导
        public byte bAgree;	

        protected override void unpackMsgBody()
        {
            base.unpackField(out bAgree);
        }
    }

    #region 已弃用
    /// <summary>
    /// 大厅发送给游戏服登录信息协议
    /// </summary>
	public class WPServer_GSLoginMsg : BasePacker
    {
        /// <summary>
        /// A 2-byte length word plus the fixed 1024-byte block.
        /// </summary>
        public const int _SIZE = 2 + 1024;

        public byte[] chrDBOutput = new byte[1024];

        public ushort wSize;

        public string ChrDBOutput { get { return Utils.Utf8BytesToUtf8String(chrDBOutput); } }

        /// <summary>
        /// Writes wSize first and then all 1024 bytes of chrDBOutput, even though the buffer is
        /// declared first; unpackMsgBody reads in the same order.
        /// </summary>
        protected override void packMsgBody()
        {
            base.packField(wSize);
            base.packField(chrDBOutput);
        }

        protected override void unpackMsgBody()
        {
            base.unpackField(out wSize);
            base.unpackField(chrDBOutput);
        }
	}
    #endregion
}
