/*
 * Declares numeric codes shared across the game logic. They cover provider and network kinds,
 * money and prop types, error and result codes, message main types, and room, seat, safe-box,
 * sign-in, mail and activity states. Several enums give one value two or more names, so a switch
 * can hold a case for only one of them. Some enums are byte-backed and must stay within 0–255, and
 * a few use single-bit values so members can be combined with bitwise OR.
 */
using UnityEngine;
using System.Collections;
using System ;

namespace Eldeto.Common
{
    /// <summary>
    /// Values are separate bits starting at 2, so any combination of the three is distinct and at
    /// most 14.
    /// </summary>
    public enum  ENUM_STATE
    {
        HEADINFO = 2,//头像
        MIDDLEINFO = 4,//中间区域
        ENDINFO = 8//功能区域
    }
    /// <summary>
    /// Cellular carriers are 1–3, with CNT = 4. The wifi variants form a separate block from
    /// CNT_WIFI_BEGIN = 100, and WIFI_CHINA_MOBILE shares that value.
    /// </summary>
    public enum EM_PROVIDER_TYPE
    {
        NONE = 0,
        CHINA_MOBILE = 1, //中国移动
        CHINA_UNICOM = 2, //中国联通
        CHINA_TELCOM = 3, //中国电信
        CNT = 4,

        CNT_WIFI_BEGIN = 100,
        WIFI_CHINA_MOBILE = CNT_WIFI_BEGIN ,          // 中国移动
        WIFI_CHINA_UNICOM = CNT_WIFI_BEGIN + 1,          // 中国联通
        WIFI_CHINA_TELCOM = CNT_WIFI_BEGIN + 2,          // 中国电信
        /// <summary>
        /// Set directly to 103, which is CNT_WIFI_BEGIN + 3, so CNT_WIFI_END takes 104 and the wifi
        /// block spans 100–103.
        /// </summary>
        WIFI_CHINA_TIECOM = 103 ,          // 中国铁通
        CNT_WIFI_END    ,
    }

    /// <summary>
    /// Values run 0–4 in declaration order.
    /// </summary>
    public enum EM_NET_TYPE
    {
        NONE = 0,
        WIFI,//wifi
        DT2G,//2g
        DT3G,//3g
        DT4G//4g
    }

    /// <summary>
    /// Money codes lie between BEGIN (100) and END (1099) with gaps, for example nothing at 109 or
    /// between 112 and 129.
    /// </summary>
    public enum EM_MONEY_TYPE
    {
        BEGIN = 100,
        JETTON = 101,//筹码
        SILVER = 102,//银币
        GOLDMONEY = 103,//金币
        SCORE = 104,//积分
        HONOUR = 105,//荣誉
        GOLDPOINT = 106,//金豆
        DASHIFENG = 107,//财富
        GOLDINGOT = 108,//金元宝
        VIP = 110,
        PROP = 111 , // 道具
        MATCHTICKET = 130,//比赛劵
        CARD =140 ,
        RANDOM = 200,//代表此道具的抽奖
        ANTETYPE = 300 ,
        LUCKY_BAG = 400 ,      // 通宝红包
        END = 1099,
        /// <summary>
        /// Aliases: COIN is 101 like JETTON, and GOLDEN is 108 like GOLDINGOT.
        /// </summary>
        COIN = JETTON, GOLDEN = GOLDINGOT,
    }

    /// <summary>
    /// SUCCESS and ERR_NONE are both 0; ERR_CONNECT is the only negative code.
    /// </summary>
    public enum EM_ERROR_FLAG
    {
        ERR_CONNECT = -1,             // 连接失败
        SUCCESS = 0,                    // 成功
        ERR_NONE = 0,                   // 没有错误
        ERR_TIMEOUT = 1,                 // 超时
        ERR_RET_FAIL = 2,                // 错误回调
        ERR_OTHER = 3,                    // 其他错误
    }

