/*
 * Protobuf configuration of one prop, read as a row of the props cache. The tag numbers fix the
 * saved layout, so renumbering them breaks files written earlier.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PB.Cache
{
    // 一种道具的配置 (protobuf)
    [ProtoContract]
    public class PropConfigItem
    {
        [ProtoMember(1)] public int bySize;
        [ProtoMember(2)] public string Desc;
        [ProtoMember(3)] public int iCanOpt;
        /// <summary>
        /// A list, since one prop can name several effect ids; it starts empty, so a row with no
        /// effect ids still has a list and not null.
        /// </summary>
        [ProtoMember(4)] public List<int> iEffectID = new List<int>();
        [ProtoMember(5)] public int iParam1;
        [ProtoMember(6)] public int iParam2;
        [ProtoMember(7)] public int iParam3;
        [ProtoMember(8)] public int iParam4;
        [ProtoMember(9)] public int iParam5;
        [ProtoMember(10)] public int iParam6;
        [ProtoMember(11)] public int iParam7;
        [ProtoMember(12)] public int iParam8;
        [ProtoMember(13)] public int iPropID;
        [ProtoMember(14)] public int iPropKind;
        [ProtoMember(15)] public int iUseCnt;
        [ProtoMember(16)] public int iUseType;
        [ProtoMember(17)] public int iValidTime;
        [ProtoMember(18)] public string Name;
        [ProtoMember(19)] public int PropId;
        [ProtoMember(20)] public string UrlPic;
    }
}
