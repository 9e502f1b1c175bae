/*
 * Packs a shop purchase request: the item ID followed by two fixed buffers holding a 32-byte
 * carrier string and a 512-byte player-info string, 548 bytes in total.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Common
{
    /// <summary>
    /// 商城购买请求，附带玩家信息串
    /// </summary>
    public class WPServer_ShopBuyWithStrReq : BasePacker
    {
        public const int _SIZE = 4 + 32 + 512;

        public int id;                       // 商城物品id
        public byte[] carrier = new byte[32];          // 运营商渠道
        public byte[] userinfo = new byte[512];        // 这里存放客户端玩家信息打包后的内容(JSON串) 

        public string Carrier
        {
            get { return Utils.Utf8BytesToUtf8String(carrier); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(carrier, 0); }
        }

        public string Userinfo
        {
            get { return Utils.Utf8BytesToUtf8String(userinfo); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(userinfo, 0); }
        }

        /// <summary>
        /// The type argument becomes the item ID. The setters then copy each string's UTF-8 bytes
        /// to the start of its buffer, which must be large enough to hold them.
        /// </summary>
        public WPServer_ShopBuyWithStrReq(int type, string userinfo, string carrier)
        {
            this.id = type;
            Carrier = carrier;
            Userinfo = userinfo;
        }

        /// <summary>
        /// The write order id, carrier, userinfo matches _SIZE = 4 + 32 + 512.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(id);
            packField(carrier);
            packField(userinfo);

        }

        public override string ToString()
        {
            return string.Format("{0}: id={1}, carrier={2}, userinfo={3}",
                base.ToString(), id, Carrier, Userinfo);
        }
    }
}
