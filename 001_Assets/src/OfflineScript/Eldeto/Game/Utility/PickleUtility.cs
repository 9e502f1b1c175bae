/*
 * Serializes ints, bools and strings into strings made of a one-letter opcode followed by payload
 * characters. It also decodes the same forms from a byte array through a ref offset, which must
 * point at the opcode byte and is moved past what was read. Helper methods find a named member's
 * value inside a serialized buffer by byte-pattern search, and the Parse*Member methods combine
 * that search with the matching decoder. Further helpers find and count list separators in a
 * buffer.
 */
using System;
using System.Text;

namespace Eldeto.Game.Utility.Convert
{
    /// <summary>
    /// 协议序列化解析格式 
    /// </summary>
    public class PickleUtility
    {
        public const int PROTOCOL = 2;

        /// <summary>
        /// Each field is the one-character string that PackUtility.STR_ENCODING gives for that
        /// byte, ready for concatenation into payloads.
        /// </summary>
        public static class HEX_STR
        {
            public static string _0x01 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x01 });
            public static string _0x02 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x02 });
            public static string _0x03 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x03 });
            public static string _0x04 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x04 });
            public static string _0x05 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x05 });
            public static string _0x06 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x06 });
            public static string _0x07 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x07 });
            public static string _0x08 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x08 });
            public static string _0x09 = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x09 });
            public static string _0x0c = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x0c });
            public static string _0x0e = PackUtility.STR_ENCODING.GetString(new byte[1] { 0x0e });
        }

        /// <summary>
        /// These are the opcode letters, which the pack and unpack methods below write and test as
        /// string literals.
        /// </summary>
        public static class Opcode
        {
            public const string Int = "I";
            public const string BinString = "T";

            public const string BinInt = "J";
            public const string BinInt1 = "K";
            public const string BinInt2 = "M";

            public const string ShortBinstring = "U";
            public const string BinFloat = "G";
            public const string Inst = "i";
            public const string Appends = "e";
            public const string Append = "a";

            public const string BinPersid = "Q";
            public const string BinGet = "h";
            public const string BinPut = "q";
        }

        /// <summary>
        /// Picks the shortest form: 0 to 255 becomes "K" plus one char, 256 to 65535 becomes "M"
        /// plus the low byte then the high byte, and everything else becomes "J" plus four packed
        /// bytes, so 300 (0x012C) gives "M", char 0x2C, char 0x01.
        /// </summary>
        public static string PkInt(int val)
        {
            if (val >= 0)
            {
                if (val <= 0xff)
                {
                    return "K" + ((char)val).ToString();
                }
                else if (val <= 0xffff)
                {
                    return "M" + ((char)(val & 0xff)).ToString() + ((char)(val >> 8)).ToString();
                }
            }

            // An arithmetic shift by 31 gives 0 for non-negative values and -1 for negative ones,
            // so negatives and values above 0xffff take the four-byte "J" form.
            var masked_value = val >> 31;
            if (masked_value == 0 || masked_value == -1)
            {
                byte[] buf = new byte[PackFormatTypes.Len('i')];
                int offset = 0;
                PackUtility.PackInto<int>('i', val, buf, ref offset);
                // Latin1 maps each byte to the char with the same value, so the four packed bytes
                // become exactly four chars.
                return "J" + Encoding.Latin1.GetString(buf);
            }
            throw new ArgumentException("unrecognized integer format");
        }

        /// <summary>
        /// Reads the opcode at offset and then its payload, reversing PkInt: for "M", bytes 0x2C
        /// then 0x01 give (0x01 &lt;&lt; 8) + 0x2C = 300. "K" and "M" leave offset just past the
        /// payload, and "J" hands offset by ref to BitConverterUtility.ToInt.
        /// </summary>
        public static int UnPkInt(byte[] buff, ref int offset)
        {
            int val = 0;
            if (buff[offset] == "K"[0])
            {
                offset += 1;
                val = buff[offset];
                offset += 1;
            }
            else if (buff[offset] == "M"[0])
            {
                offset += 1;
                val = buff[offset + 1] << 8;
                val += (int)buff[offset];
                offset += 2;

            }
            else if (buff[offset] == "J"[0])
            {
                offset += 1;
                val = BitConverterUtility.ToInt(buff, ref offset);
            }
            else
            {
                throw new ArgumentException("unpack error, unrecognized integer format");
            }

            return val;
        }

        public static string PkBool(bool val)
        {
            if (val)
            {
                // A bool is written as "I" followed by a char of value 1 for true or 0 for false.
                return "I" + PackUtility.STR_ENCODING.GetString(new byte[] { 0x01 });
            }
            else
            {
                return "I" + PackUtility.STR_ENCODING.GetString(new byte[] { 0x00 });
            }
        }

        public static bool UnPkBool(byte[] buff, ref int offset)
        {
            if (buff[offset] != "I"[0])
            {
                throw new ArgumentException("unpack bool error, offset position is error");
            }

            // Any non-zero payload byte reads as true, and offset is left on the payload byte
            // rather than past it.
            offset += 1;

            if (buff[offset] > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// The length prefix counts chars: strings under 256 chars use "U" and a one-char length,
        /// and longer ones use "T" and a four-byte packed length.
        /// </summary>
        public static string PkString(string val)
        {
            int len = val.Length;
            if (len < 256)
            {
                return "U" + PackUtility.STR_ENCODING.GetString(new byte[] { (byte)len }) + val;
            }
            else
            {
                byte[] buf = new byte[PackFormatTypes.Len('i')];
                int offset = 0;
                PackUtility.PackInto<int>('i', len, buf, ref offset);
                return "T" + Encoding.Latin1.GetString(buf) + val;
            }
        }

        public static string UnPkString(byte[] buff, ref int offset)
        {

            if (buff[offset] == "U"[0])
            {
                offset += 1;
                // The short form leaves reading of the length byte and the text to
                // PackUtility.UnPackString with format 'B'.
                return PackUtility.UnPackString('B', buff, ref offset);
            }
            else if (buff[offset] == "T"[0])
            {
                offset += 1;
                // The long form reads a four-byte length and then copies exactly that many bytes
                // before decoding them with STR_ENCODING.
                int strLen = PackUtility.UnPackFrom<int>('i', buff, ref offset);
                byte[] strBuf = BitConverterUtility.CopyNeedBytes(buff, ref offset, strLen);
                return PackUtility.STR_ENCODING.GetString(strBuf);
            }
            else
            {
                throw new ArgumentException("unpack string error, pk type prefix error");
            }
        }


        public static int GetMemberPosIndex(string allStr, string memberName)
        {
            // A member name is stored as a short string followed by "q", so the pattern for "id"
            // is "U", a length char of 2, "id" and "q", which is five chars.
            string memberPrefix = "U" +
                                    PackUtility.STR_ENCODING.GetString(new byte[] { (byte)memberName.Length }) +
                                    memberName + "q";

            int idx = allStr.IndexOf(memberPrefix);
            // A match at index 0 raises the same exception as no match.
            if (idx <= 0)
            {
                throw new Exception("not find member postion in str");
            }
            else
            {
                // Skips the pattern and the one char after it, so a five-char pattern found at 10
                // returns 16.
                idx += memberPrefix.Length + 1;
                return idx;
            }
        }

        public static int GetMemberPosIndex(byte[] buff, string memberName, int start, int end)
        {
            // Returns -1, instead of throwing, when the range is inverted or too short to hold the
            // name.
            if (start > end || start + memberName.Length > end)
            {
                return -1;
            }

            // Builds the same byte pattern as the string overload, and each name char is cast to a
            // byte, so only chars below 256 match as written.
            byte[] memberBuff = new byte[2 + (memberName.Length) + 1];
            memberBuff[0] = 0x55;
            memberBuff[1] = (byte)(memberName.Length);
            int i = 0;
            for (; i < memberName.Length; i++)
            {
                memberBuff[2 + i] = (byte)memberName[i];
            }
            memberBuff[2 + i] = 0x71;

            int idx = FindBytesIndex(buff, start, end, memberBuff);

            if (idx >= 0)
            {
                // Skips the pattern plus one byte, like the string overload, so the Parse*Member
                // callers can decode from the returned offset.
                idx += (memberBuff.Length + 1);
                return idx;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns the first index of find within the range, or -1 if there is none.
        /// </summary>
        public static int FindBytesIndex(byte[] source, int start, int end, byte[] find)
        {
            int idx = 0;
            if (find.Length == 1)
            {
                // A single byte is searched with Array.IndexOf from start, and a match past end is
                // rejected, while a match equal to end is accepted.
                idx = Array.IndexOf<byte>(source, find[0], start);
                if (idx > end)
                {
                    return -1;
                }
                else
                {
                    return idx;
                }
            }

            int i = 0;
            idx = start;
            // Only start positions below end are tried, but the remaining pattern bytes are
            // compared right after each candidate start.
            for (; idx < end; idx++)
            {
                if (source[idx] == find[0])
                {
                    i = 1;
                    for (; i < find.Length; i++)
                    {
                        if (source[idx + i] != find[i])
                        {
                            break;
                        }
                    }

                    //是否发现
                    if (i >= find.Length)
                    {
                        return idx;
                    }
                }
            }

            return -1;
        }



        public static int ParseIntMember(string allStr, byte[] strBuff, string memberName)
        {
            // Int and bool members are located by byte search over the whole buffer, and the
            // decoder then reads from that offset.
            int offset = GetMemberPosIndex(strBuff, memberName, 0, strBuff.Length);
            return UnPkInt(strBuff, ref offset);
        }
        public static bool ParseBoolMember(string allStr, byte[] strBuff, string memberName)
        {
            int offset = GetMemberPosIndex(strBuff, memberName, 0, strBuff.Length);
            return UnPkBool(strBuff, ref offset);
        }
        public static string ParseStringMember(string allStr, byte[] strBuff, string memberName)
        {
            // The position is found in allStr but used as an index into strBuff, so the two must
            // line up one char per byte.
            int offset = GetMemberPosIndex(allStr, memberName);
            return UnPkString(strBuff, ref offset);
        }


        //pickle parse list format
        // (
        // K-----1
        // ]
        // q
        // K
        // (

        public static int GetListSeperatorPos(byte[] data, int start, int end)
        {
            int dataLen = data.Length;
            int i = start;
            // An end that is zero, negative or past the data is replaced by the data length.
            end = (end > 0) ? ((end < dataLen) ? end : dataLen) : dataLen;

            for (; i < end; i++)
            {
                // Matches ']' and 'q', any byte, then '(', as in the layout sketched above, and
                // returns the position four bytes after ']'. It returns 0 when nothing is found.
                if ((data[i] == 0x5d) && data[i + 1] == 0x71 && data[i + 3] == 0x28)
                {
                    return i + 4;
                }
            }
            return 0;
        }



        public static int GetListSeperatorNum(byte[] data, int start, int end)
        {
            int dataLen = data.Length;
            end = (end > 0) ? ((end < dataLen) ? end : dataLen) : dataLen;
            // If the two-byte marker 0x75 0x62 appears in the range, counting stops at it.
            int idx = FindBytesIndex(data, start, end, new byte[2] { 0x75, 0x62 });
            if (idx >= 0)
            {
                end = idx;
            }

            int splitNum = 0;
            idx = start;
            while (idx < end)
            {
                // The returned position is already four past ']', and adding four more starts the
                // next search eight bytes past it. Each successful call adds one to the count.
                idx = GetListSeperatorPos(data, idx, end);
                if (idx > 0)
                {
                    splitNum++;
                    idx += 4;
                    continue;
                }
                else
                {
                    break;
                }
            }

            return splitNum;
        }
    }
}