    /// <summary>
    /// Byte-backed, so values must stay within 0–255; there is a gap between PERIPHERAL (13) and
    /// TALLY (30).
    /// </summary>
    public enum EM_MAIN_TYPE : byte
    {
        GAME = 1,
        PROXY = 2, 
        MATCH = 3,
        WEBSERVICE = 4,
        PRISE = 5, // 奖品
        PROP = 6, // 道具消息
        TASK = 7,
        USERDATA = 8,
        MESSAGE = 9,
        SHOP = 10,
        RANK = 11,
        MAIL = 12,
        PERIPHERAL = 13,
        TALLY = 30,
    }

   /// <summary>
   /// Start and end markers split 1–100 into two blocks, 1–50 and 51–100, in a byte.
   /// </summary>
   public enum EM_MAIN_TYPE_WEBSERVICE : byte
    {
       CHARGE_START = 1 ,
       CHARGE_END = 50 ,
       GMTOOL_START = 51 , 
       GMTOOL_END = 100  ,
    }

   public enum EM_CHAT_TYPE
   {
       SYSTEM = 0 , // 系统消息，
       BUGLE, // 小喇叭
       SINGLE, // 单点聊天
       POP ,
   }

    public enum EM_EnterRoomType : byte
    {
        EnterRoom = 0,
        CreateBox,
        EnterBox
    }

    /// <summary>
    /// DEFAULT_or_TongBi, ONLY_ONE_RULE, TongBi and NormalType all equal 0. Each BOX_ value is
    /// BOX_RULE plus the base rule, so BOX_QiangZhuang is 10 + 1 = 11.
    /// </summary>
    public enum EM_NNRuleID
    {
        NONE = -1 , 
        DEFAULT_or_TongBi = 0 ,
        ONLY_ONE_RULE = 0 ,
        TongBi = 0 ,
        QiangZhuang = 1 ,
        HuanYiZhang = 2,
        FengKuangJiaZhu = 3 ,
        BaiRen = 4 ,
        DuoBeiQiangZhuang=5,
        COUNT = 6 ,

        BOX_RULE = 10 , // 包房规则
        BOX_TongBi = BOX_RULE + TongBi ,
        BOX_QiangZhuang = BOX_RULE + QiangZhuang ,
        BOX_HuanYiZhang = BOX_RULE + HuanYiZhang ,
        BOX_FengKuangJiaZhu = BOX_RULE + FengKuangJiaZhu ,
        /// <summary>
        /// Follows BOX_FengKuangJiaZhu (13), so it is 14.
        /// </summary>
        COUNT_ALL ,
        NormalType = DEFAULT_or_TongBi,
    }

    public enum EM_RESULT
    {
        SUCCESS = 0 ,
        FAIL = 1 ,
        OUTDATE = 2,
    }

    /// <summary>
    /// Runs from -1 to 2; the last line only adds longer aliases for the same four values.
    /// </summary>
    public enum EM_FETCH_STATE
    {
        CANNOT_FETCH = -1 ,
        CAN_FETCH ,
        FETCHING ,
        FETCHED,
        EM_FETCH_STATE_UNABLE = CANNOT_FETCH, EM_FETCH_STATE_NO = CAN_FETCH, EM_FETCH_STATE_FETCHING = FETCHING, EM_FETCH_STATE_HASFETCH = FETCHED,
    }

    public enum EM_SUPPLEMENT
    {
        DEFAULT , 
        LOGIN,
    }


    public enum EM_OP_SIGNIN_REQ               // 请求类型
    {
        QUERY,                                        // 查询
        FETCH,                                        // 提取签到奖励
        EM_QUERYLOGIN ,                        // 登录查询奖励
        EM_FETCHLOGIN ,                       // 登录提取奖励
    }

    /// <summary>
    /// Uses the same -1 to 2 numbering as EM_FETCH_STATE.
    /// </summary>
    public enum EM_OP_SIGNIN_RESP            // 响应类型
    {
        EM_CANT_FETCH = -1,         // 不能提取签到奖励 
        EM_CAN_FETCH ,                    // 可以提取签到奖励 
        EM_FETCHING,                      // 等待其他信息返回 
        EM_FETCHED,                       // 已经提取签到奖励 
    }

    public enum EM_OP_TURNTABLE                     // 请求类型
    {
        QUERY,                                    // 查询
        FETCH,                                   // 提取
        GAME ,                                   // 摇奖
    }

