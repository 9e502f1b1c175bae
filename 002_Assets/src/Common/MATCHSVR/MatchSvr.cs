/*
 * Defines fixed-layout binary messages exchanged with a match server and a platform server.
 * Request classes fill their fields and write them in a fixed order through packField. Response
 * and item classes read fields back through unpackField, in the order the wire layout requires.
 * Each class's _SIZE records its byte length, and item types implementing ISelfSize report how
 * many bytes one entry occupies. Lists arrive either inside HeadBodyTail containers, with flag,
 * count and a raw buffer, or as count-prefixed runs decoded by ItemsHelper with a shared offset.
 * Variable-length entries, such as a match entry carrying award ranks, name and description, work
 * out their size from lengths read off the wire.
 */
using System;
using System.Collections.Generic;
namespace Eldeto.Common
{
	public class WPServer_MatchServerList_Req : BasePacker
	{
		/// <summary>
		/// 50 bytes is the fixed TGID buffer, and packField writes all of it whatever the string
		/// length, so the body stays 50 bytes.
		/// </summary>
		public const int _SIZE = 50; // 总字节数
		/// <summary>
		/// Encodes the string to UTF-8 and copies it into the front of the buffer. A string longer
		/// than 50 encoded bytes makes CopyTo throw. Bytes past a shorter string are left
		/// unchanged, which is zero on a fresh instance.
		/// </summary>
		public string TGID { set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTGID, 0); } }
		byte[] strTGID = new byte[_SIZE];
		public WPServer_MatchServerList_Req() { }
		public WPServer_MatchServerList_Req(string tgid) { TGID = tgid; }
		protected override void packMsgBody()
		{
			packField(strTGID);
		}
	}

	public class WPServer_UserEffectList_Req : BasePacker
	{
		/// <summary>
		/// A single int, so the body is 4 bytes.
		/// </summary>
		public const int _SIZE = 4;
		public int iTargetUserID;	// 目标userid
		public WPServer_UserEffectList_Req(int userId) { iTargetUserID = userId; }
		protected override void packMsgBody()
		{
			packField(iTargetUserID);
		}
	}

	public class WPServer_Notice_Req : BasePacker
	{
		/// <summary>
		/// Four ints of 4 bytes each, packed as userID, gameID, curIndex, version, giving 16 bytes.
		/// </summary>
		public const int _SIZE = 16;
		public int iUserID;
		public int iGameID;
		public int iCurIndex;
		public int iVersion;
		public WPServer_Notice_Req() { }
		public WPServer_Notice_Req(int userID, int gameID, int curIndex, int version)
		{
			iUserID = userID;
			iGameID = gameID;
			iCurIndex = curIndex;
			iVersion = version;
		}
		protected override void packMsgBody()
		{
			packField(iUserID);
			packField(iGameID);
			packField(iCurIndex);
			packField(iVersion);
		}
		public override string ToString() 
		{ 
			return string.Format("{0}: userId={1}, gameId={2}, curIndex={3}, version={4}", base.ToString(), iUserID, iGameID, iCurIndex, iVersion); 
		}
	}
	public class WP_Notice_Node : BasePacker, ISelfSize
	{
		/// <summary>
		/// 48 * 2 covers time and title, 384 covers the body, two ints add 8 and four single bytes
		/// add 4, so each node is 96 + 384 + 8 + 4 = 492 bytes.
		/// </summary>
		public const int _SIZE = (int)EM_NOTICE_LEN.TITLE * 2 + (int)EM_NOTICE_LEN.BODY + sizeof(int) * 2 + sizeof(byte) * 4;
		private enum EM_NOTICE_LEN : int
		{
			TITLE = 48, 
			BODY = 384,
		}
		public int iIndex;//通知下标
		public int iNoticeId;//热点通知ID
		private byte bySendType;//显示平台 EM_SOURCE_TYPE
		private byte byShowType;//显示类型 EM_SHOW_TYPE
		private byte byUserData0;
		private byte byUserData1;
		private byte[] strTime = new byte[(int)EM_NOTICE_LEN.TITLE];
		private byte[] strTitle = new byte[(int)EM_NOTICE_LEN.TITLE];
		private byte[] strBody = new byte[(int)EM_NOTICE_LEN.BODY];
		public string Time { get { return Utils.Utf8BytesToUtf8String(strTime); } }
		public string Title { get { return Utils.Utf8BytesToUtf8String(strTitle); } }
		public string Body { get { return Utils.Utf8BytesToUtf8String(strBody); } }
		public EM_SOURCE_TYPE SourceType { get { return (EM_SOURCE_TYPE)bySendType; } }
		public EM_SHOW_TYPE ShowType { get { return (EM_SHOW_TYPE)byShowType; } }
		public override string ToString() 
		{
			return string.Format("{0}: index={1}, id={2}, {3}, {4}, time={5}, title={6}, body={7}", base.ToString(), iIndex, iNoticeId, SourceType, ShowType, Time, Title, Body); 
		}
		/// <summary>
		/// Read order must match the wire layout: two ints, four bytes, then the time, title and
		/// body buffers. Swapping any step shifts every later field.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref iIndex);
			unpackField(ref iNoticeId);
			unpackField(ref bySendType);
			unpackField(ref byShowType);
			unpackField(ref byUserData0);
			unpackField(ref byUserData1);
			unpackField(strTime);
			unpackField(strTitle);
			unpackField(strBody);
		}
		/// <summary>
		/// The size is constant per node, so a list helper can step 492 bytes per item.
		/// </summary>
		public int GetSize() { return _SIZE; }
	}
	public class WPServer_Notice_Resp : HeadBodyTail<WP_Notice_Node>
	{
		public const int _SIZE = 1024; // 总字节数
		private const int LOCAL_ARR_LEN = 1000;
		public int iUserID;
		protected override void unpackMsgBody()
		{
			// flag and bNum are inherited from HeadBodyTail and are read before the user id. The
			// rest of the body lands in the inherited buff.
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(ref iUserID);
			unpackField(buff);
		}
		public override string ToString()
		{
			return string.Format("{0}: userId={1}, {2}", base.ToString(), iUserID, FmtHelper.ToString<WP_Notice_Node>("ItemsSorted: ", ItemsSorted, true));
		}
		/// <summary>
		/// Sorts the inherited Items list in place with NodeComparer and returns that same list, so
		/// later reads of Items also see the sorted order.
		/// </summary>
		public List<WP_Notice_Node> ItemsSorted {
			get
			{
				NodeComparer comparer = new NodeComparer();
				Items.Sort(comparer);
				return Items;
			}
		}
		class NodeComparer: IComparer<WP_Notice_Node>
		{
			/// <summary>
			/// Sorts descending by iIndex: indexes 5 and 2 give -1, which puts 5 first. Equal
			/// indexes compare as 0, and List.Sort is not stable, so their relative order may
			/// change.
			/// </summary>
			public int Compare (WP_Notice_Node x, WP_Notice_Node y)
			{
				if (x.iIndex == y.iIndex)
					return 0;
				else if (x.iIndex > y.iIndex)
					return -1;//reverse order, larger first
				else
					return 1;
			}
		}
	}
	public class WPServer_BroadcastEX_Msg : BasePacker
	{
		/// <summary>
		/// One chat-type byte, three ints (12 bytes) and the 384-byte text give 1 + 12 + 384 = 397.
		/// </summary>
		public const int _SIZE = 397;
		public enum EM_CHAT_TYPE : int
		{
			SYSTEM,//系统消息
			BUGLE,//弹弹MESSAGE
			SINGLE,//赠送道具
			POPUP,//LogIn  
			POP_EX,//LogIn
			POP_QUIT,//LogOut
		}
		private const int LOCAL_MES_LEN = 384;
		public byte byChatType;
		public int iTime;
		public int iUserData0;
		public int iUserData1;
		private byte[] strInfo = new byte[LOCAL_MES_LEN];
		public EM_CHAT_TYPE ChatType { get { return (EM_CHAT_TYPE)byChatType; } }
		public string Body { get { return Utils.Utf8BytesToUtf8String(strInfo); } }
		/// <summary>
		/// Reinterprets the first user-data int as unsigned, so -1 reads as 4294967295.
		/// </summary>
		public uint UserId { get { return (uint)iUserData0; } }
		public override string ToString() 
		{ 
			return string.Format("{0}: {1}({2}), iTime={3}, uid={4}, {5}, {6}", base.ToString(), byChatType, ChatType, iTime, iUserData0, iUserData1, Body); 
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref byChatType);
			unpackField(ref iTime);
			unpackField(ref iUserData0);
			unpackField(ref iUserData1);
			unpackField(strInfo);
		}
	}
	public class WPServer_UseItemReqWithStr : BasePacker
	{
		/// <summary>
		/// A 4-byte item id plus the 256-byte parameter buffer.
		/// </summary>
		public const int _SIZE = 260;
		private const int CHAT_DATA_LEN = 256;
		public int iItemID;
		private byte[] strParam = new byte[CHAT_DATA_LEN];
		public string Param { set { Utils.ArrayCopy(value, strParam); } }
		public WPServer_UseItemReqWithStr(int itemId, string param)
		{
			iItemID = itemId;
			Param = param;
		}
		/// <summary>
		/// The whole 256-byte parameter buffer is packed after the item id, whatever the parameter
		/// length.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(iItemID);
			packField(strParam);
		}
	}

	public class MatchSvr_MatchEntryReq : BasePacker
	{
		/// <summary>
		/// A 4-byte user id, a 2-byte game id and the 64-byte channel buffer give 70 bytes.
		/// </summary>
		public const int _SIZE = 70;
		public uint dwUserID;
		public ushort wGameID;
		private byte[] strTGID = new byte[64];
		/// <summary>
		/// The setter throws if the UTF-8 encoding exceeds 64 bytes. The getter decodes the whole
		/// buffer.
		/// </summary>
		public string ChannelName { get { return Utils.Utf8BytesToUtf8String(strTGID); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTGID, 0); } }
		/// <summary>
		/// TGID and ChannelName read and write the same 64-byte buffer.
		/// </summary>
		public string TGID { get { return ChannelName; } set { ChannelName = value; } }
		public MatchSvr_MatchEntryReq(uint userId, ushort gameId, string channelName)
		{
			dwUserID = userId;
			wGameID = gameId;
			ChannelName = channelName;
		}
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(wGameID);
			packField(strTGID);
		}
		public override string ToString() 
		{ 
			return string.Format("{0}: {1}, {2}, {3}", base.ToString(), dwUserID, wGameID, ChannelName); 
		}
	}

	public class MatchSvr_MatchEntryListResp : HeadBodyTail<MatchEntry>
	{
		public const int _SIZE = 1024;		//总字节数
		public uint dwUserID;
		protected override void unpackMsgBody()
		{
			// Unlike the notice response, this message carries the user id before flag and bNum.
			unpackField(ref dwUserID);
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(buff);
		}
		public override string ToString()
		{
			return string.Format("{0}: userId={1} ", base.ToString(), dwUserID);
		}
	}

	public class MatchSignUpUnit : BasePacker, ISelfSize
	{
		/// <summary>
		/// 1 + 4 + 4 + 32 + 1 = 42 bytes per sign-up unit.
		/// </summary>
		public const int _SIZE = 1 + sizeof(int) + sizeof(int) + LOCAL_MAX_NAME + sizeof(bool);
		private const int LOCAL_MAX_NAME = 32;
		public byte cType;
		public int cID;
		public int cNum;
		private byte[] strName = new byte[LOCAL_MAX_NAME];
		public bool isConsume;

		protected override void unpackMsgBody()
		{
			// isConsume is read before the name buffer, so the wire order differs from the order
			// the fields are declared in.
			unpackField(ref cType);
			unpackField(ref cID);
			unpackField(ref cNum);
			unpackField(ref isConsume);
			unpackField(strName);
		}
		public eGameUnitType GameUnitType { get { return (eGameUnitType)cType; } }
		public string Name { get { return Utils.Utf8BytesToUtf8String(strName); } }
		public int GetSize() { return _SIZE; }
		public override string ToString()
		{
			return string.Format("{0}: {1}({2}), id={3}, num={4}, isConsume={5}, {6}", base.ToString(), cType, GameUnitType, cID, cNum, isConsume, Name);
		}
	}
	public class MatchTime: BasePacker, ISelfSize
	{
		/// <summary>
		/// A 2-byte year and five single bytes give 7.
		/// </summary>
		public const int _SIZE = 2 + 1 + 1 + 1 + 1 + 1;
		public ushort year;
		public byte month;
		public byte day;
		public byte hour;
		public byte minute;
		public byte week;
		public override string ToString()
		{
			return string.Format("{0}: {1}-{2}-{3} {4}:{5}, {6}", base.ToString(), year, month, day, hour, minute, week);
		}
		/// <summary>
		/// A time counts as valid when hour or minute is non-zero, so exactly 00:00 counts as
		/// invalid whatever the date.
		/// </summary>
		public bool	IsValid { get { return (hour != 0 || minute != 0); } }
		protected override void unpackMsgBody()
		{
			unpackField(ref year);
			unpackField(ref month);
			unpackField(ref day);
			unpackField(ref hour);
			unpackField(ref minute);
			unpackField(ref week);
		}
		public int GetSize()
		{
			return _SIZE;
		}
	}
	public class MatchAwardUnit : BasePacker, ISelfSize
	{
		/// <summary>
		/// 1 + 2 + 4 + 32 = 39 bytes per award.
		/// </summary>
		public const int _SIZE = 1 + sizeof(ushort) + sizeof(int) + LOCAL_MAX_NAME;
		private const int LOCAL_MAX_NAME = 32;
		public byte aType;
		public ushort aID;
		public int aNum;
		private byte[] strName = new byte[LOCAL_MAX_NAME];

		protected override void unpackMsgBody()
		{
			unpackField(ref aType);
			unpackField(ref aID);
			unpackField(ref aNum);
			unpackField(strName);
		}
		public eGameUnitType GameUnitType { get { return (eGameUnitType)aType; } }
		public string Name { get { return Utils.Utf8BytesToUtf8String(strName); } }
		public override string ToString()
		{
			return string.Format("{0}: {1}({2}), {3}, {4}, {5}", base.ToString(), aType, GameUnitType, aID, aNum, Name);
		}
		public int GetSize() { return _SIZE; }
	}
	public class MatchAwardRankUnit : BasePacker, ISelfSize
	{
		/// <summary>
		/// The maximum size: the 512-byte award area plus 5 fixed bytes gives 517.
		/// </summary>
		public const int _SIZE = 512 + sizeof(ushort) * 2 + sizeof(byte);
		const int SIZE_FIXED = sizeof(ushort) * 2 + sizeof(byte);
		public ushort rankMin;
		public ushort rankMax;
		public byte awardNum;
		/// <summary>
		/// Raw award bytes. Only the first awardNum * 39 bytes form entries.
		/// </summary>
		private byte[] awardList = new byte[512];
		protected override void unpackMsgBody()
		{
			unpackField(ref rankMin);
			unpackField(ref rankMax);
			unpackField(ref awardNum);
			unpackField(awardList);
		}
		/// <summary>
		/// Decodes awardNum MatchAwardUnit entries from the raw award bytes on each access.
		/// </summary>
		public List<MatchAwardUnit> Items { get { return ItemsHelper.GetItems<MatchAwardUnit>(awardList, awardNum); } }
		/// <summary>
		/// The actual occupied size, used when walking a buffer instead of the 517 maximum. With
		/// awardNum 3, this gives 5 + 3 * 39 = 122 bytes.
		/// </summary>
		public int GetSize() { return (SIZE_FIXED + awardNum * MatchAwardUnit._SIZE); }
		public override string ToString()
		{
			return FmtHelper.ToString<MatchAwardUnit>(string.Format("{0}: min={1}, max={2}", base.ToString(), rankMin, rankMax), Items, true);
		}
	}
	public class MatchEntryData : ISelfSize
	{
		/// <summary>
		/// Accumulates the bytes the constructor consumes, so GetSize reports the entry's real
		/// encoded length.
		/// </summary>
		int offset = 0;
		byte nameLen;
		byte[] sName;
		byte descLen;
		byte[] sDesc;
		public List<MatchAwardRankUnit> AwardRList;
		public int GetSize() { return offset; }
		public string MatchName { get { return Utils.Utf8BytesToUtf8String(sName); } }
		public string SimpleDesc { get { return Utils.Utf8BytesToUtf8String(sDesc); } }
		/// <summary>
		/// The parameterless form leaves the award list and the name and description arrays null.
		/// </summary>
		public MatchEntryData() { }
		public MatchEntryData(byte[] data, int dataLen)
		{
			offset = 0;
			// Reads, in order, a count-prefixed award rank list, then the name length and bytes,
			// then the description length and bytes. Each call advances the shared offset.
			AwardRList = ItemsHelper.GetItemsWithCntVar<MatchAwardRankUnit>(data, dataLen, ref offset);
			BasePacker.UnpackLenAndData(data, ref offset, ref nameLen, ref sName);
			BasePacker.UnpackLenAndData(data, ref offset, ref descLen, ref sDesc);
		}
		public override string ToString()
		{
			return FmtHelper.ToString<MatchAwardRankUnit>(string.Format("{0}: [{1}]{2}, [{3}]{4}", base.ToString(), nameLen, MatchName, descLen, SimpleDesc), AwardRList, true);
		}
	}

	public class MatchEntry : VarUnitDataContainer<MatchEntryData>, ISelfSize
	{
		/// <summary>
		/// 1008 is the fixed _SIZE, but GetSize uses the buffLen read from the wire instead.
		/// </summary>
		public const int _SIZE = 1008;
		/// <summary>
		/// A 4-byte id, the eType and isOpen bytes, and the 2-byte buffLen give 8 bytes.
		/// </summary>
		const int SIZE_FIXED = sizeof(uint) + sizeof(byte) * 2 + sizeof(ushort) * 1;
		public uint entryID;
		public byte eType;
		public bool isOpen;
		public ushort buffLen;
		/// <summary>
		/// A buffLen of 100 gives 8 + 100 = 108 bytes for this entry.
		/// </summary>
		public override int GetSize() { return SIZE_FIXED + buffLen; }
		public override string ToString() 
	    {
			return string.Format("{0}: {1}, {2}({3}), {4}, {5}, {6}",
				base.ToString(), entryID, eType, MatchType, isOpen, buffLen, UnitData);
		}
		public emMatchType MatchType { get { return (emMatchType)eType; } }
		protected override void unpackMsgBody()
		{
			unpackField(ref entryID);
			unpackField(ref eType);
			unpackField(ref isOpen);
			unpackField(ref buffLen);
			unpackField(buff);
		}
		/// <summary>
		/// Exposes the UnitData held by VarUnitDataContainer.
		/// </summary>
		public MatchEntryData EntryData { get { return UnitData; } }
	}

	public class MatchSvr_MatchDetailReq : BasePacker
	{
		/// <summary>
		/// Two uints, 8 bytes.
		/// </summary>
		public const int _SIZE = 8;
		public uint dwUserID;
		public uint entryID;
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(entryID);
		}
		public MatchSvr_MatchDetailReq(uint userId, uint entryId)
		{
			dwUserID = userId;
			entryID = entryId;
		}
	}

	public class MatchSvr_MatchDetailRespData
	{
		public List<MatchTime> StartTimeList;
		public List<MatchSignUpUnit> SignUpList;
		public List<MatchAwardRankUnit> AwardRList;
		public MatchSvr_MatchDetailRespData(byte[] data, int dataLen)
		{
			int offset = 0;
			// Three count-prefixed lists are read back to back, in this order: start times,
			// sign-up units, award ranks. They share one offset, so the order must match the
			// layout.
			StartTimeList = ItemsHelper.GetItemsWithCntVar<MatchTime>(data, dataLen, ref offset);
			SignUpList = ItemsHelper.GetItemsWithCntVar<MatchSignUpUnit>(data, dataLen, ref offset);
			AwardRList = ItemsHelper.GetItemsWithCntVar<MatchAwardRankUnit>(data, dataLen, ref offset);
		}
		public override string ToString()
		{
			return string.Format("{0}: {1}, {2}, {3}, [x]x", base.ToString()+Environment.NewLine, 
				FmtHelper.ToString<MatchTime>("StartTime", StartTimeList, true), 
				FmtHelper.ToString<MatchSignUpUnit>("SignUp", SignUpList, true), 
				FmtHelper.ToString<MatchAwardRankUnit>("AwardR", AwardRList, true)
				);
		}
	}
}
