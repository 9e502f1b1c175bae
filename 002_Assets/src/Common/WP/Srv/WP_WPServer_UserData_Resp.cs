/*
 * Decodes a user-data reply as one 1000-byte buffer and reads its start as a 40-byte record. The
 * record holds logo, counts of login-name, nickname and password changes, binding state, award,
 * gold point and VIP fields. VIP status and remaining time compare the expiry with the server time
 * kept in WP_WPServer_ServerTimeResp.
 */
namespace Eldeto.Common
{
	public class Plugin_UserData : BasePacker
	{
		public const int _SIZE = 40;
		public uint dwUserId;
		public int iLogo;
		public int iLoginNameCnt;
		public int iNickNameCnt;
		public int iPwdCnt;
		public int iMobileBindState;
		public int iPerfectAward;
		public int iGoldPoint;
		public int iVip;
		public int iVipExpired;	// vip到期时间
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserId);
			unpackField(ref iLogo);
			unpackField(ref iLoginNameCnt);
			unpackField(ref iNickNameCnt);
			unpackField(ref iPwdCnt);
			unpackField(ref iMobileBindState);
			unpackField(ref iPerfectAward);
			unpackField(ref iGoldPoint);
			unpackField(ref iVip);
			unpackField(ref iVipExpired);
		}
		/// <summary>
		/// VIP only while the flag is nonzero and server time is before the expiry; with expiry
		/// 1000 and server time 400, SecondsExpired gives 600.
		/// </summary>
		public bool IsVip { get { return (iVip != 0 && WP_WPServer_ServerTimeResp.tmSvrNow < iVipExpired); } }
		/// <summary>
		/// True only when all four counters are positive.
		/// </summary>
		public bool HasModified { get { return (iLoginNameCnt > 0 && iNickNameCnt > 0 && iPwdCnt > 0 && iMobileBindState > 0); } }
		public bool HasAward { get { return iPerfectAward > 0; } }
		public int SecondsExpired { get { return IsVip ? iVipExpired - (int)WP_WPServer_ServerTimeResp.tmSvrNow : 0; } }
		public override string ToString()
		{
			return string.Format("{0} : userId={1}, logo={2}, cntName={3}, cntNick={4}, cntPsw={5}, sttBind={6}, perfectAward={7}, HasModified={8}, HasAward={9}, GoldPoint={10}, Vip={11}/{12}",
				base.ToString(), dwUserId, iLogo, iLoginNameCnt, iNickNameCnt, iPwdCnt, iMobileBindState, iPerfectAward, HasModified, HasAward, iGoldPoint, iVip, iVipExpired);
		}
	}
	public class WPServer_UserData_Resp : BasePacker
	{
		public const int _SIZE = 1000; // 总字节数
		byte[] strProperty = new byte[_SIZE];
		protected override void unpackMsgBody()
		{
			unpackField(strProperty);
		}
		/// <summary>
		/// Converted again from offset 0 of the buffer on every access.
		/// </summary>
		public Plugin_UserData UserData { get { return (Plugin_UserData)Utils.BytesToStruct(strProperty, typeof(Plugin_UserData), 0); } }
		public override string ToString()
		{
			return string.Format("{0} :: {1}", base.ToString(), UserData);
		}
	}
}
