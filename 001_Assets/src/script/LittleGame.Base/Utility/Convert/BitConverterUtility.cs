/*
 * Reads typed values out of a byte buffer at a moving cursor, and converts between bytes and hex
 * text. Each To* reader takes the offset by ref and gets its width from PackFormatTypes.Len.
 * CopyNeedBytes copies that many bytes, BitConverter decodes them in the host byte order, and the
 * offset is left just past what was read. Consecutive calls therefore walk a packed record field
 * by field. The hex helpers do not use the cursor; they build or parse text one byte at a time.
 */
using UnityEngine;
using System;
using System.Text;
using Eldeto.Game.MaJiang.Base;

namespace Eldeto.Game.Utility.Convert
{
	public class BitConverterUtility
	{
		public BitConverterUtility ()
		{
		}
		
		#region 取出特定字节
		//copy中制定字节。
		public static byte[] CopyNeedBytes (byte[] buff, ref int offset, int len)
		{
			// Copies len bytes from offset into a new array and moves the caller's offset past
			// them. A null buffer is reported as a NullReferenceException.
			if (buff == null)
				throw new System.NullReferenceException ("parameter buff can not be null");
			// Checked before anything is copied, so a failure leaves offset unchanged: a buffer of
			// 8 bytes with offset 6 and len 4 gives 10 > 8 and throws.
			if (offset + len > buff.Length)
				throw new ArgumentException ("parameter buff length(=" + buff.Length + ") from offset(="
				                             + offset + ") must bigger than len(=" + len + ")");
		  
			byte[] first = new byte[len];
			//这里判断如果是一个直接给，是因为c# 中ToByte，ToSbyte需要传入类型为byte，不然报错
			if (len == 1)
				first [0] = buff [offset];
			else {
				for (int i = 0; i < len; i++) {
					first [i] = buff [offset + i];
				}
			}

			offset += len;
			return first;
		}
		
		/// <summary>
		/// The width comes from PackFormatTypes.Len, so an unknown format char throws
		/// ArgumentException there before any byte is read.
		/// </summary>
		private static byte[] CopyNeedBytes (byte[] buff, ref int offset, char format)
		{
			int len = PackFormatTypes.Len (format);
			return CopyNeedBytes (buff, ref offset, len);
		}
		#endregion
		
		#region 字节转化对应的类型
		/// <summary>
		/// Reads one byte with no range check of its own. An offset past the end throws
		/// IndexOutOfRangeException from the array index, and offset is not advanced.
		/// </summary>
		public static byte ToByte (byte[] buff, ref int offset)
		{
			byte t = buff [offset];
			offset = offset + 1;
			return t;
		}
		
		public static sbyte ToSByte (byte[] buff, ref int offset)
		{
			// Reinterprets the byte's bits, so 0xFF reads as -1.
			return (sbyte)ToByte (buff, ref offset);
		}
		
		public static char ToChar (byte[] buff, ref int offset)
		{
			byte[] cs = CopyNeedBytes (buff, ref offset, 'c');
			return BitConverter.ToChar (cs, 0);
		}
		
		/// <summary>
		/// Like the other multi-byte readers, decodes in BitConverter's host byte order; bytes 0x02
		/// 0x01 read as 258 where BitConverter.IsLittleEndian is true.
		/// </summary>
		public static short ToShort (byte[] buff, ref int offset)
		{
			byte[] shs = CopyNeedBytes (buff, ref offset, 'h');
			return BitConverter.ToInt16 (shs, 0);
		}
		
		public static ushort ToUShort (byte[] buff, ref int offset)
		{
			byte[] shs = CopyNeedBytes (buff, ref offset, 'H');
			return BitConverter.ToUInt16 (shs, 0);
		}
		
		public static int ToInt (byte[] buff, ref int offset)
		{
			byte[] ints = CopyNeedBytes (buff, ref offset, 'i');
			return BitConverter.ToInt32 (ints, 0);
		}
		
		public static uint ToUInt (byte[] buff, ref int offset)
		{
			byte[] ints = CopyNeedBytes (buff, ref offset, 'I');
			return BitConverter.ToUInt32 (ints, 0);
		}
		
		public static float ToFloat (byte[] buff, ref int offset)
		{
			byte[] fs = CopyNeedBytes (buff, ref offset, 'f');
			return BitConverter.ToSingle (fs, 0);
		}
		
		public static double ToDouble (byte[] buff, ref int offset)
		{
			byte[] ds = CopyNeedBytes (buff, ref offset, 'd');
			return BitConverter.ToDouble (ds, 0);
		}
		
