/*
 * Defines the messages for login and special-time prizes, wealth boxes and prize fetching, each a
 * fixed-size BasePacker whose pack or unpack order is its wire layout. A prize-info request goes
 * out, and each reply carries a 1024-byte buffer of award units placed back to back. Daily units
 * hold 5-byte value cells and special-time units hold 6-byte cells, and Items tells them apart by
 * reading a leading category int. UpdateItemsAll merges decoded units into a static collection
 * keyed by the reply's ask ID: replies sharing an ID accumulate, and a new ID starts over. Fetch,
 * box and recover messages then carry the ask ID, category and prize type back and forth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;

namespace Eldeto.Common
{
    #region 服务器包

    /// <summary>
	/// 向服务端请求 领奖时间、各奖项的领取条件
	/// </summary>
	public class WPServer_ReqLoginPriseInfo : BasePacker,ISelfSize
	{
		/// <summary>
		/// A 2-byte game ID plus two 4-byte ints gives 10 bytes, which GetSize reports through
		/// ISelfSize.
		/// </summary>
		public const int _SIZE = 10;
		//当前GameServer应该有个自己的唯一标识，用于判断巻轴是否当前GameServer的对应的巻轴
		public short wGameID;		//对应GameServer的唯一ID
		public uint dwUserID;
		public uint dwUserData;

		protected override void packMsgBody()
		{
			packField(this.wGameID);
			packField(this.dwUserID);
			packField(this.dwUserData);
		}

		public WPServer_ReqLoginPriseInfo()
		{
		}

		public WPServer_ReqLoginPriseInfo(short wGameID, uint dwUserID,uint dwUserData)
		{
			this.wGameID = wGameID;
			this.dwUserID = dwUserID;
			this.dwUserData = dwUserData;
		}

		public override string ToString()
		{
			return String.Format("{0}: gameId={1}, userId={2}, userData={3}",
								 base.ToString(), this.wGameID, this.dwUserID, this.dwUserData);
		}

		public int GetSize()
		{
			return WPServer_ReqLoginPriseInfo._SIZE;
		}
	}

	/// <summary>
	/// 奖项数据中的取值单元
	/// </summary>
	public class PriseCfgVal : BasePacker
	{
		/// <summary>
		/// A 4-byte value followed by a 1-byte flag. This is the cell stride inside
		/// LoginAwardRespUnit's value array.
		/// </summary>
		public const int _SIZE = 4 + 1;

		public int iValue;  //取值
		public byte bAccepted;  //是否可领取

		protected override void unpackMsgBody()
		{
			unpackField(out this.iValue);
			unpackField(out this.bAccepted);
		}

		public int SIZE
		{
			get { return _SIZE; }
		}

		public bool Accepted
		{
			// Any nonzero byte counts as accepted, not only 1.
			get { if (this.bAccepted != 0) { return true; } return false; }
		}
		public override string ToString()
		{
			return String.Format("{0}: iValue={1}, {2}({3})",
								 base.ToString(), this.iValue, this.bAccepted, this.Accepted ? "Accepted" : "Refused");
		}
	}

	/// <summary>
	/// 特殊奖项数据中的取值单元
	/// </summary>
	public class PriseCfgValSpec : BasePacker
	{
		/// <summary>
		/// One id byte more than PriseCfgVal, so each cell takes 6 bytes.
		/// </summary>
		public const int _SIZE = 1+4 + 1;

		public byte id; //A奖、B奖、C奖、D奖、E奖、F奖等取值区别标示
		public int iValue;  //取值
		public byte bAccepted;  //是否可领取

		protected override void unpackMsgBody()
		{
			unpackField(out this.id);
			unpackField(out this.iValue);
			unpackField(out this.bAccepted);
		}

		public int SIZE
		{
			get { return _SIZE; }
		}

		public bool Accepted
		{
			get { if (this.bAccepted != 0) { return true; } return false; }
		}
		public override string ToString()
		{
			return String.Format("{0}: {1}, {2}, {3}({4})",
								 base.ToString(), this.id, this.iValue, this.bAccepted, this.Accepted ? "Accepted" : "Refused");
		}
	}

	/// <summary>
	/// 特殊奖项数据
	/// </summary>
	public class SpecialTimeAwardRespUnit : BasePacker
	{
		/// <summary>
		/// 12 bytes for category, atype and circle (written as 8+4), plus 186 bytes for 31 cells of
		/// 6 bytes, giving 198 in all.
		/// </summary>
		public const int _SIZE = 8+4 + 186;

		public const int MAXCIRCLE = 31;//31圈
		public int category;    //对应SPECIALTIME
		public int atype;   //在category下划分不同类别的奖项
		public int circle;  //圈
		/// <summary>
		/// Sized for MAXCIRCLE cells and always read in full, though only the first circle cells
		/// are decoded.
		/// </summary>
		byte[] cfgval = new byte[(PriseCfgValSpec._SIZE) * MAXCIRCLE];   //取值信息，与iType可以表征具体奖项

		protected override void unpackMsgBody()
		{
			unpackField(out category);
			unpackField(out atype);
			unpackField(out circle);
			unpackField(cfgval);
		}

		public PRISE_CATEGORY Category
		{
			get { return (PRISE_CATEGORY)this.category; }
		}

		public int Size
		{
			// Counts only the meaningful bytes, 12 + circle*6, so circle 5 gives 42. The reply
			// parser steps by SizeAll instead, because every unit occupies its full slot.
			get { return (4 + 4 + 4) + this.circle * (PriseCfgValSpec._SIZE); }
		}

		public int SizeAll
		{
			get { return _SIZE; }
		}

		public List<PriseCfgValSpec> Items
		{
			get
			{
				// Passes circle as the number of cells to decode from the start of cfgval.
				return ItemsHelper.GetItems<PriseCfgValSpec>(cfgval, circle);
			}
		}

		public override string ToString()
		{
			return FmtHelper.ToString(String.Format("{0}: {1}, {2}, {3}",
								 base.ToString(), this.category, this.atype, this.circle), this.Items);
		}
	}

	/// <summary>
	/// 各奖项数据
	/// </summary>
    public class LoginAwardRespUnit : BasePacker
    {
        /// <summary>
        /// Four ints make 16 bytes. Adding 155 bytes for 31 cells of 5 bytes gives 171.
        /// </summary>
        const int SIZE_FIXED = 4 + 4 + 4 + 4;
        public const int _SIZE = SIZE_FIXED + 155;

        public const int MAXCIRCLE = 31;//31圈
        public int category;    //对应PRISE_CATEGORY.DAILY/WEEKLY/MONTHLY
        public int atype;   //本数据单元对应的领奖方式，现有对应EM_PRIZE_FETCH_TYPE.COMMON、EM_PRIZE_FETCH_TYPE.VIP
        public int focusday;    //已经关注的天数
        public int circle;  //圈
        byte[] cfgval = new byte[(PriseCfgVal._SIZE) * MAXCIRCLE];   //取值信息，与iType可以表征具体奖项

        protected override void unpackMsgBody()
        {
            unpackField(out category);
            unpackField(out atype);
            unpackField(out focusday);
            unpackField(out circle);

            unpackField(cfgval);
        }

        public PRISE_CATEGORY Category
        {
            get { return (PRISE_CATEGORY)this.category; }
        }

        public int Size
        {
            // 16 + circle*5, so circle 7 gives 51 meaningful bytes.
            get { return SIZE_FIXED + this.circle * (PriseCfgVal._SIZE); }
        }

        public int SizeAll
        {
            get { return _SIZE; }
        }

        public List<PriseCfgVal> Items
        {
            get
            {
                // Decodes circle cells of PriseCfgVal from the front of cfgval.
                return ItemsHelper.GetItems<PriseCfgVal>(cfgval, circle);
            }
        }

        public override string ToString()
        {
            return FmtHelper.ToString(String.Format("{0}: category={1}({2}), awardType={3}, focusday={4}, circle={5}",
                                 base.ToString(), this.category, this.Category, this.atype, this.focusday, this.circle)
                                 , this.Items);
        }
    }

    public class WPServer_RespLoginPriseInfoAll
    {
        /// <summary>
        /// Static state shared by every reply, holding the units from all pages that carried the
        /// current lAskID.
        /// </summary>
        static ArrayList m_items = new ArrayList();

        public static ArrayList Items
        {
            get { return WPServer_RespLoginPriseInfoAll.m_items; }
        }
        public static byte byState;
        public static byte bIsOrder;
        public static long lAskID;		//询问返回ID：futureApi.GetCurrTime()
        public static uint dwUserID;	//用户ID

        internal static void AddItems(long askId, uint userId,ArrayList lst)
        {
            // A different askId means a new query: earlier items are dropped and the new ID and
            // user are recorded. The same askId appends, so a reply split over several packets
            // builds one list. An askId equal to the initial 0 appends without clearing.
            if(WPServer_RespLoginPriseInfoAll.lAskID != askId)
            {
                m_items.Clear();
                WPServer_RespLoginPriseInfoAll.lAskID = askId;
                WPServer_RespLoginPriseInfoAll.dwUserID = userId;
            }
            m_items.AddRange(lst);
        }
    }

	/// <summary>
	/// 发送各奖项的领取条件
	/// </summary>
	public class WPServer_RespLoginPriseInfo : BasePacker
	{
		/// <summary>
		/// 1+1+8+4 header bytes plus the 1024-byte unit buffer gives 1038.
		/// </summary>
		public const int _SIZE = 1+1+8+4 + 1024;
		public byte byState;
		public byte bIsOrder;
		public long lAskID;		//询问返回ID：futureApi.GetCurrTime()
		public uint dwUserID;	//用户ID
		byte[] strBuff = new byte[1024];		//固定长度

		protected override void unpackMsgBody()
		{
			unpackField(out byState);
			unpackField(out bIsOrder);
			unpackField(out lAskID);
			unpackField(out dwUserID);
			unpackField(strBuff);
		}

		bool IsOrder
		{
			get { if (this.bIsOrder != 0) { return true; } return false; }
		}

		bool IsEnd
		{
			// Bit 0x08 of byState marks the last page, and bit 0x02 below marks the first, so a
			// state of 0x0A sets both.
			get { return ((this.byState & 0x08) != 0); }
		}

		bool IsBegin
		{
			get { return ((this.byState & 0x02) != 0); }
		}

		public int UpdateItemsAll()
		{
			// Decodes this page's buffer and merges it in. Returns the size of the whole
			// accumulated list, not just this page.
			WPServer_RespLoginPriseInfoAll.AddItems(this.lAskID, this.dwUserID, this.Items);
			return WPServer_RespLoginPriseInfoAll.Items.Count;
		}
		public ArrayList Items
		{
			get
			{
				// A new list is built on every read, so ToString and UpdateItemsAll each decode
				// the buffer again.
				ArrayList arr = new ArrayList();
				int offset = 0;
				int unitSize = 0;
				object oUnit = null;
				// The walk ends when offset reaches 1024, or earlier at the first unknown
				// category.
				while (offset < 1024)
				{
					// The first 4 bytes of each unit give its category, which picks the decoder.
					// Any other value, zero padding included, stops the walk and returns the units
					// found so far.
					switch (Utils.GetInt(this.strBuff, offset))
					{
						case (int)PRISE_CATEGORY.DAILY:
							oUnit = Utils.BytesToStruct(strBuff, typeof(LoginAwardRespUnit), offset);
							arr.Add(oUnit);
							// Steps by the full 171-byte slot rather than Size, so daily units
							// start at 0, 171, 342 and so on.
							unitSize = ((LoginAwardRespUnit)oUnit).SizeAll;
							break;
						case (int)PRISE_CATEGORY.SPECIALTIME:
							oUnit = Utils.BytesToStruct(strBuff, typeof(SpecialTimeAwardRespUnit), offset);
							arr.Add(oUnit);
							// Special-time units take 198-byte slots, so a daily unit followed by
							// one of these puts the next unit at 369.
							unitSize = ((SpecialTimeAwardRespUnit)oUnit).SizeAll;
							break;
						default:
							return arr;
					}
					offset += unitSize;
				}
				return arr;
			}
		}

		

		public override string ToString()
		{
			return FmtHelper.ToString(String.Format("{0}: state={1}, isOrder={2}, askID={3}, userId={4}",
								 base.ToString(), this.byState, this.bIsOrder, this.lAskID, this.dwUserID),
								 this.Items);
		}

	}

	/// <summary>
	/// 点击财富宝箱
	/// 长度 12
	/// </summary>
	public class WPServer_ClickWealthBox : BasePacker
	{
		/// <summary>
		/// 2+2+4+4 = 12 bytes, packed in field order.
		/// </summary>
		public const int _SIZE = 2+ 2+ 4 +4;
		// GameID
		public ushort wGameID;
		// RoomID
		public ushort wRoomID;
		// serverId
		public uint dwServerID;
		// UserID
		public uint dwUserID;

		protected override void packMsgBody()
		{
			packField(this.wGameID);
			packField(this.wRoomID);
			packField(this.dwServerID);
			packField(this.dwUserID);
		}

		public WPServer_ClickWealthBox()
		{
		}

		public WPServer_ClickWealthBox(ushort gameID, ushort roomID, uint serverID, uint userID)
		{
			this.wGameID = gameID;
			this.wRoomID = roomID;
			this.dwServerID = serverID;
			this.dwUserID = userID;
		}

		public override string ToString()
		{
			return String.Format("{0}: wGameID={1}, wRoomID={2}, dwServerID={3}, dwUserID={4}",
								 base.ToString(), this.wGameID, this.wRoomID, this.dwServerID, this.dwUserID);
		}
	}

	/// <summary>
	/// 点击财富宝箱应答
	/// </summary>
	public class WPServer_WealthBoxResp : BasePacker
	{
		/// <summary>
		/// 4 + 8 + four 4-byte ints gives 28 bytes.
		/// </summary>
		public const int _SIZE = 4 + 8 + 4 + 4 + 4 + 4;

		public uint dwUserID;		//用户ID
		public long lAskID;		//询问返回ID：futureApi.GetCurrTime()
		public int iCategory;   //宝箱产生时对应的PRISE_CATEGORY
		public int iPriseType;	//对应的数据类型：当天剩余倒计时对应EM_MONEY_TYPE.InstantTime
		public int iPriseNum;	//对应的数据量：当天剩余倒计时(±1秒误差)
		public int iTimeRemain;

		protected override void unpackMsgBody()
		{
			unpackField(out dwUserID);
			unpackField(out lAskID);
			unpackField(out iCategory);
			unpackField(out iPriseType);
			unpackField(out iPriseNum);
			unpackField(out iTimeRemain);
		}

		public EM_MONEY_TYPE PriseType
		{
			// A plain cast with no range check, so an unknown number becomes an unnamed enum value
			// instead of failing.
			get { return (EM_MONEY_TYPE)this.iPriseType; }
		}

		public PRISE_CATEGORY PriseCategory
		{
			get { return (PRISE_CATEGORY)this.iCategory; }
		}

		public override string ToString()
		{
			return String.Format("{0}: userId={1}, askId={2}, iCategory={3}({4}), iPriseType={5}({6}), iPrizeNum={7}, timeRemain={8}",
								 base.ToString(), this.dwUserID, this.lAskID, this.iCategory, this.PriseCategory, this.iPriseType, this.PriseType, this.iPriseNum, this.iTimeRemain);
		}
	}

	/// <summary>
	/// 请求领取奖励
	/// </summary>
	public class WPServer_FetchPrise : BasePacker
	{
		/// <summary>
		/// 4 + 8 + three 4-byte ints gives 24 bytes.
		/// </summary>
		public const int _SIZE = 4 + 8 + 4 + 4 + 4;

		public uint dwUserID;		//用户ID
		public long lAskID;		//询问返回ID：futureApi.GetCurrTime()
		public int iCategory;   //奖励产生时对应的PRISE_CATEGORY
		public int iPriseType;	//对应的数据类型：iCategory==PRISE_CATEGORY.PASSIVE时， COIN/SCORE/EXPERIENCE/MEDAL等，其它情况皆为DRAW
		public int iPriseNum;	//对应的数据量：当天剩余倒计时(±1秒误差)

		protected override void packMsgBody()
		{
			packField(this.dwUserID);
			packField(this.lAskID);
			packField(this.iCategory);
			packField(this.iPriseType);
			packField(this.iPriseNum);
		}

		public EM_MONEY_TYPE PriseType
		{
			get { return (EM_MONEY_TYPE)this.iPriseType; }
		}

		public PRISE_CATEGORY PriseCategory
		{
			get { return (PRISE_CATEGORY)this.iCategory; }
		}

		public WPServer_FetchPrise()
		{ }

		/// <summary>
		/// The enum arguments are stored as their int values, since the wire fields are ints.
		/// </summary>
		public WPServer_FetchPrise(uint userId, long askID,PRISE_CATEGORY category, EM_MONEY_TYPE priseType, int priseNum)
		{
			this.dwUserID = userId;
			this.lAskID = askID;
			this.iCategory = (int)category;
			this.iPriseType = (int)priseType;
			this.iPriseNum = priseNum;
		}

		public override string ToString()
		{
			return String.Format("{0}: userId={1}, askId={2}, category={3}({4}), prise={5}({6})/{7}",
								 base.ToString(), this.dwUserID, this.lAskID, this.iCategory, this.PriseCategory, this.iPriseType, this.PriseType, this.iPriseNum);
		}
	}

	/// <summary>
	/// 领取奖励应答包
	/// </summary>
	public class WPServer_FetchPriseResp : BasePacker
	{
		/// <summary>
		/// 28 bytes, the same layout as the fetch request plus a trailing 4-byte result.
		/// </summary>
		public const int _SIZE = 4 + 8 + 4 + 4 + 4 + 4;

		/// <summary>
		/// Zero is success and every error is negative.
		/// </summary>
		public enum RESULT
		{
			SUCCESS = 0,
			ERR_ASKID_ILLEGAL = -1,//askId非法
			ERR_EXPECT_STATE = -2,//领取状态非法
			ERR_CURRENCY = -3,//货币非法
			ERR_HAVE_TAKEN = -4,//该时期已经领取过
			ERR_GAMEID_LOST = -5,//领取巻轴对应的GameServer已经更新，该巻轴无效
			ERR_TIME_ILLEGAL = -6,//未到时期
			ERR_INNER_ACTION = -7,//服务器领取内部出错
		}

		public uint dwUserID;		//用户ID
		public long lAskID;		//询问返回ID：futureApi.GetCurrTime()
		public int iCategory;   //奖励产生时对应的PRISE_CATEGORY
		public int iPriseType;	//对应的数据类型：iCategory==PRISE_CATEGORY.PASSIVE时，COIN/SCORE/EXPERIENCE/MEDAL等，其它情况皆为DRAW
		public int iPriseNum;	//对应的数据量：当天剩余倒计时(±1秒误差)
		public int iResult;		//领取结果

		protected override void unpackMsgBody()
		{
			unpackField(out dwUserID);
			unpackField(out lAskID);
			unpackField(out iCategory);
			unpackField(out iPriseType);
			unpackField(out iPriseNum);
			unpackField(out iResult);
		}

		public RESULT Result
		{
			get { return (RESULT)this.iResult; }
		}

		public bool Success
		{
			// True only for 0. Any other value, including numbers RESULT does not name, counts as
			// failure.
			get { return this.Result == RESULT.SUCCESS; }
		}

		public PRISE_CATEGORY Category
		{
			get { return (PRISE_CATEGORY)this.iCategory; }
		}

		public EM_MONEY_TYPE PriseType
		{
			get { return (EM_MONEY_TYPE)this.iPriseType; }
		}

		public override string ToString()
		{
			return String.Format("{0}: {1}, {2}, {3}({4}), {5}({6}), {7}, {8}({9})",
								 base.ToString(), this.dwUserID, this.lAskID, this.iCategory, this.Category, this.iPriseType, this.PriseType, this.iPriseNum, this.iResult, this.Result);
		}
	}

	/// <summary>
	/// 继续?连续领取奖励(多级奖励)
	/// </summary>
	public class WPServer_FetchPriseAck : BasePacker
	{
		/// <summary>
		/// 1 + 4 + 8 + six 4-byte ints gives 37 bytes.
		/// </summary>
		public const int _SIZE =1+ 4 + 8 + 4 + 4 + 4+ 4 + 4 + 4;

		public byte bContinued;//是否此超级奖领取完毕才继续其它玩法奖励
		public uint dwUserID;		//用户ID
		public long lAskID;		//询问返回ID：futureApi.GetCurrTime()
		public int iCategory;   //目前奖励对应的PRISE_CATEGORY
		public int iPreCategory;   //上次奖励对应的PRISE_CATEGORY
		public int iPrePriseType;	//对应的数据类型：iCategory==PRISE_CATEGORY.PASSIVE时，COIN/SCORE/EXPERIENCE/MEDAL等，其它情况皆为DRAW
		public int iPrePriseNum;	//对应的数据量：当天剩余倒计时(±1秒误差)
		public int iPriseType;	//目前对应的数据类型：iCategory==PRISE_CATEGORY.PASSIVE时，COIN/SCORE/EXPERIENCE/MEDAL等，其它情况皆为DRAW
		public int iPriseNum;	//目前对应的数据量：当天剩余倒计时(±1秒误差)

		protected override void packMsgBody()
		{
			packField(this.bContinued);
			packField(this.dwUserID);
			packField(this.lAskID);
			packField(this.iCategory);
			packField(this.iPreCategory);
			packField(this.iPrePriseType);
			packField(this.iPrePriseNum);
			packField(this.iPriseType);
			packField(this.iPriseNum);
		}


		public bool Continued
		{
			// Any nonzero byte reads as true.
			get { return (this.bContinued != 0); }
		}
	}

	public class WPServer_RecoverCury : BasePacker
	{
		/// <summary>
		/// 8 + four 4-byte ints gives 24 bytes. Unlike the other replies, this one has no user ID
		/// and starts with lAskID.
		/// </summary>
		public const int _SIZE =  8 + 4 + 4 + 4+4;

		public long lAskID;		//询问返回ID：futureApi.GetCurrTime()
		public int iValvecrny;
		public int iCategory;   //奖励产生时对应的PRISE_CATEGORY
		public int iPriseType;	//对应的数据类型：iCategory==PRISE_CATEGORY.PASSIVE时， COIN/SCORE/EXPERIENCE/MEDAL等，其它情况皆为DRAW
		public int iPriseNum;	//对应的数据量：当天剩余倒计时(±1秒误差)

		protected override void unpackMsgBody()
		{
			unpackField(out lAskID);
			unpackField(out iValvecrny);
			unpackField(out iCategory);
			unpackField(out iPriseType);
			unpackField(out iPriseNum);
		}

		public override string ToString()
		{
			return string.Format("WPServer_RecoverCury.ToString: base={0},lAskID={1}, iValvecrny={2},iCategory={3},iPriseType={4},iPriseNum={5}",
								 base.ToString(), this.lAskID, this.iValvecrny, this.iCategory, this.iPriseType, this.iPriseNum);

		}

	}
	#endregion
}
