/*
 * A chat message body made of a display type, an RGB colour and text content, packed as a uint,
 * three bytes and a string. Pack and UnPack must keep the same field order. R, G, B and Content
 * can only be read from outside, so UnPack is the only place their values are set.
 */
using System;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgGameChat:MsgBase
    {
        public MsgGameChat()
            : base(0x100008u)
        {
        }

        private uint m_ShowType;
        private byte m_R;
        private byte m_G;
        private byte m_B;
        /// <summary>
        /// Starts empty so Content is non-null before any UnPack.
        /// </summary>
        private string m_Content = String.Empty;

        /// <summary>
        /// Narrows the uint field to byte on read, matching the enum's byte base type. Setting
        /// stores the byte value widened back to uint.
        /// </summary>
        public ChatMsgTypes ShowType
        {
            get { return (ChatMsgTypes)(byte)m_ShowType; }
            set { m_ShowType = (byte)value; }
        }
        public byte R
        {
            get { return m_R; }
        }
        public byte G
        {
            get { return m_G; }
        }
        public byte B
        {
            get { return m_B; }
        }
        public string Content
        {
            get { return m_Content; }
        }

        #region override 父类方法
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<uint>('I', m_ShowType, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_R, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_G, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_B, buff, ref offset);
            // The 'H' code selects the length format PackString uses for the text, and
            // UnPackString must be given the same code.
            PackUtility.PackString(('H'), m_Content, buff, ref offset);
            return true;
        }
        /// <summary>
        /// offset is passed by value, so the advancing position stays local to this call. Fields
        /// are read in the order Pack writes them.
        /// </summary>
        public override bool UnPack(byte[] buff, int offset)
        {
            m_ShowType = PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            m_R = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_G = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_B = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Content = PackUtility.UnPackString('H', buff, ref offset);
            return true;
        }
        #endregion

        /// <summary>
        /// Byte-based, so its values fit the single byte that ShowType reads.
        /// </summary>
        public enum ChatMsgTypes:byte
        {
            CHAT_MSG = 0,
            MSG_BOX = 1
        }
    }
}
