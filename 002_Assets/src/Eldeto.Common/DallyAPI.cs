/*
 * Defines the fixed-size binary messages for daily sign-in, cumulative sign-in and make-up sign-in
 * exchanges with the game server, all built on BasePacker. Request classes write their int fields
 * in declaration order through packMsgBody, and response classes read them back in the same order
 * through unpackMsgBody, so each _SIZE equals the bytes those fields occupy. The two sign-in
 * responses also carry a fixed byte block of reward nodes, which their Items property hands to
 * ItemsHelper.GetItemsWithCntVar to turn into WDallyPriseNode or WSumPriseNode objects. Results
 * stay raw in iRes and are also exposed as Success (zero) and as an EM_RESULT cast.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    // （1）从游戏服务器获取数据
    public class WPServer2_Dally_Req : BasePacker
    {
        /// <summary>
        /// Six 4-byte ints are packed below: 6 × 4 = 24 bytes.
        /// </summary>
        public const int _SIZE = 24;

        public int iUserID;
        public int iGameID;
        public int iVersion;
        public int iOP;
        public int iUserData0;
        public int iUserData1;

        /// <summary>
        /// Typed view over iOP; the setter stores the enum's integer value, so packMsgBody sends
        /// whatever was last set here.
        /// </summary>
        public EM_OP_SIGNIN_REQ Operation
        {
            get { return (EM_OP_SIGNIN_REQ)iOP; }
            set { iOP = (int)value; }
        }

        /// <summary>
        /// Field order here is the wire order; moving a line shifts every later field as the
        /// receiver reads it.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iVersion);
            packField(iOP);
            packField(iUserData0);
            packField(iUserData1);
        }

        // ----------------------------------------------------------

        public WPServer2_Dally_Req(int userId, int gameId, int ver, EM_OP_SIGNIN_REQ op)
        {
            iUserID = userId;
            iGameID = gameId;
            iVersion = ver;
            // Goes through the Operation setter, which writes iOP.
            this.Operation = op;
            // Both reserved words are sent as zero.
            iUserData0 = 0;
            iUserData1 = 0;
        }


        // ----------------------------------------------------------

        public override string ToString()
        {
            // iOP is shown both raw and as its EM_OP_SIGNIN_REQ name, so a value outside the enum
            // still shows up as a number.
            return string.Format("{0}: iUserID={1}, iGameID={2}, iVersion={3}, iOP={4}({5}), iUserData0={6}, iUserData1={7}",
                base.ToString(), iUserID, iGameID, iVersion, iOP, Operation, iUserData0, iUserData1);
        }

    }

    // 签到内部结构体
    public class WDallyPriseNode : BasePacker, ISelfSize
    {
        /// <summary>
        /// Seven ints: 7 × 4 = 28; GetSize reports this same value through ISelfSize.
        /// </summary>
        public const int _SIZE = 28;

        public int iIconID; // 礼包图标ID
        public int iDallyType; // 每日签到礼包资产类型EM_MAIN_TYPE
        public int iDallySubType; // 每日签到礼包资产子类型EM_MAIN_TYPE
        public int iDallyNum; // 每日签到礼包资产数量
        public int iVipType; // Vip签到礼包资产类型EM_MAIN_TYPE
        public int iVipSubType; // Vip签到礼包资产子类型EM_MAIN_TYPE
        public int iVipNum; // Vip签到礼包资产数量

        public int GetSize()
        {
            return _SIZE;
        }

        /// <summary>
        /// Reads the three daily-reward slots after the icon, then the three VIP slots, matching
        /// the byte order inside each 28-byte node.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iIconID);
            unpackField(ref iDallyType);
            unpackField(ref iDallySubType);
            unpackField(ref iDallyNum);
            unpackField(ref iVipType);
            unpackField(ref iVipSubType);
            unpackField(ref iVipNum);
        }

        // 资产类型
        public EM_MONEY_TYPE MoneyType
        {
            get { return (EM_MONEY_TYPE)iDallyType; }
        }

        public override string ToString()
        {
            return string.Format(
                "{0}: iIconID={1}, iDallyType={2}({3}), iDallySubType={4}, iDallyNum={5}, iVipType={6}, iVipSubType={7}, iVipNum={8}",
                base.ToString(), iIconID, iDallyType, MoneyType, iDallySubType, iDallyNum,
                iVipType, iVipSubType, iVipNum);
        }

    }

    // （2）向游戏服务器应答数据
    public class WPServer2_Dally_Resp : BasePacker
    {
        /// <summary>
        /// Ten header ints (40 bytes) plus 31 nodes of 28 bytes (868) gives 908.
        /// </summary>
        public const int _SIZE = 908;
        const int CNT = 31; // 现在固定是31
        /// <summary>
        /// 31 × 28 = 868 bytes are reserved for the reward nodes.
        /// </summary>
        const int LOCAL_DAY_LEN = CNT * WDallyPriseNode._SIZE;

        public int iUserID;
        public int iGameID;
        public int iOP;
        public int iRes;
        public int iDallyIndex;
        public int iDallyState;
        public int iTodayIndex;
        public int iGoldIngotRate;
        public int iUserData0;
        public int iUserData1;
        /// <summary>
        /// Filled by the last unpackField call; its length has to stay LOCAL_DAY_LEN so that the
        /// header plus this block add up to _SIZE.
        /// </summary>
        byte[] strPriseNode = new byte[LOCAL_DAY_LEN];

        /// <summary>
        /// The server reports success as iRes 0; any other value is a failure code that can be read
        /// through SignInResult.
        /// </summary>
        public bool Success
        {
            get
            {
                return iRes == 0;
            }
        }

        public EM_RESULT SignInResult
        {
            get
            {
                return (EM_RESULT)iRes;
            }
        }
        public EM_OP_SIGNIN_REQ Operation
        {
            get
            {
                return (EM_OP_SIGNIN_REQ)iOP;
            }
        }

        /// <summary>
        /// The header ints are read first, then the raw node block; the block is parsed into nodes
        /// only when Items is read.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iGameID);
            unpackField(ref iOP);
            unpackField(ref iRes);
            unpackField(ref iDallyIndex);
            unpackField(ref iDallyState);
            unpackField(ref iTodayIndex);
            unpackField(ref iGoldIngotRate);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(strPriseNode);
        }

        /// <summary>
        /// Calls ItemsHelper.GetItemsWithCntVar with the fixed count 31 and the 868-byte length on
        /// every read, so each read parses the block again.
        /// </summary>
        public List<WDallyPriseNode> Items
        {
            get
            {
                return ItemsHelper.GetItemsWithCntVar<WDallyPriseNode>(CNT, strPriseNode, LOCAL_DAY_LEN);
            }
        }

        /// <summary>
        /// Formats the parsed nodes through FmtHelper, so producing this text also parses the node
        /// block.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iGameID={2}, iOP={3}({4}), iRes={5}({6}), iDallyIndex={7}, iDallyState={8}, iTodayIndex={9}, iGoldIngotRate={10}, iUserData0={11}, iUserData1={12}, {13}",
                base.ToString(), iUserID, iGameID, iOP, Operation, iRes, SignInResult,
                iDallyIndex, iDallyState, iTodayIndex, iGoldIngotRate, iUserData0, iUserData1,
                FmtHelper.ToString(Items, true)
                );
        }

    }

    #region 累计签到
    // （1）从游戏服务器获取数据
    public class WPServer2_Sum_Req : BasePacker
    {
        /// <summary>
        /// Seven ints, made up of the six from the daily request plus iIndexNum: 7 × 4 = 28.
        /// </summary>
        public const int _SIZE = 28;

        public int iUserID;
        public int iGameID;
        public int iVersion;
        public int iOP;
        public int iIndexNum;
        public int iUserData0;
        public int iUserData1;

        public EM_OP_SIGNIN_REQ Operation
        {
            get { return (EM_OP_SIGNIN_REQ)iOP; }
            set { iOP = (int)value; }
        }

        /// <summary>
        /// Same order as the daily request, with iIndexNum inserted after iOP.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iVersion);
            packField(iOP);
            packField(iIndexNum);
            packField(iUserData0);
            packField(iUserData1);
        }

        // ----------------------------------------------------------

        public WPServer2_Sum_Req(int userId, int gameId, int ver, EM_OP_SIGNIN_REQ op, int index)
        {
            iUserID = userId;
            iGameID = gameId;
            iVersion = ver;
            // Sets iOP directly rather than through Operation; both paths store the same integer.
            iOP = (int)op;
            iIndexNum = index;
            iUserData0 = 0;
            iUserData1 = 0;
        }


        // ----------------------------------------------------------

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iGameID={2}, iVersion={3}, iOP={4}({5}), iIndexNum={6}, iUserData0={7}, iUserData1={8}",
                base.ToString(), iUserID, iGameID, iVersion, iOP, Operation, iIndexNum, iUserData0, iUserData1);
        }

    }

    // 签到内部结构体
    public class WSumPriseNode : BasePacker, ISelfSize
    {
        /// <summary>
        /// Same 28-byte, seven-int shape as WDallyPriseNode, but each slot has a different meaning.
        /// </summary>
        public const int _SIZE = 28;

        public int iIconID; // 礼包图标ID
        public int iIndex; // 累计礼包索引
        public int iNeedNum; // 累计礼包需要签到数
        public int iPriseType; // 累计礼包资产类型EM_MAIN_TYPE
        public int iPriseSubType; // 累计礼包资产子类型EM_MAIN_TYPE
        public int iPriseNum; // 累计礼包资产数量
        public int iState; // 累计礼包状态

        public int GetSize()
        {
            return _SIZE;
        }

        /// <summary>
        /// The read order has to match the node's byte layout, with iState last.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iIconID);
            unpackField(ref iIndex);
            unpackField(ref iNeedNum);
            unpackField(ref iPriseType);
            unpackField(ref iPriseSubType);
            unpackField(ref iPriseNum);
            unpackField(ref iState);
        }

        // 资产类型
        public EM_MONEY_TYPE MoneyType
        {
            get { return (EM_MONEY_TYPE)iPriseType; }
        }

        public override string ToString()
        {
            return string.Format(
                "{0}: iIconID={1}, iIndex={2}, iNeedNum={3}, iPriseType={4}({5}), iPriseSubType={6}, iPriseNum={7}, iState={8}",
                base.ToString(), iIconID, iIndex, iNeedNum, iPriseType, MoneyType, iPriseSubType, iPriseNum, iState);
        }

    }

    // （2）向游戏服务器应答数据
    public class WPServer2_Sum_Resp : BasePacker
    {
        /// <summary>
        /// Eight header ints (32 bytes) plus 10 nodes of 28 bytes (280) gives 312.
        /// </summary>
        public const int _SIZE = 312;
        const int CNT = 10; // 一次最多10天
        const int LOCAL_DAY_LEN = CNT * WSumPriseNode._SIZE;

        public int iUserID;
        public int iGameID;
        public int iOP;
        public int iRes;
        public int iIndexNum;
        public int iDallyIndex;
        public int iUserData0;
        public int iUserData1;
        byte[] strPriseNode = new byte[LOCAL_DAY_LEN];

        /// <summary>
        /// Unlike the daily response, there is no iDallyState, iTodayIndex or iGoldIngotRate;
        /// iIndexNum and iDallyIndex follow iRes.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iGameID);
            unpackField(ref iOP);
            unpackField(ref iRes);
            unpackField(ref iIndexNum);
            unpackField(ref iDallyIndex);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(strPriseNode);
        }

        public EM_OP_SIGNIN_REQ Operation
        {
            get
            {
                return (EM_OP_SIGNIN_REQ)iOP;
            }
        }


        public bool Success
        {
            get
            {
                return iRes == 0;
            }
        }

        public EM_RESULT SignInResult
        {
            get
            {
                return (EM_RESULT)iRes;
            }
        }

        /// <summary>
        /// Passes the fixed count 10 and the 280-byte length to ItemsHelper on every read.
        /// </summary>
        public List<WSumPriseNode> Items
        {
            get
            {
                return ItemsHelper.GetItemsWithCntVar<WSumPriseNode>(CNT, strPriseNode, LOCAL_DAY_LEN);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iGameID={2}, iOP={3}({4}), iRes={5}({6}), iIndexNum={7}, iDallyIndex={8}, iUserData0={9}, iUserData1={10}, {11}",
                base.ToString(), iUserID, iGameID, iOP, Operation, iRes, SignInResult,
                iIndexNum, iDallyIndex, iUserData0, iUserData1,
                FmtHelper.ToString(Items, true));
        }

        /// <summary>
        /// Reports the raw iRes as text, so the recorded result is the numeric code rather than the
        /// enum name.
        /// </summary>
        public override string GetBuryingPointResult()
        {
            return iRes.ToString();
        }

    }
    #endregion


    #region 补签
    // 统一对处理补签错误做回复
    public class WPServer2_Recover : BasePacker
    {
        /// <summary>
        /// Ten ints read in order: 10 × 4 = 40.
        /// </summary>
        public const int _SIZE = 40;

        public int iType; // 补签类型(1 普通签到 2 累计签到)
        public int iUserID; // 玩家ID
        public int iGameID; // 游戏ID
        public int iPriseType; // 来源类型
        public int iValNum; // 补签需要多少天
        public int iDifNum; // 剩余补签天数
        public int iMaxDayNum; // 最大可补签数
        public int iNowDayNum; // 当前补签数
        public int iPriseIconID; // 补得礼包图标
        public int iUserData1;

        /// <summary>
        /// Only an unpack step is defined here, so this class is filled from incoming bytes and has
        /// no packMsgBody override.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iType);
            unpackField(ref iUserID);
            unpackField(ref iGameID);
            unpackField(ref iPriseType);
            unpackField(ref iValNum);
            unpackField(ref iDifNum);
            unpackField(ref iMaxDayNum);
            unpackField(ref iNowDayNum);
            unpackField(ref iPriseIconID);
            unpackField(ref iUserData1);
        }

        /// <summary>
        /// Reinterprets iType with the same enum that the sign-in requests use for their operation.
        /// </summary>
        public EM_OP_SIGNIN_REQ RecoverType
        {
            get { return (EM_OP_SIGNIN_REQ)iType; }
        }

        public override string ToString()
        {
            return string.Format(
                "{0}: iType={1}({2}), iUserID={3}, iGameID={4}, iPriseType={5}, iValNum={6}, iDifNum={7}, iMaxDayNum={8}, iNowDayNum={9}, iPriseIconID={10}, iUserData1={11}",
                base.ToString(), iType, RecoverType, iUserID, iGameID, iPriseType, iValNum, iDifNum, iMaxDayNum, iNowDayNum, iPriseIconID, iUserData1);
        }

    }

    // 房间补签给玩家礼包结构体
    public class WPServer2_Recover_RoomPlayer : WPServer2_Recover
    {
        /// <summary>
        /// Hides the base constant with the same value; because no fields are added, the layout is
        /// the base's 40 bytes.
        /// </summary>
        public new const int _SIZE = 40;
    }

    // 这个为购买补签(补签厅)返回校验游戏服务器的协议
    public class WPServer2_SuppleMentResp : BasePacker
    {
        /// <summary>
        /// Eleven ints: 11 × 4 = 44.
        /// </summary>
        public const int _SIZE = 44;

        public int iUserID;
        public int iGameID;
        public int iRes;
        public int iDallyIndex;
        public int iDallyState;
        public int iTodayIndex;
        public int iSupplementNum;
        public int iPriseType;
        public int iPriseNum;
        public int iUserData0;
        public int iUserData1;

        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iGameID);
            unpackField(ref iRes);
            unpackField(ref iDallyIndex);
            unpackField(ref iDallyState);
            unpackField(ref iTodayIndex);
            unpackField(ref iSupplementNum);
            unpackField(ref iPriseType);
            unpackField(ref iPriseNum);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
        }

        public bool Success
        {
            get
            {
                return iRes == 0;
            }
        }

        public EM_RESULT SignInResult
        {
            get
            {
                return (EM_RESULT)iRes;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iGameID={2}, iRes={3}({4}), iDallyIndex={5}, iDallyState={6}, iTodayIndex={7}, iSupplementNum={8}, iPriseType={9}, iPriseNum={10}, iUserData0={11}, iUserData1={12}",
                base.ToString(), iUserID, iGameID, iRes, SignInResult,
                iDallyIndex, iDallyState, iTodayIndex, iSupplementNum, iPriseType, iPriseNum, iUserData0, iUserData1);
        }

        /// <summary>
        /// Returns the raw result code as text, the same as the cumulative sign-in response.
        /// </summary>
        public override string GetBuryingPointResult()
        {
            return iRes.ToString();
        }

    }

    // 这个为补签(补签厅)消费请求
    public class WPServer2_SuppleMentEXReq : BasePacker
    {
        /// <summary>
        /// Eight ints: 8 × 4 = 32.
        /// </summary>
        public const int _SIZE = 32;

        public int iUserID;
        public int iGameID;
        public int iSupplementNum;
        public int iCostType;
        public int iCostSubType;
        public int iCostNum;
        public int iUserData0; //EM_SUPPLEMENT
        public int iUserData1;

        /// <summary>
        /// iUserData0 goes out in seventh place and carries the EM_SUPPLEMENT value set through
        /// SupplementType.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iSupplementNum);
            packField(iCostType);
            packField(iCostSubType);
            packField(iCostNum);
            packField(iUserData0);
            packField(iUserData1);

        }

        public EM_MONEY_TYPE MoneyType
        {
            get { return (EM_MONEY_TYPE)iCostType; }
            set { iCostType = (int)value; }
        }
        /// <summary>
        /// Stores the request source in the iUserData0 slot, so writing either one changes what
        /// gets packed.
        /// </summary>
        public EM_SUPPLEMENT SupplementType //补签请求来源
        {
            get { return (EM_SUPPLEMENT)iUserData0; }
            set { iUserData0 = (int)value; }
        }


        public override string ToString()
        {
            // SupplementType is printed raw from iUserData0 first, and then as its enum name.
            return string.Format(
                "{0}: iUserID={1}, iGameID={2}, iSupplementNum={3}, iCostType={4}({5}), iCostSubType={6}, iCostNum={7}, SupplementType={8}({9}), iUserData1={10}",
                base.ToString(), iUserID, iGameID, iSupplementNum, iCostType, MoneyType, iCostSubType, iCostNum, iUserData0, SupplementType, iUserData1);
        }

        /// <summary>
        /// When no supplementType argument is given, the request is tagged EM_SUPPLEMENT.DEFAULT.
        /// </summary>
        public WPServer2_SuppleMentEXReq(int userId, 
            int gameId, 
            int num, 
            EM_MONEY_TYPE moneyType, 
            int costSubType, 
            int costNum,
            EM_SUPPLEMENT supplementType = EM_SUPPLEMENT.DEFAULT)
        {
            iUserID = userId;
            iGameID = gameId;
            iSupplementNum = num;
            iCostType = (int)moneyType;
            iCostSubType = costSubType;
            iCostNum = costNum;
            this.SupplementType = supplementType;
            iUserData1 = 0;
        }
    }
    #endregion

    #region 次数补签
    // 从游戏服务器获取次数补签数据协议
    public class WPServer2_RecoverReq : BasePacker
    {
        /// <summary>
        /// Five ints: 5 × 4 = 20.
        /// </summary>
        public const int _SIZE = 20;

        public int iUserID;
        public int iGameID;
        public int iVersion;
        public int iUserData0;
        public int iUserData1;

        /// <summary>
        /// Unlike the sign-in requests, this one carries no operation code, only identity, version
        /// and two reserved words.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iVersion);
            packField(iUserData0);
            packField(iUserData1);
        }

        public WPServer2_RecoverReq(int userId, int gameId, int version)
        {
            iUserID = userId;
            iGameID = gameId;
            iVersion = version;
            iUserData0 = 0;
            iUserData1 = 0;
        }

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iGameID={2}, iVersion={3}, iUserData0={4}, iUserData1={5},",
                base.ToString(), iUserID, iGameID, iVersion, iUserData0, iUserData1);
        }

    }
    #endregion

}
