/*
 * Protobuf row of the gold ranking with rank, the player's amounts, VIP flag, name and head; tags
 * 1 to 9 fix the stored layout, so they must not be renumbered.
 */
using ProtoBuf;

namespace PB.Cache
{
    // 金币排行榜的一行 (protobuf)
    [ProtoContract]
    public class RankGoldItem
    {
        [ProtoMember(1)] public bool IsSelf;
        [ProtoMember(2)] public int RankNum;
        [ProtoMember(3)] public int JiFen;
        [ProtoMember(4)] public int JinBi;
        [ProtoMember(5)] public int JinQuan;
        [ProtoMember(6)] public int RongYu;
        [ProtoMember(7)] public int IsVip;
        [ProtoMember(8)] public string UserName;
        [ProtoMember(9)] public string UserHead;
    }
}
