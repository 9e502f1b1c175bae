/*
 * Holds two unrelated messages. WPServer_Dashifeng_Update decodes a user id, a dashifeng value and
 * a parameter. WPServer_Task_Reward_Req packs a task reward request carrying game, version, URL
 * flag, operation type and task id. Each _SIZE is a literal that has to follow the fields' order
 * and widths.
 */
using System;
using Common;

using CSULONG = System.UInt32;
using CSUSHORT = System.UInt16;
using WORD = System.UInt16;
using CSINT = System.Int32;

namespace Eldeto.Common
{
	#region _GS_DASHIFENG_UPDATE
	public class WPServer_Dashifeng_Update : BasePacker
	{
		/// <summary>
		/// Three 4-byte ints: 12.
		/// </summary>
		public const int _SIZE = 12;

        public int dwUserID;
        public int dashifeng;
        public int iParam;

		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref dashifeng);
			unpackField(ref iParam);
		}
		
		public override string ToString()
		{
			return string.Format("{0}: dwUserID={1}, dashifeng={2}, iParam={3}", base.ToString(), dwUserID, dashifeng, iParam);
		}
	}
	#endregion

	#region _GS_TASK_REWARD_REQ
	public class WPServer_Task_Reward_Req : BasePacker
	{
		/// <summary>
		/// 4 + 2 + 2 + 2 plus four 4-byte slots (iOperate, iTaskID, iUserData0, iUserData1) = 26,
		/// so iOperate is counted as 4 bytes.
		/// </summary>
		public const int _SIZE = 26;

		public uint dwUserID;
		public ushort wGameID;
		public ushort wVersion;
		public ushort wNeedURL;
		public EM_REWARD_REQ_TYPE iOperate;
		public int iTaskID;

		public int iUserData0;
		public int iUserData1;

		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(wGameID);
			packField(wVersion);
			packField(wNeedURL);
			packField(iOperate);

			packField(iTaskID);
			packField(iUserData0);
			packField(iUserData1);
		}

		public WPServer_Task_Reward_Req(uint userId, ushort gameId, ushort version, ushort needUrl, EM_REWARD_REQ_TYPE reqType, int taskId) {
			// This constructor always sends both user data slots as zero.
			dwUserID = userId; wGameID = gameId; wVersion = version; wNeedURL = needUrl; iOperate = reqType; iTaskID = taskId;
			iUserData0 = 0; iUserData1 = 0;
		}

		public override string ToString()
		{
			return string.Format("{0}: userId={1}, gameId={2}, versiion={3}, needUrl={4}, reqType={5}({6}), taskId={7}, data={8}/{9}",
				base.ToString(), dwUserID, wGameID, wVersion, wNeedURL != 0, iOperate, (int)iOperate, iTaskID, iUserData0, iUserData1);
		}
	}
	#endregion
}
