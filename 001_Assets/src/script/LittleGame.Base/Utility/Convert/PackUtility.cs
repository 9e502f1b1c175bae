/*
 * Writes typed values, length-prefixed strings and counted arrays into a caller-supplied byte
 * buffer, and reads them back, advancing a shared ref offset after each field. A record is packed
 * by calling PackInto, PackString or PackList in some order. It is unpacked by calling the
 * matching UnPack methods in the same order with the same format chars, since the buffer itself
 * marks no field boundaries or types. Numbers go through BitConverter in the host byte order, and
 * strings use STR_ENCODING on both sides.
 */
using System;
using System.Text;
using UnityEngine;

namespace Eldeto.Game.Utility.Convert
{
    public class PackUtility
    {
        public const ushort PACK_PRE_SIZE_BYTE_NUM = 4;

        private PackUtility() { }

        /// <summary>
        /// Shared by GetString and GetBytes, so changing it changes how strings are both packed and
        /// unpacked; both ends have to agree on it.
        /// </summary>
        public static Encoding STR_ENCODING = Encoding.UTF8;

        /// <summary>
        /// Writes data in the given format at offset and moves offset past it. The width check runs
        /// before any write, so a buffer that is too small throws and is left untouched. For
        /// multi-byte formats the value is unboxed with an exact cast, so T must match: 'h' needs a
        /// short, and passing an int throws InvalidCastException.
        /// </summary>
        public static void PackInto<T>(char format, T data, byte[] buff, ref int offset)
        {
            byte[] ds;
            object oData = data;

            ushort formatLen = PackFormatTypes.Len(format);
            if (offset + formatLen > buff.Length)
                throw new IndexOutOfRangeException("data out buff range");

            // One-byte formats go through Convert.ToInt32 and an unchecked cast, so sbyte -1 is
            // stored as 0xFF and true as 1.
            if (formatLen == 1)
            {
                ds = new byte[1];
                ds[0] = unchecked((byte)System.Convert.ToInt32(oData)); // byte, sbyte, bool
            }
            else
            {
                // Example: 'h' with (short)258 gives bytes 0x02 0x01 where
                // BitConverter.IsLittleEndian is true.
                switch (format)
                {
                    case PackFormatTypes.h:
                        ds = BitConverter.GetBytes((Int16)oData);
                        break;
                    case PackFormatTypes.H:
                        ds = BitConverter.GetBytes((UInt16)oData);
                        break;
                    case PackFormatTypes.i:
                    case PackFormatTypes.l:
                        ds = BitConverter.GetBytes((Int32)oData);
                        break;
                    case PackFormatTypes.I:
                    case PackFormatTypes.L:
                        ds = BitConverter.GetBytes((UInt32)oData);
                        break;
                    case PackFormatTypes.q:
                        ds = BitConverter.GetBytes((Int64)oData);
                        break;
                    case PackFormatTypes.Q:
                        ds = BitConverter.GetBytes((UInt64)oData);
                        break;
                    case PackFormatTypes.f:
                        ds = BitConverter.GetBytes((Single)oData);
                        break;
                    case PackFormatTypes.d:
                        ds = BitConverter.GetBytes((Double)oData);
                        break;
                    default:
                        throw new ArgumentException("data format not allowed-format=" + format);
                }
            }

            for (int i = 0; i < ds.Length; i++)
            {
                buff[offset] = ds[i];
                offset++;
            }
        }

