/*
 * Holds the turn state of message 0x310013: step ID, remaining timeout, banker and current seat,
 * base score, the local player's operation flags and two dice. Pack and UnPack share one fixed
 * field order: four single bytes, two 32-bit values, then the dice byte list, so both must change
 * together.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
	public class MsgMjExtendInfo : MsgBase
	{
		private byte m_ProcID;
		public byte ProcID { get { return m_ProcID; } set { m_ProcID = value; } }	
			
		private byte m_LeftTimeOut;
		public byte LeftTimeOut { get { return m_LeftTimeOut; } set { m_LeftTimeOut = value; } }		
				
		private SitDirection m_Banker;
		public SitDirection Banker { get { return m_Banker; } set { m_Banker = value; } }
		
		private SitDirection m_Turn;
		public SitDirection Turn { get { return m_Turn; } set { m_Turn = value; } }
		
        private uint m_BaseScore;
		public uint BaseScore { get { return m_BaseScore; } set { m_BaseScore = value; } }

		private MjBaseDef m_MyOperFlag;
		public MjBaseDef MyOperFlag { get { return m_MyOperFlag; } set { m_MyOperFlag = value; } }

		byte[] m_DiceNum = new byte[2];
		public byte[] DiceNum { get { return m_DiceNum; } set { m_DiceNum = value; } }
		
		public MsgMjExtendInfo ()
			: base(0x310013u)
		{
		}
		
		#region 数据打包

        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_ProcID, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_LeftTimeOut, buff, ref offset);
            // Seat directions go on the wire as one byte each, so SitDirection values must fit in
            // 0–255.
            PackUtility.PackInto<byte>('B', (byte)m_Banker, buff, ref offset);
			PackUtility.PackInto<byte>('B', (byte)m_Turn, buff, ref offset);
			PackUtility.PackInto<uint>('I', (uint)m_BaseScore, buff, ref offset);
			// The MjBaseDef flag set is sent as a 32-bit unsigned value and cast back on unpack.
			PackUtility.PackInto<uint>('I', (uint)m_MyOperFlag, buff, ref offset);
			PackUtility.PackList<byte>('B', m_DiceNum, buff, ref offset);
			
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
			m_ProcID = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_LeftTimeOut = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_Banker = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_Turn = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
			m_BaseScore = (uint)PackUtility.UnPackFrom<uint>('I', buff, ref offset);
			m_MyOperFlag = (MjBaseDef)PackUtility.UnPackFrom<uint>('I', buff, ref offset);
			// The dice array is replaced by a list of whatever length arrives; values are not
			// copied into the two-slot default.
			m_DiceNum = PackUtility.UnPackList<byte>('B', buff, ref offset);
			
            return true;
        }
		#endregion
		
		/// <summary>
		/// Reads DiceNum[0] and DiceNum[1] directly, so DiceNum must hold at least two entries;
		/// ProcID is left out.
		/// </summary>
		public override string ToString()
		{
			return string.Format("MsgMjExtendInfo [LeftTimeOut={0}, Banker={1}, Turn={2},  m_BaseScore={3}, m_MyOperFlag={4}, m_DiceNum=[{5},{6}]",
			(int)LeftTimeOut,
			Banker,
			Turn,
			m_BaseScore,
			m_MyOperFlag,
			(int)m_DiceNum[0],
			(int)m_DiceNum[1]);
		}
	}	
}
