/*
 * Opaque 119-byte hand carried as raw bytes: packing writes all 119, and unpacking fills them up
 * to the end of the received data.
 */
using System;
using Eldeto.Common;

namespace Eldeto.gd
{
	/* 一手牌 (119 字节; 成员未被读取, 原样收发) */
	public class CCardPileEx : BasePacker
	{
		public const int _SIZE = 119;

		public byte[] data = new byte[_SIZE];

		protected override void packMsgBody()
		{
			packField(data);
		}

		protected override void unpackMsgBody()
		{
			unpackField(data);
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}", base.ToString(), Utils.BytesToString(data));
		}
	}
}
