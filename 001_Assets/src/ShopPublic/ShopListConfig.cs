/*
 * Protobuf shape of the cached shop list; the ProtoMember numbers fix the stored byte layout of
 * each field.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PB.Cache
{
    // 商店列表的本地缓存 (protobuf)
    [ProtoContract]
    public class ShopListConfig
    {
        [ProtoMember(1)] public int iType;
        [ProtoMember(2)] public int iVer;
        [ProtoMember(3)] public int ShopType;
        [ProtoMember(4)] public List<ShopListItem> Items = new List<ShopListItem>();
    }
}
