/*
 * Protobuf record of the gold ranking, holding a refresh time and its rows, kept as a local cache.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PB.Cache
{
    // 金币排行榜的本地缓存: 服务器的刷新时间和各行 (protobuf)
    [ProtoContract]
    public class RankGoldCache
    {
        [ProtoMember(1)] public int time;
        [ProtoMember(2)] public List<RankGoldItem> Items = new List<RankGoldItem>();
    }
}
