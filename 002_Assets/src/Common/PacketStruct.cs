/*
 * Defines a packed 4-byte message header and converts it to and from bytes. Bytes 0 and 1 form a
 * little-endian word with the size in the low 15 bits and bOrdi in the top bit. Byte 2 holds
 * idMain above the request and response flag bits, and byte 3 holds idSub.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Eldeto.Common
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MsgHead
    {
        private UInt16 _size;
        private byte _idMain;
        private byte _idSub;

        public UInt16 size
        {
            get { return (UInt16)(_size & ~32768); }
            // The setter keeps the bOrdi bit, so size 300 with bOrdi set stores 0x812C.
            set { _size = (UInt16)((_size & 32768) | (value & ~32768)); }
        }

        public bool bOrdi
        {
            get { return ((_size & 32768) != 0); }
            set { _size = (UInt16)((value ? 32768 : 0) | (_size & ~32768)); }
        }

        public byte idMain
        {
            get { return (byte)(_idMain >> 2); }
            // Shifting left by two keeps only six bits of the value, so ids above 63 lose bits;
            // idMain 5 with bRequ set stores 21.
            set { _idMain = (byte)((_idMain & 3) | (value << 2)); }
        }

        public bool bRequ
        {
            get { return ((_idMain & 1) != 0); }
            set { _idMain = (byte)((_idMain & ~1) | (value ? 1 : 0)); }
        }

        public bool bResp
        {
            get { return ((_idMain & 2) != 0); }
            set { _idMain = (byte)((_idMain & ~2) | (value ? 2 : 0)); }
        }

        public byte idSub
        {
            get { return _idSub; }
            set { _idSub = value; }
        }

        public MsgHead(byte idMain = 0, byte idSub = 0, UInt16 size = 0, bool bOrdi = true, bool bRequ = false, bool bResp = false)
        {
            // Every setter reads the old bits, so all fields must be assigned first.
            _size = _idMain = _idSub = 0;

            this.size = size;
            this.idMain = idMain;
            this.idSub = idSub;
            this.size = size;
            this.bOrdi = bOrdi;
            this.bRequ = bRequ;
            this.bResp = bResp;
        }

        public MsgHead(byte[] data, int offset = 0)
        {
            // The array needs four bytes from offset.
            _size = (UInt16)(data[offset] + (data[offset + 1] << 8));
            _idMain = data[offset + 2];
            _idSub = data[offset + 3];
        }

        public static byte[] Pack(Pub.TMsgIds ids, UInt16 sizeAll, byte[] data, int offset = 0)
        {
            var h = new MsgHead((byte)ids.idMain, (byte)ids.idSub, sizeAll, true, false, false);

            var bytes = new byte[] { 
                (byte)h._size, (byte)(h._size >> 8), 
                h._idMain, h._idSub 
            };

            // A given buffer receives the four header bytes at offset.
            if (data == null) data = bytes; else bytes.CopyTo(data, offset);

            return bytes;
        }

        public static MsgHead Unpack(byte[] data, int offset = 0) { return new MsgHead(data, offset); }
    }
}
