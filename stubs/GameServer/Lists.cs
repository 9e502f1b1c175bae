// Stand-in for the game's servers: builds the list replies (units packed into a fixed buffer; head/body/tail packets
// when a list is longer than one buffer) and the units' bytes, as BasePacker and ItemsHelper read them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServerStandIn
{
    public static class Lists
    {
        /// <summary> The values' bytes in order (little-endian; byte[] as is). </summary>
        public static byte[] Unit(params object[] values)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            foreach (object v in values)
                switch (v)
                {
                    case byte b: w.Write(b); break;
                    case short s: w.Write(s); break;
                    case ushort s: w.Write(s); break;
                    case int i: w.Write(i); break;
                    case uint i: w.Write(i); break;
                    case long l: w.Write(l); break;
                    case byte[] a: w.Write(a); break;
                    default: throw new NotSupportedException("Lists: " + v);
                }
            return ms.ToArray();
        }

        /// <summary> Text in a fixed field of n bytes (UTF-8, 0-ended). </summary>
        public static byte[] Fixed(string text, int n)
        {
            var a = new byte[n];
            byte[] b = Encoding.UTF8.GetBytes(text ?? "");
            Array.Copy(b, a, Math.Min(b.Length, n - 1));
            return a;
        }

        /// <summary> Text as a 2-byte length and its bytes. </summary>
        public static byte[] LenStr(string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text ?? "");
            return Unit((ushort)b.Length, b);
        }

        /// <summary> A unit that starts with its own 2-byte size. </summary>
        public static byte[] Sized(params object[] values)
        {
            byte[] body = Unit(values);
            return Unit((ushort)(body.Length + 2), body);
        }

        /// <summary> Sends the units in head/body/tail packets (flag 2/4/8) of make(), each with its count in bNum and units in buff. </summary>
        public static void SendParts(GameServer s, Client c, Func<object> make, string fields, List<byte[]> units, int size = 1024)
        {
            int i = 0, part = 0;
            do
            {
                object msg = make();
                byte[] buff = Wire.Bytes(msg, "buff");
                int n = 0, used = 0;
                for (; i < units.Count && used + units[i].Length <= Math.Min(size, buff.Length); i++, n++)
                {
                    units[i].CopyTo(buff, used);
                    used += units[i].Length;
                }
                Wire.Set(msg, "bNum", n);
                Wire.Set(msg, "flag", (part++ == 0 ? 2 : 4) | (i >= units.Count ? 8 : 0));
                s.Send(c, msg, fields);
            } while (i < units.Count);
        }

        /// <summary> Copies the units one after another into a fixed byte[] field. </summary>
        public static T Fill<T>(T msg, string field, List<byte[]> units)
        {
            byte[] buf = Wire.Bytes(msg, field);
            int used = 0;
            foreach (byte[] u in units) { u.CopyTo(buf, used); used += u.Length; }
            return msg;
        }
    }
}
