/*
 * Base for wire messages: subclasses list their fields in order by calling packField or
 * unpackField inside packMsgBody and unpackMsgBody, and put and get turn each value into
 * little-endian bytes at m_offset in m_buf. Pack runs packBegin, packMsgBody and packEnd over a
 * buffer that grows on demand, while Unpack sets a read window and runs unpackBegin and
 * unpackMsgBody. Nested packers and arrays share the same buffer and cursor. Static helpers read
 * length-prefixed blocks and build objects from byte ranges.
 */
using System;

namespace Eldeto.Common
{
    /// <summary>
    /// 消息体打包/解包基类: 按调用顺序, 小端, 无对齐 (C packed struct), 定长字符串以0填充.
    /// 解包到数据末尾即停止: 后面的字段保持原值(0), 多出的数据忽略.
    /// </summary>
    public class BasePacker : Pub.IPackMsgBody, IBuryingPointResult, INetMsg
    {
        /// <summary>
        /// Subclasses hide this with their own new const; code that reads it through BasePacker
        /// always sees 0.
        /// </summary>
        public const int _SIZE = 0;
        public const int STR_NUM = 128;
        public const int NAME_LEN = 48;
        public const int NAME_PW_LEN = 33;
        public const int NAME_SERVER_NUM = 64;
        public const int STR_LNAME_NUM = 33;
        public const int STR_ANAME_NUM = 33;

        /// <summary>
        /// Pack and Unpack overwrite this cursor state, so an instance only holds the state of its
        /// most recent call.
        /// </summary>
        protected byte[] m_buf;
        protected int m_offset;
        /// <summary>
        /// Exclusive read limit; get treats every position at or past it as a zero byte.
        /// </summary>
        private int m_end;

        protected virtual void packBegin() { }
        protected virtual void packMsgBody() { }
        protected virtual void packEnd() { }
        protected virtual void unpackBegin() { }
        protected virtual void unpackMsgBody() { }

        public virtual string GetBuryingPointResult() { return Pub.BP_OK; }
        public virtual string GetBuryingPointInfo() { return ""; }

        public override string ToString()
        {
            return GetType().Name;
        }

        protected virtual Pub.CMsgIds GetMsgIds()
        {
            Pub.TMsgIds ids;
            // IDs come from Dicts keyed by the full type name; a type that is not in the table
            // gets null.
            if (!Dicts.Singleton.GetMsgIds(GetType().FullName, out ids)) return null;
            return new Pub.CMsgIds(ids.idMain, ids.idSub, ids.isCustomed, ids.idRes);
        }

        /// <summary> 消息体写在 data(或新缓冲)的 0 位置; ids 来自 Dicts (不在表中时为 null). </summary>
        public byte[] Pack(out Pub.CMsgIds ids, out int bodyLen, byte[] data = null)
        {
            ids = GetMsgIds();
            // Without a caller buffer, a MAX_MSG_LEN array is allocated; a body that outgrows
            // either buffer is moved into a larger array by put, so callers must use the returned
            // array rather than their own data.
            m_buf = data ?? new byte[Pub.MAX_MSG_LEN];
            m_offset = 0;
            packBegin();
            packMsgBody();
            packEnd();
            bodyLen = m_offset;
            return m_buf;
        }

        public object Unpack(byte[] data, int len, int offset = 0)
        {
            m_buf = data;
            m_offset = offset;
            // The window is clamped to the array: offset 10 and len 100 on a 50-byte array read up
            // to index 49.
            m_end = Math.Min(offset + len, data.Length);
            unpackBegin();
            unpackMsgBody();
            return this;
        }

        public virtual byte[] ToBytes()
        {
            int len;
            Pub.CMsgIds ids;
            // Discards the IDs and returns a copy trimmed to exactly the body length.
            byte[] buf = Pack(out ids, out len);
            byte[] ret = new byte[len];
            Array.Copy(buf, ret, len);
            return ret;
        }

        #region packField
        private void put(ulong v, int n)
        {
            if (m_buf == null) m_buf = new byte[Pub.MAX_MSG_LEN];
            // Growth at least doubles the buffer, or goes straight to the needed size when that is
            // larger.
            if (m_offset + n > m_buf.Length) Array.Resize(ref m_buf, Math.Max(m_buf.Length * 2, m_offset + n));
            // Writes the low n bytes, least significant first: put(0x1234, 2) stores 0x34 and then
            // 0x12.
            for (int i = 0; i < n; i++) m_buf[m_offset++] = (byte)(v >> (8 * i));
        }

