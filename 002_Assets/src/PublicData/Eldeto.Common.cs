/*
 * Declares the shared enums, delegates, interfaces, serializable structs and bit-flag constants
 * that other code uses to describe cards, game and match states, tasks, login modes, socket
 * progress and server node options. Nothing here runs on its own; callers compare and pass these
 * values. Many enums give extra names to existing values, so two names can stand for one number.
 * Several enums skip numbers or begin above zero, so their values cannot be used directly as dense
 * array indexes.
 */
using System;
using System.Net.Sockets;
using System.Xml.Serialization;
using UnityEngine;
using Protocol;
using GDGame;

namespace Eldeto.gd {
/// <summary>
/// Suits run from 1 to 4 between the ccNull and ccMax bounds, so ccMax (5) works as an exclusive
/// upper limit when stepping through suits.
/// </summary>
public enum CardColors {
	ccNull,
	ccShade,
	ccHeart,
	ccClub,
	ccDiamond,
	ccMax
}

/// <summary>
/// Ranks cpA (1) through cpJb (15) are consecutive. cpMin is an alias of cpA, and cpMax (16) is one
/// past cpJb, so counting from cpMin while below cpMax visits all 15 ranks.
/// </summary>
public enum CardPoints {
	cpNull,
	cpA,
	cp2,
	cp3,
	cp4,
	cp5,
	cp6,
	cp7,
	cp8,
	cp9,
	cp10,
	cpJ,
	cpQ,
	cpK,
	cpJa,
	cpJb,
	cpMin = cpA,
	cpMax = 16
}

/// <summary>
/// Stored as a byte. CNT (5) equals the number of failure codes before it, so it can size a
/// per-reason table.
/// </summary>
public enum PlayFailResult : byte {
	NotInHand = 0,
	NotBigger = 1,
	NotPlayState = 2,
	NotYourTurn = 3,
	CardInValid = 4,
	CNT = 5
}

/// <summary>
/// Reasons a round can finish, numbered 0 to 3 in the order listed.
/// </summary>
public enum EndReason {
	erNormal,
	erReport,
	erRunAway,
	erSuper
}

/// <summary>
/// Timer identifiers numbered 0 through 8 as ushort constants, with the two deal-card timers on
/// adjacent ids 4 and 5.
/// </summary>
public static class TimerIds {
	private const ushort nTimerWait = 0;
	private const ushort nTimerWaitReady = 1;
	private const ushort nTimerJinGong = 2;
	private const ushort nTimerKangGong = 3;
	private const ushort nTimerDealCards = 4;
	private const ushort nTimerDealCards2 = 5;
	private const ushort nTimerPlayCard = 6;
	private const ushort nTimerTrustPlay = 7;
	private const ushort nTimerNextRound = 8;
}
}

namespace Eldeto.Common {
/// <summary>
/// Values fall into separate ranges: general prompts 0–10, daily and share tasks 21–29,
/// achievements 101–189, and special tasks 252–255. The BX groups reuse 100–193 and overlap the
/// achievement range. In each BX group the tens digit picks the mode and the units digit 0–3 picks
/// the level from novice to master. For example, BX_HuanYiZhang_ADVANCED is 120 + 2 = 122.
/// </summary>
public enum ENUM_TASK_SHOWTYPE
{
	NORMAL = 0,                  // 普通任务(客户端解释任务类型（字条串）和支持的操作按钮)
	CHARGE = 1,                  // 充值提示任务
	BIND_PHONE = 2,              // 绑定手机提示任务
	BIND_ACCOUNT = 3,            // 绑定账号提示任务
	SET_PASSWORD = 4,            // 设置密码提示任务
	SET_NICKNAME = 5,            // 设置昵称提示任务
	CHARGE_FIRST = 6,            // 首次充值提示任务
	NEWBIE_GUIDE = 7,            // 新手引导任务
    CHARGE_TASK = 8,             // 充值类任务(客户端解释任务类型（数值型）和支持的操作按钮)
    TREASURE_CHEST = 10,          // 宝箱任务

