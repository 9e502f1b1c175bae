/*
 * Converts an int and a 10-byte array to and from a 14-byte buffer, where bytes 0-3 hold f1
 * big-endian and bytes 4-13 hold f2. ToBytes writes that layout. The byte[] constructor and the
 * static ToObject both read it back, and ToObject builds its result through the (int, byte[])
 * constructor, which copies into a fresh 10-byte array.
 */
using System;

namespace Eldeto.Common
{
	public class MyStruct : BasePacker
	{
	    new public const int _SIZE = 14;

	    public int f1;
	    public byte[] f2;

	    public MyStruct(int vf1, byte[] vf2)
		{
			f1 = vf1;
			f2 = new byte[10];

			// CopyTo throws if vf2 holds more than 10 bytes; a shorter array leaves the rest of f2
			// zero.
			vf2.CopyTo(f2, 0);
		}

	    public override byte[] ToBytes()
	    {
	        var ret = new byte[_SIZE];
            ret[0] = (byte)((f1 >> 0x18) & 0xff);
            ret[1] = (byte)((f1 >> 0x10) & 0xff);
            ret[2] = (byte)((f1 >> 8) & 0xff);
            ret[3] = (byte)(f1 & 0xff);
	        for (int i = 0; i < 10; ++i)
	        {
	            ret[4 + i] = f2[i];
	        }
	        return ret;
	    }

        public MyStruct(byte[] data)
        {
            // Example: bytes 01 02 03 04 give f1 = 0x01020304, and a first byte of 0x80 or more
            // makes f1 negative.
            f1 = data[0] << 0x18 | data[1] << 0x10 | data[2] << 8 | data[3];
            f2 = new byte[10];
            for (int i = 0; i < 10; ++i)
            {
                f2[i] = data[4 + i];
            }
        }

        public static object ToObject(byte[] data)
        {
            int tmp_f1 = data[0] << 0x18 | data[1] << 0x10 | data[2] << 8 | data[3];
            byte[] tmp_f2 = new byte[10];
            for (int i = 0; i < 10; ++i)
            {
                tmp_f2[i] = data[4 + i];
            }

            var ret = Activator.CreateInstance(typeof(MyStruct), tmp_f1, tmp_f2);
            return ret;
        }
	}
}
