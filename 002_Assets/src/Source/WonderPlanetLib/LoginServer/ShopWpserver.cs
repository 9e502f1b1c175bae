/*
 * Requests the shop configuration and decodes the reply as a list of variable-length shop units.
 * WPServer_ShopConfigReq packs the shop type, a parameter and a 32-byte carrier string.
 * WPServer_ShopConfigInfo reads a header and hands the rest to its HeadBodyTail base as ShopUnit
 * entries. Each ShopUnit holds its own UInt16 size and eleven ints, followed by a block of
 * length-prefixed name, description and picture text that ShopUnitData parses through the
 * PropConfigUnitData constructor unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;          // StructLayout, Marshal, Ptr   // for mono

namespace Eldeto.Common
{
    /// <summary>
    /// UDP 发送请求获取商城配置，CMD_WPSERVER_SHOP_CONFIG_REQ = 42
    /// </summary>
    public class WPServer_ShopConfigReq : BasePacker
    {
        /// <summary>
        /// 4 + 4 + 32 = 40 bytes: type, parameter and the carrier buffer.
        /// </summary>
        public const int _SIZE = 4 + 4 + 32;

        public int iType;
        public int iParam1;
        private byte[] sCarrier = new byte[32];          // 运营商渠道

        public WPServer_ShopConfigReq(ENUM_SHOP_TYPE shopType, int param1, string carrier)
        {
            iType = (int)shopType;
            iParam1 = param1;
            // The carrier's UTF-8 bytes go to the front of the 32-byte buffer and must fit in it;
            // the unused bytes stay zero.
            Utils.Utf8StringToUtf8Bytes(carrier).CopyTo(sCarrier, 0);
        }

        protected override void packMsgBody()
        {
            packField(iType);
            packField(iParam1);
            packField(sCarrier);
        }

        public ENUM_SHOP_TYPE ShopType { get { return (ENUM_SHOP_TYPE)iType; } }
        public string Carrier { get { return Utils.Utf8BytesToUtf8String(sCarrier); } }

        public override string ToString()
        {
            return string.Format("{0}: type={1}({2}), param1={3}, carrier={4}",
                base.ToString(), iType, ShopType, iParam1, Carrier);
        }
    }

    /// <summary>
    /// 商城配置信息包单元数据 ShopUnitData
    /// </summary>
    public class ShopUnitData : PropConfigUnitData
    {
        /// <summary>
        /// Same layout as PropConfigUnitData, so the size constant is shared.
        /// </summary>
        public const int _SIZE = PropConfigUnitData._SIZE;

        public ShopUnitData(byte[] data, int dataLen)
            : base(data, dataLen)
        {
        }
    }

    /// <summary>
    /// 商城配置信息包 ShopUnit 
    /// </summary>
    public class ShopUnit : VarUnitDataContainer<ShopUnitData>, ISelfSize
    {
        /// <summary>
        /// A UInt16 size plus eleven ints is 2 + 11 × 4 = 46 bytes of fixed header; adding
        /// PropConfigUnitData._SIZE (896) gives 942.
        /// </summary>
        public const int _SIZE = 942;

        public UInt16 bySize;                // 当前单元的大小，包含size

        public int id;                       // 商城物品id
        public int goodsType;                // 物品类型
        public int goodsId;                  // 物品id
        public int goodsNum;                 // 权重-物品数量
        public int payType;                  // 货币类型
        public int payPrice;                 // 权重-物品价值
        public int payDiscount;              // 货币定扣
        public int param1;
        public int param2;
        public int param3;
        public int param4;

        /// <summary>
        /// The header fields are read first in this fixed order, and the remaining bytes go into
        /// buff last. Name, Desc and UrlPic below read from the base's UnitData.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out bySize);
            unpackField(out id);
            unpackField(out goodsType);
            unpackField(out goodsId);
            unpackField(out goodsNum);
            unpackField(out payType);
            unpackField(out payPrice);
            unpackField(out payDiscount);
            unpackField(out param1);
            unpackField(out param2);
            unpackField(out param3);
            unpackField(out param4);
            unpackField(buff);
        }

        public string Name { get { return UnitData.Name; } }
        public string Desc { get { return UnitData.Desc; } }
        public string UrlPic { get { return UnitData.UrlPic; } }

        /// <summary>
        /// 获取物品类型
        /// </summary>
        public eGameUnitType GoodsType { get { return (eGameUnitType)goodsType; } }

        /// <summary>
        /// 获得支付方式
        /// </summary>
        public eGameUnitType PayType { get { return (eGameUnitType)payType; } }

        /// <summary>
        /// Returns the size read from the wire, which by its field comment includes the size field
        /// itself, so units of different lengths each report their own length instead of _SIZE.
        /// </summary>
        public override int GetSize()
        {
            return bySize;
        }

        public override string ToString()
        {
            return string.Format("{0}: size={1}, id={2}, goods=tp{3}({4})/id{5}/num{6}, pay=tp{7}({8})/price{9}/discnt{10}, params={11}/{12}/{13}/{14}, {15}, {16}, {17}",
                base.ToString(), bySize, id, 
                goodsType, GoodsType, goodsId, goodsNum, payType, PayType, payPrice, payDiscount,
                param1, param2, param3, param4, Name, Desc, UrlPic
                );
        }
    }

    /// <summary>
    /// 商城配置消息包 WPServer_ShopConfigInfo
    /// </summary>
    public class WPServer_ShopConfigInfo
        : HeadBodyTail<ShopUnit>
    {
        // 这里的大小写和实际包长不符，实际下发的拆分成多个包 
        // 参考UDP包的MTU，目前设定1024作为合理值，因为要减去其他头信息8、报文头16、安全校验16，所以真实包长992
        public const int _SIZE = 1024;

        public int iVer = 0;
        public int iType = 0;                   // 请求商店的类型

        protected override void unpackMsgBody()
        {
            // Reads bNum before flag, the opposite of WPServer_Mail_Resp, and then the version and
            // shop type before the unit bytes.
            unpackField(out bNum);
            unpackField(out flag);
            unpackField(out iVer);
            unpackField(out iType);
            unpackField(buff);
        }

        public ENUM_SHOP_TYPE ShopType { get { return (ENUM_SHOP_TYPE)iType; } }

        public override string ToString()
        {
            return string.Format("{0}: ver={1}, shopType={2}({3})",
                base.ToString(), iVer, iType, ShopType);
        }
    }
}
