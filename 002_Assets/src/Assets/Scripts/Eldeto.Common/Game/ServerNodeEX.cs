/*
 * Describes one server instance unpacked from a 16-byte body and derives readable values from its
 * raw fields. unpackMsgBody reads the eight fields in the same order that _SIZE sums them
 * (2+1+1+4+4+1+1+2). Level turns the bit flags in byLevelFlag into 1-5, and FieldType shifts that
 * to a zero-based enum. Four flags are taken from high bits of dwUserData0, and ToString prints
 * the raw values beside these derived ones.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 服务器实例
    /// </summary>
    public class ServerNodeEX : BasePacker
    {
        new public const int _SIZE = 2 + 1 + 1 + 4 + 4 + 1 + 1 + 2;

        public ushort wServerID;// 从1开始实例ID，注意场景DB表中不能用 0 或 负数表示实例号
        /// <summary>
        /// 用于显示 初级 ～ 贵宾级 一共5级场，按位表示
        /// </summary>
        public byte byLevelFlag; // 级别标志
        // 由级别标志换算为自然数的级别 1-5
        public int Level { get { for (int ilevel = 0; ilevel < 5; ++ilevel) { if ((byLevelFlag & (0x80 >> ilevel)) != 0) { return 5 - ilevel; } } return 1; } }
        public byte byUserData; // 用户数据

        public uint dwUserData0;
        public uint nnRuleId; //匹配牛牛的场次规则ID

        /// <summary>
        /// 宝箱标记不变；byBoxSN表示宝箱编号
        /// </summary>
        public byte bBoxSn;
        public byte bUserData22; // 降低地址对齐影响
        public short wUserData23; // 降低地址对齐影响

        public bool IsMatchRoom
        {
            // Tests bit 26 of dwUserData0; the next three properties test bits 27, 28 and 29, so
            // one value can carry several of these flags at once.
            get { return (dwUserData0 & 0x04000000u) != 0; }
        }
        public bool IsBox
        {
            get { return (dwUserData0 & 0x08000000u) != 0; }
        }
        public bool IsBaiRenNNRoom // 百人玩法的NN场
        {
            get { return (dwUserData0 & 0x10000000u) != 0; }
        }
        public bool IsQueueRoom // 17房在排队的大厅显示
        {
            get { return (dwUserData0 & 0x20000000u) != 0; }
        }

        public EM_NNRuleID NNRuleID
        {
            get { return (EM_NNRuleID)nnRuleId; }
        }

        /// <summary>
        /// 由于级别这个字段的存储极为怪异，弄一个统一的查诈场次级别的函数以做封装。
        /// </summary>
        public EM_FIELD_TYPE FieldType
        {
            // Level checks the bits 0x80, 0x40, 0x20, 0x10 and 0x08 in that order and returns 5
            // down to 1 for the first one set, or 1 if none is set. For example, 0x20 gives Level
            // 3 and FieldType 2, and 0xA0 gives 5 because the highest set bit wins.
            get { return (EM_FIELD_TYPE)(Level - 1); }
        }

        public override string ToString()
        {
            return FmtHelper.ToString(base.ToString(), wServerID, string.Format("{0,2}(L{1}:{2,-8})", byLevelFlag, Level, FieldType), byUserData
                , string.Format("{0,10}(isMatchRoom:{1,-5}, isBox:{2,-5}, isQueueRoom:{3,-5})", dwUserData0, IsMatchRoom, IsBox, IsQueueRoom), string.Format("{0,2}(NNRuleID:{1,-19})", nnRuleId, NNRuleID), string.Format("BoxSn:{0}, {1}, {2}", bBoxSn, bUserData22, wUserData23));
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref wServerID);
            unpackField(ref byLevelFlag);
            unpackField(ref byUserData);
            unpackField(ref dwUserData0);
            unpackField(ref nnRuleId);
            unpackField(ref bBoxSn);
            unpackField(ref bUserData22);
            unpackField(ref wUserData23);
        }
    }
}
