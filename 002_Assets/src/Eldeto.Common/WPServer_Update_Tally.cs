/*
 * Reads a server notice about one user's asset balance change: the money type, the signed change
 * and the resulting total as 64-bit values, and a 16-bit source code split into two enum views.
 * Only unpacking is defined, so this message is received and never packed here.
 */
namespace Eldeto.Common
{
    public class WPServer_Update_Tally : BasePacker
    {
        /// <summary>
        /// 4 + 4 + 4 + 8 + 8 + 2 + 2 + 4 = 36 bytes.
        /// </summary>
        public const int _SIZE = 36;

        public int iGameID; // 游戏ID
        public int iUserID; // 玩家ID
        /// <summary>
        /// Private; read it through MoneyType.
        /// </summary>
        int iMoneyType; // EM_MONEY_TYPE 见 MoneyType
        public long i64DeltaNum; // 改变的数值
        public long i64ResultNum; // 修改后的数值
        public ushort wSrcType; // 资产变化来源 高8位为EM_MAIN_TYPE的值(目前WebService只使用CONSUME_PAY)，低8位在WebService中用EM_MAIN_TYPE_WEBSERVICE
        public ushort wUserData0;
        public int iUserData1;

        protected override void unpackMsgBody()
        {
            // The read order defines the layout: the two ushorts sit between the longs and the
            // final int.
            unpackField(ref iGameID);
            unpackField(ref iUserID);
            unpackField(ref iMoneyType);
            unpackField(ref i64DeltaNum);
            unpackField(ref i64ResultNum);
            unpackField(ref wSrcType);
            unpackField(ref wUserData0);
            unpackField(ref iUserData1);
        }

        public EM_MONEY_TYPE MoneyType
        {
            get { return (EM_MONEY_TYPE)iMoneyType; }
        }

        // 高8位是 EM_MAIN_TYPE
        public EM_MAIN_TYPE MainType
        {
            // The shift and mask keep only bits 8–15; for wSrcType 0x0305 this yields 3.
            get { return (EM_MAIN_TYPE)((wSrcType >> 8) & 0xFF); }
        }
        // 低8位已经废弃了, 由于记录价格的值过大(>256), 所以新增用途是记录自定义来源. 不过如果这个值也>256则会有冲突. 需要保证这个值的分配不会冲突
        public EM_MAIN_TYPE_WEBSERVICE SubType
        {
            // Keeps only the low 8 bits; for wSrcType 0x0305 this yields 5.
            get { return (EM_MAIN_TYPE_WEBSERVICE)(wSrcType & 0xFF); }
        }

        public override string ToString()
        {
            return string.Format("{0}: gameId={1}, userId={2}, moneyType={3}({4}), numDelta={5}, numResult={6}, srcType={7}/{8}, data={9}/{10}",
                base.ToString(), iGameID, iUserID, iMoneyType, MoneyType, i64DeltaNum, i64ResultNum, 
                MainType, SubType,
                wUserData0, iUserData1);
        }
    }

}