        private void put(object o)
        {
            // Enums are written as their underlying integer type, so an enum based on byte takes
            // one byte.
            if (o is Enum) o = Convert.ChangeType(o, Enum.GetUnderlyingType(o.GetType()));
            switch (o)
            {
                case null: break;
                case bool b: put(b ? 1UL : 0UL, 1); break;
                case byte b: put(b, 1); break;
                case sbyte b: put((ulong)b, 1); break;
                case short s: put((ulong)s, 2); break;
                case ushort s: put(s, 2); break;
                // A char takes two bytes; negative sbyte, short and int values are sign-extended
                // to ulong, but only their low n bytes are written.
                case char c: put(c, 2); break;
                case int i: put((ulong)i, 4); break;
                case uint i: put(i, 4); break;
                case float f: put((uint)BitConverter.SingleToInt32Bits(f), 4); break;
                case long l: put((ulong)l, 8); break;
                case ulong l: put(l, 8); break;
                case double d: put((ulong)BitConverter.DoubleToInt64Bits(d), 8); break;
                // Arrays are written element by element with no count prefix; a null writes
                // nothing.
                case Array a: foreach (object e in a) put(e); break;
                case BasePacker p:
                    // The nested packer runs only its packMsgBody, writing into this buffer at
                    // this cursor; both are copied back because its writes may have grown the
                    // buffer.
                    p.m_buf = m_buf; p.m_offset = m_offset;
                    p.packMsgBody();
                    m_buf = p.m_buf; m_offset = p.m_offset;
                    break;
                default: throw new NotSupportedException("packField: " + o.GetType());
            }
        }

        /// <summary>
        /// Every overload boxes its value and dispatches on the runtime type, so the written width
        /// follows the value's type.
        /// </summary>
        protected void packField(byte v) { put(v); }
        protected void packField(bool v) { put(v); }
        protected void packField(short v) { put(v); }
        protected void packField(ushort v) { put(v); }
        protected void packField(int v) { put(v); }
        protected void packField(uint v) { put(v); }
        protected void packField(long v) { put(v); }
        protected void packField(float v) { put(v); }
        protected void packField(byte[] a) { put(a); }
        protected void packField(int[] a) { put(a); }
        protected void packField(uint[] a) { put(a); }
        protected void packField(ushort[] a) { put(a); }
        protected void packField(object o) { put(o); }

        /// <summary> packLen: 先写1字节个数; len: 写前 len 个元素 (0=全部). </summary>
        protected void packField<T>(T[] ary, byte len = 0, bool packLen = true)
        {
            // A len of 0 means the whole array; the count byte keeps only the low 8 bits, so a
            // 300-element array gets the prefix 44.
            int cnt = len == 0 ? ary.Length : len;
            if (packLen) put((ulong)cnt, 1);
            // A len beyond the array pads with default(T): a 3-element int array with len 5 writes
            // count 5, three values and two zeros, while reference types pad with null, which
            // writes nothing.
            for (int i = 0; i < cnt; i++) put(i < ary.Length ? ary[i] : default(T));
        }
        #endregion packField

        #region unpackField
        private ulong get(int n)
        {
            ulong v = 0;
            for (int i = 0; i < n; i++, m_offset++)
            {
                // Bytes past m_end read as zero while the cursor still advances, so a truncated
                // body leaves later fields at zero and keeps offsets aligned.
                if (m_offset < m_end) v |= (ulong)m_buf[m_offset] << (8 * i);
            }
            return v;
        }

        private object get(Type t, object cur)
        {
            // Enums are checked before the type code, which for an enum is that of its underlying
            // type, so the value comes back boxed as the enum and the callers' cast succeeds.
            if (t.IsEnum) return Enum.ToObject(t, get(Enum.GetUnderlyingType(t), null));
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: return get(1) != 0;
                case TypeCode.Byte: return (byte)get(1);
                case TypeCode.SByte: return (sbyte)get(1);
                case TypeCode.Int16: return (short)get(2);
                case TypeCode.UInt16: return (ushort)get(2);
                case TypeCode.Char: return (char)get(2);
                case TypeCode.Int32: return (int)get(4);
                case TypeCode.UInt32: return (uint)get(4);
                case TypeCode.Single: return BitConverter.Int32BitsToSingle((int)get(4));
                case TypeCode.Int64: return (long)get(8);
                case TypeCode.UInt64: return get(8);
                case TypeCode.Double: return BitConverter.Int64BitsToDouble((long)get(8));
            }
            if (t.IsArray)
            {
                // Arrays are filled in place in cur, which must not be null; filling stops at
                // m_end, and elements not reached keep their values.
                Array a = (Array)cur;
                for (int i = 0; i < a.Length && m_offset < m_end; i++) a.SetValue(get(t.GetElementType(), a.GetValue(i)), i);
                return a;
            }
            if (typeof(BasePacker).IsAssignableFrom(t))
            {
                // An existing nested packer is filled in place; otherwise a new one is built with
                // its parameterless constructor and shares this buffer and end limit.
                BasePacker p = (BasePacker)(cur ?? Activator.CreateInstance(t));
                p.m_buf = m_buf; p.m_offset = m_offset; p.m_end = m_end;
                p.unpackBegin();
                p.unpackMsgBody();
                m_offset = p.m_offset;
                return p;
            }
            throw new NotSupportedException("unpackField: " + t);
        }

