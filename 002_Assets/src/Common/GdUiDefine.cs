/*
 * Defines the sub-message codes for the game room and a set of packet classes, each derived from
 * BasePacker, that carry the card game's state: game begin and end, card plays, tribute, reconnect
 * data, trust, timers, configuration, version and a card counter. Each class declares its fields
 * with fixed-length arrays sized for four seats, or eight in room scores. Each overrides
 * unpackMsgBody, and some also override packMsgBody, to move the fields in a set sequence that is
 * often not their declaration order. Typed properties cast the stored raw int or byte fields to
 * enums on each read, and ToString overrides format a subset of fields for logging.
 */
using System;
using Eldeto.Common;

namespace Eldeto.gd
{
	/// <summary>
	/// Per the comments, GAME_ROOM_MSG is the main code and the GAME_MSG_ and MY_MSG_ constants are
	/// secondary codes under it, so GAME_MSG_NEWPILE also holding 18 is a separate numbering from
	/// the main code.
	/// </summary>
	public class GdMsgs
	{
		//主要==游戏内部消息定义
		public const byte GAME_ROOM_MSG = 18;
		//次要==游戏内部消息定义
		public const byte GAME_MSG_GAMEBEGIN = 1;// 游戏中玩家开始游戏
		public const byte GAME_MSG_TRUST = 2;//玩家发来的请求托管消息
		public const byte GAME_MSG_PLAYCARD = 3;//玩家出牌						
		public const byte GAME_MSG_MAKEPILE = 4;// 混牌请求
		public const byte GAME_MSG_DEBUG = 5; // 调试
		public const byte GAME_MSG_GAMEDATA = 6;// 游戏中断后恢复
		public const byte GAME_MSG_GAMEEND = 7;// 游戏结束时
		public const byte GAME_MSG_FRIEND_PILE = 8;//队友通知
		public const byte GAME_MSG_NEXTDO = 9;//提示我的下一步
		public const byte GAME_MSG_JUSTCALC = 16;//结束算账
		public const byte GAME_MSG_TRIBUTE = 17; //进贡
		public const byte GAME_MSG_NEWPILE = 18; //重新发牌
		public const byte GAME_MSG_GAMEDATAEX = 19;
		public const byte GAME_MSG_SET_TIMER = 20;
		public const byte GAME_MSG_HINT_TEXT = 21;
		public const byte GAME_MSG_TIDY_CARD = 22; //整牌消息
		public const byte MY_MSG_TABLESETTING = 24;
		public const byte MY_MSG_TABLESETTING_IMSHOW = 25;
		public const byte GAME_MSG_CONFIG = 26;//客户端玩家参数配置
		public const byte GAME_MSG_TIMER = 27; //倒计时信息
		public const byte GAME_MSG_PLAYRESULT = 28;//出牌的失败信息
		public const byte GAME_MSG_TRUST_PUNISH = 29;// 惩罚信息
		public const byte GAME_MSG_VERSION = 30;	// 版本信息
		public const byte GAME_MSG_CARDDEVICE = 31;//记牌器
		
		public const byte GAME_MSG_TTRUNDATA = 32;// 玩家听牌提示
		
		
		
		/// <summary>
		/// Maximum and minimum are both 4, so a table plays only when full; the four-element
		/// per-seat arrays in the packet classes below match this count.
		/// </summary>
		public const int _GC_MAX_USERS = 4;// 最大人数
		public const int _GC_MIN_USERS = 4; // 最少人数
	}


	/*游戏房间结算数据，主要显示了各个座位的分数 */
	public class ROOM_ScoreMoney : BasePacker
	{
		/// <summary>
		/// The declared fields sum to 100 bytes at their native sizes: UserNum, roomStations and
		/// _resv1 give 1 + 8 + 3 = 12, the two int[8] arrays bring it to 76, zsUseProp to 84, iTax
		/// and iBonus to 92, IsRecalcuted plus _resv2 to 96, and iMaxTotalMoney to 100, so resizing
		/// any field breaks this match.
		/// </summary>
		public const int _SIZE = 100;

		public byte UserNum;//该房间当前玩家人数
		/// <summary>
		/// Per-seat arrays here hold eight slots, although GdMsgs caps a table at four users.
		/// </summary>
		public byte[] roomStations = new byte[8];
		/// <summary>
		/// Reserved bytes are still unpacked so that every later field keeps its place in the read
		/// sequence.
		/// </summary>
		public byte[] _resv1 = new byte[3];