        /// <summary>
        /// Reads one value in the given format from offset and advances it. The boxed result is
        /// unboxed to T, so T must be exactly the type the chosen reader returns: 'c' and 'B' give
        /// byte, 'b' sbyte, 'H' ushort, and 'i' and 'l' int. Any other T throws
        /// InvalidCastException.
        /// </summary>
        public static T UnPackFrom<T>(char format, byte[] buff, ref int offset)
        {
            object re = null;

            switch (format)
            {
                case PackFormatTypes.c:
                    {
                        re = BitConverterUtility.ToByte(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.b:
                    {
                        re = BitConverterUtility.ToSByte(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.B:
                    {
                        re = BitConverterUtility.ToByte(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.s:
                    {
                        re = BitConverterUtility.ToChar(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.h:
                    {
                        re = BitConverterUtility.ToShort(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.H:
                    {
                        re = BitConverterUtility.ToUShort(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.i:
                case PackFormatTypes.l:
                    {
                        re = BitConverterUtility.ToInt(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.I:
                case PackFormatTypes.L:
                    {
                        re = BitConverterUtility.ToUInt(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.q:
                    {
                        re = BitConverterUtility.ToLong(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.Q:
                    {
                        re = BitConverterUtility.ToULong(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.f:
                    {
                        re = BitConverterUtility.ToFloat(buff, ref offset);
                        break;
                    }
                case PackFormatTypes.d:
                    {
                        re = BitConverterUtility.ToDouble(buff, ref offset);
                        break;
                    }
                default:
                    throw new ArgumentException("data format not allowed-format=" + format);
            }
            return (T)re;
        }

        /// <summary>
        /// Uses a one-byte length prefix, which is the same layout UnPackString(byte[], ref int)
        /// reads.
        /// </summary>
        public static void PackString(string data, byte[] buff, ref int offset)
        {
            PackString(PackFormatTypes.B, data, buff, ref offset);
        }

        /// <summary>
        /// Writes the encoded byte length and then the bytes. A sizeFormat one byte wide writes a
        /// single length byte, 'H' writes a ushort, and any other format throws before writing. The
        /// length counts encoded bytes, not characters: in UTF-8, "é" takes 2 bytes.
        /// </summary>
        public static void PackString(char sizeFormat, string data, byte[] buff, ref int offset)
        {
            byte[] ds = GetBytes(data);
            if (PackFormatTypes.Len(sizeFormat) == 1)
            {
                // The cast keeps only the low 8 bits of the length, so 300 is recorded as 44; a
                // one-byte prefix holds 0 to 255.
                buff[offset] = (byte)ds.Length;
                offset++;
            }
            else if (sizeFormat == PackFormatTypes.H)
            {
                PackInto<ushort>(PackFormatTypes.H, (ushort)ds.Length, buff, ref offset);
            }
            else 
                throw new ArgumentException("not implement this format");

            PackOnlyBytes(ds, 0, buff, ref offset);
        }

        public static string UnPackString(byte[] buff, ref int offset)
        {
            //解包字符串默认都用byte
            return UnPackString(PackFormatTypes.B, buff, ref offset);
        }

        /// <summary>
        /// Reads the length prefix the same way PackString wrote it, then copies that many bytes
        /// and decodes them. A zero length yields an empty string. A length running past the buffer
        /// throws IndexOutOfRangeException partway through, with offset already moved.
        /// </summary>
        public static string UnPackString(char sizeFormat, byte[] buff, ref int offset)
        {
            uint l = 0;
            if (PackFormatTypes.Len(sizeFormat) == 1)
            {
                l = (uint)buff[offset];
                offset++;
            }
            else if (sizeFormat == PackFormatTypes.H)
                l = UnPackFrom<ushort>(PackFormatTypes.H, buff, ref offset);
            else 
                throw new ArgumentException("not implement this format");

            byte[] bs = new byte[l];
            for (int j = 0; j < l; j++)
            {
                bs[j] = buff[offset];
                offset++;
            }
            // The copy holds exactly the field's bytes, so decoding from 0 to its end reads
            // nothing past the string.
            return GetString(bs, 0);
        }

        /// <summary>
        /// Copies source from fromIndex to its end, with no length limit and no room check; the
        /// buffer index throws if space runs out.
        /// </summary>
        public static void PackOnlyBytes(byte[] source, int fromIndex, byte[] buff, ref int offset)
        {
            for (int i = fromIndex; i < source.Length; i++)
            {
                buff[offset] = source[i];
                offset++;
            }
        }

        /// <summary>
        /// Writes a one-byte element count, then each element via PackInto. A null list is written
        /// as count 0, so it unpacks as an empty array rather than null.
        /// </summary>
        public static void PackList<T>(char format, T[] list, byte[] buff, ref int offset)
        {
            int len = 0;
            if (list != null)
                len = list.Length;

            buff[offset] = (byte)len;
            offset++;
            for (int k = 0; k < len; k++)
            {
                PackInto<T>(format, list[k], buff, ref offset);
            }
        }

        /// <summary>
        /// Reads the count byte written by PackList, then that many elements with UnPackFrom, so
        /// format and T must match what was packed.
        /// </summary>
        public static T[] UnPackList<T>(char format, byte[] buff, ref int offset)
        {
            int len = buff[offset];
            offset++;
            if (len == 0)
                return new T[0];

            T[] s = new T[len];
            for (int i = 0; i < len; i++)
            {
                s[i] = UnPackFrom<T>(format, buff, ref offset);
            }
            return s;
        }

        /// <summary>
        /// Decodes from offset to the end of buff, so the whole remainder must belong to the
        /// string.
        /// </summary>
        public static string GetString(byte[] buff, int offset)
        {
            return STR_ENCODING.GetString(buff, offset, buff.Length - offset);
        }

        public static byte[] GetBytes(string str)
        {
            return STR_ENCODING.GetBytes(str);
        }
    }
}