   public enum EM_ROOM_TYPE
   {
       NORMAL ,            // 普通房间           
       MATCH ,             // 比赛房间
       BOX ,              // 包房房间
       Queue,            // 排队机房间
     };

   /// <summary>
   /// EM_VIP_PRISE_Res_Succ is an alias of SUCCESS, 0.
   /// </summary>
   public enum EM_VIP_PRISE_RESULT
   {
       SUCCESS ,
       FAIL,
       NOT_VIP,
       GAME_UNSET,
       STATE_ERROR,
       DB_ERROR,
       EM_VIP_PRISE_Res_Succ = SUCCESS,
   }

   /// <summary>
   /// After ConnectFail = 1 the values count up implicitly, so JoinPrivateRoomMoneyOverFlow is 11.
   /// Inserting a member shifts every later value.
   /// </summary>
   public enum EM_ERR_ENTER_ROOM
   {
       Success = 0 ,
       ConnectFail= 1 ,
       NoMainSvr,
       NoGSSvr,
       LoginGSFail,
       LoginGSFailDB,
       InOtherGS ,
       FindSeateFail ,
       CheckDBLoginFail, 
       JoinPrivateRoomPwdFail,//入房间密码验证失败
       JoinPrivateRoomMoneyNotEnough,//筹码不足,入房间失败
       JoinPrivateRoomMoneyOverFlow,//超出房间最大限制,入房间失败
   }

    /// <summary>
    /// CbOnConnectReturn carries this state alongside the connection phase.
    /// </summary>
    public enum ENUM_CONN_STATE
    {
        DOING = 0 , 
        OK= 1 ,
        FAIL = 2,
    }

    public enum EM_CMD_ERR_CODE
    {
        CONN_ERR = 0 ,                          // 网络连接失败
        NOT_FOUND = 1 ,                          // 未找到消息
        EXCEPTION = 2,                            // 执行异常消息
        RET_ERR = 3,                           // 服务器返回的错误代码指示执行不成功
        TIMEOUT = 4 ,                        // 消息超时
        UNKNOWN = 5 ,                        // 未知错误
    }

   public enum EM_SAFEBOX_PSW_STATE
   {
       SUCCESS , 
       FAIL_INPUT,                                        // 输入错误
       FAIL_DB,
       FAIL_PSW,
   }

    public enum EM_SAFEBOX_OP
    {
        SAVE ,
        DRAW ,
        SAVE_AUTO,
    }

   /// <summary>
   /// Zero is success, and each failure has its own negative code down to -4.
   /// </summary>
   public enum EM_SAFEBOX_MONEYOP_RESP
   {
       ERR_IN_GAME = -4, 
       ERR_OVERFLOW = -3 ,
       ERR_NOT_ENOUGH = -2 ,
       ERR_PSW = -1,
       SUCCESS = 0 ,
   }

    public enum EM_SAFEBOX_RSTPSW_RESULT
    {
        SUCCESS = 0,
        FAIL,
        FAIL_MSG,              // 获取短信错误
    }

   public enum EM_PlayerStatus
   {
       Normal = 0,                               
       Occupying = 1 ,             
       Watching = 2,              
   }

   public enum EM_STATUS_CHANGE
   {
       HOLDER_TO_NORMAL = 0 , 
       READY_TIMER_START=1,
       NORMAL_TO_WATCHER=2,
       WATCHER_TO_HOLDER=3,
       WATCHER_TO_NORMAL = 4,

       STARTGAME_DISPLAY = 5 , 
       STARTGAME_WAIT ,
       STARTGAME_POSCHANGED ,
       STARTGAME_TIMER,
   }

   /// <summary>
   /// The EM_ShowType_ names are aliases of MESSAGEBOX (0) and HORSE (1).
   /// </summary>
   public enum EM_SHOW_TYPE
   {
       MESSAGEBOX = 0,
       HORSE ,
       EM_ShowType_Dialog = MESSAGEBOX,
       EM_ShowType_ScrollText = HORSE,
   }