        private T get<T>() { return (T)get(typeof(T), null); }

        /// <summary>
        /// The current value is passed as cur, so an existing array or nested packer is filled
        /// rather than replaced.
        /// </summary>
        protected void unpackField<T>(ref T v) { v = (T)get(typeof(T), v); }
        protected void unpackField(out byte v) { v = get<byte>(); }
        protected void unpackField(out bool v) { v = get<bool>(); }
        protected void unpackField(out short v) { v = get<short>(); }
        protected void unpackField(out ushort v) { v = get<ushort>(); }
        protected void unpackField(out int v) { v = get<int>(); }
        protected void unpackField(out uint v) { v = get<uint>(); }
        protected void unpackField(out long v) { v = get<long>(); }
        protected void unpackField(out float v) { v = get<float>(); }

        /// <summary> 1字节个数, 再按个数分配并读取. </summary>
        protected void unpackField(out byte[] a) { a = new byte[get(1)]; get(a.GetType(), a); }
        /// <summary>
        /// Reads a count byte, allocates that many elements, then fills them; a count of 3 with
        /// only 8 bytes left yields two ints and a trailing zero.
        /// </summary>
        protected void unpackField(out int[] a) { a = new int[get(1)]; get(a.GetType(), a); }

        /// <summary> 填满定长数组 (无个数前缀), 到数据末尾为止. </summary>
        protected void unpackField(byte[] a) { unpackField<byte>(a, false); }
        /// <summary>
        /// Fixed-length fills with no count prefix; a short body leaves the trailing elements
        /// unchanged.
        /// </summary>
        protected void unpackField(int[] a) { unpackField<int>(a, false); }
        protected void unpackField(uint[] a) { unpackField<uint>(a, false); }
        protected void unpackField(ushort[] a) { unpackField<ushort>(a, false); }
        protected void unpackField(byte[] a, bool withLen) { unpackField<byte>(a, withLen); }
        protected void unpackField(int[] a, bool withLen) { unpackField<int>(a, withLen); }
        protected void unpackField(uint[] a, bool withLen) { unpackField<uint>(a, withLen); }
        protected void unpackField(ushort[] a, bool withLen) { unpackField<ushort>(a, withLen); }

        /// <summary> withLen: 先读1字节个数 (超出数组的元素跳过); 返回读到的元素个数. </summary>
        protected int unpackField<T>(T[] a, bool withLen = false)
        {
            int cnt = withLen ? (int)get(1) : a.Length;
            int i = 0;
            for (; i < cnt && m_offset < m_end; i++)
            {
                // Elements beyond the array are still read, with a null cur, and then dropped, so
                // later fields stay aligned: an array of 2 with a count of 4 reads four elements
                // and keeps two.
                object v = get(typeof(T), i < a.Length ? a[i] : null);
                if (i < a.Length) a[i] = (T)v;
            }
            // The result counts the elements read, which can exceed the array length or fall short
            // when the data ends.
            return i;
        }
        #endregion unpackField

        #region 变长数据与旧式辅助
        /// <summary> 读长度(字节数), 再分配并读取数据. </summary>
        public static void UnpackLenAndData(byte[] data, ref int offset, ref ushort len, ref byte[] buf)
        {
            // A 2-byte little-endian byte count comes first, then that many bytes; missing bytes
            // read as zero, and offset still moves by the full count.
            len = (ushort)ReadLen(data, ref offset, 2);
            buf = ReadBytes(data, ref offset, len);
        }

