/*
 * Holds one exposed meld: the seat whose turn produced it, its cards and an operation code, kept
 * as raw wire-typed fields behind enum-typed properties. Pack and UnPack handle the same three
 * fields in the same order (turn byte, card byte list, operation uint) and advance a shared
 * offset, so the two methods must stay in step with each other and with the peer's layout.
 * MjPileInfoList wraps an array of these for indexed reading and for multi-line log output.
 */
using System;
using System.Text;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// [
    //	SitDir:byte value
    //	MaJiangEntries:byte[] value
    //	BaseDef:int value
    //]
    /// </summary>
    public class MjPileInfo
    {
        /// <summary>
        /// Cards are kept as enum values in memory, and MjUICardList.Convert turns them to and from
        /// bytes at the pack boundary, one byte per card.
        /// </summary>
        private MjUICardType[] m_Cards;

        public MjUICardType[] Cards
        {
            get { return m_Cards; }
            set { m_Cards = value; }
        }
        /// <summary>
        /// Stored as the raw uint that goes on the wire, and Oper casts it to and from MjBaseDef on
        /// every access.
        /// </summary>
        private uint m_Oper;

        public MjBaseDef Oper
        {
            get { return (MjBaseDef)m_Oper; }
            set { m_Oper = (uint)value; }
        }
        /// <summary>
        /// Stored as the single byte that is written on the wire, and Turn converts it to
        /// SitDirection when read.
        /// </summary>
        private byte m_Turn;

        public SitDirection Turn
        {
            get { return (SitDirection)m_Turn; }
            set { m_Turn=(byte)value; }
        }

        public MjPileInfo()
        {
        }

        /// <summary>
        /// Writes the turn, then the cards, then the operation, moving offset past each one. An
        /// empty card array reaches PackList as null, because Convert returns null for zero-length
        /// input.
        /// </summary>
        public void Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Turn, buff, ref offset);
            PackUtility.PackList<byte>('B', MjUICardList.Convert(m_Cards), buff, ref offset);
            PackUtility.PackInto<uint>('I', m_Oper, buff, ref offset);
        }
        /// <summary>
        /// Reads fields in the same order Pack writes them. An empty card list on the wire comes
        /// back as null Cards rather than an empty array, since Convert maps zero length to null.
        /// </summary>
        public void UnPack(byte[] buff, ref int offset)
        {
            m_Turn = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Cards = MjUICardList.Convert( PackUtility.UnPackList<byte>('B', buff, ref offset));
            m_Oper = PackUtility.UnPackFrom<uint>('I', buff, ref offset);
        }
        public override string ToString()
        {
            return string.Format("MjPileInfo[Turn={0}, Oper={1}, Cards={2}]", Turn, Oper, MjUICardList.ToString(m_Cards));
        }
    }

    public class MjPileInfoList
    {
        private MjPileInfo[] m_PileList;

        /// <summary>
        /// An empty array is stored as null, so Length and ToString treat null and empty input
        /// alike.
        /// </summary>
        public MjPileInfoList(MjPileInfo[] list)
        {
            if ( list == null || list.Length == 0)
            {
                m_PileList = null;
                return;
            }
            m_PileList = list;
        }

        public int Length
        {
            get
            {
                if (m_PileList == null)
                    return 0;
                return m_PileList.Length;
            }
        }
        /// <summary>
        /// Check Length first: an empty list is stored as null, so indexing it throws instead of
        /// returning null.
        /// </summary>
        public MjPileInfo this[int index]
        {
            get { return m_PileList[index]; }
        }
        public override string ToString()
        {
            if (m_PileList == null || m_PileList.Length == 0)
                return "MjPileInfoList[Empty]";
            string str = "MjPileInfoList[";
            for (int i = 0; i < m_PileList.Length; i++)
            {
                // Puts each entry on its own line after its index, for example "0=>
                // MjPileInfo[...]".
                str += Environment.NewLine + i.ToString() + "=> " + m_PileList[i].ToString();
            }
            str += Environment.NewLine + "]";
            return str;
        }
        public static string ToString(MjPileInfoList list)
        {
            if (list == null)
                return string.Empty;
            return list.ToString();
        }
        /// <summary>
        /// A null element prints as an empty string after its index prefix, through the single-list
        /// overload.
        /// </summary>
        public static string ToString(MjPileInfoList[] listList)
        {
            if (listList == null)
                return string.Empty;
            string str = "[";
            for (int i = 0; i < listList.Length; i++)
            {
                str += Environment.NewLine + i.ToString() + "=> " + ToString( listList[i] );
            }
            str += Environment.NewLine + "]";
            return str;
        }
    }
}