   /// <summary>
   /// Byte-backed; members count up from 0 to 2.
   /// </summary>
   public enum EM_YOU_LEFT_ROOM : byte
   {
       Normal = 0, // 正常离开
       Match ,       // 比赛离开
       QueueLossParnter, // 排队机因为没对手被请走
   }

   /// <summary>
   /// One bit per day, from Sunday = 1 to Saturday = 64, so a set of days is an OR of members. All
   /// seven together give 127, which fits the byte.
   /// </summary>
   public enum EM_FREE_DAY : byte
    {
        Sunday = 1 ,
        Monday = 2 ,
        Tuesday = 4 ,
        Wednesday = 8 ,
        Thursday = 16 ,
        Friday = 32 ,
        Saturday = 64 ,
    }

   public enum EM_REWARD_REQ_TYPE
   {
       Query = 0,
       GiveUp,
   }

   public enum EM_GIFT_RESP
   {
       SUCCESS = 0,
       ERROR_TOKENFETCHED,
       ERROR_CODEFETCHED,
       ERROR_INPUT,
       ERROR_OVERDUE,
       ERROR_SORT,
       ERROR_GAMEID,
   }

   /// <summary>
   /// Counts 0–4, with EMoneyNone last at 4.
   /// </summary>
   public enum EMoneyType
   {
       EMoneyScore = 0 ,
       EMoneySilver ,
       EMoneyCoin ,
       EMoneyGoldCoin ,
       EMoneyNone ,
   }

    public enum EM_ACTIVITY_SHOWTYPE
    {
        
        NORMAL=0,
        CHARGE_FIRST=1,//有首充项时，肯定有第一个首充的活动
        EXTRA_EDIT,//可编辑红包


        //以上为设置的活动配置值(ResponeActivity的showtype字段)，以下为程序内部的特殊处理
        CHARGE_SUM=100,//累计充值活动
        /// <summary>
        /// Counted on from CHARGE_SUM = 100, so CHARGER_DAILY is 101 and CHARGER_CLOCK 102;
        /// LOGIN_POPUP follows NOTICE_AD and is 112.
        /// </summary>
        CHARGER_DAILY,//每日充值活动
        CHARGER_CLOCK,//定时领取活动
        NOTICE_AD = 111,//广告位屏蔽活动
        LOGIN_POPUP,//登录弹出活动
        
    }

	// from PropDefines.h
	// 道具作用号
	public enum EM_PROP_EFFECT_ID         // 道具效果的类型
	{
		/// <summary>
		/// These effect numbers differ from ENUM_PROPS_ID: BUGLE is 5 here but 6 there.
		/// </summary>
		FACE_PACKAGE = 1 ,								// 表情包
		BLINK_CARD = 2 ,								// 记牌器类型
		RESET_LOSTSCORE_0 = 3 ,							// 重设破产局数
		KICK_OTHER =4  ,							        // 踢人卡
		BUGLE=5,                                            //小喇叭
        BLOOD_PACK = 6,                                     //补血包
        HONOR = 7,                                          // 荣誉值道具
        INTERACTIVE = 8,                                    // 互动道具
        PHONE_FEE =9,                                       //手机话费
        PHYSICAL_GOODS =10,                                   // 实物
        EMPTY_DIAMONDS_TICKES = 11,                         //钻石出场券
        TEST = 12,                                          // 测试
        CHECK_IN = 13,
        EXCHANGE_ONE_CARD = 14,                             //一本通兑换卡
	};

	/// <summary>
	/// NONE is 0 and ZHUANG 1, so VIP1–VIP6 hold 2–7 and CNT is 8.
	/// </summary>
	public enum EM_VIPPOS
	{
		NONE = 0 ,
		ZHUANG,
		VIP1 ,
		VIP2,
		VIP3,
		VIP4 ,
		VIP5,
		VIP6 ,
		CNT,
	}

    public enum EM_BIND_TYPE
    {
        /// <summary>
        /// Each value is one bit, up to 128. enUnBindWireless is 255, all eight of those bits at
        /// once, so a bitwise test for any other member also matches it.
        /// </summary>
        enBindCheck = 1,
        enBind = 2,
        enUnBind = 4,
        enUnBindAllMac = 8,
        enMobileLogin = 16,
        enChangeBind = 32,
        enGetVerifyCode = 64,
        enChkVerifyCode = 128,
        enUnBindWireless = 255,
    }

