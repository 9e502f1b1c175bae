/*
 * Fixed-size binary messages for random prize descriptions and results, activity state, paid game
 * effects and their price list, account verification and newbie sign-in. Request classes override
 * packMsgBody and write fields through BasePacker.packField in declaration order. Response classes
 * override unpackMsgBody and read them back with unpackField. The call order is therefore the byte
 * layout, and both sides must agree on it exactly. Each _SIZE equals the summed field widths: four
 * bytes per int or uint plus each byte array's length. Fixed byte arrays hold UTF-8 text or packed
 * runs of ISelfSize records that ItemsHelper turns into typed lists on demand.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Common
{
    #region 请求随机描述
    /// <summary>
    /// Six ints packed in the order below: 6 × 4 = 24 bytes, matching _SIZE.
    /// </summary>
    public class WPServer_RandomDesc_Req : BasePacker
    {
        public const int _SIZE = 24;
        public int iUserID;            /// 用户ID
        public int iTaskID;            /// 本次游戏coin的ID号
        public int iPriseID;           /// 奖项编号
        public int iVersion;           /// 版本号
        public int iUserData0;           /// 用户扩展数据域
        public int iUserData1;           /// 用户扩展数据域

        /// <summary>
        /// The order of these calls is the order on the wire. Moving, adding or removing a call
        /// changes the layout, and _SIZE has to follow.
        /// </summary>
        override protected void packMsgBody()
        {
            packField(iUserID);
            packField(iTaskID);
            packField(iPriseID);
            packField(iVersion);
            packField(iUserData0);
            packField(iUserData1);
        }

        /// <summary>
        /// 请求服务器生成随机数描述
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="taskId">本次游戏coin的ID号</param>
        /// <param name="priseId">奖项编号</param>
        /// <param name="version">版本号</param>
        public WPServer_RandomDesc_Req(int userId, int taskId, int priseId, int version)
        {
            // The constructor fills only the four identifying values. Both extension slots are set
            // to 0, but they are public and can still be changed before packing.
            iUserID = userId;
            iTaskID = taskId;
            iPriseID = priseId;
            iVersion = version;
            iUserData0 = 0;
            iUserData1 = 0;
        }

        public override string ToString()
        {
            // The log text starts with base.ToString() and then lists every packed field as
            // name=value in wire order.
            return string.Format("{0}: iUserID={1}, iTaskID={2}, iPriseID={3}, iVersion={4}, iUserData0={5}, iUserData1={6}",
                base.ToString(),
                iUserID, iTaskID, iPriseID, iVersion, iUserData0, iUserData1
            );
        }
    }

    #endregion

    #region 随机奖描述
    /// <summary>
    /// One prize record of seven ints, 7 × 4 = 28 bytes, found inside
    /// WPServer_RandomDesc_Resp.listInfo. Unlike the requests, it only unpacks.
    /// </summary>
    public class RandomPriseNode : BasePacker, ISelfSize
    {
        public const int _SIZE = 28;
        public int iGameID;
        public int iCellID;
        public int iIconID;
        public int iPriseType;    //默认奖类型 EM_MONEY_TYPE
        public int iPriseSubType;           //真实类型
        public int iPriseNum;               //奖品数量
        public int iPrizeNumMax;            //奖品数量上线

        /// <summary>
        /// Satisfies ISelfSize by returning the fixed _SIZE of 28, whatever the field values are.
        /// </summary>
        public int GetSize()
        {
            return _SIZE;
        }

        protected override void unpackMsgBody()
        {
            // Read order matches the record layout: game, cell and icon first, then type, subtype,
            // count and maximum.
            unpackField(ref iGameID);
            unpackField(ref iCellID);
            unpackField(ref iIconID);
            unpackField(ref iPriseType);
            unpackField(ref iPriseSubType);
            unpackField(ref iPriseNum);
            unpackField(ref iPrizeNumMax);
        }
        /// <summary>
        /// A plain cast of iPriseType. A number with no named EM_MONEY_TYPE member still casts and
        /// prints as that number.
        /// </summary>
        public EM_MONEY_TYPE MoneyType
        {
            get { return (EM_MONEY_TYPE)iPriseType; }
        }

        public override string ToString()
        {
            return string.Format("{0}: iGameID={1}, iCellID={2}, iIconID={3}, iPriseType={4}({5}), iPriseSubType={6}, iPriseNum={7}, iPrizeNumMax={8}",
                base.ToString(),
                iGameID, iCellID, iIconID, iPriseType, MoneyType, iPriseSubType, iPriseNum, iPrizeNumMax
            );
        }
    }
    #endregion

    #region 请求随机描述返回
    /// <summary>
    /// Seven header ints (28 bytes) followed by a 960-byte prize buffer: 28 + 960 = 988 = _SIZE.
    /// </summary>
    public class WPServer_RandomDesc_Resp : BasePacker
    {
        public const int _SIZE = 988;
        private const int LOCAL_ARR_LEN = 960;
        public int iUserID;
        public int iTaskID;
        public int iPriseID;
        public int iNum;
        public int iVersion;
        public int iResultIndex;
        public int iCriticalStrike;
        /// <summary>
        /// Holds raw RandomPriseNode bytes. At 28 bytes each, 960 bytes fit 34 whole records (34 ×
        /// 28 = 952), leaving 8 bytes over.
        /// </summary>
        byte[] listInfo = new byte[LOCAL_ARR_LEN];

        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iTaskID);
            unpackField(ref iPriseID);
            unpackField(ref iNum);
            unpackField(ref iVersion);
            unpackField(ref iResultIndex);
            unpackField(ref iCriticalStrike);
            // The buffer is read after all seven ints, so it starts at byte offset 28 of the body.
            unpackField(listInfo);
        }

        /// <summary>
        /// Runs the helper on every read, using the received iNum as the entry count. It only
        /// reflects real data after unpackMsgBody has filled iNum and listInfo.
        /// </summary>
        public List<RandomPriseNode> Items
        {
            get
            {
                return ItemsHelper.GetItemsWithCntVar<RandomPriseNode>(iNum, listInfo, LOCAL_ARR_LEN);
            }
        }



        public override string ToString()
        {
            // Formatting reads Items, so every log call runs the list helper over listInfo again.
            return string.Format("{0}: iUserID={1}, iTaskID={2}, iPriseID={3}, iNum={4}, iVersion={5}, iResultIndex={6}, iCriticalStrike={7}, {8}",
                base.ToString(),
                iUserID, iTaskID, iPriseID, iNum, iVersion, iResultIndex, iCriticalStrike, FmtHelper.ToString<RandomPriseNode>(Items, true)
            );
        }
    }

    #endregion

    #region 请求随机结果
    /// <summary>
    /// Five ints unpacked in order: 5 × 4 = 20 = _SIZE. The result index and the critical-strike
    /// flag arrive together for one task ID.
    /// </summary>
    public class WPServer_Random_Result : BasePacker
    {
        public const int _SIZE = 20;
        public int iUserID;     /// 用户ID
        public int iTaskID;     /// 本次游戏coin的ID号
        public int iResultIndex;    /// 玩家在本次游戏中的给哪个位置投币
        public int iCriticalStrike; /// 玩家本次是否暴击 0不暴击 1暴击
        public int iUserData1;  /// 用户扩展数据

        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iTaskID);
            unpackField(ref iResultIndex);
            unpackField(ref iCriticalStrike);
            unpackField(ref iUserData1);
        }

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iTaskID={2}, iResultIndex={3}, iCriticalStrike={4}, iUserData1={5}",
                base.ToString(),
                iUserID, iTaskID, iResultIndex, iCriticalStrike, iUserData1
            );
        }
    }

    #endregion

    #region 请求活动状态
    /// <summary>
    /// Six ints (24 bytes), a 96-byte title and a 48-byte fetch description: 24 + 96 + 48 = 168 =
    /// _SIZE.
    /// </summary>
    public class WPServer2_ActivityState : BasePacker
    {
        public const int _SIZE = 168;
        private const int TITLE_UTF = 32 * 3;
        private const int FETCHDDES = 16 * 3;
        public int iUserID;
        public int iActivityID;
        public int iTaskID;
        public int iUserData0;        /// 用户扩展数据域
        public int iUserData1;        /// 用户扩展数据域
        public int iUserData2;        /// 用户扩展数据域


        byte[] strTitle = new byte[TITLE_UTF];
        byte[] strFetchDes = new byte[FETCHDDES];

        /// <summary>
        /// Both text properties decode their byte buffers each time they are read, so they show
        /// whatever the last unpack stored.
        /// </summary>
        public string Title { get { return Utils.Utf8BytesToUtf8String(strTitle); } }
        public string FetchDes { get { return Utils.Utf8BytesToUtf8String(strFetchDes); } }

        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iActivityID);
            unpackField(ref iTaskID);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(ref iUserData2);
            // The two text buffers come after all six ints, so the title begins at byte offset 24.
            unpackField(strTitle);
            unpackField(strFetchDes);
        }

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iActivityID={2}, iTaskID={3}, iUserData0={4}, iUserData1={5}, iUserData2={6}, Title={7}, FetchDes={8}",
                base.ToString(),
                iUserID, iActivityID, iTaskID, iUserData0, iUserData1, iUserData2, Title, FetchDes
            );
        }
    }

    #endregion

    #region 请求玩家进入游戏查看游戏特效所需钻石数 Req
    /// <summary>
    /// Eight four-byte values, two uint and six int: 8 × 4 = 32 = _SIZE.
    /// </summary>
    public class WPServer_Game_Effect_Req : BasePacker
    {
        public const int _SIZE = 32;
        public uint userId;
        public uint userIdTarget;    // 如果需要同屏其他玩家数据, 就得填写

        public int gameId;
        public int actionId;        /// 本次请求操作 0：CCJ赌博 1：牛牛转动 2：牛牛押注 3：捉鸟机 4：灭绝师太 5：灭绝师太重置 6：捉虫机 7：3lian光效
        public int iUserData0;      /// (5.4接口类型, 5.5改为游戏醉后一次开奖的结果 0：本次未中奖 1：本次中大奖 2：本次中小奖)
        public int iUserData1;      /// (5.4部门ID, 5.5改为牛牛类型 0：普通牛牛，1.五小牛 2.五花牛，3.四炸牛，4.五炸牛)
        public int iUserData2;      /// (5.4公司ID)
        public int iUserData3;      /// 用户扩展数据
        protected override void packMsgBody()
        {
            packField(userId);
            packField(userIdTarget);
            packField(gameId);
            packField(actionId);
            packField(iUserData0);
            packField(iUserData1);
            packField(iUserData2);
            packField(iUserData3);
        }

        /// <summary>
        /// actionId is set through ActionEffect, so the enum is stored as its int value. All four
        /// extension slots start at 0 and can be set afterwards.
        /// </summary>
        public WPServer_Game_Effect_Req(uint userId, uint userIdTarget, int gameId, EM_GAME_ACTION actionEffect)
        {
            this.userId = userId;
            this.userIdTarget = userIdTarget;
            this.gameId = gameId;
            this.ActionEffect = actionEffect;
            this.iUserData0 = 0;
            this.iUserData1 = 0;
            this.iUserData2 = 0;
            this.iUserData3 = 0;
        }

        /// <summary>
        /// The setter stores (int)value and the getter casts back, so any int round-trips, even one
        /// with no named EM_GAME_ACTION member.
        /// </summary>
        public EM_GAME_ACTION ActionEffect
        {
            get { return (EM_GAME_ACTION)actionId; }
            set { actionId = (int)value; }
        }

        public override string ToString()
        {
            // The two user IDs print as source->target to make the same-screen pairing visible.
            return string.Format("{0}: userId={1}->{2}, gameId={3}, actionId={4}, iUserData0={5}, iUserData1={6}, iUserData2={7}, iUserData3={8}",
                base.ToString(),
                userId, userIdTarget, gameId, actionId, iUserData0, iUserData1, iUserData2, iUserData3
            );
        }
    }
    #endregion

    #region 请求玩家进入游戏查看游戏特效所需钻石数 Resp
    /// <summary>
    /// Eight four-byte values (32 bytes) followed by 128 bytes of failure text: 32 + 128 = 160 =
    /// _SIZE.
    /// </summary>
    public class WPServer_Game_Effect_Resp : BasePacker
    {
        public const int _SIZE = 160;
        private const int FAIL_INFO_SIZE = 128;
        public uint userId;     /// 用户ID
        public uint userIdTarget;

        public int actionId;    /// 本次请求操作
        public int iRes;
        public int iUserData0;      /// 用户扩展数据域
        public int iUserData1;      /// 用户扩展数据域
        public int iUserData2;      /// 用户扩展数据域
        public int iUserData3;      /// 用户扩展数据域
        byte[] strFailInfo = new byte[FAIL_INFO_SIZE];  /// 错误信息
        protected override void unpackMsgBody()
        {
            unpackField(ref userId);
            unpackField(ref userIdTarget);
            unpackField(ref actionId);
            unpackField(ref iRes);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(ref iUserData2);
            unpackField(ref iUserData3);
            // Failure text is read last, so it starts at byte offset 32.
            unpackField(strFailInfo);
        }

        /// <summary>
        /// Only an iRes of 0 counts as success; any other value, positive or negative, is failure.
        /// </summary>
        public bool Success { get { return iRes == 0; } }
        public string FailInfo { get { return Utils.Utf8BytesToUtf8String(strFailInfo); } }
        public EM_GAME_ACTION ActionEffect { get { return (EM_GAME_ACTION)actionId; } }

        public override string ToString()
        {
            return string.Format("{0}: iRes={1}, userId={2}->{3}, actionId={4}, iUserData0={5}, iUserData1={6}, iUserData2={7}, iUserData3={8}, FailInfo={9}",
                base.ToString(),
                FieldHelper.Result(iRes), userId, userIdTarget, actionId, iUserData0, iUserData1, iUserData2, iUserData3, FailInfo
            );
        }

        /// <summary>
        /// Returns the raw iRes as decimal text, for example 0 becomes "0", without the FieldHelper
        /// formatting used in ToString.
        /// </summary>
        public override string GetBuryingPointResult()
        {
            return iRes.ToString();
        }
    }
    #endregion

    #region 获取游戏特效消耗钻石费用 Req
    /// <summary>
    /// Six four-byte values, 6 × 4 = 24 = _SIZE. The fields are private, so only the constructor
    /// sets them.
    /// </summary>
    public class WPServer_Get_Game_Effect_Config_Req : BasePacker
    {
        public const int _SIZE = 24;
        uint userId;     /// 用户ID
        int gameId;
        int iUserData0;        /// 用户扩展数据
        int iUserData1;        /// 用户扩展数据
        int iUserData2;        /// 用户扩展数据
        int iUserData3;        /// 用户扩展数据

        protected override void packMsgBody()
        {
            packField(userId);
            packField(gameId);
            packField(iUserData0);
            packField(iUserData1);
            packField(iUserData2);
            packField(iUserData3);
        }

        public WPServer_Get_Game_Effect_Config_Req(uint userId, int gameId)
        {
            this.userId = userId;
            this.gameId = gameId;
            // The four extension slots are always packed as 0, because nothing outside the
            // constructor can reach them.
            this.iUserData0 = 0;
            this.iUserData1 = 0;
            this.iUserData2 = 0;
            this.iUserData3 = 0;
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, gameId={2}, iUserData0={3}, iUserData1={4}, iUserData2={5}, iUserData3={6}",
                base.ToString(),
                userId, gameId, iUserData0, iUserData1, iUserData2, iUserData3
            );
        }
    }
    #endregion

    #region 游戏特效配置 Model
    /// <summary>
    /// One 20-byte price entry of five ints. It is the element type given to the HeadBodyTail base
    /// of WPServer_Get_Game_Effect_Config_Resp.
    /// </summary>
    public class WPServer_Game_Effect_Config : BasePacker, ISelfSize
    {
        public const int _SIZE = 20;

        public int gameId;
        public int actionId;
        public int consumeType;
        public int consumeSum;
        public int consumeDiscount;

        public int GetSize()
        {
            return _SIZE;
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref gameId);
            unpackField(ref actionId);
            unpackField(ref consumeType);
            unpackField(ref consumeSum);
            unpackField(ref consumeDiscount);
        }

        /// <summary>
        /// Both are plain casts of the stored ints, and ToString prints each one beside its raw
        /// number.
        /// </summary>
        public EM_GAME_ACTION ActionEffect { get { return (EM_GAME_ACTION)actionId; } }
        public EM_MONEY_TYPE MoneyType { get { return (EM_MONEY_TYPE)consumeType; } }

        public override string ToString()
        {
            return string.Format("{0}: gameId={1}, actionId={2}({3}), consumeType={4}({5}), consumeSum={6}, consumeDiscount={7}",
                base.ToString(),
                gameId, actionId, ActionEffect, consumeType, MoneyType, consumeSum, consumeDiscount
            );
        }
    }
    #endregion

    #region 获取游戏特效消耗钻石费用 Resp
    /// <summary>
    /// Declares _SIZE as 0x400, which is 1024 bytes. flag, bNum and buff are inherited from
    /// HeadBodyTail rather than declared here.
    /// </summary>
    public class WPServer_Get_Game_Effect_Config_Resp : HeadBodyTail<WPServer_Game_Effect_Config>
    {
        public const int _SIZE = 0x400;

        public uint userId;     /// 用户ID
        public int iUserData0;        /// 用户扩展数据
        public int iUserData1;        /// 用户扩展数据
        public int iUserData2;        /// 用户扩展数据
        public int iUserData3;      /// 用户扩展数据

        protected override void unpackMsgBody()
        {
            // The base's flag and bNum are read before this class's own fields, and buff is read
            // after them. The inherited fields therefore surround userId and the extension slots
            // on the wire.
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(ref userId);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(ref iUserData2);
            unpackField(ref iUserData3);
            // buff comes last, so everything after the five header fields goes into the base's
            // buffer.
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, iUserData0={2}, iUserData1={3}, iUserData2={4}, iUserData3={5}",
                base.ToString(),
                userId, iUserData0, iUserData1, iUserData2, iUserData3
            );
        }
    }
    #endregion

    #region 请求服务器验证登陆
    //兼容老游戏的WRServer_Verification_Account_Req
    //兼容新游戏的WPServer2_Verification_Account_Req

    public class WRServer_Verification_Account_Req : BasePacker
    {
        /// <summary>
        /// A 49-byte login name, four ints and 65 bytes of extension text: 49 + 16 + 65 = 130.
        /// </summary>
        public const int _SIZE = 130;

        /// <summary>
        /// The login name is UTF-8 copied in from offset 0 by the LoginName setter.
        /// </summary>
        byte[] strLoginName = new byte[32 + 17];
        public int userData0;        /// 用户扩展数据域
        public int userData1;        /// 用户扩展数据域
        public int userData2;        /// 用户扩展数据域
        public int userData3;        /// 用户扩展数据域
        byte[] strExtentInfo = new byte[64 + 1];    //扩展信息

        override protected void packMsgBody()
        {
            packField(strLoginName);
            packField(userData0);
            packField(userData1);
            packField(userData2);
            packField(userData3);
            packField(strExtentInfo);
        }
        /// <summary>
        /// Leaves both text buffers all zero and every int at 0.
        /// </summary>
        public WRServer_Verification_Account_Req() { }
        public WRServer_Verification_Account_Req(string loginName, int userData0 = 0, int userData1 = 0, int userData2 = 0, int userData3 = 0, string extentInfo = "")
        {
            this.LoginName = loginName;
            this.userData0 = userData0;
            this.userData1 = userData1;
            this.userData2 = userData2;
            this.userData3 = userData3;
            // A null extentInfo becomes an empty string here. loginName is passed to its setter as
            // given.
            this.ExtentInfo = extentInfo ?? string.Empty;
        }

        public string LoginName
        {
            get { return Utils.Utf8BytesToUtf8String(strLoginName); }
            // Copies from index 0 without clearing first, so bytes past the new value keep what
            // was there. Array.CopyTo throws ArgumentException if the encoded value is longer than
            // 49 bytes.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strLoginName, 0); }
        }

        public string ExtentInfo
        {
            // Same copy rule as LoginName, with a limit of 65 bytes.
            get { return Utils.Utf8BytesToUtf8String(strExtentInfo); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtentInfo, 0); }
        }

        public override string ToString()
        {
            return string.Format("{0}: LoginName={1}, userData0={2}, userData1={3}, userData2={4}, userData3={5}, ExtentInfo={6}",
                base.ToString(),
                LoginName, userData0, userData1, userData2, userData3, ExtentInfo
            );
        }
    }

    /// <summary>
    /// Packs exactly as its base. The new _SIZE hides the base constant with the same 130, so
    /// either name gives the same length.
    /// </summary>
    public class WPServer2_Verification_Account_Req : WRServer_Verification_Account_Req
    {
        public new const int _SIZE = 130;
        public WPServer2_Verification_Account_Req(string loginName, int userData0 = 0, int userData1 = 0, int userData2 = 0, int userData3 = 0, string extentInfo = "")
            : base(loginName, userData0, userData1, userData2, userData3, extentInfo) { }
    }
    #endregion

    #region 请求服务器验证登陆返回
    //兼容老游戏的WRServer_Verification_Account_Resp
    //兼容新游戏的WPServer2_Verification_Account_Resp
    
    public class WRServer_Verification_Account_Resp : BasePacker
    {
        /// <summary>
        /// One result int, 128 bytes of failure text, four ints and 65 bytes of extension text: 4 +
        /// 128 + 16 + 65 = 213.
        /// </summary>
        public const int _SIZE = 213;

        public int result;
        private const int FAIL_INFO_SIZE = 127 + 1;
        byte[] strFailInfo = new byte[FAIL_INFO_SIZE];  /// 错误信息
        public int userData0;        /// 用户扩展数据域
        public int userData1;        /// 用户扩展数据域
        public int userData2;        /// 用户扩展数据域
        public int userData3;        /// 用户扩展数据域

        byte[] strExtentInfo = new byte[65];    //扩展信息

        protected override void unpackMsgBody()
        {
            unpackField(ref result);
            // Failure text comes right after result, ahead of the numeric extension slots, so
            // userData0 starts at byte offset 132.
            unpackField(strFailInfo);
            unpackField(ref userData0);
            unpackField(ref userData1);
            unpackField(ref userData2);
            unpackField(ref userData3);
            unpackField(strExtentInfo);
        }

        public string FailInfo { get { return Utils.Utf8BytesToUtf8String(strFailInfo); } }
        public string ExtentInfo { get { return Utils.Utf8BytesToUtf8String(strExtentInfo); } }
        /// <summary>
        /// result 0 is success; ToString shows it as "v" and any other value as "x".
        /// </summary>
        public bool Success { get { return result == 0; } }

        public override string ToString()
        {
            return string.Format("{0}: result={1}({2}), FailInfo={3}, userData0={4}, userData1={5}, userData2={6}, userData3={7}, ExtentInfo={8}",
                base.ToString(),
                result, Success ? "v" : "x", FailInfo, userData0, userData1, userData2, userData3, ExtentInfo
            );
        }
    }

    /// <summary>
    /// Adds no fields. Unpacking and all properties are inherited; only _SIZE is redeclared with
    /// the same 213.
    /// </summary>
    public class WPServer2_Verification_Account_Resp : WRServer_Verification_Account_Resp
    {
        public new const int _SIZE = 213;
    }

    #endregion

    #region 老游戏新手签到
    //兼容老游戏的WPServer2_Newbie_Req
    //兼容新游戏的WPServer2_Newbie_Req
    public class WPServer2_Newbie_Req : BasePacker
    {
        /// <summary>
        /// Seven ints, 7 × 4 = 28 = _SIZE.
        /// </summary>
        public const int _SIZE = 28;

        public int iUserID;
        public int iGameID;
        public int iVersion;
        public int iOP;        //EM_OP_SIGNIN_REQ
        public int iDayIndex;
        public int iUserData0;      /// 用户扩展数据域
        public int iUserData1;      /// 用户扩展数据域

        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iVersion);
            packField(iOP);
            packField(iDayIndex);
            packField(iUserData0);
            packField(iUserData1);
        }
        /// <summary>
        /// Every field, including both extension slots, comes from the caller; nothing is
        /// defaulted.
        /// </summary>
        public WPServer2_Newbie_Req(int iUserID, int iGameID, int iVersion, int iOP, int iDayIndex, int iUserData0, int iUserData1)
        {
            this.iUserID = iUserID;
            this.iGameID = iGameID;
            this.iVersion = iVersion;
            this.iOP = iOP;
            this.iDayIndex = iDayIndex;
            this.iUserData0 = iUserData0;
            this.iUserData1 = iUserData1;
        }
        /// <summary>
        /// Casts iOP both ways. Setting Operation after construction changes the value packMsgBody
        /// writes.
        /// </summary>
        public EM_OP_SIGNIN_REQ Operation
        {
            get { return (EM_OP_SIGNIN_REQ)iOP; }
            set { iOP = (int)value; }
        }

        public override string ToString()
        {
            return string.Format("{0}:iUserID={1}, iGameID={2}, iVersion={3}, iOP={4}({5}), iDayIndex={6}, iUserData0={7}, iUserData1={8}",
                base.ToString(),
                iUserID, iGameID, iVersion, iOP, Operation, iDayIndex, iUserData0, iUserData1
            );
        }
    }
    #endregion

    #region 老游戏新手签到
    /// <summary>
    /// One sign-in reward of five ints, 5 × 4 = 20 bytes. 31 of them fill
    /// WPServer2_Newbie_Resp.strPriseNode.
    /// </summary>
    public class WNewbiePriseNode : BasePacker, ISelfSize
    {
        public const int _SIZE = 20;

        public int iIconID;
        public int iPriseType;    //EM_MONEY_TYPE
        public int iPriseSubType;
        public int iPriseNum;               //奖品数量
        public int iState;            //EM_OP_SIGNIN_RESP

        public int GetSize()
        {
            return _SIZE;
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref iIconID);
            unpackField(ref iPriseType);
            unpackField(ref iPriseSubType);
            unpackField(ref iPriseNum);
            unpackField(ref iState);
        }

        public EM_MONEY_TYPE MoneyType { get { return (EM_MONEY_TYPE)iPriseType; } }
        /// <summary>
        /// Both are casts of stored ints, and ToString prints each next to its raw number.
        /// </summary>
        public EM_OP_SIGNIN_RESP SignInPhase { get { return (EM_OP_SIGNIN_RESP)iState; } }

        public override string ToString()
        {
            return string.Format("{0}:iIconID={1}, iPriseType={2}({3}), iPriseSubType={4}, iPriseNum={5}, iState={6}({7})",
                base.ToString(),
                iIconID, iPriseType, MoneyType, iPriseSubType, iPriseNum, iState, SignInPhase
            );
        }
    }
    #endregion

    #region 老游戏新手签到返回
    /// <summary>
    /// Seven header ints (28 bytes) followed by 31 reward records of 20 bytes: 28 + 620 = 648 =
    /// _SIZE.
    /// </summary>
    public class WPServer2_Newbie_Resp : BasePacker
    {
        public const int _SIZE = 648;
        private const int CNT = 31;
        /// <summary>
        /// Equals CNT × WNewbiePriseNode._SIZE = 31 × 20 = 620, and has to change if either of
        /// those changes.
        /// </summary>
        private const int LOCAL_DAY_LEN = 620;
        public int iUserID;
        public int iGameID;
        public int iOP;
        public int iRes;
        public int iDayIndex;
        public int iUserData0;        /// 用户扩展数据域
        public int iUserData1;        /// 用户扩展数据域
        /// <summary>
        /// Sized from the node width, so it matches LOCAL_DAY_LEN only while both are 620.
        /// </summary>
        byte[] strPriseNode = new byte[CNT * WNewbiePriseNode._SIZE];

        public List<WNewbiePriseNode> Items
        {
            get
            {
                // The count passed is the fixed CNT of 31, not iDayIndex or any received number.
                // The helper is always asked for 31 entries from the 620-byte buffer.
                return ItemsHelper.GetItemsWithCntVar<WNewbiePriseNode>(CNT, strPriseNode, LOCAL_DAY_LEN);
            }
        }

        public EM_OP_SIGNIN_REQ Operation { get { return (EM_OP_SIGNIN_REQ)iOP; } }
        /// <summary>
        /// SignInResult casts iRes to EM_RESULT, while Success only tests it against 0.
        /// </summary>
        public EM_RESULT SignInResult { get { return (EM_RESULT)iRes; } }
        public bool Success { get { return iRes == 0; } }

        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iGameID);
            unpackField(ref iOP);
            unpackField(ref iRes);
            unpackField(ref iDayIndex);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            // The reward buffer is read after all seven ints, starting at byte offset 28.
            unpackField(strPriseNode);
        }
        public override string ToString()
        {
            return string.Format("{0}:iUserID={1}, iGameID={2}, iOP={3}({4}), iRes={5}({6}), iDayIndex={7}, iUserData0={8}, iUserData1={9}, {10}",
                base.ToString(),
                iUserID, iGameID, iOP, Operation, iRes, SignInResult, iDayIndex, iUserData0, iUserData1, FmtHelper.ToString<WNewbiePriseNode>(Items, true)
            );
        }
    }
    #endregion
}
