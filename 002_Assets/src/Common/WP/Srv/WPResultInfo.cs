/*
 * Decodes a server reply with one player's result code, balances and game record, and derives
 * success, total games and win rate from the decoded counts.
 */
namespace Eldeto.Common
{
	public class WPServer_CommonInfo_Res : BasePacker
	{
		public enum _RES : int
		{
			eFail = -1,// 失败
			eSuccess = 0, // 成功
		}
		/// <summary>
		/// Ten 4-byte ints, one for each unpackField call below.
		/// </summary>
		public const int _SIZE = 40;
		public int iRes;
		public int iUserID;
		public int iMoney;
		public int iBankMoney;
		public int iScore;
		public int iWin;
		public int iLose;
		public int iDraw;
		public int iRunAway;	// 逃跑次数
		public int iDrop;	// 掉线次数
		protected override void unpackMsgBody()
		{
			// The order of these reads is the wire layout, so reordering them shifts every later
			// value.
			unpackField(ref iRes);
			unpackField(ref iUserID);
			unpackField(ref iMoney);
			unpackField(ref iBankMoney);
			unpackField(ref iScore);
			unpackField(ref iWin);
			unpackField(ref iLose);
			unpackField(ref iDraw);
			unpackField(ref iRunAway);
			unpackField(ref iDrop);
		}
		public bool Success { get { return iRes == (int)_RES.eSuccess; } }
		public int iTotal { get { return iWin + iLose + iDraw; } }
		/// <summary>
		/// A player with no games divides by 1 instead of 0 and gets 0; 3 wins out of 4 games gives
		/// 0.75.
		/// </summary>
		public float WinRate { get { return (float)iWin / (float)((iTotal == 0) ? 1 : iTotal); } }
		public override string ToString()
		{
			return string.Format("{0}: iRes={1}, iUserID={2}, iMoney={3}, iBankMoney={4}, iScore={5}, iWin={6}, iLose={7}, iDraw={8}, winRate={9}, iRunAway={10}, iDrop={11}",
				base.ToString(), iRes, iUserID, iMoney, iBankMoney, iScore, iWin, iLose, iDraw, WinRate, iRunAway, iDrop);
		}
		public override string GetBuryingPointResult()
		{
			return iRes.ToString();
		}
	}
}
