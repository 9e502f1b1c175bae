/*
 * Carries one seat's trust flag as a two-byte message: Pack writes the seat byte and then a 0/1
 * flag byte, and UnPack reads them back in that order.
 */
using System;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	public class MsgTrustBtn : MsgBase
	{
		private  byte m_Seat;
		private  byte m_IsTrust;
		public MsgTrustBtn() : base (MsgFactory.MSG_HBXLCHMJ_TRUST)
		{
		
		}

		/// <summary>
		/// 0：不托管 1：托管
		/// </summary>
		public bool IsTrust
		{
			// Any nonzero byte reads as true, so a received 2 still counts as trusted; the setter
			// itself only ever stores 0 or 1.
			get { return m_IsTrust > 0 ? true : false; }
			set { m_IsTrust = (byte)(value ? 1 : 0); }
		}

		public SitDirection Seat
		{
			get{ return (SitDirection)m_Seat; }
			set{ m_Seat = (byte)value; }
		}

		public override bool Pack(byte[] buff, ref Int32 offset)
		{
			PackUtility.PackInto<byte>('B', m_Seat, buff, ref offset);
			PackUtility.PackInto<byte>('B', m_IsTrust, buff, ref offset);
			return true;
		}
		
		/// <summary>
		/// The offset is an int passed by value here, so reading does not move the caller's
		/// position.
		/// </summary>
		public override bool UnPack(byte[] buff, Int32 offset)
		{
			m_Seat = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_IsTrust = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			return true;
		}

		public override string ToString()
		{
			return string.Format ("[MsgTrustBtn: IsTrust={0}, Seat={1}(byte={2})]", IsTrust, Seat, m_Seat);
		}

	}

}