    public enum EM_COME_IN_ROOM_STATE
    {
        /// <summary>
        /// Zero is success, 1–23 name failures, and FAIL_FAIL is 255.
        /// </summary>
        SUCCESS = 0,
        FAIL_ALREADYUSER = 1,
        FAIL_NALLOW_SCORE_L = 2,
        FAIL_NALLOW_SCORE_H = 3,
        FAIL_NALLOW_RUNAWAY_H = 4,
        FAIL_NALLOW_CUT_H = 5,
        FAIL_NALLOW_NETSPEED_H = 6,
        FAIL_NALLOW_IP_H = 7,
        FAIL_USER_SCORE_L = 8,
        FAIL_USER_SCORE_H = 9,
        FAIL_USER_RUNAWAY_H = 10,
        FAIL_USER_CUT_H = 11,
        FAIL_USER_NETSPEED_H = 12,
        FAIL_USER_IP_H = 13,
        FAIL_PSW_FAIL = 14,
        FAIL_YOURSCORE_L = 15,
        FAIL_NOPLAYING = 16,
        FAIL_LOWPOINT = 17,
        FAIL_GAMEBEGIN = 18,
        FAIL_NOUSER = 19,
        FAIL_WATCHERSFULL = 20,
        FAIL_QUENEING = 21,
        FAIL_MUST_QUENE = 22,
        FAIL_FULL = 23,
        FAIL_FAIL = 255,
    }

    /// <summary>
    /// Byte-backed. ReLgoin and Reenter are aliases of 1 and 2, and using ReLgoin raises an
    /// obsolete warning at compile time.
    /// </summary>
    public enum EM_CUT_RETURN_TYPE : byte
    {
        None = 0,
        ReLogin = 1,
        ReEnterRoom = 2,
        [Obsolete("请使用ReLogin")]
        ReLgoin = ReLogin,
        Reenter = ReEnterRoom,
        RoomChange = 3,
        CUT_RETURN_CUT_ROOM = 4,
        CUT_RETURN_CUT_ROOM_KEEP_SEAT = 5,
    }

    /// <summary>
    /// NONE is -1, COUNT = 4 equals the number of levels 0–3, and FILE_GENERAL is an alias of
    /// NORMAL (1).
    /// </summary>
    public enum EM_FIELD_TYPE
    {
        NONE = -1,
        NOVICE = 0,
        NORMAL = 1,
        ADVANCED = 2,
        MASTER = 3,
        COUNT = 4,
        FILE_GENERAL = NORMAL,
    }

    /// <summary>
    /// Numbering differs from ENUM_ACTION: EGG is 0 here but 1 there, and FLOWER is 3 here but 4
    /// there.
    /// </summary>
    public enum EM_GAME_ACTION
    {
        EGG = 0,
        CLAP_HANDS = 1,
        WATER = 2,
        FLOWER = 3,
        MONEY = 4,
    }

    public enum EM_MAIL_PICKUP_RET
    {
        Success = 0,
        Error_DBError = 1,
        Error_NotFind = 2,
        Error_NoAttachment = 3,
        Error_Pick_HasDone = 4,
        Error_Pick_Doing = 5,
        Error_Pick_TimeOut = 6,
        Error_Pick_GiveFail = 7,
        Error_NeedUserAddr = 8,
        Error_Loading = 9,
    }

    public enum EM_MONEY_POOL
    {
        RewardPool = 1,
        LotteryPool = 2,
    }

    public enum EM_SOURCE_TYPE
    {
        LOGIN_REQ = 0,
        SERVER_PUSH = 1,
        /// <summary>
        /// Alias of LOGIN_REQ, value 0.
        /// </summary>
        EM_SourceType_Server = LOGIN_REQ,
    }

    public enum ENUM_ACTION
    {
        HANDS = 0,
        EGG = 1,
        LANDMINE = 2,
        BEER = 3,
        FLOWER = 4,
        KISS = 5,
    }
}
