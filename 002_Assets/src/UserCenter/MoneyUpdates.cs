/*
 * Reads two inbound sync packets: one carries a money-pool update and the other a money change for
 * one user. Both only unpack, in the order their fields are declared. They expose typed views by
 * casting raw integers to enums, so unknown codes still convert without error and show as bare
 * numbers.
 */
using System;

namespace Eldeto.Common
{
    /// <summary>  外网同步，更新资金池(186) </summary>
    public class WP_WPServer_UpdateMoneyPool : BasePacker
    {
        /// <summary>
        /// _SIZE 32 = 4 (pool type) + 4 (server ID) + 8 + 8 (the two Int64 values) + 4 + 4 (the
        /// parameters).
        /// </summary>
        public const int _SIZE = 32;

        /// <summary> 资金池Type，对应WPServerWorker（WPServerWorker.h）:EM_MONEY_POOL </summary>
        public int iPoolType;

        /// <summary> 游戏服务器ID，-1表示来自WebService的更新 </summary>
        public int iServerID;

        /// <summary> 当前值 </summary>
        public Int64 i64PoolVal;

        /// <summary> 变动 </summary>
        public Int64 i64PoolValDetal;

        /// <summary> 参数1 </summary>
        public int iParam1;

        /// <summary> 参数2 </summary>
        public int iParam2;


        protected override void unpackMsgBody()
        {
            // The read order must stay as listed, because moving one call shifts every later
            // field.
            unpackField(ref iPoolType);
            unpackField(ref iServerID);
            unpackField(ref i64PoolVal);
            unpackField(ref i64PoolValDetal);
            unpackField(ref iParam1);
            unpackField(ref iParam2);
        }

        public EM_MONEY_POOL PoolType { get { return (EM_MONEY_POOL)iPoolType; } }

        public override string ToString()
        {
            return String.Format("{0}: iPoolType={1}({2}), iServerID={3}, i64PoolVal={4}, i64PoolValDetal={5}, iParam1={6}, iParam2={7}",
                base.ToString(), iPoolType, PoolType, iServerID, i64PoolVal, i64PoolValDetal, iParam1, iParam2);
        }
    }

    public class WP_WPServerUpdateScoreMoneyEx : BasePacker
    {
        /// <summary>
        /// _SIZE 38 = 4 + 2 + 4 + 8 + 8 + 2 + 2 + 4 + 4, which matches the unpack sequence. sResult
        /// and the two ushort fields are the 2-byte entries.
        /// </summary>
        public const int _SIZE = 38;

        /// <summary> 用户ID </summary>
        public uint iuserID;

        /// <summary> 工据库返回值 </summary>
        public short sResult;

        /// <summary> 资金Type，对应MoneyWorker(MoneyWorker.h), EM_MONEY_TYPE </summary>
        public int iMoneyType;

        /// <summary> 资金变多少 </summary>
        public Int64 i64DeltaNum;

        /// <summary> 变化后有多少 </summary>
        public Int64 i64ResultNum;

        /// <summary> 数据来源, (前8位为MainType，对应CWP_Mall.h, E_MALL_MAINTYPE_WEBSERVICE) </summary>
        public ushort wSrcType;

        /// <summary> 数据来源, (后8位为MainType对应的SubType，参考CWP_Mall.h) </summary>
        public ushort wSubType;

        /// <summary> 用户保留信息 </summary>
        public int iUserData1;

        /// <summary> 用户保留信息 </summary>
        public int iUserData2;


        protected override void unpackMsgBody()
        {
            unpackField(ref iuserID);
            // sResult is a 2-byte short, so iMoneyType starts 6 bytes into the body, not 8.
            unpackField(ref sResult);
            unpackField(ref iMoneyType);
            unpackField(ref i64DeltaNum);
            unpackField(ref i64ResultNum);
            unpackField(ref wSrcType);
            unpackField(ref wSubType);
            unpackField(ref iUserData1);
            unpackField(ref iUserData2);
        }

        public EM_MONEY_TYPE MoneyType { get { return (EM_MONEY_TYPE)iMoneyType; } }

        /// <summary>
        /// MainType is the high byte of wSrcType: for wSrcType 0x0312 it yields 0x03.
        /// </summary>
        public EM_MAIN_TYPE MainType { get { return (EM_MAIN_TYPE)((wSrcType >> 8 ) & 0xFF); } }

        /// <summary>
        /// SubType is the low byte of wSrcType: for 0x0312 it yields 0x12.
        /// </summary>
        public EM_MAIN_TYPE_WEBSERVICE SubType { get { return (EM_MAIN_TYPE_WEBSERVICE)((wSrcType >> 0) & 0xFF);} }

        public override string ToString()
        {
            // Both the raw iMoneyType and its enum name are printed, so codes with no enum member
            // still appear as numbers.
            return String.Format("{0}: iuserID={1}, sResult={2}, iMoneyType={3}({4}), i64DeltaNum={5}, i64ResultNum={6}, wSrcType={7}, wSubType={8}, iUserData1={9}, iUserData2={10}",
                base.ToString(), iuserID, sResult, iMoneyType, MoneyType, i64DeltaNum, i64ResultNum, wSrcType, wSubType, iUserData1, iUserData2);
        }
    }
}
