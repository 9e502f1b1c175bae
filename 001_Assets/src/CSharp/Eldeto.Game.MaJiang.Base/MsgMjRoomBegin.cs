/*
 * Declares two table-setup messages. MsgMjGameSetWall (0x310014) sends four single-byte settings:
 * step timeout, card count, row width and total wall size. MsgMjWallState (0x310026) sends two
 * position bytes, Head and Tail, followed by a card list and a state list. In both classes UnPack
 * reads fields in the exact order Pack writes them, and offset is taken by value, so the caller's
 * position is not advanced.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	public class MsgMjGameSetWall : MsgBase
	{
		/// <summary>
		/// Starts at 30 and keeps that value until UnPack or the setter overwrites it.
		/// </summary>
		private byte m_TimeOut = 30;
		/// <summary>
		/// 超时默认时间(每步)
		/// </summary>
		public byte TimeOut { get { return m_TimeOut; } set { m_TimeOut = value; } }
		
		private byte m_CardNum;
		/// <summary>
		/// 待离手牌数(5)
		/// </summary>
		public byte CardNum { get { return m_CardNum; } set { m_CardNum = value; } }
		
		private byte m_WallWNum;
		/// <summary>
		/// 横牌数量(12)
		/// </summary>
		public byte WallWNum { get { return m_WallWNum; } set { m_WallWNum = value; } }	
	
		/// <summary>
		/// Both wall sizes are single bytes, so the total is limited to 255.
		/// </summary>
		private byte m_WallHNum;
		/// <summary>
		/// 总牌数量(48-84)
		/// </summary>
		public byte WallHNum { get { return m_WallHNum; } set { m_WallHNum = value; } }			
		public MsgMjGameSetWall ()
			: base(0x310014u)
		{
		}
		#region 数据打包

        public override bool Pack(byte[] buff, ref int offset)
        {
			PackUtility.PackInto<byte>('B', m_TimeOut, buff, ref offset);
			PackUtility.PackInto<byte>('B', m_CardNum, buff, ref offset);
			PackUtility.PackInto<byte>('B', m_WallWNum, buff, ref offset);
			PackUtility.PackInto<byte>('B', m_WallHNum, buff, ref offset);
			
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
			m_TimeOut = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_CardNum = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_WallWNum = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_WallHNum = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			
            return true;
        }
		#endregion
	}
	
	public class MsgMjWallState : MsgBase
	{
		/// <summary>
		/// Head and Tail are single bytes, so positions range from 0 to 255.
		/// </summary>
		private byte m_Head;
		public byte Head { get { return m_Head; } set { m_Head = value; } }	
		
		private byte m_Tail;
		public byte Tail { get { return m_Tail; } set { m_Tail = value; } }
		
		/// <summary>
		/// Packed as its own byte list, separate from StateList; nothing here checks that the two
		/// lists have equal length.
		/// </summary>
		private byte[] m_CardList;
		public byte[] CardList { get { return m_CardList; } set { m_CardList = value; } }					
		
		private byte[] m_StateList;
		public byte[] StateList { get { return m_StateList; } set { m_StateList = value; } }
			
		public MsgMjWallState ()
			: base(0x310026u)
		{
		}
		
		#region 数据打包

        public override bool Pack(byte[] buff, ref int offset)
        {
			PackUtility.PackInto<byte>('B', m_Head, buff, ref offset);
			PackUtility.PackInto<byte>('B', m_Tail, buff, ref offset);
			PackUtility.PackList<byte>('B', m_CardList, buff, ref offset);
			PackUtility.PackList<byte>('B', m_StateList, buff, ref offset);
			
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
			m_Head = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_Tail = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_CardList = PackUtility.UnPackList<byte>('B', buff, ref offset);
			m_StateList = PackUtility.UnPackList<byte>('B', buff, ref offset);
			
            return true;
        }
		#endregion		
	}
}