    DAILY_TASK_1 = 21,            // 每日任务 分享图片到好友
    DAILY_TASK_2 = 22,            // 每日任务 分享图片到朋友圈
    DAILY_TASK_3 = 23,            // 每日任务 分享QQ空间
    DAILY_TASK_4 = 24,            // 每日任务 分享微信
    WECHAT_SHAREFRIEND = 25,      // 微信-分享给好友
    WECHAT_FRIENDCIRCLE = 26,     // 微信-分享到朋友圈
    QQ_SHAREFRIEND =27,           // QQ-分享给好友
    QQ_ZONE = 28,                 // QQ-分享到空间
    IOS_COMMENT = 29,             // IOS-评论奖励

    // 成就默认从101到189
    DAILY_TASK_GOLD = 252,        // 每日获取金币数达到
    NEWBIE_7DAYS = 253,           //  是否7天新手任务
    CHECK_IN = 254,               // 签到
    RECOVER = 255,                 // 恢复

    // 百人牛牛的任务类型 -> 未确认重叠
    BX_TongBi_NOVICE=100,
    BX_TongBi_NORMAL=101,
    BX_TongBi_ADVANCED=102,
    BX_TongBi_MASTER=103,
    BX_QiangZhuang_NOVICE=110,
    BX_QiangZhuang_NORMAL=111,
    BX_QiangZhuang_ADVANCED=112,
    BX_QiangZhuang_MASTER=113,
    BX_HuanYiZhang_NOVICE=120,
    BX_HuanYiZhang_NORMAL=121,
    BX_HuanYiZhang_ADVANCED=122,
    BX_HuanYiZhang_MASTER=123,
    BX_FengKuangJiaZhu_NOVICE=130,
    BX_FengKuangJiaZhu_NORMAL=131,
    BX_FengKuangJiaZhu_ADVANCED=132,
    BX_FengKuangJiaZhu_MASTER=133,
    // 百人牛牛2
    BX_NEW_TongBi_NOVICE=140,
    BX_NEW_TongBi_NORMAL=141,
    BX_NEW_TongBi_ADVANCED=142,
    BX_NEW_TongBi_MASTER=143,
    BX_NEW_QiangZhuang_NOVICE=150,
    BX_NEW_QiangZhuang_NORMAL=151,
    BX_NEW_QiangZhuang_ADVANCED=152,
    BX_NEW_QiangZhuang_MASTER=153,
    BX_NEW_HuanYiZhang_NOVICE=160,
    BX_NEW_HuanYiZhang_NORMAL=161,
    BX_NEW_HuanYiZhang_ADVANCED=162,
    BX_NEW_HuanYiZhang_MASTER=163,
    BX_NEW_FengKuangJiaZhu_NOVICE=170,
    BX_NEW_FengKuangJiaZhu_NORMAL=171,
    BX_NEW_FengKuangJiaZhu_ADVANCED=172,
    BX_NEW_FengKuangJiaZhu_MASTER=173,
    // 百人牛牛-多倍牛牛
    BX_NEW_DuoBeiQiangZhuang_NOVICE=190,
    BX_NEW_DuoBeiQiangZhuang_NORMAL=191,
    BX_NEW_DuoBeiQiangZhuang_ADVANCED=192,
    BX_NEW_DuoBeiQiangZhuang_MASTER=193,

	/// <summary>
	/// These three values repeat TREASURE_CHEST (10), BX_TongBi_NOVICE (100) and
	/// BX_NEW_TongBi_NOVICE (140). Converting any of those numbers back to a name may therefore
	/// produce either name.
	/// </summary>
	BX_NNRULE_MULTI = 10,
    BX_NNRULE_BEGIN = 100,
    BX_NEW_NNRULE_BEGIN = 140
}
}

namespace Eldeto.Common {
/// <summary>
/// PropsConfig and SHOP_LIST are only aliases, so only three distinct values exist: 0, 1 and 2.
/// </summary>
public enum ENUM_VERSION_CONFIG
{
	PROP = 0,
	VIP = 1,
	SHOP = 2,
	PropsConfig = PROP,
	SHOP_LIST = SHOP,
}
}

namespace Eldeto.Common {
/// <summary>
/// Records where a packet's bytes came from, numbered 0 to 3.
/// </summary>
public enum MsgPacketSource
{
	RECEIVED = 0,
	SPLIT,
	MERGED,
	UNKNOWN
}
}

namespace Eldeto.Common {
/// <summary>
/// Implementers provide two strings: a result and its accompanying info.
/// </summary>
public interface IBuryingPointResult
{
	string GetBuryingPointResult();
	string GetBuryingPointInfo();
}

}

