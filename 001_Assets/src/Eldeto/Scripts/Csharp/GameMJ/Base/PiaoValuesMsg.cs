/*
 * Carries a list of piao values as bytes, one per entry. Pack writes the list, and UnPack replaces
 * PiaoList with the list it reads, whose length comes from the buffer.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 飘注值集合消息
    /// 服务器广播给所有用户
    /// </summary>
    public class PiaoValuesMsg : MsgBase
    {
        /// <summary>
        /// 飘值集合 - 漂的方法是：（四人杠开玩）四个玩家各选择自己的飘数    1，2，3
        /// </summary>
        private byte[] m_PiaoList;        

        public PiaoValuesMsg()
            : base(MsgFactory.MSG_HBXLCHMJ_PIAOVALLST)
        {
        }

        public byte[] PiaoList
        {
            get { return m_PiaoList; }
            set { m_PiaoList = value; }
        }
        
        public override bool Pack(byte[] buff, ref int offset)
        {
            // A null list is replaced by a one-element array before packing, so at least one value
            // is always sent and PiaoList stays non-null afterwards.
            if (m_PiaoList == null)
            {
                m_PiaoList = new byte[1];
            }
            PackUtility.PackList<byte>('B', m_PiaoList, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_PiaoList = PackUtility.UnPackList<byte>('B', buff, ref offset);
            return true;
        }

        public override string ToString()
        {
            return string.Format("PiaoValuesMsg[PiaoList={0}]",
				StructListToString<byte>(m_PiaoList));
        }

    }
}
