/*
 * Gold ingot balance, stat and pick-up messages. Each request class packs only two reserved ints,
 * and its constructor arguments default to zero. The balance reply carries the current count, the
 * weekly consumption and a 64-bit total consumption. The stat reply adds a status code and a
 * 256-byte description. The pick-up reply holds a result code and a 128-byte failure text. The two
 * status checks point opposite ways: the stat reply treats a nonzero iSta as valid, while the
 * pick-up reply treats a zero iResult as success.
 */
using System;

using CSINT = System.Int32;
using CSLONGLONG = System.Int64;
using CSULONGLONG = System.UInt64;

namespace Eldeto.Common
{
	#region _GS_USER_GOLDINGOTS_REQ
	public class WPServer_UserGoldIngotsReq : BasePacker
	{
		/// <summary>
		/// Two ints: 8 bytes, the same as the other two requests in this file.
		/// </summary>
		public const int _SIZE = sizeof(CSINT)*2;
		public int iReserved1;
		public int iReserved2;

		protected override void packMsgBody()
		{
			packField(iReserved1);
			packField(iReserved2);
		}

		public WPServer_UserGoldIngotsReq(CSINT res1 = 0, CSINT res2 = 0)
		{
			iReserved1 = res1;
			iReserved2 = res2;
		}
	}
	#endregion

	#region _GS_USER_GOLDINGOTS_RESP
	public class WPServer_UserGoldIngotsResp : BasePacker
	{
		/// <summary>
		/// Four ints plus one long: 16 + 8 = 24. The long is third on the wire, between the weekly
		/// figure and the reserved fields, and unpackMsgBody reads it in that position.
		/// </summary>
		public const int _SIZE = sizeof(CSINT) * 4 + sizeof(CSLONGLONG);
		public int iGoldIngots;
		public int iGoldIngotsConsumeWeek;
		public long iGoldIngotsConsumeTotal;
		public int iReserved1;
		public int iReserved2;

		protected override void unpackMsgBody()
		{
			unpackField(ref iGoldIngots);
			unpackField(ref iGoldIngotsConsumeWeek);
			unpackField(ref iGoldIngotsConsumeTotal);
			unpackField(ref iReserved1);
			unpackField(ref iReserved2);
		}

		public override string ToString()
		{
			return string.Format("{0}: now={1}, consumed={2}/{3}, {4}, {5}", 
				base.ToString(), iGoldIngots, iGoldIngotsConsumeWeek, iGoldIngotsConsumeTotal, iReserved1, iReserved2);
		}
	}
	#endregion

	#region _GS_USER_GOLDINGOTS_STAT_REQ
	public class WPServer_UserGoldIngotsBackStatReq : BasePacker
	{
		public const int _SIZE = sizeof(CSINT) * 2;
		public int iReserved1;
		public int iReserved2;

		protected override void packMsgBody()
		{
			packField(iReserved1);
			packField(iReserved2);
		}

		public WPServer_UserGoldIngotsBackStatReq(CSINT res1 = 0, CSINT res2 = 0)
		{
			iReserved1 = res1;
			iReserved2 = res2;
		}
	}
	#endregion

	#region _GS_USER_GOLDINGOTS_STAT_RESP
	public class WPServer_UserGoldIngotsBackStatResp : BasePacker
	{
		/// <summary>
		/// 256-byte description plus five ints: 256 + 20 = 276.
		/// </summary>
		public const int _SIZE = 256 + sizeof(CSINT) * 5;
		public int iSta;
		public int iGoldIngots;
		public int iGoldIngotsConsumeWeek;
		public int iReserved1;
		public int iReserved2;
		public string Description { get { return Utils.Utf8BytesToUtf8String(sDesc); } }
		private byte[] sDesc = new byte[256];

		/// <summary>
		/// A nonzero iSta counts as valid, the opposite sense of the Success checks on result
		/// codes.
		/// </summary>
		public bool IsValid { get { return iSta != 0; } }
		
		protected override void unpackMsgBody()
		{
			// The status comes first, then the four ints, and the description is read last, as
			// _SIZE counts them.
			unpackField(ref iSta);

			unpackField(ref iGoldIngots);
			unpackField(ref iGoldIngotsConsumeWeek);
			unpackField(ref iReserved1);
			unpackField(ref iReserved2);
			
			unpackField(sDesc);
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}({2}), cnt={3}, consumed_week={4}, {5}, {6}, {7}", base.ToString(), iSta, IsValid ? "Valid" : "x", iGoldIngots, iGoldIngotsConsumeWeek, iReserved1, iReserved2, Description);
		}
	}
	#endregion

	#region _GS_USER_GOLDINGOTS_BACK_REQ
	public class WPServer_UserPickUpGoldIngotsBackReq : BasePacker
	{
		public const int _SIZE = sizeof(CSINT) * 2;
		public int iReserved1;
		public int iReserved2;

		protected override void packMsgBody()
		{
			packField(iReserved1);
			packField(iReserved2);
		}

		public WPServer_UserPickUpGoldIngotsBackReq(CSINT res1 = 0, CSINT res2 = 0)
		{
			iReserved1 = res1;
			iReserved2 = res2;
		}
	}
	#endregion

	#region _GS_USER_GOLDINGOTS_BACK_RESP
	public class WPServer_UserPickUpGoldIngotsBackResp : BasePacker
	{
		/// <summary>
		/// 128-byte text plus one int: 132.
		/// </summary>
		public const int _SIZE = 128 + sizeof(CSINT);
		public int iResult;
		/// <summary>
		/// Unlike the shop and action results, this decodes szFailInfo even when iResult is zero.
		/// </summary>
		public string FailInfo { get { return Utils.Utf8BytesToUtf8String(szFailInfo); } }
		private byte[] szFailInfo = new byte[128];

		public bool Success { get { return iResult == 0; } }
		
		protected override void unpackMsgBody()
		{
			unpackField(ref iResult);
			unpackField(szFailInfo);
		}
		
		public override string ToString()
		{
			return string.Format("{0}: {1}({2}), {3}", base.ToString(), iResult, Success, FailInfo);
		}
	}
	#endregion
}