namespace Eldeto.Common {
/// <summary>
/// Implementers report their own size as an int.
/// </summary>
public interface ISelfSize
{
	int GetSize();
}
}

namespace Eldeto.gd {
	/// <summary>
	/// Match jumps to 10, so the values 7 to 9 are unassigned.
	/// </summary>
	public enum emConfigType
	{
		WaitingForConfig = 0,//等待有人，等待其它玩家加入
		FirstMasterConfig = 1,//房主配置
		FirstMasterLeft = 2,//房主离开
		AskForAccept = 3,//请求同意配置
		Accept = 4,//同意配置
		ServerTellClient = 5,//服务器告诉客户端配置信息
		CheckMoney = 6,//校验金额
		Match = 10,//比赛
	}
}

namespace Eldeto.gd {
	/// <summary>
	/// States number 0 to 9 in list order. OnGame is an alias of gsPlay (6), not a separate state.
	/// </summary>
	public enum emGameState 
	{
		gsConfig = 0,//配置状态
		gsWaitConfig,//等待配置
		gsQueryConfig,//询问同意配置

		gsReady,//准备状态
		gsBegin,//开始游戏
		gsTribute,//进供
		gsPlay,//打牌
		gsEnd,//单局结束
		gsEndOtherRunAway,
		gsTidyCards,//理牌阶段
	    OnGame = gsPlay,
	}
}

namespace Eldeto.gd {
	/// <summary>
	/// Values start at 1 and have gaps at 7, 10 and 20–33. The bomb kinds run consecutively from 11
	/// to 19, and SHUNZI stands apart at 34.
	/// </summary>
	public enum eCardType
	{
		NULL = 1,		
		PASS = 2,		
		SINGLE = 3,			
		DOUBLE = 4,			
		THREE = 5,			
		THREE_TWO = 6,	
		LIANDUI = 8,
		PLANE = 9,		
		BOOM = 11,
		BOOM5 = 12,
		BOOMSameColor = 13,
		BOOM6 = 14,
		BOOM7 = 15,
		BOOM8 = 16,
		BOOM9 = 17,
		BOOM10 = 18,
		BombGod = 19,
		SHUNZI = 34,
	}
}

namespace Eldeto.gd {
public enum OverAType {
	eOAT_NONE,
	eOAT_EQUAL,
	eOAT_GREAT
}

/// <summary>
/// Tribute progress, numbered 0 to 3.
/// </summary>
public enum TributeState {
	tsNone,
	tsTribute,
	tsReturn,
	tsAntiTribute,
}

public enum NextDo {
	ndPlay,
	ndTribute,
	ndAntiTribute
}
}

namespace Eldeto.Common {
/// <summary>
/// Handler for raw bytes. offset defaults to 0 and cids defaults to null when the caller omits
/// them. The bool result is the handler's answer to the caller.
/// </summary>
public delegate bool MsgHandlerUnknown( byte[] data, int len, int offset = 0, Pub.CMsgIds cids=null );
}

namespace Eldeto.Common {
/// <summary>
/// Handler keyed by a main id and a sub id, both bytes. The payload is passed untyped as object.
/// </summary>
public delegate bool MsgHandler( byte idMain, byte idSub, object obj );
}

namespace Eldeto.Common {
public delegate bool UiMsgHandler( MsgItem item );
}

namespace Eldeto.Common {
public enum SocketConnPhase {
	CREATE,
	READY,
	CONNECT,
	OK,
	IP_LIST_TODO,
	IP_LIST_DOING,
	IP_LIST_DONE
}
}

namespace Eldeto.Common {
public enum SocketState {
	CLOSED,
	INITED,
	CREATED,
	CONNECTED
}
}

