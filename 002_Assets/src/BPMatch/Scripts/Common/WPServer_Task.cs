/*
 * Receive-only task packets: the reply to a prize request, and two notices that a game server
 * sends to the hall. Each class reads its fixed-width fields in unpackMsgBody and prints them in
 * ToString.
 */
namespace Eldeto.Common
{
    #region 请求奖励
    /// <summary>
    /// 请求奖励回应
    /// </summary>
	public class WPServer_Task_FetchPrise_Resp : BasePacker
    {
        /// <summary>
        /// Three 4-byte fields, 12 bytes in all.
        /// </summary>
        public const int _SIZE = 4+4+4;
        public uint dwUserID;	// 玩家 ID
		public int iTaskID;		// 任务ID, < 0: 失败
		public int iResult;		// 结果: 0成功

        protected override void unpackMsgBody()
        {
            base.unpackField(out dwUserID);
            base.unpackField(out iTaskID);
            base.unpackField(out iResult);
        }

        /// <summary>
        /// Only iResult 0 counts as success; iTaskID is not checked here.
        /// </summary>
        public bool Success { get { return iResult == 0; } }

        public override string ToString()
        {
            // Appends "v" for success and "x" otherwise, so iResult 3 prints "result=3(x)".
            return string.Format("{0}: userId={1}, taskId={2}, result={3}({4})", base.ToString(),
                dwUserID, iTaskID, iResult, Success ? "v" : "x");
        }
    }
    #endregion

    #region 任务完成
    /// <summary>
    /// 由游戏服发起的, 提示大厅发放奖励
    /// </summary>
    public class WPServer_Task_Reward_Notice : BasePacker
    {
        /// <summary>
        /// Two ushorts, 4 bytes; WPServer_Task_Reload_Notice below has the same layout and read
        /// order.
        /// </summary>
        public const int _SIZE = 2 + 2;
        public ushort wGameID;		// 游戏ID	
        public ushort wUserData;	// 自定义数据,游戏服传到大厅,大厅不解读

        protected override void unpackMsgBody()
        {
            base.unpackField(out wGameID);
            base.unpackField(out wUserData);
        }

        public override string ToString()
        {
            return string.Format("{0}: gameId={1}, userData={2}",
                base.ToString(), wGameID, wUserData);
        }
    }
    /// <summary>
    /// 由游戏服发起的, 通知大厅重载任务
    /// </summary>
    public class WPServer_Task_Reload_Notice : BasePacker
    {
        public const int _SIZE = 2 + 2;
        public ushort wGameID;		// 游戏ID
        public ushort wUserData;	// 大厅不解读

        protected override void unpackMsgBody()
        {
            base.unpackField(out wGameID);
            base.unpackField(out wUserData);
        }

        public override string ToString()
        {
            return string.Format("{0}: gameId={1}, userData={2}",
                base.ToString(), wGameID, wUserData);
        }
    }
    #endregion
}
