/*
 * Request and reply messages for the match server: the entry tree (top level and sub level), a
 * match's rule text, entry status counts and sign-up details. Request classes override packMsgBody
 * and reply classes override unpackMsgBody, and the order of the packField/unpackField calls is
 * the wire layout, so moving a line changes the format. List replies derive from HeadBodyTail<T>:
 * they read a header with flag and bNum, then buff, which holds bNum entries of T packed back to
 * back. Each entry type implements ISelfSize so it can report how many bytes it takes.
 * MatchEntrySub also has a variable part that is parsed into MatchEntrySubData and exposed through
 * UnitData.
 */
using System;
using System.Collections.Generic;
using DnD;
using Utility;

using CSBYTE = System.Byte;
using CSDATETIME = System.UInt32;
using CSLONG = System.Int32;
using CSUSHORT = System.UInt16;
using ULONG = System.UInt32;
using CSULONG = System.UInt32;


namespace Eldeto.Common
{
	#region MatchSvr_MatchEntryTopReq

	/// <summary>
	/// 资源ID、赛事类型 ----> TOP结构列表
	///	DWORD	dwUserID;	//查询用户ID，可为0，此时dwItemID必须有效，获取DNS项无效
	///	WORD	wGameID;	//资源ID,若wTopType=0xff且dwUserID=0，则返回DNS项
	///	WORD	wVersion;
	///	char	strTGID[64];//推广渠道ID
	/// </summary>
	public class MatchSvr_MatchEntryTopReq : BasePacker
	{
		/// <summary>
		/// 4 (dwUserID) + 2 (wGameID) + 2 (wVersion) + 64 (strTGID) = 72. This is the same order
		/// that packMsgBody writes the fields.
		/// </summary>
		public const int _SIZE = 72;
		