namespace Eldeto.Common {
/// <summary>
/// Numbering starts at 1, so 0 is not a named config type.
/// </summary>
public enum SvrXmlConfigType {
	Common = 1,
	Game = 2,
	CardProduct = 3
}
}
namespace Eldeto.Common {
public enum eVipRightType
{
	BuyAward = 1,
	VipLoginBC = 2,
	ShopDiscountProp = 3,
	ShopDiscountJetton = 4,
	RewardToken = 5,
	FashionNick = 6,
	GoogLogo = 7,
	FreeIcon = 8,
	FreeCacheCard = 9,
	VipBomb = 10,
	VipSignin = 11,
	VipKick = 12
}

/// <summary>
/// Each option is a single bit, so options combine with OR. For example, Bag | Hall gives 0x0C.
/// Common (0) means no bits are set. The four-digit tuples in the comments match the GeneralGame,
/// MatchGame, Bag and Hall bits in that order.
/// </summary>
[Flags]
public enum PropOpt
	{
		Common = 0,		//关注条目:	(0,0,0,0)
		GeneralGame 	= 0x01,		//自定义服务费(npPayServiceFee),更小福袋赠送	(1,0,0,0)
		MatchGame		= 0x02,		//更小福袋赠送	(0,1,0,0)
		Bag				= 0x04,	//改名,重置带宽,指1,指4	(0,0,1,0)
		Hall			= 0x08,	//vip,喇叭,更小福袋赠送	(0,0,0,1)
		CanNot			= 0x10,	//不能使用	(0,0,0,0)
	}

}
namespace Eldeto.Common {
public enum ePriseCategory
{
	EM_CATEGORY_DAILY			= 0,
	EM_CATEGORY_SPECIALTIME		= 1
}
}

namespace Eldeto.Common {
// 领取类型
public enum PRISE_CATEGORY
{
	/// <summary>
	/// BEGIN (100) and END (200) bound the claim types, which sit at 101–104. PRISE_CATEGORY_DOLE
	/// is an alias of DAILY (101).
	/// </summary>
	BEGIN = 100,  // 开始
	DAILY = 101,	// 每日登录领取类型
	SPECIALTIME = 102, //特殊时间段登录领取类型
	WEALTHBOX = 103, //聚宝盆
	RECOVERCURY = 104, //负债填坑
	END = 200,		//结束
	PRISE_CATEGORY_DOLE = DAILY,
}
}

namespace Eldeto.Common {
/// <summary>
/// Stored as a ushort with ranking kinds at 100–108. The names on the final line are aliases of
/// existing values.
/// </summary>
public enum eMatchTopType : ushort
{
	Hot			   = 100,
	Glory		   = 101,
	Jetton		   = 102,
	Score		   = 103,
	GOLDPoint	   = 104,
	GOLDIngots	   = 105,
	VIP			   = 106,
	CARD		   = 107,
	RealProduct	   = 108,
	MatchTopHot = Hot, MatchTopHonor = Glory, MatchTopJetton = Jetton, MatchTopJinquan = GOLDPoint, MatchTopPhone = CARD,
}
}

namespace Eldeto.Common {
public enum eRankListType {
	ALL,
	ACTIVE_ONLY
}
}

namespace Eldeto.Common {
	/// <summary>
	/// Only 1, 2 and 3 are distinct values. Every later name is an alias for one of them.
	/// </summary>
	public enum eMatchRequest
	{
		SignUp = 1,
		Cancel,
		Abandon,
		Apply = SignUp, Join = SignUp, Quit = Cancel, MatchRequestType_LeaveMatch = Cancel, MatchRequestType_LeaveMatchForce = Abandon,
	}
}

namespace Eldeto.Common {
public enum eUiHintUpdate
{
	FullMatch_Wait,
	NextRound_Wait,
	SelfRank,
	QuickMatching = FullMatch_Wait, Grade = NextRound_Wait, Rank = SelfRank,
}
}

namespace Eldeto.Common {
public enum eHotLabel
{
	NewMatch   = 1,
	Hot		   = 2,
	Soon	   = 3,
	NEW = NewMatch, RECOMMEND = Hot, INSTANT = Soon,
}
}

