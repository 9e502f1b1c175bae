/*
 * Holds a shop list in a cacheable form. It is built from a server shop config message and
 * converts itself to and from bytes through ProtobufHelper. Each direction copies every item field
 * between UiShopListItem and ShopListItem. UiShopListItem mirrors the fourteen fields of ShopUnit
 * and of ShopListItem. A field added to one must therefore be added in the ShopUnit constructor,
 * GetBytes and SetBytes alike.
 */
using System.Collections.Generic;
using PB.Cache;
using Eldeto.Common;
using UnityEngine;

namespace Eldeto.Public.UiShop
{
    /// <summary> 商店缓存数据类型 </summary>
    public class UiShopListConfig : DataCacheSerialize
    {
        public int iType;
        public int iVer;
        public Eldeto.Common.ENUM_SHOP_TYPE ShopType;
        public List<UiShopListItem> Items;

        /// <summary>
        /// Builds a fresh list with one UiShopListItem per ShopUnit, in message order.
        /// </summary>
        public UiShopListConfig(WPServer_ShopConfigInfo data)
        {
            iType = data.iType;
            iVer = data.iVer;
            ShopType = data.ShopType;
            Items = new List<UiShopListItem>();
            foreach (ShopUnit unit in data.Items) { Items.Add(new UiShopListItem(unit)); }
        }

        /// <summary>
        /// Leaves Items null until SetBytes fills it.
        /// </summary>
        public UiShopListConfig()
        { }

        /// <summary>
        /// ShopType is stored as an int and cast back in SetBytes; Items is iterated directly, so
        /// it must be set before this call.
        /// </summary>
        public override byte[] GetBytes()
        {
            var bdata = new ShopListConfig();
            bdata.iType = iType;
            bdata.iVer = iVer;
            bdata.ShopType = (int)ShopType;
            foreach (var item in Items)
            {
                bdata.Items.Add(new ShopListItem()
                    {
                        goodsId = item.goodsId,
                        goodsNum = item.goodsNum,
                        goodsType = item.goodsType,
                        id = item.id,
                        param1 = item.param1,
                        param2 = item.param2,
                        param3 = item.param3,
                        param4 = item.param4,
                        payDiscount = item.payDiscount,
                        payPrice = item.payPrice,
                        payType = item.payType,
                        Desc = item.Desc,
                        Name = item.Name,
                        UrlPic = item.UrlPic
                    });
            }
            return ProtobufHelper.Serialize(bdata);
        }

        /// <summary>
        /// When the helper returns null, this returns false and keeps every field; otherwise it
        /// replaces all of them, including a new Items list.
        /// </summary>
        public override bool SetBytes(byte[] bytes)
        {
            var bdata = ProtobufHelper.Deserialize<ShopListConfig>(bytes);
            if (bdata == null) return false;
            iType = bdata.iType;
            iVer = bdata.iVer;
            ShopType = (ENUM_SHOP_TYPE)bdata.ShopType;
            Items = new List<UiShopListItem>();
            foreach (var item in bdata.Items)
            {
                Items.Add(new UiShopListItem()
                    {
                        goodsId = item.goodsId,
                        goodsNum = item.goodsNum,
                        goodsType = item.goodsType,
                        id = item.id,
                        param1 = item.param1,
                        param2 = item.param2,
                        param3 = item.param3,
                        param4 = item.param4,
                        payDiscount = item.payDiscount,
                        payPrice = item.payPrice,
                        payType = item.payType,
                        Desc = item.Desc,
                        Name = item.Name,
                        UrlPic = item.UrlPic
                    });
            }
            return true;
        }
    }

    /// <summary> 商店缓存数据内部列表项目 </summary>
    public class UiShopListItem
    {
        public int goodsId;
        public int goodsNum;
        public int goodsType;
        public int id;
        public int param1;
        public int param2;
        public int param3;
        public int param4;
        //折扣比例
        public int payDiscount;
        public int payPrice;
        public int payType;
        //描述
        public string Desc;
        //名称
        public string Name;
        //商品图标
        public string UrlPic;

        public UiShopListItem() { }

        /// <summary>
        /// Copies the fourteen fields one to one from the server unit.
        /// </summary>
        public UiShopListItem(ShopUnit data)
        {
            goodsId = data.goodsId;
            goodsNum = data.goodsNum;
            goodsType = data.goodsType;
            id = data.id;
            param1 = data.param1;
            param2 = data.param2;
            param3 = data.param3;
            param4 = data.param4;
            payDiscount = data.payDiscount;
            payPrice = data.payPrice;
            payType = data.payType;
            Desc = data.Desc;
            Name = data.Name;
            UrlPic = data.UrlPic;
        }
    }
}
