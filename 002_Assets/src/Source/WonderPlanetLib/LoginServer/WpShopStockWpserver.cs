/*
 * Requests shop stock limits and decodes the reply. WPServer_ShopStockReq packs a type, a
 * parameter and a 32-byte carrier string. WPServer_ShopStockListResp reads the count, flag and
 * type, then leaves the rest to its HeadBodyTail base as ShopStockUnit entries. Unlike the other
 * list entries, a ShopStockUnit has a fixed 16-byte size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;          // StructLayout, Marshal, Ptr   // for mono

namespace Eldeto.Common
{
    /// <summary>
    /// 商店库存请求 WPServer_ShopStockReq ( CMD_WT_WPSERVER_SHOPSTOCKREQ = 276）
    /// </summary>
    public class WPServer_ShopStockReq : BasePacker
    {
        /// <summary>
        /// 4 + 4 + 32 = 40 bytes.
        /// </summary>
        public const int _SIZE = 4 + 4 + 32;        // type, param, carrier

        public int iType;
        public int iParam1;
        public byte[] sCarrier = new byte[32];          // 运营商渠道

        protected override void packMsgBody()
        {
            packField(iType);
            packField(iParam1);
            packField(sCarrier);
        }

        public string Carrier
        {
            get { return Utils.Utf8BytesToUtf8String(sCarrier); }
            // Copies the UTF-8 bytes to the start of the 32-byte buffer. They must fit, and the
            // bytes past the new string keep their previous values.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(sCarrier, 0); }
        }

        /// <summary>
        /// The version argument is stored through Carrier, so it is sent in the carrier buffer.
        /// </summary>
        public WPServer_ShopStockReq(int type, string version, int param1)
        {
            iType = type;
            iParam1 = param1;
            Carrier = version;
        }

        public override string ToString()
        {
            return string.Format("{0}: iType={1}, iParam1={2}, version={3}",
                base.ToString(), iType, iParam1, Carrier);
        }
    }

    /// <summary>
    /// 商店库存(WPSERVER_SHOPSTOCKREQ)单个单元 WPServerShopStockUnit （CMD_WPSERVER_SHOPSTOCKRESP）
    /// </summary>
    public class ShopStockUnit : BasePacker, ISelfSize
    {
        public const int _SIZE = 4 + 4 + 4 + 4;    

        public int id;                       // 商城物品id
        public int iStock;                  // 限购库存总量
        public int iStockTotal;              // 逻辑服当前剩余库存
        public int iPeriod;                 // 限购周期

        protected override void unpackMsgBody()
        {
            unpackField(out id);
            unpackField(out iStock);
            unpackField(out iStockTotal);
            unpackField(out iPeriod);
        }

        public override string ToString()
        {
            return string.Format("{0}: id={1}, iStock={2}, iStockTotal={3}, iPeriod={4}",
                base.ToString(), id, iStock, iStockTotal, iPeriod);
        }

        /// <summary>
        /// Returns 16, since each stock unit is four ints with no variable tail.
        /// </summary>
        public int GetSize() { return _SIZE; }
    }

    /// <summary>
    /// 商店库存(WPSERVER_SHOPSTOCKREQ)应答 WPServerShopStockResp （CMD_WPSERVER_SHOPSTOCKRESP ＝ 277）
    /// </summary>
    public class WPServer_ShopStockListResp : HeadBodyTail<ShopStockUnit>
    {
        /// <summary>
        /// Same 1024-byte value as the other list replies.
        /// </summary>
        public const int _SIZE = 1024;

        public int iType;                   // 库存请求的类型

        protected override void unpackMsgBody()
        {
            unpackField(out bNum);
            unpackField(out flag);
            unpackField(out iType);
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: iType={1}",
                base.ToString(), iType);
        }
    }
}