		public uint dwUserID;	//查询用户ID，可为0，此时dwItemID必须有效，获取DNS项无效
		public ushort wGameID;	//资源ID,若wTopType=0xff且dwUserID=0，则返回DNS项
		public ushort wVersion;
		/// <summary>
		/// Reading decodes the whole 64-byte buffer as UTF-8. Writing copies the encoded bytes into
		/// the buffer from index 0, so the encoded string has to fit within 64 bytes.
		/// </summary>
		public string TGID { get { return Utils.Utf8BytesToUtf8String(strTGID); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTGID, 0); } }
		private byte[] strTGID = new byte[64];

		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(wGameID);
			packField(wVersion);
			packField(strTGID);
		}

		public MatchSvr_MatchEntryTopReq() { }	// For Unpacker
		/// <summary>
		/// Sets every field for sending. TGID is assigned through its property so the string is
		/// encoded into strTGID before packing.
		/// </summary>
		public MatchSvr_MatchEntryTopReq(uint userId, ushort gameId, ushort version, string tgId)
		{
			dwUserID = userId;
			wGameID = gameId;
			wVersion = version;
			TGID = tgId;
		}
		
		public override string ToString()
		{
			return string.Format("{0}: userId={1}, gameId={2}, version={3}, tgId={4}", base.ToString(), dwUserID, wGameID, wVersion, TGID);
		}
	}
	#endregion

	#region MatchSvr_MatchEntryTopListResp
	/// <summary>
	/// Top树上的Entry节点
	///	DWORD			dwEntryID;		EntryID,可表示TopID，DNS，或具体赛事
	///	BYTE			eTopType;		(byte)eMatchTopType
	///	DWORD			parentID1;		直系父目录结点ID
	///	DWORD			parentID2;		间接父目录结点ID
	///	DWORD			parentID3;		间接父目录结点ID
	///	int				param1;			冗余字段，注意对齐.eTopType为Match时，param1是iFlag: 报名是否需要真实姓名(UserInfo)
	///	int				param2;			冗余字段，注意对齐
	///	WORD			nameLen;		名称长度
	///	char			name[512];		名称(支持变长数据， 高版本)
	/// </summary>
	public class MatchEntryTop : BasePacker, ISelfSize
	{
		/// <summary>
		/// _SIZE is the largest entry. FIXED_SIZE counts the fields before the name: 4 + 2 + 3×4 +
		/// 4 + 4 + 2 = 28. That leaves 540 − 28 = 512 bytes for entryName.
		/// </summary>
		public const int _SIZE = 540;
		private const int FIXED_SIZE = sizeof(uint) + sizeof(ushort) + sizeof(uint) * 3 + sizeof(int) + sizeof(int) + sizeof(ushort);
		/// <summary>
		/// Writes a zero byte at index nameLen, capped at 511 so it stays inside the 512-byte
		/// buffer, and then decodes the buffer. For nameLen 20, byte 20 is zeroed; for nameLen 600,
		/// byte 511 is. Reading this property therefore modifies entryName.
		/// </summary>
		public string EntryName { get { entryName[nameLen > 511 ? 511 : nameLen]=0; return Utils.Utf8BytesToUtf8String(entryName); } }
		/// <summary>
		/// The raw eTopType value is cast directly, so a number with no matching member gives an
		/// unnamed enum value rather than an error.
		/// </summary>
		public eMatchTopType MatchTopType { get { return (eMatchTopType)eTopType; } }
		
		public uint entryID;
		public ushort eTopType;
		public uint parentID1;
		public uint parentID2;
		public uint parentID3;
		public int param1;
		public int param2;
		public ushort nameLen;
		private byte[] entryName = new byte[_SIZE - FIXED_SIZE];

		/// <summary>
		/// Reads the fields in the same order FIXED_SIZE counts them, then fills the whole
		/// entryName buffer. Only the first nameLen bytes of that buffer are counted by GetSize.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref entryID);
			unpackField(ref eTopType);
			unpackField(ref parentID1);
			unpackField(ref parentID2);
			unpackField(ref parentID3);
			unpackField(ref param1);
			unpackField(ref param2);
			unpackField(ref nameLen);
			unpackField(entryName);
		}

		/// <summary>
		/// The bytes this entry takes in a packed list: 28 fixed bytes plus the name. A 10-byte
		/// name gives 38.
		/// </summary>
		public int GetSize()
		{
			return FIXED_SIZE + nameLen;
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}, {2}({3}), parentId={4}/{5}/{6}, param={7}/{8}, [{9}]{10}",
				base.ToString(), entryID, eTopType, MatchTopType, parentID1, parentID2, parentID3, param1, param2, nameLen, EntryName);
		}
	}

	/// <summary>
	/// List reply whose buff holds MatchEntryTop entries back to back; bNum is their count.
	/// </summary>
	public class MatchSvr_MatchEntryTopListResp : HeadBodyTail<MatchEntryTop>
	{
		public const int _SIZE = 1024;
		
		/// <summary>
		/// BYTE			flag;			EByteFlagEntryNode(栏目节点、赛事节点)
		/// BYTE			bNum;			具体MatchEntryTop有几个
		/// char			buff [1010];	变长结构，依次填充MatchEntryTop. 注意对齐
		/// </summary>

		public uint dwUserID;
		
		/// <summary>
		/// dwUserID is read before flag and bNum, so the body begins with the user ID ahead of the
		/// fields listed in the layout notes.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(buff);
		}
		
		public override string ToString()
		{
			return string.Format("{0}: userId={1}", base.ToString(), dwUserID);
		}

	}
	#endregion

	#region class MatchEntrySub

	/// <summary>
	/// Match List, data in buffer.
	/// [MatchEntrySub]
	/// [MatchEntrySubData	[ushort	nameLen [SUN_MAX_MATCH_ENTRY_NAME_LEN] (char	sName)
	/// [len of StartTimeList (byte)] [StartTimeList... (MatchTime)]
	///	[len of SignUpList (byte)] [SignUpList... (MatchSignUpUnit)]]
	/// Notice: All data is unalignment.
	/// </summary>
	public class MatchEntrySubData : ISelfSize
	{
		private ushort nameLen;
		private byte[] sName;
		public string EntryName { get { return Utils.Utf8BytesToUtf8String(sName); } }
		public List<MatchTime> StartTimeList = new List<MatchTime>();
		public List<MatchSignUpUnit> SignUpList = new List<MatchSignUpUnit>();
		
		/// <summary>
		/// Counts only the length prefix and the name bytes (2 + nameLen). The two lists that
		/// follow the name are not included.
		/// </summary>
		public int GetSize() { return sizeof(ushort) + nameLen; }

		/// <summary>
		/// Parses the unaligned layout by moving one cursor, pos, from 0. UnpackLenAndData reads
		/// the ushort length and then that many name bytes. Each GetItemsWithCntVar call reads a
		/// count and its items starting where the previous read stopped. The three reads must stay
		/// in this order because each one starts at the pos left by the one before.
		/// </summary>
		public MatchEntrySubData(byte[] data, int dataLen)
		{
			int pos = 0;

			BasePacker.UnpackLenAndData(data, ref pos, ref nameLen, ref sName);

			StartTimeList = ItemsHelper.GetItemsWithCntVar<MatchTime>(data, dataLen, ref pos);
			SignUpList = ItemsHelper.GetItemsWithCntVar<MatchSignUpUnit>(data, dataLen, ref pos);
		}
	}

	/// <summary>
	///	DWORD			entryID;			赛事ID
	///	BYTE			eType;				赛制类型，(byte)emMatchType
	///	BYTE			isSelfSign;			玩家是否已报名
	///	BYTE			isOpen;				有权限的玩家自己能否看到该赛事
	///	WORD			signUpNum;			现有报名人数
	///	WORD			startNum;			应该开始人数 --Not Used
	///	int				startTimeLeft;		下一场CD（秒），0 = 不可切端，<0 无意义
	///	short			hotLabel;			eHotLabel,热门等级 --Not Used
	///	int				param1;				固定冗余字段;
	///	int				param2;				固定冗余字段，命名从param2开始
	///	WORD			m_bufflen;			变长数据的总长
	///	char			buff [1010];		变长数据 MatchEntrySubData 依次放在buff中，格式如上
	/// </summary>
	public class MatchEntrySub : VarUnitDataContainer<MatchEntrySubData>, ISelfSize
	{
		/// <summary>
		/// Bit values tested against param1. NeedRealName is bit 0.
		/// </summary>
		public enum EM_FLAG_MATCH
		{
			NeedRealName = 1
		};

		public const int _SIZE = 1024;
		/// <summary>
		/// 4 + 3×1 + 2 + 2 + 4×4 + 2 = 29 bytes come before buff. The four 4-byte slots are
		/// startTimeLeft, hotLabel, param1 and param2, so hotLabel is counted as 4 bytes.
		/// </summary>
		private const int SIZE_FIXED = sizeof(uint) + sizeof(byte) * 3 + sizeof(ushort) + sizeof(ushort) + sizeof(int) * 4 + sizeof(ushort);

		public uint entryID;
		public byte eType;
		public byte isSelfSign;
		public byte isOpen;
		public ushort signUpNum;
		public ushort startNum;
		public int startTimeLeft;
		public eHotLabel hotLabel;
		public int param1;
		public int param2;
		public ushort m_bufflen;

		/// <summary>
		/// Reads the fixed header in the order SIZE_FIXED counts it, then the variable buffer.
		/// m_bufflen gives how many bytes of buff belong to this entry.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref entryID);
			unpackField(ref eType);
			unpackField(ref isSelfSign);
			unpackField(ref isOpen);
			unpackField(ref signUpNum);
			unpackField(ref startNum);
			unpackField(ref startTimeLeft);
			unpackField<eHotLabel>(ref hotLabel);
			unpackField(ref param1);
			unpackField(ref param2);
			unpackField(ref m_bufflen);
			unpackField(buff);
		}

		/// <summary>
		/// True when bit 0 of param1 is set. param1 = 3 gives true; param1 = 2 gives false.
		/// </summary>
		public bool NeedRealName { get { return (param1 & ((int)EM_FLAG_MATCH.NeedRealName)) != 0; } }
		public emMatchType MatchType { get { return (emMatchType)eType; } }
		/// <summary>
		/// These pass through to UnitData, the MatchEntrySubData held by the VarUnitDataContainer
		/// base.
		/// </summary>
		public List<MatchTime> StartTimeList { get { return UnitData.StartTimeList; } }
		public List<MatchSignUpUnit> SignUpList { get { return UnitData.SignUpList; } }
		public string EntryName { get { return UnitData.EntryName; } }

		public bool IsSelfSign { get { return isSelfSign != 0; } }
		public bool IsOpen { get { return isOpen != 0; } }

		/// <summary>
		/// The bytes this entry takes in a list: 29 fixed bytes plus m_bufflen. A 100-byte variable
		/// part gives 129.
		/// </summary>
		public override int GetSize() { return SIZE_FIXED + m_bufflen; }

		public override string ToString()
		{
			return string.Format("{0}: entryId={1}, matchType={2}({3}), isSign={4}, isOpen={5}, signUpNum={6}, startNum={7}, timeLeft={8}, hotLabel={9}, param={10}/{11}, entryName={12}, \nStartTimeList={13}, \nsignUpList={14}"
								, base.ToString(), entryID, eType, MatchType, isSelfSign, isOpen, signUpNum, startNum, startTimeLeft, hotLabel, param1, param2, EntryName
								, FmtHelper.ToString("StartTimeList", StartTimeList, true), FmtHelper.ToString("SignUpList", SignUpList, true));
		}
	}

	/// <summary>
	/// 赛事列表第二版
	///	DWORD			dwUserID;		0：为非法ID, 0xFFFFFFFF：全部查询
	///	DWORD			parentID;		根据parentID查询赛事Entry，不支持pasentID == 0xFFFFFFFF的查询
	///	BYTE			flag;			EByteFlagEntryNode(栏目节点、赛事节点)
	///	BYTE			bNum;			MatchEntrySub 具体数目
	///	char			buff [1010];	变长数据 MatchEntrySub 依次放在buff中，格式如上
	/// </summary>
	public class MatchSvr_MatchEntrySubListResp2 : HeadBodyTail<MatchEntrySub>
	{
		public const int _SIZE = 1010;

		public uint dwUserID;
		public uint parentID;

		/// <summary>
		/// Reads dwUserID and parentID ahead of flag, bNum and the packed MatchEntrySub entries.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref parentID);
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(buff);
		}
		
		public override string ToString()
		{
			return string.Format("{0}: userId={1}, parentId={2}", base.ToString(), dwUserID, parentID);
		}
	}
	#endregion

	#region MatchSvr_MatchDetailReq2
	/// <summary>
	/// DWORD dwUserID Enter渠道上的用户ID(默认全部推广渠道)
	/// DWORD dwEntryID EntryID
	/// WORD	wVersion 客户端版本号
	/// </summary>
	public class MatchSvr_MatchDetailReq2 : BasePacker
	{
		/// <summary>
		/// 4 + 4 + 2 = 10 bytes. ULONG and CSUSHORT are this file's aliases for uint and ushort.
		/// </summary>
		public const int _SIZE = sizeof(uint) + sizeof(ULONG) + sizeof(CSUSHORT);
		
		public uint dwUserID;
		public uint dwEntryID;
		public ushort wVersion;
		
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(dwEntryID);
			packField(wVersion);
		}
		
		/// <summary>
		/// The only constructor takes every field. The class packs its body but has no unpack
		/// override.
		/// </summary>
		public MatchSvr_MatchDetailReq2(uint userId, uint entryId, ushort versionCode)
		{
			dwUserID = userId;
			dwEntryID = entryId;
			wVersion = versionCode;
		}
		
		public override string ToString()
		{
			return string.Format("{0}: {1}", base.ToString(), dwUserID, dwEntryID, wVersion);
		}
	}

	/// <summary>
	///	DWORD			dwUserID;		用户ID，0非法，0xffffffff非法
	///	DWORD			entryID;		赛事ID
	///	WORD			eRuleStrType;	规则信息样式，为HTML/纯文本
	///	WORD			m_rulelen;		变长数据的总长
	///	char 			m_rule[LEN_RULE_BUFF_1000];//变长数据，LEN_RULE_BUFF_1000
	/// </summary>
	public class MatchSvr_MatchDetailRuleResp2 : BasePacker
	{
		/// <summary>
		/// Two uints, two ushorts and the 1000-byte rule buffer: 8 + 4 + 1000 = 1012.
		/// </summary>
		public const int _SIZE = sizeof(uint) * 2 + sizeof(ushort) * 2 + 1000;

		public uint dwUserID;
		public uint entryID;
		public eRuleStrType ruleStrType;
		public ushort m_rulelen;
		public string RuleInfo { get { return Utils.Utf8BytesToUtf8String(m_rule); } }
		private byte[] m_rule = new byte[1000];

		/// <summary>
		/// ruleStrType is read through the generic overload as the enum type. m_rulelen is read
		/// just before the rule buffer.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref entryID);
			unpackField<eRuleStrType>(ref ruleStrType);
			unpackField(ref m_rulelen);
			unpackField(m_rule);
		}

		public override string ToString()
		{
			return string.Format("{0}: userId={1}, entryId={2}, ruleStrType={3}, rule=[{4}]{5}", base.ToString(), dwUserID, entryID, ruleStrType, m_rulelen, RuleInfo);
		}
	}
	#endregion

	#region MatchSvr_MatchAutoUpVersion
	/// <summary>
	/// 当前棋牌版本+对应的赛事是否有不已经报名的，且符合该版本要求的查询请求
	/// </summary>
	public class MatchSvr_MatchEntryStatusQuery : BasePacker
	{
		/// <summary>
		/// 4 + 4 + 2 + 2 + 64 = 76 bytes.
		/// </summary>
		public const int _SIZE = sizeof(ULONG) * 2 + sizeof(ushort) * 2 + 64;
		
		public uint dwUserID;	//查询用户ID，此时dwItemID必须有效，获取DNS项无效
		public uint dwEntryID;
		public ushort wVersion;
		public ushort wGameID;
		public string TGID { get { return Utils.Utf8BytesToUtf8String(strTGID); } set { Utils.Utf8StringToGBKBytes(value, 0).CopyTo(strTGID, 0); } }
		private byte[] strTGID = new byte[64];

		/// <summary>
		/// The order differs from MatchSvr_MatchEntryTopReq: dwEntryID follows dwUserID, and
		/// wVersion comes before wGameID.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(dwEntryID);
			packField(wVersion);
			packField(wGameID);
			packField(strTGID);
		}
		
		public MatchSvr_MatchEntryStatusQuery(uint userId, uint entryId, ushort versionCode, ushort gameId, string tgId)
		{
			dwUserID = userId;
			dwEntryID = entryId;
			wVersion = versionCode;
			wGameID = gameId;
			TGID = tgId;
		}
		
		public override string ToString()
		{
			return string.Format("{0}: userId={1}, entryId={2}, version={3}, gameID={4}, tgId={5}", base.ToString(), dwUserID, dwEntryID, wVersion, wGameID, TGID);
		}
	}

	/// <summary>
	/// 当前棋牌版本+对应的赛事是否有不已经报名的，且符合该版本要求的赛事节点
	/// DWORD			entryID;			赛事ID
	/// int				signupNum;			现有报名人数
	/// int				startTimeLeft;		下一场CD（秒）
	/// int				param1;				固定冗余字段; 历届赛事冠军2: 是否显示排名跳转
	/// int				param2;				固定冗余字段.  当 param1=1 时,历届赛事跳转链接
	/// int				param3;				固定冗余字段.
	/// </summary>
	public class MatchEntryStats : BasePacker, ISelfSize
	{
		/// <summary>
		/// One uint and five ints: 4 + 5×4 = 24 bytes, with no variable part.
		/// </summary>
		public const int _SIZE = sizeof(uint) + sizeof(int) * 5;

		public uint entryID;
		public int signupNum;
		public int startTimeLeft;
		public int param1;
		public int param2;
		public int param3;
		
		protected override void unpackMsgBody()
		{
			unpackField(ref entryID);
			unpackField(ref signupNum);
			unpackField(ref startTimeLeft);
			unpackField(ref param1);
			unpackField(ref param2);
			unpackField(ref param3);
		}
		
		/// <summary>
		/// Always 24, because this entry has no length-dependent data.
		/// </summary>
		public int GetSize() { return _SIZE; }
		public override string ToString()
		{
			return string.Format("{0}: entryId={1}, signupNum={2}, startTimeLeft={3}, params={4}/{5}/{6}", base.ToString(), entryID, signupNum, startTimeLeft, param1, param2, param3);
		}
	}

	/// <summary>
	///	DWORD			dwUserID;
	///	BYTE			flag;			EByteFlagEntryNode(EntryStat有意义)
	///	BYTE			bNum;			MatchEntryStats 数目
	///	char 			buff [1010];	依次填充MatchEntryStats, 注意对齐
	/// </summary>
	public class MatchSvr_MatchEntryStatsListResp : HeadBodyTail<MatchEntryStats>
	{
		public const int _SIZE = 1024;

		public uint dwUserID;

		/// <summary>
		/// Same header shape as MatchSvr_MatchEntryTopListResp: dwUserID first, then flag and bNum,
		/// then the packed MatchEntryStats entries.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(buff);
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}", base.ToString(), dwUserID);
		}
	}
	#endregion

	#region _GS_MATCH_SINGUP_SITE_INFO_EX
	
	/// <summary>
	/// _GS_MATCH_SINGUP_SITE_INFO_EX: = _GS_MATCH_SINGUP_SITE_INFO + GameID
	///	DWORD			dwUserID;	//用户ID
	///	int				iGameid;		//大厅游戏ID代码(新版)
	/// </summary>
	public class MatchSvr_UserSignUp_InfoEX : BasePacker
	{
		/// <summary>
		/// 8 bytes for the two IDs plus the five text buffers, 16 + 97 + 32 + 49 + 97 = 291, for
		/// 299 in all. The array lengths below must match these terms.
		/// </summary>
		public const int _SIZE = sizeof(ULONG) * 2 + sizeof(CSBYTE) * 16 + sizeof(CSBYTE) * 97 + sizeof(CSBYTE) * 32 + sizeof(CSBYTE) * 49 + sizeof(CSBYTE) * 97;
		/// <summary>
		/// Each text property decodes its buffer as UTF-8 on read. On write it copies the encoded
		/// bytes in from index 0.
		/// </summary>
		public string Phone { get { return Utils.Utf8BytesToUtf8String(sPhone); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(sPhone, 0); } }
		private byte[] sPhone = new byte[16];
		public string Name { get { return Utils.Utf8BytesToUtf8String(sName); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(sName, 0); } }
		private byte[] sName = new byte[96 + 1];
		public string CardID { get { return Utils.Utf8BytesToUtf8String(sCardID); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(sCardID, 0); } }
		private byte[] sCardID = new byte[32];
		public string City { get { return Utils.Utf8BytesToUtf8String(sCity); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(sCity, 0); } }
		private byte[] sCity = new byte[48 + 1];
		public string CitySub { get { return Utils.Utf8BytesToUtf8String(sCitySub); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(sCitySub, 0); } }
		private byte[] sCitySub = new byte[96 + 1];

		public int dwUserID;
		public int iGameid;

		/// <summary>
		/// Unpack and pack use the same order: the two IDs, then phone, name, card ID, city and
		/// sub-city. A reply is therefore read with the same layout used to send it.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref iGameid);
			unpackField(sPhone);
			unpackField(sName);
			unpackField(sCardID);
			unpackField(sCity);
			unpackField(sCitySub);
		}

		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(iGameid);
			
			packField(sPhone);
			packField(sName);
			packField(sCardID);
			packField(sCity);
			packField(sCitySub);
		}

		public override string ToString()
		{
			return string.Format("{0}: UserID={1}, Gameid={2}, Phone={3}, Name={4}, CardID={5}, City={6}, CitySub={7}", base.ToString(), dwUserID, iGameid, Phone, Name, CardID, City, CitySub);
		}
	}
	#endregion

}
