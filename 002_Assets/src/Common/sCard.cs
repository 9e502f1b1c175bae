/*
 * Opaque 4-byte card carried as raw bytes: packing writes all 4, and unpacking fills them up to
 * the end of the received data.
 */
using System;
using Eldeto.Common;

namespace Eldeto.gd
{
	/* 一张牌 (4 字节; 成员未被读取, 原样收发) */
	public class sCard : BasePacker
	{
		public const int _SIZE = 4;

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
