/*
 * Receive-only room notices. One is a hall refusal that carries a charge-dialog byte, and four
 * others each carry a single 4-byte user ID. Each class reads its fields in unpackMsgBody in wire
 * order.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 大厅告知金币不满足, 附带是否弹出充值框
    /// </summary>
    public class WPServer_ComeInRoomFail21 : WPServer_ComeInRoomFail
    {
        /// <summary>
        /// Hides the parent's size with 2 bytes: the parent's bState plus bShowChargeDialog.
        /// </summary>
        public new const int _SIZE = 1 + 1;				// 大厅通知游戏浏览器登录验证结果

        public byte bShowChargeDialog;	// 金币不满足于房间要求时是否弹出充值提示框

        /// <summary>
        /// Replaces the parent's body read instead of calling it, so it reads bState itself before
        /// the extra byte.
        /// </summary>
        protected override void unpackMsgBody()
        {
            base.unpackField(out bState); // 这里父类强制了数据类型
            base.unpackField(out bShowChargeDialog);
        }

        public override string ToString()
        {
            return string.Format("{0}: bShowChargeDialog={1}", base.ToString(), bShowChargeDialog);
        }
    }

    /// <summary>
    /// 被顶登录，需要手动重连时通知客户端
    /// </summary>
    public class WPServer_UserCut : BasePacker
    {
        public const int _SIZE = 4;

        /// <summary>
        /// The whole body is this one ID, as it is in the three classes below.
        /// </summary>
        public uint userID;

        protected override void unpackMsgBody()
        {
            base.unpackField(out userID);
        }
    }

    /// <summary>
    /// 重登陆其他房间广播
    /// </summary>
    public class WPServer_CutUserLogin : BasePacker
    {
        public const int _SIZE = 4;

        public uint userID;  // 断线玩家id

        protected override void unpackMsgBody()
        {
            base.unpackField(out userID);
        }
    }

    /// <summary>
    /// 请求邀请/通知客户端允许邀请(其他玩家在该服务器级游戏敞开登录)
    /// </summary>
    public class WPServer_Hall_Invite : BasePacker
    {
        public const int _SIZE = 4;

        public uint userID;  // 自己或 对方 ID

        protected override void unpackMsgBody()
        {
            base.unpackField(out userID);
        }
    }

    /// <summary>
    /// 请求踢人/通知客户端允许踢人(其他玩家在该服务器级游戏敞开登录)
    /// </summary>
    public class WPServer_Hall_KickUser : BasePacker
    {
        public const int _SIZE = 4;

        public uint userID;  // 自己或 对方 ID

        protected override void unpackMsgBody()
        {
            base.unpackField(out userID);
        }
    }
}
