/*
 * Protobuf row of one item effect, holding its id, target, duration and value as integers.
 */
using ProtoBuf;

namespace PB.Cache
{
    // 道具效果配置 (protobuf)
    [ProtoContract]
    public class ItemEffectCache
    {
        [ProtoMember(1)] public int iEffectID;
        [ProtoMember(2)] public int iEffectTarget;
        [ProtoMember(3)] public int iEffectTime;
        [ProtoMember(4)] public int iEffectValue;
    }
}
