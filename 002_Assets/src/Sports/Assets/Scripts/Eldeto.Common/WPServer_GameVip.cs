/*
 * Decodes a server notice carrying a user's VIP id and expiry time plus two reserved integers;
 * unpackMsgBody reads the four 32-bit fields in wire order and ToString formats them for logs.
 */
using System;
using Common;

using CSBYTE = System.Byte;
using CSUSHORT = System.UInt16;
using CSULONGLONG = System.UInt64;
using CSCHAR = System.SByte;
using CSDATETIME = System.UInt32;
using CSLONG = System.Int32;
using CSULONG = System.UInt32;

namespace Eldeto.Common
{
	#region _GS_USER_VIP_UPDATE
	public class WPServer_UserVipUpdate : BasePacker
    {
		/// <summary>
		/// Four 4-byte integers make a 16-byte body, so adding, removing or widening a field means
		/// changing this constant too.
		/// </summary>
		public const int _SIZE = sizeof(int) * 4;

        public int vipId;
        public int vipExpired;
        public int iReserved1;
        public int iReserved2;

		protected override void unpackMsgBody()
		{
			unpackField(ref vipId);
			unpackField(ref vipExpired);
			unpackField(ref iReserved1);
			unpackField(ref iReserved2);
		}

		public override string ToString()
		{
			return string.Format("{0}: id={1}, expired={2}, res1={3}, res2={4}", base.ToString(), vipId, vipExpired, iReserved1, iReserved2);
		}
	}
	#endregion

}
