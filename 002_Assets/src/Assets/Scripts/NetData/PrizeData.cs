/*
 * Unpacks a server list: a one-byte count, then a 1024-byte block of ServerNodeEX records. Items
 * decodes only the first bSize records, and the 1025-byte size covers both parts.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    public class WPServer_ServerListEXRet : BasePacker
    {
        public const int _SIZE = 1024 + 1;

        public byte bSize;
        byte[] listInfo = new byte[_SIZE-1];

        public List<ServerNodeEX> Items
        {
            get
            {
                return ItemsHelper.GetItems<ServerNodeEX>(this.listInfo, this.bSize);
            }
        }

        public override string ToString()
        {
            return FmtHelper.ToString(base.ToString(), this.Items);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out bSize);
            unpackField(this.listInfo);
        }
    }
 
}
