/*
 * Purchase exchange with the server. WPServer_ShopBuyReq packs an item id with two 32-byte text
 * fields. WPServer_ShopBuyResult unpacks the outcome code, two result parameters and a 128-byte
 * failure text, and a result of zero counts as success.
 */
using System;
using System.Collections.Generic;

using CSULONG = System.UInt32;

namespace Eldeto.Common
{
#region _GS_ShopBuy_Req
	public class WPServer_ShopBuyReq : BasePacker
	{
		/// <summary>
		/// 4-byte id plus two 32-byte buffers: 68 bytes.
		/// </summary>
		public const int _SIZE = sizeof(int) + 32 + 32;
		
		public int id;

		public string Carrier { get { return Utils.Utf8BytesToUtf8String(carrier); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(carrier, 0); } }
		private byte[] carrier = new byte[32];

		public string Version { get { return Utils.Utf8BytesToUtf8String(version); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(version, 0); } }
		private byte[] version = new byte[32];

		/// <summary>
		/// Assigns through the properties so both strings are encoded into their fixed buffers
		/// before packMsgBody writes them.
		/// </summary>
		public WPServer_ShopBuyReq(int id, string carrier, string version)
		{
			this.id = id;
			Carrier = carrier;
			Version = version;
		}

		protected override void packMsgBody()
		{
			packField(id);
			packField(carrier);
			packField(version);
		}

		public override string ToString()
		{
			return string.Format("{0}: id={1}, Carrier={2}, version={3}", base.ToString(), id, Carrier, Version);
		}
	}
#endregion

#region _GS_ShopBuy_Result
	public class WPServer_ShopBuyResult : BasePacker
	{
		/// <summary>
		/// Four ints and the 128-byte text: 16 + 128 = 144.
		/// </summary>
		public const int _SIZE = sizeof(int) * 4 + 128;
		
		public int id;
		public int iResult;
		public int param1;
		public int param2;

		public string FailInfo { get { return Success ? "Success" : Utils.Utf8BytesToUtf8String(strFail); } }
		private byte[] strFail = new byte[128];
		public bool Success { get { return iResult == 0; } }

		/// <summary>
		/// GoldpointStock and VipCardID both read param1, and VipDeadline reads param2. They are
		/// different names for the same raw values, and none of them checks id.
		/// </summary>
		public int GoldpointStock { get { return param1; } }
		public int VipCardID { get { return param1; } }
		public int VipDeadline { get { return param2; } }

		protected override void unpackMsgBody()
		{
			unpackField(ref id);
			unpackField(ref iResult);
			unpackField(ref param1);
			unpackField(ref param2);
			unpackField(strFail);
		}

		public override string ToString()
		{
			return string.Format("{0}: id={1}, iResult={2}({3}), param1/GoldpointStock/VipCardID={4}, param2/VipDeadLine={5}, FailInfo={6}", base.ToString(), id, iResult, Success ? "v" : "x", param1, param2, FailInfo);
		}
	}

#endregion
}
