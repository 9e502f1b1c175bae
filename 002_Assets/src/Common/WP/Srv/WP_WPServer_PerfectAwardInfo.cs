/*
 * Sends a request for the player's perfect-award list and decodes the reply. The reply holds an
 * item count and a 1024-byte payload, which is split into entries of type, ID and amount each time
 * Items is read.
 */
using System.Collections.Generic;
namespace Eldeto.Common
{
	public class WPServer_PerfectAwardInfo_Req : BasePacker
	{ 
		public const int _SIZE = 4;
		public int iReserved;
		public WPServer_PerfectAwardInfo_Req()
		{ }
		public WPServer_PerfectAwardInfo_Req(int res)
		{
			iReserved = res;
		}
		protected override void packMsgBody()
		{
			packField(iReserved);
		}
	}

	public class PerfectAwardUnit : BasePacker
	{
		/// <summary>
		/// Three 4-byte ints per entry, so the 1024-byte payload holds at most 85 entries.
		/// </summary>
		public const int _SIZE = 12;
		public int iType;	// int : '1' jetton '2' dual-gold '3' gold '4' score '100' prop
		public int iID;
		public int iNum;
		public enum AwardType: int
		{
			JETTON = 1,
			SILVER = 2,
			GOLDMONEY = 3,
			SCORE = 4,
			PROP = 100
		}
		public AwardType awardType { get { return (AwardType)iType; } }
		public override string ToString()
		{
			return string.Format("{0}: {1}({2}), {3}, {4}", base.ToString(), iType, (AwardType)iType, iID, iNum);
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iType);
			unpackField(ref iID);
			unpackField(ref iNum);
		}
	}

	public class WPServer_PerfectAwardInfo_Resp : BasePacker
	{
		public const int _SIZE = 4 + 1024;
		private byte[] strData = new byte[1024];
		public int iNum;
		/// <summary>
		/// Parsed again from the raw bytes on each access, with iNum passed as the entry count.
		/// </summary>
		public List<PerfectAwardUnit> Items { get { return ItemsHelper.GetItems<PerfectAwardUnit>(strData, iNum); } }
		public override string ToString()
		{
			return FmtHelper.ToString<PerfectAwardUnit>(base.ToString(), Items, true);
		}
		protected override void unpackMsgBody()
		{
			// The count comes before the payload on the wire.
			unpackField(ref iNum);
			unpackField(strData);
		}
	}
}