        public static void UnpackLenAndData(byte[] data, ref int offset, ref byte len, ref byte[] buf)
        {
            len = (byte)ReadLen(data, ref offset, 1);
            buf = ReadBytes(data, ref offset, len);
        }

        public static void UnpackLenAndData(byte[] data, ref int offset, ref ushort len, ref int[] buf)
        {
            len = (ushort)ReadLen(data, ref offset, 2);
            byte[] b = ReadBytes(data, ref offset, len);
            // The length is in bytes: len 10 gives two ints from the first 8 bytes, while offset
            // still moves by 10.
            buf = new int[len / 4];
            // BlockCopy copies raw bytes, so the ints take the host's byte order.
            Buffer.BlockCopy(b, 0, buf, 0, buf.Length * 4);
        }

        private static int ReadLen(byte[] data, ref int offset, int n)
        {
            int v = 0;
            // Little-endian read in which positions past the array count as zero; offset always
            // advances by n.
            for (int i = 0; i < n; i++, offset++) v |= offset < data.Length ? data[offset] << (8 * i) : 0;
            return v;
        }

        private static byte[] ReadBytes(byte[] data, ref int offset, int len)
        {
            byte[] buf = new byte[len];
            // Copies what the array still holds and zero-fills the rest; offset moves by len even
            // when nothing is copied.
            if (offset < data.Length) Array.Copy(data, offset, buf, 0, Math.Min(len, data.Length - offset));
            offset += len;
            return buf;
        }

        /// <summary> 由 buf[offset..] 构造 T: 有 (byte[] data, int dataLen) 构造函数的用它, 否则 new T() 再 Unpack. </summary>
        protected T CreateObject<T>(byte[] buf, int offset)
        {
            return (T)CreateObject(typeof(T), buf, offset, buf.Length - offset);
        }

        internal static object CreateObject(Type t, byte[] buf, int offset, int len)
        {
            len = Math.Max(0, Math.Min(len, buf.Length - offset));
            // A public (byte[], int) constructor takes priority and receives a copy of just the
            // clamped range.
            if (t.GetConstructor(new Type[] { typeof(byte[]), typeof(int) }) != null)
            {
                byte[] data = new byte[len];
                Array.Copy(buf, offset, data, 0, len);
                return Activator.CreateInstance(t, data, len);
            }
            object o = Activator.CreateInstance(t);
            var p = o as BasePacker;
            // Otherwise a parameterless instance is unpacked from the range if it is a BasePacker,
            // and is returned as built if it is not.
            if (p != null) p.Unpack(buf, len, offset);
            return o;
        }

        /// <summary> 解包后的位置 (用于逐个读取列表条目). </summary>
        internal int Offset { get { return m_offset; } }

        public static void ArrayCopy<T>(T[] src, T[] dst)
        {
            Array.Copy(src, dst, Math.Min(src.Length, dst.Length));
        }

        protected void packInt(byte[] b, int v, ref int off)
        {
            // These older helpers use an explicit buffer and offset instead of m_buf, and write in
            // the host's byte order; the Span constructor throws when fewer than 4 bytes remain.
            BitConverter.TryWriteBytes(new Span<byte>(b, off, 4), v);
            off += 4;
        }

        protected void packShort(byte[] b, ushort v, ref int off)
        {
            BitConverter.TryWriteBytes(new Span<byte>(b, off, 2), v);
            off += 2;
        }

        protected void packByteAry(byte[] dst, byte[] src, int len, ref int off)
        {
            // A shorter src leaves the rest of the field as it was, yet off still moves by len: 5
            // source bytes with len 8 copy 5 and advance 8.
            Array.Copy(src, 0, dst, off, Math.Min(len, src.Length));
            off += len;
        }

        protected int unpackInt(byte[] b, ref int off)
        {
            off += 4;
            // off is advanced first and the read uses off - 4; if fewer than 4 bytes remain,
            // ToInt32 throws after the caller's offset has already moved.
            return BitConverter.ToInt32(b, off - 4);
        }

        protected short unpackShort(byte[] b, ref int off)
        {
            off += 2;
            return BitConverter.ToInt16(b, off - 2);
        }

        protected void unpackByteAry(byte[] src, byte[] dst, int len, ref int off)
        {
            // Copies at most len bytes, limited by the room in dst and by what is left in src,
            // never a negative count; off still advances by the full len.
            Array.Copy(src, off, dst, 0, Math.Max(0, Math.Min(len, Math.Min(dst.Length, src.Length - off))));
            off += len;
        }
        #endregion
    }
}