namespace Eldeto.Common {
/// <summary>
/// Twelve distinct values from 0 to 11. The last three lines only add alias names for them.
/// </summary>
public enum eUiHintPush
{
	eUI_FullMatch_Wait,
	eUI_TimeMatch_Signup_Hint,
	eUI_TimeMatch_PreHint,
	eUI_TimeMatch_Wait,
	eUI_NextRound_Wait,
	eUI_NextRound_Success,
	eUI_NextRound_Failed,
	eUI_NextRound_Heath,
	eUI_EndRound_Rank,
	eUI_MatchStart_Faile,
	eUI_MatchGroup_Wait,
	eUI_NextRound_Hint,
	QuickMatching = eUI_FullMatch_Wait, BeforeStart = eUI_TimeMatch_Signup_Hint, BeforeStartCountdown = eUI_TimeMatch_PreHint, WillStart = eUI_TimeMatch_Wait,
	GradeWaiting = eUI_NextRound_Wait, GradeSuccess = eUI_NextRound_Success, GradeFail = eUI_NextRound_Failed, BackLifeGrade = eUI_NextRound_Heath,
	GameOver = eUI_EndRound_Rank, TakeAwayMatchJoin = eUI_MatchStart_Faile, CombineDesk = eUI_MatchGroup_Wait, RoundBegin = eUI_NextRound_Hint,
}
}
namespace Eldeto.Common {
public enum eRuleStrType
{
	Start,
	Dieout,
	Process,
	StartProcess = Start, OutingWay = Dieout, RaceProcess = Process,
}
}

namespace Eldeto.Common {
	internal enum emSendDataType
	{
		eSDT_CUTUSER_COMIN,
		eSDT_CAN_WATCH,
		eSDT_CANT_WATCH
	}
}

namespace Eldeto.Common {
	/// <summary>
	/// Stored as a byte. NONE is 0, and the unit kinds count up from 1 to TYPE_DASHIFENG at 12.
	/// </summary>
	public enum eGameUnitType : byte
	{
		NONE = 0,
		JETTON,
		SILVER,
		GOLDMONEY,
		SCORE,
		PROP,
		GLORY,
		VIP,
		PRODUCT,
		CARD,
		GOLDPOINT,
		GOLDIngots,
		TYPE_DASHIFENG,
	}
}

namespace Eldeto.Common {
	internal enum emBasemoneySetType
	{
		eBST_GAME_SET,
		eBST_FIX_RATE,
		eBST_FIX_VALUE,
		eBST_USER_RATE,
		eBST_USER_VALUE,
		eBST_LIMIT_MULIT,
		eBST_LIMIT_SINGLE,
	}
}

namespace Eldeto.Common {
	internal enum emCanPlayCheckType
	{
		eCPCT_NONE,
		eCPCT_MINRATE_MINVALUE,
		eCPCT_MAXRATE_MAXVALUE,
		eCPCT_MORETHAN_RATE,
		eCPCT_MORETHAN_VALUE,
	}
}

namespace Eldeto.Common {   // 2.2.6版本后可以直接配置绿色、黄色和蓝色比赛，对枚举做了修改和清理
/// <summary>
/// Stored as a byte. MATCH_NUMBER (3) is one past PERIOD, while VIRTUAL sits outside that range at
/// 100.
/// </summary>
public enum emMatchType : byte
{
	SUPER = 0,
	TIME = 1,
	PERIOD = 2,
	VIRTUAL = 100,
	SUPERFAST = SUPER, SuperFast = SUPER, Timeing = TIME, MATCH_NUMBER = 3,
}
}

namespace Eldeto.Common {
/// <summary>
/// Each value is a distinct bit, so combinations stay distinguishable. For example, Head | Tail
/// gives 10.
/// </summary>
public enum eFLAG
{
	Head = 2,
	Body = 4,
	Tail = 8
}
}

namespace Eldeto.Common {
/// <summary>
/// Holds the new table and chair together with the previous ones. Table ids fit a ushort (up to
/// 65535) and chairs fit a byte (up to 255).
/// </summary>
[Serializable]
internal struct VarChangeTable {
	public ushort idTable;
	public byte idChair;
	public ushort idTable_last;
	public byte idChair_last;
}

[Serializable]
internal struct VarEnterRoom {
	public uint userId;
	public uint serverId;
	public bool bConnectNext;
	public bool isCutUserReturnII;
}
}

namespace Eldeto.Common {
	/// <summary>
	/// Stored as a byte. Direct logins are 0 and 1. Third-party entries count up from 101, so
	/// inserting one mid-list shifts every later value; for example, ByHaima is 125. Two further
	/// entries are pinned at 201 and 202.
	/// </summary>
	public enum emLoginType3rd : byte
	{
		ByUserName = 0,
		ByUserId,

