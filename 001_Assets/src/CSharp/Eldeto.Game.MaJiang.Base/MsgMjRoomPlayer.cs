/*
 * Defines two room messages. MsgBanker (0x310018) sends the current banker's seat as one byte, and
 * MsgUserName (0x310019) sends the four seat nicknames. The names are packed and unpacked as four
 * strings in seat-index order.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 本轮庄家(MSG_MJ_GAME_BANKER).
    /// </summary>
	public class MsgBanker : MsgBase
	{
		private SitDirection m_Banker;
		/// <summary>
		/// 当前庄家
		/// </summary>
		public SitDirection Banker { get { return m_Banker; } set { m_Banker = value; } }
		
		public MsgBanker()
			: base(0x310018u)
		{
		}

		#region 数据打包

        public override bool Pack(byte[] buff, ref int offset)
        {
			PackUtility.PackInto<byte>('B', (byte)m_Banker, buff, ref offset);
			
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
			m_Banker = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			
            return true;
        }
		#endregion
		
		public override string ToString()
		{
			return string.Format("[MsgBanker: Banker={0}]", m_Banker);
		}
	}
	
	/// <summary>
	/// 本局玩家昵称(MSG_MJ_GAME_HOME_USERNAME).
	/// </summary>
	public class MsgUserName : MsgBase
	{
		/// <summary>
		/// Exactly four slots, indexed by seat; the array is never replaced, so Pack and UnPack
		/// always handle four strings.
		/// </summary>
		private string[] m_NameList = new string[4];
		/// <summary>
		/// Read-only access by seat: the SitDirection is cast to byte and used as the index, so
		/// values above 3 throw IndexOutOfRangeException.
		/// </summary>
		public string this[SitDirection idx]
		{			
			get { return m_NameList[(byte)idx]; }
		}
		
		public MsgUserName()
			: base(0x310019u)
		{
		}
		
		#region 数据打包

        public override bool Pack(byte[] buff, ref int offset)
        {
			for (int i = 0; i < m_NameList.Length; ++i)
			{
				PackUtility.PackString(m_NameList[i], buff, ref offset);
			}
			
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
			for (int i = 0; i < m_NameList.Length; ++i)
			{
				// Slots are overwritten in place from 0 to 3, matching the order in which Pack
				// writes them.
				m_NameList[i] = PackUtility.UnPackString(buff, ref offset);
			}
			
            return true;
        }
		#endregion
		
		public override string ToString()
		{	
			if (m_NameList != null && m_NameList.Length == 4)
			{		
				return string.Format("[MsgUserName 0={0}, 1={1}, 2={2}, 3={3}]", 
				                     m_NameList[0], m_NameList[1], m_NameList[2], m_NameList[3]);
			}
			
			return base.ToString ();
		}
		
	}
}
