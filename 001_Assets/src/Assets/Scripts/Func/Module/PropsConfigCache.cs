/*
 * Protobuf root of the prop configuration cache: a version number together with the effect rows
 * and the prop rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PB.Cache
{
    // 道具配置的本地缓存 (protobuf)
    [ProtoContract]
    public class PropsConfigCache
    {
        [ProtoMember(1)] public int iVer;
        [ProtoMember(2)] public List<ItemEffectCache> EffectConfig = new List<ItemEffectCache>();
        [ProtoMember(3)] public List<PropConfigItem> PropConfig = new List<PropConfigItem>();
    }
}
