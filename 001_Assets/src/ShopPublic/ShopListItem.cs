/*
 * A protobuf-net contract for one shop entry; fields are identified on the wire by their
 * ProtoMember numbers rather than their names, so renaming a field does not change the data, but
 * renumbering breaks existing data.
 */
using ProtoBuf;

namespace PB.Cache
{
    // 商店列表的一项 (protobuf)
    [ProtoContract]
    public class ShopListItem
    {
        [ProtoMember(1)] public int goodsId;
        [ProtoMember(2)] public int goodsNum;
        [ProtoMember(3)] public int goodsType;
        [ProtoMember(4)] public int id;
        [ProtoMember(5)] public int param1;
        [ProtoMember(6)] public int param2;
        [ProtoMember(7)] public int param3;
        [ProtoMember(8)] public int param4;
        [ProtoMember(9)] public int payDiscount;
        [ProtoMember(10)] public int payPrice;
        [ProtoMember(11)] public int payType;
        [ProtoMember(12)] public string Desc;
        [ProtoMember(13)] public string Name;
        [ProtoMember(14)] public string UrlPic;
    }
}
