/*
 * Protobuf row of the record ranking; WinRate is carried as a float beside the raw Win and Total
 * counts, and the tags fix the stored layout.
 */
using ProtoBuf;

namespace PB.Cache
{
    // 战绩排行榜的一行 (protobuf)
    [ProtoContract]
    public class RankRecordItem
    {
        [ProtoMember(1)] public bool IsSelf;
        [ProtoMember(2)] public int RankNum;
        [ProtoMember(3)] public int Win;
        [ProtoMember(4)] public int Total;
        [ProtoMember(5)] public int IsVip;
        [ProtoMember(6)] public float WinRate;
        [ProtoMember(7)] public string UserName;
        [ProtoMember(8)] public string UserHead;
    }
}
