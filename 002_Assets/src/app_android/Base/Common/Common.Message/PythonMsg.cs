/*
 * Base for messages whose wire form starts with a PythonMsgHead. Packing writes the head first as
 * a placeholder, subclasses then append their fields, and packEnd rewinds to rewrite the head with
 * the final byte count; unpacking reads the head before anything else. The readers with bodies
 * here share m_buf and m_offset: each reads a one-byte count or length prefix and moves m_offset
 * past what it consumed, so fields must be read in the order they were packed.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    public class PythonMsgBase : MsgTemplateGame, ISelfSize, IBuryingPointResult 
    {
        /// <summary>
        /// The base is built with zero ids, and then w is replaced with a fixed id pair, so every
        /// instance starts with the same message ids; the per-message type is carried in the head's
        /// MsgID instead (see PythonMsgType).
        /// </summary>
        public PythonMsgBase() : base(0, 0, false, 0)
        {
            // 伪造一个 CMsgIds对象
            w = new Pub.CMsgIds(18, 54, false, 0);  // 18: 0x0012, 54: 0x0036
        }

        public virtual int GetSize()
        {
            return 1000;
        }

        public virtual string GetBuryingPointResult() { return "0"; }
        public virtual string GetBuryingPointInfo() { return ""; }  // get specific error information to collect bury point

        protected PythonMsgHead m_head = new PythonMsgHead();

        /// <summary>
        /// Called before m_offset is reset and the head placeholder is written.
        /// </summary>
        protected virtual void beforePack()
        { }

		protected override void packBegin() {
			beforePack();
            m_offset = 0;
			base.packField(m_head);
		}
		
        /// <summary>
        /// Example: a head plus 12 bytes of fields leaves m_offset at sizeof(head)+12. That total,
        /// head included, becomes MsgSize, the head is packed again at offset 0 over the
        /// placeholder, and m_offset is restored so the packed length is unchanged.
        /// </summary>
        override protected void packEnd()
        {
            int len = m_offset;
            Debugger.Log(">>> len={0}, sizeof(PythonMsgHead)={1}", len, Utils.SizeOfStruct(typeof(PythonMsgHead)));
            m_head.MsgSize = len;
            m_offset = 0;
            packField(m_head);
            m_offset = len;
        }

        /// <summary>
        /// Consumes the head first so the subclass's field reads start right after it.
        /// </summary>
        override protected void unpackBegin()
        {
            unpackField<PythonMsgHead>(ref m_head);
            Debugger.Log("xxx>>> head: {0}", m_head);
        }

        // property 'PythonMsgType'
        public uint PythonMsgType {
            get { return m_head.MsgID; }
            protected set { m_head.MsgID = value; }
        }

        #region packField

        /// <summary>
        /// The packLen argument is ignored: the base always gets false for it, while len is passed
        /// through.
        /// </summary>
        protected new void packField<T>(T[] ary, byte len = 0, bool packLen = true)
        {
            base.packField<T>(ary, len, false);
        }

        protected new void packField(int[] ary)
        {
            base.packField(ary);
        }
        protected new void packField(uint[] ary)
        {
            base.packField(ary);
        }
        protected new void packField(byte[] ary)
        {
            base.packField(ary);
        }
        protected new void packField(ushort[] ary)
        {
            base.packField(ary);
        }
        #endregion


        #region unpackField

        /// <summary>
        /// Forwards with false as the second argument, where the int, uint, byte and ushort array
        /// overloads further down pass true.
        /// </summary>
        protected new int unpackField<T>(T[] ary)
        {
            return base.unpackField<T>(ary, false);
        }
        protected new void unpackField(out int[] ary)
        {
            base.unpackField(out ary);
        }
        protected new void unpackField(out byte[] ary)
        {
            base.unpackField(out ary);
        }
        /// <summary>
        /// Reads a count byte (0–255), then that many structs back to back, each taken at m_offset,
        /// which then advances by that struct's size.
        /// </summary>
        protected new void unpackField<T>(out T[] ary)
        {
            byte len = m_buf[m_offset++];
            ary = new T[len];
            for (int iary = 0; iary < len; iary++)
            {
                ary[iary] = (T)Utils.BytesToStruct(m_buf, typeof(T), this.m_offset);
                this.m_offset += Utils.SizeOfStruct(ary[iary]);
            }
        }
        /// <summary>
        /// Same one-byte count, but each element is read with the base single-value reader.
        /// </summary>
        protected new void unpackField(out uint[] ary)
        {
            byte len = m_buf[m_offset++];
            ary = new uint[len];
            for (int iary = 0; iary < len; iary++)
            {
                base.unpackField(ref ary[iary]);
            }
        }
        /// <summary>
        /// Jagged layout: an outer count byte, then for each row its own count byte followed by
        /// that row's structs, so rows may differ in length.
        /// </summary>
        protected void unpackField<T>(out T[][] ary)
        {
            byte cnt1 = m_buf[m_offset++];

            ary = new T[cnt1][];
            for(int i=0; i<cnt1; i++)
            {
                byte cnt = m_buf[m_offset++];
                ary[i] = new T[cnt];
                for (int j = 0; j < cnt; j++)
                {
                    ary[i][j] = (T)Utils.BytesToStruct(m_buf, typeof(T), this.m_offset);
                    this.m_offset += Utils.SizeOfStruct(ary[i][j]);
                }
            }
        }
        /// <summary>
        /// Only the first dimension comes from the buffer; the second is supplied by the caller
        /// (default 1), so it must match what the sender wrote or every later read is shifted.
        /// </summary>
        protected void unpackField<T>(out T[,] ary, int cnt1=1)
        {
            byte cnt0 = m_buf[m_offset++];

            ary = new T[cnt0, cnt1];
            for (int i = 0; i < cnt0; i++)
            {
                for (int j = 0; j < cnt1; j++)
                {
                    ary[i, j] = (T)Utils.BytesToStruct(m_buf, typeof(T), this.m_offset);
                    this.m_offset += Utils.SizeOfStruct(ary[i, j]);
                }
            }
        }

        // 二维数组 不指明 cnt1 时，从消息中读取第二维长度
        protected void unpackField(out byte[,] ary, int vcnt1=0)
        {
            byte cnt0 = m_buf[m_offset++];

            int cnt1;
            // Example: bytes 02 03 followed by six bytes, with vcnt1 = 0, give a 2x3 array filled
            // row by row; with vcnt1 = 3 the sender must omit the second count byte.
            if (vcnt1 != 0)
                cnt1 = vcnt1;
            else
            {
                cnt1 = m_buf[m_offset++];
            }

            ary = new byte[cnt0, cnt1];
            for (int i = 0; i < cnt0; i++)
            {
                for (int j = 0; j < cnt1; j++)
                {
                    ary[i, j] = m_buf[m_offset++];
                }
            }
        }
        protected new void unpackField(int[] ary)
        {
            base.unpackField(ary, true);
        }
        protected new void unpackField(uint[] ary)
        {
            base.unpackField(ary, true);
        }
        protected new void unpackField(byte[] ary)
        {
            base.unpackField(ary, true);
        }
        protected new void unpackField(ushort[] ary)
        {
            base.unpackField(ary, true);
        }

        // dict<byte, byte>
        protected void unpackField(out Dictionary<byte, byte> dict)
        {
            byte count = m_buf[m_offset++];

            dict = new Dictionary<byte, byte>();
            // key and val are reused across iterations; a repeated key makes Dictionary.Add throw
            // ArgumentException.
            byte key = 0, val = 0;
            for (int i = 0; i < count; i++)
            {
                unpackField(ref key);
                unpackField(ref val);
                dict.Add(key, val);
            }
        }

        /// <summary>
        /// The length prefix counts UTF-8 bytes, not characters, so one string can take at most 255
        /// bytes.
        /// </summary>
        protected new void unpackField(ref string field)
        {
            byte fieldLen = m_buf[m_offset++];

            field = Utils.Utf8BytesToUtf8String(m_buf, m_offset, fieldLen);
            m_offset += fieldLen;
        }

        // dict<string, string>
        protected void unpackField(out Dictionary<string, string> dict)
        {
            // Each pair is two length-prefixed strings read with the string reader above, key
            // first; duplicate keys throw as in the byte dictionary.
            byte count = m_buf[m_offset++];

            dict = new Dictionary<string, string>();
            string key = "", val = "";
            for (int i = 0; i < count; i++)
            {
                unpackField(ref key);
                unpackField(ref val);
                dict.Add(key, val);
            }
        }

        #endregion

    }
}
