/*
 * Converts card lists between their byte form on the wire and MjUICardType arrays, and formats
 * them for logs. Each card is one byte cast straight to the enum, so conversion is a value cast
 * with no lookup. The static Convert overloads and the instance wrapper all turn null or
 * zero-length input into null, which is why callers such as MjPileInfo get null rather than empty
 * arrays. The ToString overloads return an empty string for null or empty input instead of "[]".
 */
using System;
using System.Text;

namespace Eldeto.Game.MaJiang.Base
{
    using Eldeto.Game.MaJiang.Base;
    using Eldeto.Game.Utility.Convert;

    public class MjUICardList
    {
        /// <summary>
        /// An empty array leaves m_CardList null, so Length reports 0 for both null and empty
        /// input.
        /// </summary>
        public MjUICardList(MjUICardType[] cardList)
        {
            if ( cardList == null || cardList.Length == 0)
                return;
            m_CardList = cardList;
        }

        /// <summary>
        /// Goes through Convert, so null or empty bytes also leave m_CardList null.
        /// </summary>
        public MjUICardList(byte[] cardList)
        {
            m_CardList = MjUICardList.Convert(cardList);
        }

        public int Length
        {
            get
            {
                if (m_CardList == null)
                    return 0;
                return m_CardList.Length;
            }
        }

        /// <summary>
        /// Throws when the list is empty, because the backing array is then null, so check Length
        /// first.
        /// </summary>
        public MjUICardType this[int index]
        {
            get { return m_CardList[index]; }
        }

        private MjUICardType[] m_CardList;

        public static MjUICardType[] Convert(byte[] byteList)
        {
            if (byteList == null || byteList.Length == 0)
                return null;

            MjUICardType[] cardList = new MjUICardType[byteList.Length];
            for (int i = 0; i < byteList.Length; i++)
            {
                // A plain enum cast: byte 5 becomes the MjUICardType with value 5, whether or not
                // the enum names it.
                cardList[i] = (MjUICardType) byteList[i];
            }
            return cardList;
        }

        public static byte[] Convert(MjUICardType[] cardList)
        {
            if (cardList == null || cardList.Length == 0)
                return null;
            byte[] byteList = new byte[cardList.Length];
            for (int i = 0; i < cardList.Length; i++)
            {
                // The narrowing cast keeps only the low byte of each card value.
                byteList[i] = (byte)cardList[i];
            }
            return byteList;
        }

        /// <summary>
        /// Reads through the indexer. The Length check is what guards against the null backing
        /// array of an empty list.
        /// </summary>
        public static byte[] Convert(MjUICardList list)
        {
            if (list == null || list.Length == 0)
                return null;
            byte[] byteList = new byte[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                byteList[i] = (byte)list[i];
            }
            return byteList;
        }

        public static string ToString( MjUICardType[] list )
        {
            if (list == null)
                return string.Empty;
            if (list.Length == 0)
                return string.Empty;

            string str = "[";
            for ( int i = 0; i < list.Length; i++ )
            {
                // Every card, the last one included, is followed by ", ", so two cards print as
                // "[A, B, ]".
                str = str + list[i].ToString() + ", ";
            }
            str = str + "]";
            return str;
        }

        public static string ToString(MjUICardList list)
        {
            if (list == null)
                return string.Empty;
            if (list.Length == 0)
                return string.Empty;

            string str = "[";
            for (int i = 0; i < list.Length; i++)
            {
                str = str + list[i].ToString() + ", ";
            }
            str = str + "]";
            return str;
        }

        public static string ToString(MjUICardList[] listList)
        {
            if (listList == null)
                return string.Empty;
            if (listList.Length == 0)
                return string.Empty;

            string str = "[" + Environment.NewLine;
            for ( int i = 0; i < listList.Length; i++)
            {
                // Each sublist starts on a new line indented four spaces, and a null or empty
                // sublist shows nothing after its index prefix.
                str = str + Environment.NewLine + "    " + i.ToString() + "=> " + ToString(listList[i]);
            }
            str = str + Environment.NewLine + "]";
            return str;
        }
    }
}
