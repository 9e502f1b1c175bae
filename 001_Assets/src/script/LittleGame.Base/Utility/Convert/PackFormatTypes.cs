/*
 * Maps each pack format character to the number of bytes it takes in a packed buffer. The static
 * constructor fills a dictionary once, before first use. Len is the lookup that the
 * BitConverterUtility readers and PackUtility.PackInto call to size and bounds-check fields.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Eldeto.Game.MaJiang.Base;

namespace Eldeto.Game.Utility.Convert
{
    //定义打包数据的格式
    public class PackFormatTypes
    {
        public const char c = 'c';      //sbyte
        /// <summary>
        /// Each L_ constant is the byte width of the format char declared just above it, and
        /// reaches callers only through FL_MAP.
        /// </summary>
        private const ushort L_c = 1;
        public const char b = 'b';      //byte
        private const ushort L_b = 1;
        public const char B = 'B';      //bool
        private const ushort L_B = 1;
        public const char s = 's';      //Encoding.Unicode.GetByte[0];
        private const ushort L_s = 1;
        public const char h = 'h';      //short
        private const ushort L_h = 2;
        public const char H = 'H';      //ushort
        private const ushort L_H = 2;
        public const char i = 'i';		//int
        private const ushort L_i = 4;
        public const char I = 'I';      //uint
        private const ushort L_I = 4;
        public const char l = 'l';      //long
        private const ushort L_l = 4;
		public const char L = 'L';		//uint
		private const ushort L_L = 4;
		public const char q = 'q';		//long
        private const ushort L_q = 8;
        public const char Q = 'Q';      //ulong
        private const ushort L_Q = 8;
        public const char f = 'f';      //float
        private const ushort L_f = 4;
        public const char d = 'd';      //double
        private const ushort L_d = 8;
        
        /// <summary>
        /// Filled only by the static constructor and read only by Len; key comparison is supplied
        /// by DictionaryCharKeyComparer.Instance.
        /// </summary>
        private static Dictionary<char, ushort> FL_MAP = new Dictionary<char, ushort>(DictionaryCharKeyComparer.Instance);

        /// <summary>
        /// Private, so the type is used only through its constants and Len.
        /// </summary>
        private PackFormatTypes() { }

        static PackFormatTypes()
        {
            FL_MAP[PackFormatTypes.c] = PackFormatTypes.L_c;
            FL_MAP[PackFormatTypes.b] = PackFormatTypes.L_b;
            FL_MAP[PackFormatTypes.B] = PackFormatTypes.L_B;
            FL_MAP[PackFormatTypes.s] = PackFormatTypes.L_s;
            FL_MAP[PackFormatTypes.h] = PackFormatTypes.L_h;
            FL_MAP[PackFormatTypes.H] = PackFormatTypes.L_H;
            FL_MAP[PackFormatTypes.i] = PackFormatTypes.L_i;
            FL_MAP[PackFormatTypes.I] = PackFormatTypes.L_I;
            // The entries for 'l' and 'L' both take the width of L_i, which is 4 bytes.
            FL_MAP[PackFormatTypes.l] = PackFormatTypes.L_i;
            FL_MAP[PackFormatTypes.L] = PackFormatTypes.L_i;
            FL_MAP[PackFormatTypes.q] = PackFormatTypes.L_q;
            FL_MAP[PackFormatTypes.Q] = PackFormatTypes.L_Q;
            FL_MAP[PackFormatTypes.f] = PackFormatTypes.L_f;
            FL_MAP[PackFormatTypes.d] = PackFormatTypes.L_d;
        }

        /// <summary>
        /// Returns the byte width for a format char, e.g. 'h' gives 2 and 'd' gives 8. An
        /// unregistered char throws ArgumentException before the dictionary indexer is reached.
        /// </summary>
        public static ushort Len(char format)
        {
            if (!FL_MAP.ContainsKey(format))
                throw new ArgumentException("no this pack format: " + format);
            return FL_MAP[format];
        }
    }
}