		By360 = 101,
		By91,
		ByXiaomi,
		BySina,
		ByTencent,
		ByBaidu,
		By91New,
		ByOppo,
		ByJiFeng,
		ByWanDouJia,
		ByHuaWei,
		ByAnZhi,
		ByMuMaYi,
		ByYDJD,
		ByBaiduYDYX,
		ByQiFan,
		ByWoNiu,
		By360V1_1_4,
		ByBaiduV3,
		ByNduo,
		ByAiYouXi,
		ByZhuoYi,
		ByYingYongHui,
		ByLenovo,
		ByHaima,

		ByYDT = 201,                    // 移动的游戏大厅SDK
		By360Web = 202,					// 360的游戏大厅SDK
	}
}

namespace Eldeto.Common {
/// <summary>
/// The first group is single bits from 0x1 to 0x400. MD5_PSW, ACS_AUTHEN and NEED_REGISTER reuse
/// the values 1, 2 and 4, so they cannot be told apart from VER29, PASSPOD and MOBILE by value
/// alone.
/// </summary>
public enum LOGIN_TYPE
{
	VER29      = 0x1,
	PASSPOD    = 0x2,
	MOBILE     = 0x4,
	ID         = 0x8,
	MD5        = 0x10,
	NOLIST     = 0x20,
	VISITOR    = 0x40,
	CLIENTIP   = 0x80,
	ACS_PTID   = 0x100,
	ACS_USERID = 0x200,
	MB_CK_CODE = 0x400,

	MD5_PSW    = 1,
	ACS_AUTHEN = 2,
	
	NEED_REGISTER = 4

}

}
namespace Eldeto.Common {
//swig读32位的enum会有问题，都改成uint
internal static class GS_NODE_FLAGEX
	{
        /// <summary>
        /// Each constant is one bit of a uint node mask, tested with (mask &amp; flag) != 0. For
        /// example, a mask of 0x8000008 has both VISITOR and PRIVATE_ROOM set. Bit 0x2000000 is not
        /// assigned.
        /// </summary>
        public const uint LOCAL = 0x1;
        public const uint JY30 = 0x2;
        public const uint NODRAWROUNDFEE = 0x4; //本局不收台费
        public const uint VISITOR = 0x8; //该节点可以用游客登陆

        public const uint NETSPEED = 0x10;//网络游戏用于正式推进游戏
        public const uint REFUSEINVITE = 0x20; //拒绝邀请不可进入游戏

        public const uint NODRAWGAMETIME = 0x40;	// 本局不记录游戏时间
        public const uint QUESTION = 0x80;		// 答题，反外挂模块(旧有，未被对应)
        public const uint KEYWORD = 0x100;		// 关键字，反外挂模块(旧有，未被对应)

        public const uint GAME_CONFIG = 0x200;	//客户端支持游戏个性配置
        public const uint LOG_SPEAKER = 0x400;	//是否LOG交谈信息
        public const uint DATA_ANALYSE = 0x800;		// 效验数据统计
        public const uint PROCESSANALYSE = 0x1000;		// 进程检测统计
        public const uint WIRELESS_GAME = 0x2000;		// 是否允许手机,iPad,PC三端上的斗地主玩家进入同一个节点玩游戏

        public const uint SIMULATE_TAX = 0x4000;		// 是否模拟台费
        public const uint DONT_SHOW_RES = 0x8000;		// IPad红包赛不显示资源

        public const uint TABLE_SET_GAME = 0x10000;	// 牌桌类游戏
        public const uint AUTOREADY_BYTIME = 0x20000;	// 已弃用
        public const uint BASE_SERVICE_FEE = 0x40000;	// 启用底分自定义服务费
        public const uint CG_SVRFEE_IN_UPDATE = 0x80000;	// 允许在牌局中服务费更新

        public const uint HALL_SIGNUP_MATCH = 0x100000; // 大厅界面进行报名比赛的消息包处理
        public const uint CXDJS = 0x200000; // 超星斗地主
        public const uint CUSTOMER_CONFIG = 0X400000;	// 游戏采用客户端自定义配置

        public const uint TAXTOFEE_GAME = 0X800000;	// 游戏台费转换为服务费
        public const uint SUBSCRIBESEAT_GAME = 0X1000000;	// 执行预约候位

        public const uint COMMON_MATCH = 0X4000000;
        public const uint PRIVATE_ROOM = 0X8000000; // 房卡房间
		public const uint BAIREN_NIUNIU = 0X10000000; // 百人牛牛
		public const uint MOBILE_QUENE = 0X20000000; // 手机快速排队
	}

}