		public static long ToLong (byte[] buff, ref int offset)
		{
			byte[] lgs = CopyNeedBytes (buff, ref offset, 'q');
			return BitConverter.ToInt64 (lgs, 0);
		}
		
		public static ulong ToULong (byte[] buff, ref int offset)
		{
			byte[] lgs = CopyNeedBytes (buff, ref offset, 'Q');
			return BitConverter.ToUInt64 (lgs, 0);
		}
		
		public static bool ToBool (byte[] buff, ref int offset)
		{
			byte[] bls = CopyNeedBytes (buff, ref offset, 'B');
			// Any non-zero byte reads as true.
			return BitConverter.ToBoolean (bls, 0);
		}
		#endregion

		
		/// <summary>
		/// Parses hex pairs into bytes after removing spaces, and either letter case is accepted.
		/// For "0A ff" the spaces go and "0Aff" has even length. The pairs then give 16*0+10 = 10
		/// and 16*15+15 = 255.
		/// </summary>
		public static byte[] HexStringToBytes (string hexStr)
		{
			hexStr = hexStr.Replace (" ", string.Empty);
			// After the spaces are removed, an odd count of hex digits leaves no complete last
			// pair, so it is rejected.
			if (hexStr.Length%2 != 0)
				throw new System.Exception ("hex string leng must be 2*n");

			byte[] bs = new byte[hexStr.Length / 2];
			int ci = 0, bi = 0;
			for (; ci < hexStr.Length; ci+=2, bi++) {
				bs[bi] = (byte)(16 * GetHexOneCharValue (hexStr [ci]) + GetHexOneCharValue (hexStr[ci+1]));
			}
			return bs;
		}
		
		/// <summary>
		/// Writes each byte as two lowercase hex digits followed by a space, so the output ends
		/// with a space. The end is clamped to the buffer: length 3, offset 1 and len 5 give
		/// lenTemp 6, cut to 3, so two bytes are printed. A null or empty buffer, or an offset at
		/// or past the end, gives an empty string.
		/// </summary>
		public static string BytesToHexString (byte[] buff, int offset, int len)
		{
			if (buff == null || buff.Length == 0 || offset >= buff.Length)
				return string.Empty;
			StringBuilder builder = new StringBuilder ();
			string h = string.Empty;
			int lenTemp = offset + len;
			lenTemp = lenTemp > buff.Length ? buff.Length : lenTemp;
			for (int i = offset; i < lenTemp; i++) {
				h = System.Convert.ToString ((byte)buff [i], 16);
				// Convert.ToString in base 16 drops the leading zero, so 10 becomes "a" and is
				// then padded to "0a".
				if (h.Length == 1)
					builder.Append ("0");
				builder.Append (h);
				builder.Append (" ");
			}
			return builder.ToString ();
		}
		
		public static string BytesToHexString (byte[] buff)
		{
			// Unlike the three-argument overload, a null buffer throws here because buff.Length is
			// read first.
			return BytesToHexString (buff, 0, buff.Length);
		}
		
		/// <summary>
		/// Maps one hex digit to its value 0 to 15. Anything else throws ArgumentException, which
		/// is how HexStringToBytes rejects non-hex characters.
		/// </summary>
		private static byte GetHexOneCharValue (char c)
		{
			byte b;
			if (c >= '0' && c <= '9')
				b = (byte)(c - '0');
			else if (c >= 'a' && c <= 'f')
				b = (byte)(10 + c - 'a');
			else if (c >= 'A' && c <= 'F')
				b = (byte)(10 + c - 'A');
			else
				throw new ArgumentException ("c(" + c + ") must be 0-9, a-f, A-F");
			
			return b;
		}

		/// <summary>
		/// Printable ASCII 33 to 126 stays as its character, and any other byte becomes '#' plus
		/// two hex digits, so a space (32) shows as "#20" and zero as "#00". There is no clamp, so
		/// startIndex + length past the array throws.
		/// </summary>
		public static string GetNoCharHexString (byte[] data, int startIndex, int length)
		{
			StringBuilder sb = new StringBuilder ();
			int endIndex = startIndex + length;
			for (int j=startIndex; j<endIndex; j++) {
				if (data [j] >= 33 && data [j] <= 126) {
					sb.Append ((char)data [j]);
				} else {
					sb.Append ("#");
					string b = System.Convert.ToString (data [j], 16);
					if (b.Length < 2)
						sb.Append ("0");
					sb.Append (b);
				}
			}
			return sb.ToString ();
		}
	}
}
