/*
 * MsgBase is the base for network messages. PackMe frames a message: it reserves an 8-byte head,
 * writes the message id, calls the virtual Pack (by default a pickle string from IPickleDumpLoad),
 * then fills in the sizes, XOR-masks everything after the first four bytes and sets flag bits.
 * GetSizeByHead reads the size back from the first two bytes, and the static list formatters build
 * log text.
 */
using System;
using System.Linq;
using System.Text;
using static Eldeto.Common.Pub;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public abstract class MsgBase : IPackBySelf
    {
        #region Const & Readonly & Static fields
        /// <summary>
        /// These flags mark the head in PackMe. GetSizeByHead relies on HEAD_MAKE_bOrdi to decide
        /// whether bit 7 of the size's high byte is a mark.
        /// </summary>
        private static bool HEAD_MAKE_bOrdi = true;
        private static bool HEAD_MAKE_bRequ = false;
        private static bool HEAD_MAKE_bResp = false;

        /// <summary>
        /// Head layout: 4 bytes of size and marks, then 4 reserved bytes that later hold the length
        /// after the head, then the message id.
        /// </summary>
        private const UInt16 HEAD_YIELD_LENGTH = 4;
        private const Int32 MESSAGE_HOLD_RESERVED = 4;
        private const byte PACK_MOD_FLAG = 123;
        #endregion

        #region Instance fields
        /// <summary>
        /// 消息ID, 默认0
        /// </summary>
        protected UInt32  m_MsgId;
        #endregion

        #region Contructor(s)
        public MsgBase() { }
        protected MsgBase(UInt32 msgId)
        {
            m_MsgId = msgId;
        }
        #endregion

        public UInt32 MsgId { get { return m_MsgId; } set { m_MsgId = value; } }

        #region Instance methods
        public static uint UnPackMsgId(byte[] buff, ref int offset)
        {
           return BitConverterUtility.ToUInt(buff, ref offset);
        }

        protected string GetHexMsgId()
        {
            // Lowercase hex with no "0x" prefix.
            return Convert.ToString((Int64)m_MsgId, 16);
        }

        /// <summary> 消息序列化. 默认使用 IPickleDumpLoad, 子类可重写 </summary>
        public virtual bool Pack(byte[] buff, ref Int32 offset)
        {
            // The default body is the object's own pickle text. Subclasses without IPickleDumpLoad
            // must override this, or it throws NotImplementedException.
            IPickleDumpLoad pick = this as IPickleDumpLoad;
            if (pick != null)
            {
                string jsonMsg = pick.Dumps();
                // Latin1 maps each char 0..255 to one byte, which keeps the pickle opcodes and
                // one-char memo indices intact.
                PackUtility.PackOnlyBytes(Encoding.Latin1.GetBytes(jsonMsg), 0, buff, ref offset); // pickle 文本每个字符即一个字节
                return true;
            }
            throw new NotImplementedException("not implement Pack method in class MagBase");
        }

        /// <summary> 消息序列化反向, body解包. 默认使用 IPickleDumpLoad, 子类可重写 </summary>
        public virtual bool UnPack(byte[] buff, Int32 offset)
        {
            // The default reads the body as a string and also passes the remaining bytes from
            // offset to Loads.
            IPickleDumpLoad pick = this as IPickleDumpLoad;
            if (pick != null)
            {
                string jsonMsg = PackUtility.GetString(buff, offset);
                byte[] extendByte = BitConverterUtility.CopyNeedBytes(buff, ref offset, buff.Length - offset);
                pick.Loads(jsonMsg, extendByte);
                return true;
            }
            throw new NotImplementedException("not implement UnPack method  in class MagBase");
        }

        /// <summary>
        /// 从包头读取数据包大小(低字节在前); 普通消息时去掉高字节的 Bit7 标记
        /// </summary>
        public static UInt16 GetSizeByHead(byte[] buff, Int32 offset)
        {
            if (HEAD_MAKE_bOrdi)
            {
                // ~~0x7F is 0x7F, so only the low seven bits of the high byte count. Example:
                // bytes 0x34, 0x81 give (0x01<<8)+0x34 = 308.
                return (UInt16)(((buff[offset + 1] & ~~0x7F) << 8) + buff[offset]);
            }
            else
            {
                return (UInt16)((buff[offset + 1] << 8) + buff[offset]);
            }
        }
        #endregion

        #region Overrides of Object
        public override string ToString()
        {
            string name = base.GetType().FullName;
            return String.Format("MsgId: 0x{0};  ClassName: {1}", global::System.Convert.ToString((Int64)m_MsgId, 16), name.Substring(name.LastIndexOf(".") + 1));
        }
        #endregion


        #region pack & unpack msghead
        /// <summary>
        /// Returns the total packet length, or -1 when Pack reports failure. data must be large
        /// enough for the whole packet.
        /// </summary>
        public int PackMe(byte[] data)
        {
            DebugManager.LogToFile("Send Msg: " + base.GetType().FullName + "--MsgId=0x" + Convert.ToString((Int64)MsgId, 16) + "---PackMe");
            Int32 offset;
            Int32 headByteLen;
            Int32 totalByteLen;

            offset = HEAD_YIELD_LENGTH;
            offset += MESSAGE_HOLD_RESERVED; // 保留

            // The message id goes at offset 8, right after the reserved slot.
            PackUtility.PackInto('I', MsgId, data, ref offset);

            if (!Pack(data, ref offset))
            {
                return -1;
            }

            // The total includes the 8 head bytes.
            totalByteLen = offset;
            data[0] = (byte)((totalByteLen) & 0xFF);
            data[1] = (byte)((totalByteLen >> 8) & 0xFF);

            // The reserved slot holds the length after the head. For example, a total of 28 gives
            // 20, written at offset 4.
            headByteLen = totalByteLen - HEAD_YIELD_LENGTH - MESSAGE_HOLD_RESERVED;
            offset = HEAD_YIELD_LENGTH;
            PackUtility.PackInto('I', (UInt32)headByteLen, data, ref offset);

            // Masks from byte 4 to the end, covering the length slot, the id and the body but not
            // bytes 0..3. Applying the same XOR again restores them.
            for (int i = HEAD_YIELD_LENGTH; i < totalByteLen; i++)
            {
                data[i] ^= PACK_MOD_FLAG;
            }

            // These bytes are set after masking, so they go out unmasked.
            data[2] = 72;
            data[3] = 54;

            // Bit 7 of the high size byte marks an ordinary message. GetSizeByHead strips it, so
            // only totals up to 0x7FFF read back unchanged.
            if (HEAD_MAKE_bOrdi) { data[1] = (byte)(data[1] | 0x80); }
            if (HEAD_MAKE_bRequ) { data[2] = (byte)(data[2] | 0x01); }
            if (HEAD_MAKE_bResp) { data[2] = (byte)(data[2] | 0x02); }

            DebugManager.LogToFile("Send Msg Data(size=" + totalByteLen + "): " + Environment.NewLine + BitConverterUtility.BytesToHexString(data, 0, totalByteLen));
            return totalByteLen;
        }
        #endregion


        #region Static methods

        /// <summary>
        /// Formats as "[ a, null, b ]" and writes "null" for null entries. A null or empty array
        /// gives an empty string.
        /// </summary>
        public static string ListToString(object[] list)
        {
            if (list == null || list.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder buffer = new StringBuilder();
            buffer.Append("[ ");
            bool shouldComma = false;
            for (int i = 0; i < list.Length; i++)
            {
                if (shouldComma)
                {
                    buffer.Append(", ");
                }
                else
                {
                    shouldComma = true;
                }

                if (list[i] == null)
                {
                    buffer.Append("null");
                }
                else
                {
                    buffer.Append(list[i].ToString());
                }
            }
            buffer.Append(" ]");
            return buffer.ToString();
        }

        /// <summary>
        /// Uses the same format as ListToString, but for value types, so no null check is needed.
        /// </summary>
        public static string StructListToString<T>(T[] list) where T : struct
        {
            if (list == null || list.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder buffer = new StringBuilder();
            buffer.Append("[ ");

            bool shouldComma = false;
            for (int i = 0; i < list.Length; i++)
            {
                if (shouldComma)
                {
                    buffer.Append(", ");
                }
                else
                {
                    shouldComma = true;
                }

                buffer.Append(list[i].ToString());
            }

            buffer.Append(" ]");
            return buffer.ToString();
        }

        #endregion
    }
}