		public int[] iScore = new int[8];//总分
		public int[] iMoney = new int[8];
		public byte[] zsUseProp = new byte[8];

		/* 税收 */
		public int iTax;

		public int iBonus;

		public byte IsRecalcuted;
		public byte[] _resv2 = new byte[3];
		public int iMaxTotalMoney;

		/// <summary>
		/// Only the user count, stations, scores and money are printed; tax, bonus, props and the
		/// recalculation flag are left out.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}: userNum={1}, station={2}, score={3}, money={4}"
			, new object[] { base.ToString(), this.UserNum, Utils.BytesToString(this.roomStations), Utils.AryToString<int>(this.iScore, false), Utils.AryToString<int>(this.iMoney, false) });
		}

		/// <summary>
		/// Reads in declaration order, reserved arrays included. Arrays are passed without ref, so
		/// the call can only write into the existing arrays, whose lengths are fixed by the
		/// initializers above.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref UserNum);
			unpackField(roomStations);
			unpackField(_resv1);
			unpackField(iScore);
			unpackField(iMoney);
			unpackField(zsUseProp);
			unpackField(ref iTax);
			unpackField(ref iBonus);
			unpackField(ref IsRecalcuted);
			unpackField(_resv2);
			unpackField(ref iMaxTotalMoney);
		}
	}//class


	/* 游戏开始 */
	public class MsgGameBegin : BasePacker
	{
		public const int _SIZE = 152;

		/// <summary>
		/// Created up front and passed by ref to unpackField, so the field is never null before the
		/// first unpack.
		/// </summary>
		public CCardPileEx pile = new CCardPileEx();
		public byte turn;		// byte 	当前玩家
		public byte canwatch;	// bool 	
		public byte bRound;		// byte 	
		public byte bFirstNew;	// bool		
		public sCard mingPai = new sCard();								// 明牌
		public byte pointNow;
		public byte[] pointUser = new byte[2];
		public byte[] _res = new byte[2];
		/// <summary>
		/// Holds one raw tribute state per seat; callers read it through tsType rather than
		/// directly.
		/// </summary>
		public int[] _tsType = new int[4];						// 进贡状态(TributeState)
		public byte banker;									// 庄家
		public byte[] _res2 = new byte[3];

		public MsgGameBegin()
		{
		}

		/// <summary>
		/// Sequence matches the declarations, including both reserved arrays, so a new field must
		/// be added in both places at the same position.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField<CCardPileEx>(ref this.pile);
			unpackField(ref turn);
			unpackField(ref canwatch);
			unpackField(ref bRound);
			unpackField(ref bFirstNew);
			unpackField<sCard>(ref this.mingPai);
			unpackField(ref pointNow);
			unpackField(pointUser);
			unpackField(_res);
			unpackField(_tsType);
			unpackField(ref banker);
			unpackField(_res2);
		}

		/// <summary>
		/// Builds a fresh array on every get by casting each of the four raw ints, e.g. _tsType =
		/// {0, 2, 0, 1} yields the enum members with values 0, 2, 0 and 1; editing the returned
		/// array leaves _tsType unchanged.
		/// </summary>
		public TributeState[] tsType
		{
			get
			{
				TributeState[] ary = new TributeState[4];
				for(int i = 0;i < ary.Length;++i)
				{
					ary[i] = (TributeState)_tsType[i];
				}
				return ary;
			}
		}

		/// <summary>
		/// pointUser, _tsType and banker are not printed.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}: pile={1}, turn={2}, canWatch={3}, "
				+ "bRound={4}, bFirstNew={5}, mingPai={6}, pointNow={7}"
				, new object[] { base.ToString()
				, this.pile, this.turn, this.canwatch, this.bRound, this.bFirstNew
				, this.mingPai, this.pointNow, });
		}
	}//class 

	/* 游戏结束 */
	public class MsgGameEnd : BasePacker
	{
		public const int _SIZE = 724;

		/// <summary>
		/// Both score blocks are pre-created and filled through unpackField with ref.
		/// </summary>
		public ROOM_ScoreMoney scores = new ROOM_ScoreMoney();
		public ROOM_ScoreMoney realScores = new ROOM_ScoreMoney();	/* 实际扣除 */
		public int _endReason;	/* 结束原因(EndReason) */
		/// <summary>
		/// One pile per seat, all created up front; the array is passed without ref, so unpacking
		/// can only work on these existing elements.
		/// </summary>
		public CCardPileEx[] pile = new CCardPileEx[] { new CCardPileEx(), new CCardPileEx(),
                                                       new CCardPileEx(), new CCardPileEx() };
		public int[] iScore = new int[4];
		public int[] iJustScoresTax = new int[4];
		public byte runUser;
		public byte[] userOrder = new byte[4];
		public byte bRound;
		public byte pointNext;
		public byte[] pointUser = new byte[2];
		public byte _res1;
		public byte[] _res2 = new byte[2];

		/// <summary>
		/// Casts the raw _endReason on each read; the enum is never stored.
		/// </summary>
		public EndReason endReason
		{
			get
			{
				return (EndReason)this._endReason;
			}
		}

		public override string ToString()
		{
			return string.Format("{0}: EndReason={1}, sores={2}, realScores={3}, "
				+ "RunUser={4}, bRound={5}, PointNet={6}"
				, new object[] { base.ToString()
				, this.endReason, this.scores, this.realScores, this.runUser, this.bRound, this.pointNext
				, Environment.NewLine
				
				});
		}

		/// <summary>
		/// Sequence differs from the declarations: _endReason comes first, runUser precedes the
		/// piles, and iScore and iJustScoresTax follow bRound, pointNext and _res1; keep this call
		/// order even if the fields are rearranged.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref this._endReason);
			unpackField<ROOM_ScoreMoney>(ref this.scores);
			unpackField<ROOM_ScoreMoney>(ref this.realScores);

			unpackField(ref runUser);
			unpackField<CCardPileEx>(pile);
			unpackField(ref bRound);
			unpackField(ref pointNext);
			unpackField(ref _res1);
			unpackField(iScore);
			unpackField(iJustScoresTax);
			unpackField(userOrder);
			unpackField(pointUser);
			unpackField(_res2);
		}
	}//class


	/* -------------------------------------------------------------------------
	|  打出牌包体定义*/

	public class MsgPlayCard : BasePacker
	{
		public const int _SIZE = 133;

		public CCardPileEx pile = new CCardPileEx();
		public byte user;
		public byte next;
		public byte[] playstate = new byte[4];
		public byte remain;
		public byte last;
		public byte order;
		public byte typeID;				/* 出牌的类型(eCardType) */
		public byte[] userorder = new byte[4];

		/// <summary>
		/// playstate and userorder print as the literal "[...]", and typeID appears twice, raw at
		/// {8} and cast to eCardType at {10}.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}: user={1}, next={2}, playStt={3}, remain={4}, last={5}, pile={6}, "
				+ "order={7}, typeID={8}({10}), {9}"
				, new object[] { base.ToString(), user, next, "[...]", remain, last, pile, order, typeID
				, "[...]", (eCardType)typeID });
		}

		/// <summary>
		/// Reads user, next, playstate, remain and last before pile, unlike the declaration order.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref user);
			unpackField(ref next);
			unpackField(playstate);
			unpackField(ref remain);
			unpackField(ref last);
			unpackField<CCardPileEx>(ref this.pile);		//class type unpack
			unpackField(ref order);
			unpackField(ref typeID);
			unpackField(userorder);
		}

		/// <summary>
		/// Writes exactly the sequence that unpackMsgBody reads, so the two methods must be changed
		/// together; pile is cast to object for packField.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(user);
			packField(next);
			packField(playstate); packField(remain); packField(last);
			packField((object)pile);
			packField(order);
			packField(typeID);
			packField(userorder);
		}
	}//class 




	/* -------------------------------------------------------------------------
	|  游戏数据 游戏内牵涉到的主数据 */

	public class MsgGameData : BasePacker
	{
		public const int _SIZE = 633;

		/// <summary>
		/// Per-seat values, read third, right after _state and turn.
		/// </summary>
		public byte[] nums = new byte[4];
		/// <summary>
		/// Casts _state on every read, so the enum always reflects the last unpacked raw int.
		/// </summary>
		public emGameState state
		{
			get
			{
				return (emGameState)this._state;
			}
		}

		/* 当前进度(emGameState) */
		public int _state;

		public byte[] trust = new byte[4];

		public byte turn;				/* begin at ..... [0 - 3] ..... */
		public int basemoney;	/* the betting amouts */
		public CCardPileEx Pile = new CCardPileEx();
		public byte timeout;			/* 出牌超时 */
		public byte canwatch;
		public byte lefttime;			/* 出牌倒计时  */
		/// <summary>
		/// Last play of each seat, all four created up front so the array unpack has no null
		/// elements.
		/// </summary>
		public CCardPileEx[] lastplay = new CCardPileEx[] { new CCardPileEx(), new CCardPileEx(),
                                                           new CCardPileEx(), new CCardPileEx() }; /* 上一次所出的牌 */
		public byte last;
		public byte pointNow;			/* 从0开始数 */
		public byte[] pointUser = new byte[2];
		public byte pointFrom;
		public byte pointTo;
		public byte[] userorder = new byte[4];
		public byte ispaused;
		public byte[] playstate = new byte[4];	/* 每轮更新状态值，出牌和不出牌 */
		public byte m_banker;

		/// <summary>
		/// Read order starts with _state, turn, nums, trust and the piles; playstate comes right
		/// after lastplay and before basemoney, not where it is declared.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref _state);
			unpackField(ref turn);
			unpackField(this.nums);
			unpackField(trust);
			unpackField<CCardPileEx>(ref Pile);
			unpackField<CCardPileEx>(this.lastplay);
			unpackField(playstate);
			unpackField(ref basemoney);
			unpackField(ref timeout);
			unpackField(ref canwatch);
			unpackField(ref lefttime);
			unpackField(ref last);
			unpackField(ref pointNow);
			unpackField(pointUser);
			unpackField(ref pointFrom);
			unpackField(ref pointTo);
			unpackField(userorder);
			unpackField(ref ispaused);
			unpackField(ref m_banker);
		}

		/// <summary>
		/// Prints _state both raw and as the enum, and the timer as lefttime/timeout, e.g.
		/// "time=12/30".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}: {1}({2}), baseMoney={3}, turn={4}, time={5}/{6}, pile={7}, "
				+ "pointUser={8}, userOrder={9}, lastPlay[0]={10}, lastPlay[1]={11}, lastPlay[2]={12}, lastPlay[3]={13}, m_banker={14}"
				, new object[] { base.ToString(), this._state, this.state, this.basemoney, this.turn, this.lefttime,
                              this.timeout, this.Pile
                            , Utils.AryToString<byte>(this.pointUser, false)
                            , Utils.AryToString<byte>(this.userorder, false)
                            , this.lastplay[0], this.lastplay[1], this.lastplay[2], this.lastplay[3], m_banker});
		}
	}//class


	public class MsgGameDataEx : BasePacker
	{
		public const int _SIZE = 496;
		/// <summary>
		/// One tribute pile per seat, pre-created like the other pile arrays.
		/// </summary>
		public CCardPileEx[] tributePile = new CCardPileEx[] { new CCardPileEx(), new CCardPileEx(),
                                                              new CCardPileEx(), new CCardPileEx() };
		public byte[] bTributed = new byte[4];
		public int _tsState;/* 进贡状态(TributeState) */
		public int cometype; /*	连下类型	*/
		public int multiple; /* 炸翻倍多少倍 */
		public byte banker;	/* 庄家 */

		/// <summary>
		/// _tsState is read first although declared after tributePile and bTributed.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref _tsState);
			unpackField<CCardPileEx>(this.tributePile);
			unpackField(bTributed);
			unpackField(ref cometype);
			unpackField(ref multiple);
			unpackField(ref banker);
		}

		public TributeState tsState
		{
			get
			{
				return (TributeState)this._tsState;
			}
		}

		/// <summary>
		/// Only the tribute state is printed, raw and as the enum.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}: {1}({2})"
			, new object[] { base.ToString(), this._tsState, this.tsState });
		}
	}//class

    
	/* 服务器设置托管自己或别人了 */
	public class MsgSetTrust : BasePacker
	{
		/// <summary>
		/// Two one-byte fields, matching the size of 2.
		/// </summary>
		public const int _SIZE = 2;

		public byte m_IsTrust;
		public byte m_byUser;

		public bool InTrustState
		{
			get
			{
				// Any nonzero byte counts as trusted, so 1 and 255 both give true and only 0 gives
				// false.
				return this.m_IsTrust != 0;
			}
		}

		/// <summary>
		/// Packing and unpacking use the same two-field order: trust flag first, then user.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(this.m_IsTrust);
			packField(this.m_byUser);
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref this.m_IsTrust);
			unpackField(ref this.m_byUser);
		}

		public override string ToString()
		{
			return string.Format("{0}: isTrust={1}, user={2}"
			, new object[] { base.ToString(), this.m_IsTrust, this.m_byUser });
		}
	}//


	/* 操作的提示信息 */
	public class MsgNextDo : BasePacker
	{
		/// <summary>
		/// One int plus two 2-byte arrays: 4 + 2 + 2 = 8.
		/// </summary>
		public const int _SIZE = 8;

		public int _Do;
		public byte[] users = new byte[2];
		public byte[] usersRet = new byte[2];

		/// <summary>
		/// Casts the raw _Do on every read.
		/// </summary>
		public NextDo Do
		{
			get
			{
				return (NextDo)this._Do;
			}
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}({2}), users={3}, usersRet={4}"
			, new object[] { base.ToString(), this._Do, this.Do
                            , Utils.AryToString<byte>(this.users, false), Utils.AryToString<byte>(this.usersRet, false) });
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref _Do);
			unpackField(users);
			unpackField(usersRet);
		}
	}//class


	/* 队友的牌 */
	public class MsgFriendPile : BasePacker
	{
		public const int _SIZE = 120;

		public byte user;
		public CCardPileEx pile = new CCardPileEx();

		protected override void unpackMsgBody()
		{
			unpackField(ref user);
			unpackField<CCardPileEx>(ref pile);
		}
	}//class 

    
	/*-----------------------------------------------------------------------------
	 |  结算消息
	 |----------------------------------------------------------------------------*/
	public class MsgJustCalc : BasePacker
	{
		public const int _SIZE = 122;

		public int[] iScore = new int[4];
		public ROOM_ScoreMoney realscores;
		public byte db;
		public int bombrate;
		public byte user;

		/// <summary>
		/// realscores is read first, then iScore, although iScore is declared before it.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField<ROOM_ScoreMoney>(ref realscores);
			unpackField(iScore);
			unpackField(ref db);
			unpackField(ref bombrate);
			unpackField(ref user);
		}
	}

	/* 
	 |<======================================================================
	 |	『进贡』
	 |----------------------------------------------------------------------*/
	public class MsgTribute : BasePacker
	{
		public const int _SIZE = 124;
		public byte user;
		public CCardPileEx pile = new CCardPileEx();
		public int _ts;
        
		/// <summary>
		/// The setter stores the enum as its int value in _ts, which is what packMsgBody writes.
		/// </summary>
		public TributeState ts
		{
			get
			{
				return (TributeState)this._ts;
			}
			set
			{
				this._ts = (int)value;
			}
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref user);
			unpackField<CCardPileEx>(ref pile);
			unpackField(ref _ts);
		}

		/// <summary>
		/// Mirrors unpackMsgBody: user, pile, then _ts.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(user);
			packField((object)pile);
			packField(_ts);
		}
	}//class
	 
	public class MsgNewPile : BasePacker
	{
		public const int _SIZE = 120;
		public CCardPileEx pile = new CCardPileEx();
		public byte turn;

		protected override void unpackMsgBody()
		{
			unpackField<CCardPileEx>(ref pile);
			unpackField(ref turn);
		}

		/// <summary>
		/// Prints only turn; the new pile is left out.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}: turn={1}", (object)base.ToString(), (object)this.turn);
		}
	}//

	/* ---------------------------------------------------------------------------
	|  桌子的设置信息 */
	public class MY_TableSetting : BasePacker
	{
		public const int _SIZE = 256;
		/// <summary>
		/// The 256 raw bytes are copied as-is; nothing here interprets them.
		/// </summary>
		public byte[] strDat = new byte[256];

		protected override void unpackMsgBody()
		{
			unpackField(strDat);
		}
	}//class 

	/* 整牌消息 */
	public class MsgTidyCard : BasePacker
	{
		/// <summary>
		/// A single byte, matching the size of 1.
		/// </summary>
		public const int _SIZE = 1;

		public byte bySeconds;
		protected override void unpackMsgBody()
		{
			unpackField(ref bySeconds);
		}

		public override string ToString()
		{
			return String.Format("MsgTidyCard: bySeconds = {0}", bySeconds);
		}
	}//

	public class sTrustPunish : BasePacker
	{
		/// <summary>
		/// Four one-byte fields plus one int: 4 + 4 = 8.
		/// </summary>
		public const int _SIZE = 8;

		public byte nPunishType;	// 惩罚类型
		public byte byTrustUser;	// 托管的用户
		public byte nLeftTimes;	// 剩余次数
		public byte mRes;			// 保留
		public int nLeftDuration;	// 剩余时间

		protected override void unpackMsgBody()
		{
			unpackField(ref nPunishType);
			unpackField(ref byTrustUser);
			unpackField(ref nLeftTimes);
			unpackField(ref mRes);
			unpackField(ref nLeftDuration);
		}

		public override string ToString()
		{
			return String.Format("sTrustPunish: byTrustUser = {0}, nLeftTimes={1}, nLeftDuration={2}, nPunishType={3}"
					, this.byTrustUser, this.nLeftTimes, this.nLeftDuration, this.nPunishType);
		}

	}//



	/*  记牌器 */
	public class sCardDevice : BasePacker
	{
		public const int _SIZE = 28;

		public int effectId;		// 效果
		public int expireTime;		// 结束时间
		public byte user;
		public byte pointNow;
		public byte[] leftCards = new byte[16];

		public sCardDevice() { }

		/// <summary>
		/// leftCards is copied into the existing 16-byte array from index 0: null leaves all zeros,
		/// a shorter array leaves the tail zero, and one longer than 16 makes Array.CopyTo throw
		/// ArgumentException.
		/// </summary>
		public sCardDevice( int effectId, int expireTime = 0, byte user = 0, byte pointNow = 0, byte[] leftCards = null)
		{
			this.effectId = effectId;
			this.expireTime = expireTime;
			this.user = user;
			this.pointNow = pointNow;
			if(leftCards != null)
				leftCards.CopyTo(this.leftCards, 0);
		}

		/// <summary>
		/// Pack and unpack use the same field order, so the two must change together.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(this.effectId);
			packField(this.expireTime);
			packField(this.user);
			packField(this.pointNow);
			packField(this.leftCards);
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref this.effectId);
			unpackField(ref this.expireTime);
			unpackField(ref this.user);
			unpackField(ref this.pointNow);
			unpackField(this.leftCards);
		}

		public override string ToString()
		{
			return String.Format("sCardDevice: effectId = {0}, expireTime={1}, user={2}, pointNow={3},leftCards={4}"
					, effectId, expireTime, user, pointNow, Utils.BytesToString(leftCards));
		}

	}//sCardDevice



	/* 
	|	 听牌数据
	|-----------------------------------------------*/
	public class sTTRunData : BasePacker
	{
		public const int _SIZE = 8;

		/* 当前用户是否听牌 */
		public byte nTTRun;
		public byte user;
		public sCard mingPai = new sCard();	/* 当前明牌 */
		public byte[] mingPaiSeat = new byte[2];

		public sTTRunData() { }
		/// <summary>
		/// mingPaiSeat is copied into the existing two-byte array; null leaves it zeroed and a
		/// longer array makes CopyTo throw.
		/// </summary>
		public sTTRunData(byte nTTRun, byte user, sCard mingPai, byte[] mingPaiSeat)
		{
			this.nTTRun = nTTRun;
			this.user = user;
			this.mingPai = mingPai;
			if(mingPaiSeat != null)
				mingPaiSeat.CopyTo(this.mingPaiSeat, 0);
		}

		/// <summary>
		/// Writes nTTRun, user, mingPai and mingPaiSeat in the same order unpackMsgBody reads them.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(nTTRun);
			packField(user);
			packField((object)this.mingPai);
			packField(mingPaiSeat);
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref nTTRun);
			unpackField(ref user);
			unpackField(ref mingPai);
			unpackField(mingPaiSeat);
		}

		public override string ToString()
		{
			return String.Format("sTTRunData: nTTRun = {0}, user={1}, mingPai={2}, mingPaiSeat={3}"
					, nTTRun, user, mingPai, Utils.BytesToString(mingPaiSeat));
		}
	}



	public class MsgVersion : BasePacker
	{
		/// <summary>
		/// Two ints and four bytes: 4 + 4 + 4 = 12.
		/// </summary>
		public const int _SIZE = 12;

		public int nVersionName;	/* 版本编号 */
		public int nVersionCode;
		public byte mStation;
		public byte mRes1;
		public byte mRes2;
		public byte mRes3;

		protected override void packMsgBody()
		{
			packField(nVersionName);
			packField(nVersionCode);
			packField(mStation);
			packField(mRes1);
			packField(mRes2);
			packField(mRes3);
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref nVersionName);
			unpackField(ref nVersionCode);
			unpackField(ref mStation);
			unpackField(ref mRes1);
			unpackField(ref mRes2);
			unpackField(ref mRes3);
		}

		public override string ToString()
		{
			return String.Format("MsgVersion: mStation = {0}, nVersionName={1}, nVersionCode={2}", mStation, nVersionName, nVersionCode);
		}

	}
    
	public class sConfigGameGD : BasePacker
	{
		/// <summary>
		/// The fields sum to 82 bytes: 1 + 1 + 4 + 1 + 1 + 4 for the scalars up to m_nBaseScore, 12
		/// + 12 for the two int[3] arrays, 12 for the three ints, 2 for the two bytes and 32 for
		/// uint[8].
		/// </summary>
		public const int _SIZE = 82;

		public byte m_byType;
		public byte m_byUser;
		public int  m_bySecond;			// 时间
		public byte m_bySecIdx;			// 时间配置选项
		public byte m_nBaseIdx;         // 底分配置选项
		public uint m_nBaseScore;		// 底分
		public int[] m_nRates = new int[3];
		public int[] m_nTimes = new int[3];
		public int  m_nDefaultTime;
		public int  m_nCanPlayMoney;
		public int  m_nCanPlayRate;
		public byte m_eCanPlayType;
		public byte m_eInGameCanPlayType;
		
		public uint[] m_nReserve = new uint[8];//保留

		/// <summary>
		/// Casts m_byType on each read.
		/// </summary>
		public emConfigType ConfigType
		{
			get
			{
				return (emConfigType)m_byType;
			}
		}

		public override string ToString()
		{
			// m_nReserve[0] and m_nReserve[1] are printed as the play range.
			return string.Format("{0}: type={1}({2}), station={3}/0, m_nBaseScore ={4}, m_nRates ={5}, m_bySecond={6}, play=({7} -- {8})"
			, new object[] { base.ToString(), this.m_byType, this.ConfigType
					,this.m_byUser, m_nBaseScore, m_nRates[0], m_bySecond, m_nReserve[0], m_nReserve[1] });
		}

		/// <summary>
		/// With the all-optional constructor also present, new sConfigGameGD() binds here, since C#
		/// overload resolution prefers a candidate that needs no default arguments.
		/// </summary>
		public sConfigGameGD() { } // for copy build

		/// <summary>
		/// Scalars are assigned directly; the three arrays go through MsgUnknownPacker.ArrayCopy
		/// into the preset arrays rather than replacing them.
		/// </summary>
		public sConfigGameGD(byte byType = 0, byte byUser = 0, int bySecond = 0, byte bySecIdx = 0, 
			byte nBaseIdx = 0, uint nBaseScore = 0, int[] nRates = null, int[] nTimes = null, int nDefaultTime = 0, int nCanPlayMoney = 0, int nCanPlayRate = 0,
			byte eCanPlayType = 0, byte eInGameCanPlayType = 0, uint[] nReserve = null) { //with param package funcion
			this.m_byType = byType;
			this.m_byUser = byUser;
			this.m_bySecond = bySecond;
			this.m_bySecIdx = bySecIdx;
			this.m_nBaseIdx = nBaseIdx;
			this.m_nBaseScore = nBaseScore;
			MsgUnknownPacker.ArrayCopy(nRates, this.m_nRates);
			MsgUnknownPacker.ArrayCopy(nTimes, this.m_nTimes);
			this.m_nDefaultTime = nDefaultTime;
			this.m_nCanPlayMoney = nCanPlayMoney;
			this.m_nCanPlayRate = nCanPlayRate;
			this.m_eCanPlayType = eCanPlayType;
			this.m_eInGameCanPlayType = eInGameCanPlayType;
			MsgUnknownPacker.ArrayCopy(nReserve, this.m_nReserve);
		}//构造

		/// <summary>
		/// Same field order as unpackMsgBody; m_nReserve is written last in both.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(this.m_byType);	
			packField(this.m_byUser);
			packField(this.m_bySecond);
			packField(this.m_bySecIdx);
			packField(this.m_nBaseIdx);
			packField(this.m_nBaseScore);
			packField(this.m_nRates);
			packField(this.m_nTimes);
			packField(this.m_nDefaultTime);
			packField(this.m_nCanPlayMoney);
			packField(this.m_nCanPlayRate);
			packField(this.m_eCanPlayType);
			packField(this.m_eInGameCanPlayType);
			packField(this.m_nReserve);
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref this.m_byType);
			unpackField(ref this.m_byUser);
			unpackField(ref this.m_bySecond);
			unpackField(ref this.m_bySecIdx);
			unpackField(ref this.m_nBaseIdx);
			unpackField(ref this.m_nBaseScore);
			unpackField(this.m_nRates);
			unpackField(this.m_nTimes);
			unpackField(ref this.m_nDefaultTime);
			unpackField(ref this.m_nCanPlayMoney);
			unpackField(ref this.m_nCanPlayRate);
			unpackField(ref this.m_eCanPlayType);
			unpackField(ref this.m_eInGameCanPlayType);
			unpackField(this.m_nReserve);
		}

	}//class


	/* on timer sended by server */
	public class sSetTimerGD : BasePacker
	{
		/// <summary>
		/// The fields sum to 49 if each bool takes one byte: 1 + 4 + 4 + 1 + 1 + 22 + 16.
		/// </summary>
		public const int _SIZE = 49;

		public byte seat;
		public uint timerid;
		public uint second;
		public bool useui;
		public bool pause;
		public byte[] clock = new byte[22];
		public ushort[] reserve = new ushort[8];

		/// <summary>
		/// Every parameter is optional, so this also serves as the parameterless constructor; clock
		/// and reserve are copied into the preset arrays, and longer inputs make CopyTo throw.
		/// </summary>
		public sSetTimerGD(byte seat = 0, ushort timerid = 0, uint second = 0, bool useui = false, bool pause = false, byte[] clock = null
			, ushort[] reserve = null)
		{ //with param package funcion
				this.seat = seat;
				this.timerid = timerid;
				this.second = second;
				this.useui = useui;
				this.pause = pause;
				if(clock != null)
				clock.CopyTo(this.clock , 0);
				if(reserve != null)
				reserve.CopyTo(this.reserve , 0);
		}

		public override string ToString()
		{
			// Only seat and second are printed.
			return string.Format("{0}: seat={1}, seconds={2}", new object[] { base.ToString() ,this.seat, this.second });
		}

		/// <summary>
		/// Pack and unpack share one order, from seat through reserve.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(this.seat);
			packField(this.timerid);
			packField(this.second);
			packField(this.useui);
			packField(this.pause);
			packField(this.clock);
			packField(this.reserve);
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref this.seat);
			unpackField(ref this.timerid);
			unpackField(ref this.second);
			unpackField(ref this.useui);
			unpackField(ref this.pause);
			unpackField(this.clock);
			unpackField<ushort>(this.reserve);
		}
	}//class


	public class sPlayResult : BasePacker
	{
		public const int _SIZE = 1;

		/// <summary>
		/// Set only by unpackMsgBody and exposed read-only through FailReason.
		/// </summary>
		private PlayFailResult _FailReason;

		protected override void unpackMsgBody()
		{
			unpackField(ref this._FailReason);
		}

		public PlayFailResult FailReason
		{
			get
			{
				return _FailReason;
			}
		}

		/// <summary>
		/// Indexed by the raw fail reason, so entry 0 pairs with value 0 and so on up to 4.
		/// </summary>
		private readonly string[] FAIL_INFO = new string[]{
		"玩家打出手中不存在的牌", 
		"玩家出牌不合理(牌型不一致/出牌比之前的牌小)", 
		"玩家在非出牌阶段出牌", 
		"还没轮到该玩家出牌", 
		"牌数据非法"
		};

		public string FailInfo
		{
			get
			{
				// Casts the reason to byte and indexes FAIL_INFO when the value is below 5, e.g. 3
				// returns the fourth message; any value of 5 or more returns "UNKNOWN ERROR"
				// instead of throwing.
				return (byte)_FailReason < 5 ? FAIL_INFO[(byte)_FailReason] : "UNKNOWN ERROR";
			}
		}
	}//class 

}//namespace
