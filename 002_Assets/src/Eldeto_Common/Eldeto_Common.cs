/*
 * Declares fixed-layout messages for an item, item-effect and task protocol built on BasePacker.
 * Outgoing messages override packMsgBody and incoming ones override unpackMsgBody, and in each the
 * order of packField or unpackField calls is the order of fields in the message. Where every field
 * is declared in the class, _SIZE is the byte total of those fields, such as 4 + 4 + 4 = 12 for
 * WPServer_UseItemReq. Lists arrive in one of two ways: as a count plus a 1024-byte buffer that
 * ItemsHelper.GetItems turns into objects on each read, or through HeadBodyTail subclasses that
 * read a count, a flag and buff and whose entry types implement ISelfSize. Enum properties are
 * plain casts of the stored integers.
 */
using System;
using System.Collections.Generic;
namespace Eldeto.Common
{
	/// <summary>
	/// One entry of a bag update: an option byte followed by an embedded ItemData.
	/// WPServer_ItembagUpdate.Items decodes entries of this type.
	/// </summary>
	public class ItemUpdateData: BasePacker
	{
		public const int _SIZE = (21);
		public byte byOpt;
		public ItemData cItemData = new ItemData();
		/// <summary>
		/// Raw cast of byOpt. A byte outside 0–2 yields an unnamed enum value rather than an error.
		/// </summary>
		public ItemUpdateData.EM_UPDATE_TYPE UpdateType
		{
			get
			{
				return (ItemUpdateData.EM_UPDATE_TYPE)byOpt;
			}
		}
		/// <summary>
		/// byOpt is read first. Swapping these two calls would shift every byte of the embedded
		/// item.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref byOpt);
			unpackField(ref cItemData);
		}
		public override string ToString()
		{
			return string.Format("{0}({1}), {2}", byOpt, UpdateType, cItemData);
		}
		/// <summary>
		/// Values count up from 0, so byOpt 0, 1 and 2 map to BAG_ADD, BAG_REMOVE and BAG_UPDATE.
		/// </summary>
		public enum EM_UPDATE_TYPE
		{
			BAG_ADD=0,
			BAG_REMOVE,
			BAG_UPDATE,
		}
	}
	/// <summary>
	/// Bag update carrying iUpdateNum entries packed into a 1024-byte buffer. _SIZE is 4 bytes for
	/// the count plus 1024.
	/// </summary>
	public class WPServer_ItembagUpdate: BasePacker
	{
		public const int _SIZE = (1028);
		public int iUpdateNum;
		private byte[] strBuff=new byte [ 1024 ];
		/// <summary>
		/// Calls ItemsHelper.GetItems on every access, passing iUpdateNum as the number of entries
		/// to take from strBuff.
		/// </summary>
		public List<ItemUpdateData> Items
		{
			get
			{
				return ItemsHelper.GetItems<ItemUpdateData>(strBuff, iUpdateNum);
			}
		}
		/// <summary>
		/// Reads the same raw entry buffer as UTF-8 text through Utils rather than as parsed
		/// entries.
		/// </summary>
		public string Description
		{
			get
			{
				return Utils.Utf8BytesToUtf8String(strBuff);
			}
		}
		/// <summary>
		/// The count precedes the buffer in the message.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref iUpdateNum);
			unpackField(strBuff);
		}
		public override string ToString()
		{
			return FmtHelper.ToString(base.ToString(), Items, true);
		}
	}
	/// <summary>
	/// Item definition whose first byte, bySize, records the entry's own length. Layout is 1 + six
	/// ints (24) + three effect ints (12) + 49 name bytes + 128 description bytes = 214.
	/// </summary>
	public class ItemConfigData: BasePacker, ISelfSize
	{
		public const int _SIZE = (214);
		public byte bySize;
		public int iItemID;
		public int iItemKind;
		public int iCanOpt;
		public int iUseType;
		public int iValidTime;
		public int iUseCnt;
		private int[] iEffectID=new int [ 3 ];
		private byte[] strItemName=new byte [ 49 ];
		private byte[] strItemDesc=new byte [ 128 ];
		/// <summary>
		/// Cache for EffectIdItems, null until the first read.
		/// </summary>
		private EM_PROP_EFFECT_ID[] mEffectIdItems;
		/// <summary>
		/// Built on first access by casting each iEffectID value. Later reads return the same
		/// array, so it reflects iEffectID as it stood at that first read.
		/// </summary>
		public EM_PROP_EFFECT_ID[] EffectIdItems
		{
			get
			{
				if ( mEffectIdItems == null )
				{
					mEffectIdItems = new EM_PROP_EFFECT_ID[ iEffectID.Length ];
					for ( int i = 0; i < iEffectID.Length; ++i )
					{
						mEffectIdItems[ i ] = ( EM_PROP_EFFECT_ID )iEffectID[ i ];
					}
				}
				return mEffectIdItems;
			}
		}
		/// <summary>
		/// Returns the backing array itself, not a copy, so writes through it change this object.
		/// </summary>
		public int[] EffectIDs
		{
			get
			{
				return iEffectID;
			}
		}
		public string ItemName
		{
			get
			{
				return Utils.Utf8BytesToUtf8String(strItemName);
			}
		}
		public string ItemDesc
		{
			get
			{
				return Utils.Utf8BytesToUtf8String(strItemDesc);
			}
		}
		public ItemConfigData()
		{
		}
		/// <summary>
		/// Takes the entry length from the byte at data[offset], hands data, that length and offset
		/// to Unpack, then advances offset by the length. For example, offset 0 with data[0] = 214
		/// leaves offset at 214, ready for the next entry.
		/// </summary>
		public ItemConfigData(byte[] data, ref int offset)
		{
			byte len = data[ offset ];
			Unpack(data, len, offset);
			offset += len;
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref bySize);
			unpackField(ref iItemID);
			unpackField(ref iItemKind);
			unpackField(ref iCanOpt);
			unpackField(ref iUseType);
			unpackField(ref iValidTime);
			unpackField(ref iUseCnt);
			unpackField(iEffectID);
			unpackField(strItemName);
			unpackField(strItemDesc);
		}
		public override string ToString()
		{
			return FmtHelper.ToString(base.ToString(), bySize, iItemID, iItemKind, iCanOpt, iUseType, iValidTime, ItemName, ItemDesc);
		}
		#region ISelfSize Members
		/// <summary>
		/// Unlike the other ISelfSize types here, which return their constant _SIZE, this returns
		/// the length byte read from the message.
		/// </summary>
		public int GetSize()
		{
			return bySize;
		}
		#endregion
	}
	/// <summary>
	/// Item configuration list. It reads the count before the flag, the reverse of the task list
	/// responses further down.
	/// </summary>
	public class WPServer_ItemConfigInfo: HeadBodyTail<ItemConfigData>
	{
		public const int _SIZE = (1024);
		protected override void unpackMsgBody()
		{
			unpackField(ref bNum);
			unpackField(ref flag);
			unpackField(buff);
		}
	}
	/// <summary>
	/// Fixed 16-byte effect record of four ints; GetSize always reports _SIZE.
	/// </summary>
	public class ItemEffect: BasePacker, ISelfSize
	{
		public const int _SIZE = (16);
		public int iEffectID;
		public int iEffectTarget;
		public int iEffectValue;
		public int iEffectTime;
		public EM_PROP_EFFECT_ID EffectId
		{
			get
			{
				return (EM_PROP_EFFECT_ID)iEffectID;
			}
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iEffectID);
			unpackField(ref iEffectTarget);
			unpackField(ref iEffectValue);
			unpackField(ref iEffectTime);
		}
		public override string ToString()
		{
			return string.Format("{0}: effectId={1}({2}), target={3}, value={4}, time={5}", base.ToString(), iEffectID, EffectId, iEffectTarget, iEffectValue, iEffectTime);
		}
		#region ISelfSize Members
		public int GetSize()
		{
			return _SIZE;
		}
		#endregion
	}
	/// <summary>
	/// Same count-then-flag order as WPServer_ItemConfigInfo, here with ItemEffect entries.
	/// </summary>
	public class WPServer_ItemEffectConfigInfo: HeadBodyTail<ItemEffect>
	{
		public const int _SIZE = (1026);
		protected override void unpackMsgBody()
		{
			unpackField(ref bNum);
			unpackField(ref flag);
			unpackField(buff);
		}
	}
	/// <summary>
	/// Outgoing request whose only payload is the 4-byte iReserved.
	/// </summary>
	public class WPServer_UserItemReq: BasePacker
	{
		public const int _SIZE = (4);
		public int iReserved;
		public WPServer_UserItemReq()
		{
		}
		public WPServer_UserItemReq(int tmp)
		{
			iReserved = tmp;
		}
		protected override void packMsgBody() 
		{
			packField(iReserved);
		}
	}
	/// <summary>
	/// The user's item list: a count followed by a 1024-byte buffer that Items decodes on demand.
	/// </summary>
	public class WPServer_UserItemResp: BasePacker
	{
		public const int _SIZE = (1028);
		public int iNum;
		private byte[] strBuff=new byte [ 1024 ];
		public List<ItemData> Items
		{
			get
			{
				return ItemsHelper.GetItems<ItemData>(strBuff, iNum);
			}
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iNum);
			unpackField(strBuff);
		}
		public override string ToString()
		{
			return FmtHelper.ToString("WPServer_UserItemResp", Items, true);
		}
	}
	/// <summary>
	/// _SIZE 1032 = 4 for the count + 4 for the user id + 1024 for the buffer.
	/// </summary>
	public class WPServer_UserEffectList: BasePacker
	{
		public const int _SIZE = (1032);
		public int iNum;
		private byte[] strBuff=new byte [ 1024 ];
		public uint dwUserID;
		public List<ItemData> Items
		{
			get
			{
				return ItemsHelper.GetItems<ItemData>(strBuff, iNum);
			}
		}
		/// <summary>
		/// The read order, not the declaration order, sets the layout: count, then user id, then
		/// buffer.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref iNum);
			unpackField(ref dwUserID);
			unpackField(strBuff);
		}
		public override string ToString()
		{
			return FmtHelper.ToString(string.Format("WPServer_UserEffectList = userId: {0}", dwUserID), Items, true);
		}
	}
	/// <summary>
	/// Use-item request made of the item id and two parameters, 12 bytes.
	/// </summary>
	public class WPServer_UseItemReq: BasePacker
	{
		public const int _SIZE = (12);
		public int iItemID;
		public int iParam1;
		public int iParam2;
		protected override void packMsgBody()
		{
			packField(iItemID);
			packField(iParam1);
			packField(iParam2);
		}
		public WPServer_UseItemReq()
		{
		}
		public WPServer_UseItemReq(int id, int param1 = 0, int param2 = 0)
		{
			iItemID = id;
			iParam1 = param1;
			iParam2 = param2;
		}
		/// <summary>
		/// Forwards the ENUM_PROPS_ID's integer value, so both constructors pack identically.
		/// </summary>
		public WPServer_UseItemReq(ENUM_PROPS_ID id, int param1 = 0, int param2 = 0)
			: this((int)id, param1, param2)
		{
		}
	}
	public class WPServer_UseItemResp: BasePacker
	{
		public const int _SIZE = (8);
		public int iItemID;
		public int iResult;
		protected override void unpackMsgBody()
		{
			unpackField(ref iItemID);
			unpackField(ref iResult);
		}
		/// <summary>
		/// True when iResult is 0. The Success properties of WPServer_ItemKickUserResp and
		/// WPServer_ItemActionResp use the opposite sense and treat nonzero as success.
		/// </summary>
		public bool Success
		{
			get
			{
				return iResult == 0;
			}
		}
		public ENUM_PROPS_ID PropId
		{
			get
			{
				return (ENUM_PROPS_ID)iItemID;
			}
		}
		public override string ToString()
		{
			// Shows v for success and x for failure.
			return string.Format("{0}: {1}, {2}({3})", GetType(), iItemID, iResult, Success ? "v" : "x");
		}
	}
	/// <summary>
	/// Outgoing icon request: main icon id then sub icon id, 8 bytes.
	/// </summary>
	public class WPServer_SayIconReq: BasePacker
	{
		public const int _SIZE = (8);
		public int iIconMainID;
		public int iIconSubID;
		protected override void packMsgBody()
		{
			packField(iIconMainID);
			packField(iIconSubID);
		}
		public WPServer_SayIconReq()
		{
		}
		public WPServer_SayIconReq(int idMain, int idSub)
		{
			iIconMainID = idMain;
			iIconSubID = idSub;
		}
		public override string ToString()
		{
			return string.Format("{0}: iconId={1}--{2}", base.ToString(), iIconMainID, iIconSubID);
		}
	}
	public class WPServer_SayIconResp: BasePacker
	{
		public const int _SIZE = (4);
		public int iResult;
		protected override void unpackMsgBody()
		{
			unpackField(ref iResult);
		}
		/// <summary>
		/// Any nonzero iResult reads as true.
		/// </summary>
		public bool Result
		{
			get
			{
				return iResult != 0;
			}
		}
		public override string ToString()
		{
			return string.Format("{0}: {1}({2})", GetType(), iResult, Result);
		}
	}
	/// <summary>
	/// Incoming icon notice: the unsigned user id followed by the main and sub icon ids, 12 bytes.
	/// </summary>
	public class WPServer_SayIcon: BasePacker
	{
		public const int _SIZE = (12);
		public uint dwUserID;
		public int iIconMainID;
		public int iIconSubID;
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref iIconMainID);
			unpackField(ref iIconSubID);
		}
		public override string ToString()
		{
			return string.Format("{0}: {1},{2},{3}", GetType(), dwUserID, iIconMainID, iIconSubID);
		}
	}
	/// <summary>
	/// Packs the unsigned target user id first, then iReserved.
	/// </summary>
	public class WPServer_ItemKickUserReq: BasePacker
	{
		public const int _SIZE = (8);
		public uint iTargetUserID;
		public int iReserved;
		protected override void packMsgBody()
		{
			packField(iTargetUserID);
			packField(iReserved);
		}
		public WPServer_ItemKickUserReq()
		{
		}
		public WPServer_ItemKickUserReq(uint userId, int res)
		{
			iTargetUserID = userId;
			iReserved = res;
		}
	}
	public class WPServer_ItemKickUserResp: BasePacker
	{
		public const int _SIZE = (8);
		public uint iTargetUserID;
		public int iResult;
		/// <summary>
		/// Nonzero iResult counts as success here.
		/// </summary>
		public bool Success
		{
			get
			{
				return iResult != 0;
			}
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iTargetUserID);
			unpackField(ref iResult);
		}
		public override string ToString()
		{
			return string.Format("{0}: {1},{2}({3})", GetType(), iTargetUserID, iResult, Success);
		}
	}
	/// <summary>
	/// Item action result made of five ints (20 bytes), read in declaration order.
	/// </summary>
	public class WPServer_ItemActionResp: BasePacker
	{
		public const int _SIZE = (20);
		public int iOpt;
		public int iItemID;
		public int iItemNum;
		public int iUserID;
		public int iResult;
		/// <summary>
		/// Raw cast of iOpt. Values 0, 1 and 2 map to BUY, PRESENT and AWARD; any other value gives
		/// an unnamed enum value.
		/// </summary>
		public EM_ITEMOPT_TYPE OptType
		{
			get
			{
				return (EM_ITEMOPT_TYPE)(iOpt);
			}
		}
		public bool Success
		{
			get
			{
				return iResult != 0;
			}
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iOpt);
			unpackField(ref iItemID);
			unpackField(ref iItemNum);
			unpackField(ref iUserID);
			unpackField(ref iResult);
		}
		public override string ToString()
		{
			return string.Format("{0}: {1},{2},{3},{4},{5}", base.ToString(), iOpt, iItemID, iItemNum, iUserID, iResult);
		}
		public enum EM_ITEMOPT_TYPE
		{
			BUY,
			PRESENT,
			AWARD,
		}
	}
	/// <summary>
	/// Leave notice carrying the unsigned user id and an integer reason code.
	/// </summary>
	public class WP_WPServer_UserLeftRoomEx: BasePacker
	{
		public const int _SIZE = (8);
		public uint dwUserID;
		public int iReason;
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref iReason);
		}
		public override string ToString()
		{
			return string.Format("{0}: {1},{2}", GetType(), dwUserID, iReason);
		}
		/// <summary>
		/// Returns the same text as ToString.
		/// </summary>
		public string Description
		{
			get
			{
				return ToString();
			}
		}
		public WP_WPServer_UserLeftRoomEx()
		{
		}
		public enum EM_LEAVE_TYPE
		{
			EM_LEAVE_ITEMKICK=1,
		}
	}
	/// <summary>
	/// Task definition request. _SIZE 8 = a 4-byte user id + two 2-byte fields. wVersion defaults
	/// to 2 both as a field initializer and as the constructor default.
	/// </summary>
	public class WPServer_Task_Antetype_Req: BasePacker
	{
		public const int _SIZE = (8);
		public uint dwUserID;
		public ushort wGameID;
		public ushort wVersion=2;
		public WPServer_Task_Antetype_Req()
		{
		}
		public WPServer_Task_Antetype_Req(uint userId, ushort gameId, ushort version = 2)
		{
			dwUserID = userId;
			wGameID = gameId;
			wVersion = version;
		}
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(wGameID);
			packField(wVersion);
		}
		public override string ToString()
		{
			return string.Format("{0}: userId={1}, gameId={2}, version={3}", base.ToString(), dwUserID, wGameID, wVersion);
		}
	}

	/// <summary>
	/// Builds task show-type codes arithmetically from a rule id and a field type.
	/// </summary>
	public static class ENUM_TASK_SHOWTYPE_Helper
	{
		/// <summary>
		/// Code = 100 + rule * 10 + fieldType. For example, rule 2 and field type 3 give 123. Each
		/// enum is cast to byte before the arithmetic, and the sum is computed as an int.
		/// </summary>
		public static ENUM_TASK_SHOWTYPE ShowType(EM_NNRuleID rule, EM_FIELD_TYPE fieldType)
		{
			return (ENUM_TASK_SHOWTYPE)(100 + (byte)rule * 10 + (byte)fieldType);
		}
		/// <summary>
		/// Same scheme with base 140. Rule 2 and field type 3 give 143.
		/// </summary>
		public static ENUM_TASK_SHOWTYPE ShowType_NewBaoxiang(EM_NNRuleID rule, EM_FIELD_TYPE fieldType)
		{
			return (ENUM_TASK_SHOWTYPE)(140 + (byte)rule * 10 + (byte)fieldType);
		}
	}
	/// <summary>
	/// Task definition entry of 108 bytes: four ints (16), four single bytes (4), iUserData1 (4),
	/// three prize ids (12), a 24-byte title and a 48-byte info text.
	/// </summary>
	public class TaskSimpleInfo: BasePacker, ISelfSize
	{
		public const int _SIZE = (108);
		public int iTaskID;
		public int iTaskAreaType;
		public int iTaskIcon;
		public int iGoalNum;
		public byte byTaskIndex;
		public byte byTaskDifficult;
		public byte byVisible;
		public byte byShowType;
		private int iUserData1;
		private int[] iPriseID=new int [ 3 ];
		private byte[] strTaskTitle=new byte [ 24 ];
		private byte[] strTaskInfo=new byte [ 48 ];
		#region ISelfSize Members
		public int GetSize()
		{
			return _SIZE;
		}
		#endregion
		public ENUM_TASK_SHOWTYPE ShowType
		{
			get
			{
				return (ENUM_TASK_SHOWTYPE)byShowType;
			}
		}
		public EM_TASK_AREATYPE TaskAreaType
		{
			get
			{
				return (EM_TASK_AREATYPE)iTaskAreaType;
			}
		}
		public bool TaskVisible
		{
			get
			{
				return byVisible != 0;
			}
		}
		/// <summary>
		/// Builds a new four-element array on each call: the three prize ids followed by iUserData1
		/// as the fourth entry.
		/// </summary>
		public int[] PriseIDs
		{
			get
			{
				return new int[] { iPriseID[0], iPriseID[1], iPriseID[2], iUserData1 };
			}
		}
		public string TaskTitle
		{
			get
			{
				return Utils.Utf8BytesToUtf8String(strTaskTitle);
			}
		}
		public string TaskInfo
		{
			get
			{
				return Utils.Utf8BytesToUtf8String(strTaskInfo);
			}
		}
		/// <summary>
		/// iUserData1 is read before the prize array, even though PriseIDs places it last.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref iTaskID);
			unpackField(ref iTaskAreaType);
			unpackField(ref iTaskIcon);
			unpackField(ref iGoalNum);
			unpackField(ref byTaskIndex);
			unpackField(ref byTaskDifficult);
			unpackField(ref byVisible);
			unpackField(ref byShowType);
			unpackField(ref iUserData1);
			unpackField(iPriseID);
			unpackField(strTaskTitle	);
			unpackField(strTaskInfo	);
		}
		public override string ToString()
		{
			return string.Format("{0}: taskId={1}, showType={2}, Area={3}, taskIcon={4}, num={5}, taskIndex={6}, difficult={7}, visible={8}, userData={9}, priseIDs={10}, title={11}, info={12}", base.ToString(), iTaskID, ShowType, TaskAreaType, iTaskIcon, iGoalNum, byTaskIndex, byTaskDifficult, TaskVisible, iUserData1, Utils.IntsToString(iPriseID), TaskTitle, TaskInfo);
		}
	}
	/// <summary>
	/// Task definition list. It reads the flag before the count, the reverse of the item
	/// configuration lists.
	/// </summary>
	public class WPServer_Task_Antetype_Resp: HeadBodyTail<TaskSimpleInfo>
	{
		public const int _SIZE = (1024);
		protected override void unpackMsgBody()
		{
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(buff);
		}
		/// <summary>
		/// Copies Items into a new list and sorts the copy ascending by byTaskIndex, leaving Items
		/// as it was. List.Sort is not stable, so entries with equal indexes may appear in either
		/// order.
		/// </summary>
		public List<TaskSimpleInfo> ItemsSortedByTaskIndex
		{
			get
			{
				var list = new List<TaskSimpleInfo>(Items);
				list.Sort(FuncSort);
				return list;
			}
		}
		/// <summary>
		/// Both bytes widen to int, so the difference lies between -255 and 255. For example,
		/// indexes 3 and 5 give -2, which places 3 first.
		/// </summary>
		private int FuncSort(TaskSimpleInfo a, TaskSimpleInfo b)
		{
			return a.byTaskIndex - b.byTaskIndex;
		}
	}
	/// <summary>
	/// Extended task text entry: _SIZE = 4 + 192 + 4 + 60 = 260. The length constants are declared
	/// after _SIZE uses them, which C# allows for constants.
	/// </summary>
	public class TaskInfoEXUTF: BasePacker, ISelfSize
	{
		public const int _SIZE = ( 4 + LEN_TIP + 4 + LEN_USERDATA );
		private const int LEN_TIP=48 * 4;
		public int iTaskID;
		private byte[] strTips=new byte [ LEN_TIP ];
		public int iShopLevel;
		private const int LEN_USERDATA=15 * 4;
		private byte[] strUserData=new byte [ LEN_USERDATA ];
		#region ISelfSize Members
		public int GetSize()
		{
			return _SIZE;
		}
		#endregion
		protected override void unpackMsgBody()
		{
			unpackField(ref iTaskID);
			unpackField(strTips);
			unpackField(ref iShopLevel);
			unpackField(strUserData);
		}
		public string Tips
		{
			get
			{
				return Utils.Utf8BytesToUtf8String(strTips);
			}
			// Writes the UTF-8 bytes of value over the start of strTips. Bytes beyond the new text
			// keep their earlier contents.
			set
			{
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTips, 0);
			}
		}
		public string UserData
		{
			get
			{
				return Utils.Utf8BytesToUtf8String(strUserData);
			}
			// Same overwrite-from-the-start behavior, applied to the 60-byte user data buffer.
			set
			{
				Utils.Utf8StringToUtf8Bytes(value).CopyTo(strUserData, 0);
			}
		}
		public override string ToString()
		{
			return string.Format("{0}: iTaskID={1}, Tips={2}, iShopLevel={3}, UserData={4}", base.ToString(), iTaskID, Tips, iShopLevel, UserData);
		}
	}
	public class WPServer_Task_InfoEX_Resp: HeadBodyTail<TaskInfoEXUTF>
	{
		public const int _SIZE = (1024);
		protected override void unpackMsgBody()
		{
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(buff);
		}
		/// <summary>
		/// Sorts a copy of Items ascending by iTaskID; Items itself is unchanged.
		/// </summary>
		public List<TaskInfoEXUTF> ItemsSortedByTaskIndex
		{
			get
			{
				var list = new List<TaskInfoEXUTF>(Items);
				list.Sort(FuncSort);
				return list;
			}
		}
		private int FuncSort(TaskInfoEXUTF a, TaskInfoEXUTF b)
		{
			return a.iTaskID - b.iTaskID;
		}
	}
	/// <summary>
	/// Prize info request. wUserData is 10 both as a field initializer and through VERSION_FLAG as
	/// the constructor default.
	/// </summary>
	public class WPServer_Task_PriseInfo_Req: BasePacker
	{
		public const int _SIZE = (8);
		const ushort VERSION_FLAG=10;
		public uint dwUserID;
		public ushort wGameID;
		public ushort wUserData=10;
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(wGameID);
			packField(wUserData);
		}
		public WPServer_Task_PriseInfo_Req()
		{
		}
		public WPServer_Task_PriseInfo_Req(uint userId, ushort gameId, ushort userData = VERSION_FLAG)
		{
			dwUserID = userId;
			wGameID = gameId;
			wUserData = userData;
		}
		public override string ToString()
		{
			return string.Format("{0}: userId={1}, gameId={2}, userData={3}", base.ToString(), dwUserID, wGameID, wUserData);
		}
	}
	/// <summary>
	/// Prize record of 68 bytes: five ints followed by a 48-byte description.
	/// </summary>
	public class TaskPriseInfo: BasePacker, ISelfSize
	{
		public const int _SIZE = (68);
		public int iPriseID;
		public int iPriseIconID;
		public int iPriseType;
		public int iPriseSubType;
		public int iPriseNum;
		private byte[] strPriseDesc=new byte [ 48 ];
		public string PriseDesc
		{
			get
			{
				return Utils.Utf8BytesToUtf8String(strPriseDesc);
			}
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iPriseID);
			unpackField(ref iPriseIconID);
			unpackField(ref iPriseType);
			unpackField(ref iPriseSubType);
			unpackField(ref iPriseNum);
			unpackField(strPriseDesc);
		}
		public EM_MONEY_TYPE PriseType
		{
			get
			{
				return (EM_MONEY_TYPE)iPriseType;
			}
		}
		public override string ToString()
		{
			return string.Format("{0}: priseId={1}, iconId={2}, iPriseType={3}({4}), iPriseSubType={5}, iPriseNum={6}, desc={7}", base.ToString(), iPriseID, iPriseIconID, iPriseType, PriseType, iPriseSubType, iPriseNum, PriseDesc);
		}
		#region ISelfSize Members
		public int GetSize()
		{
			return _SIZE;
		}
		#endregion
	}
	/// <summary>
	/// Flag then count, like the other task list responses.
	/// </summary>
	public class WPServer_Task_PriseInfo_Resp: HeadBodyTail<TaskPriseInfo>
	{
		public const int _SIZE = (1024);
		protected override void unpackMsgBody()
		{
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(buff);
		}
	}
	/// <summary>
	/// Same 8-byte layout and default version 2 as WPServer_Task_Antetype_Req.
	/// </summary>
	public class WPServer_Task_Userinfo_Req: BasePacker
	{
		public const int _SIZE = (8);
		public uint dwUserID;
		public ushort wGameID;
		public ushort wVersion=2;
		public WPServer_Task_Userinfo_Req()
		{
		}
		public WPServer_Task_Userinfo_Req(uint userId, ushort gameId, ushort version = 2)
		{
			dwUserID = userId;
			wGameID = gameId;
			wVersion = version;
		}
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(wGameID);
			packField(wVersion);
		}
		public override string ToString()
		{
			return string.Format("{0}: userId={1}, gameId={2}, version={3}", base.ToString(), dwUserID, wGameID, wVersion);
		}
	}
	/// <summary>
	/// Per-task progress made of three ints (12 bytes). iAchiefNum is a read-only alias for
	/// iAchievedNum.
	/// </summary>
	public class TaskState: BasePacker, ISelfSize
	{
		public const int _SIZE = (12);
		public int iTaskID;
		public int iTaskState;
		public int iAchievedNum;
		public int iAchiefNum
		{
			get
			{
				return iAchievedNum;
			}
		}
		public override string ToString()
		{
			return string.Format("{0}: id={1}, state={2}({3}), achieveNum={4}", base.ToString(), iTaskID, State, iTaskState, iAchievedNum);
		}
		public EM_USERTASK_STATE State
		{
			get
			{
				return (EM_USERTASK_STATE)iTaskState;
			}
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iTaskID);
			unpackField(ref iTaskState);
			unpackField(ref iAchievedNum);
		}
		#region ISelfSize Members
		public int GetSize()
		{
			return _SIZE;
		}
		#endregion
	}
	/// <summary>
	/// Reads the unsigned user id ahead of the flag, the count and the buffer held by HeadBodyTail.
	/// </summary>
	public class WPServer_Task_Userinfo_Resp: HeadBodyTail<TaskState>
	{
		public const int _SIZE = (1024);
		public uint iUserID;
		public override string ToString()
		{
			return base.ToString();
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iUserID);
			unpackField(ref flag);
			unpackField(ref bNum);
			unpackField(buff);
		}
	}
	/// <summary>
	/// Outgoing task trigger made of eight 4-byte fields (32 bytes), packed in declaration order.
	/// </summary>
	public class WPServer_Task_Client_Trigger: BasePacker
	{
		public const int _SIZE = (32);
		public uint dwUserID;
		public int iGameID;
		public int iTriggerID;
		public int iTriggerOP;
		public int iTriggerNum;
		public int iUserData0;
		public int iUserData1;
		public int iUserData2;
		/// <summary>
		/// The setter stores the enum's integer value in iTriggerID, which is the field packMsgBody
		/// sends.
		/// </summary>
		public EM_TRIGGER TriggerId
		{
			get
			{
				return (EM_TRIGGER)iTriggerID;
			}
			set
			{
				iTriggerID = (int)value;
			}
		}
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(iGameID);
			packField(iTriggerID);
			packField(iTriggerOP);
			packField(iTriggerNum);
			packField(iUserData0);
			packField(iUserData1);
			packField(iUserData2);
		}
		/// <summary>
		/// This constructor sets the three user-data fields to 0. triggerOP defaults to 0 and
		/// triggerNum to 1.
		/// </summary>
		public WPServer_Task_Client_Trigger(uint userID, int gameID, int triggerID, int triggerOP = 0, int triggerNum = 1)
		{
			dwUserID = userID;
			iGameID = gameID;
			iTriggerID = triggerID;
			iTriggerOP = triggerOP;
			iTriggerNum = triggerNum;
			iUserData0 = 0;
			iUserData1 = 0;
			iUserData2 = 0;
		}
		/// <summary>
		/// Forwards the trigger enum's integer value to the int-based constructor.
		/// </summary>
		public WPServer_Task_Client_Trigger(uint userID, int gameID, EM_TRIGGER trigger, int triggerOP = 0, int triggerNum = 1)
			: this(userID, gameID, (int)trigger, triggerOP, triggerNum)
		{
		}
		public override string ToString()
		{
			return string.Format("{0}: dwUserID={1}, iGameID={2}, iTriggerID={3}, iTriggerOP={4}, iTriggerNum={5}, iUserData0={6}, iUserData1={7}, iUserData2={8}", base.ToString(), dwUserID, iGameID, iTriggerID, iTriggerOP, iTriggerNum, iUserData0, iUserData1, iUserData2);
		}
	}
	/// <summary>
	/// Single-task request: 4 + 2 + 2 + 4 + 4 + 4 = 20 bytes.
	/// </summary>
	public class WPServer_Task_Single_Req: BasePacker
	{
		public const int _SIZE = (20);
		public uint dwUserID;
		public ushort wGameID;
		public ushort wVersion;
		public int iTaskID;
		public int iType;
		public int iGiveUp;
		/// <summary>
		/// Getter and setter both go through iType, the value that is packed.
		/// </summary>
		public EM_TASK_AREATYPE TaskAreaType
		{
			get
			{
				return (EM_TASK_AREATYPE)iType;
			}
			set
			{
				iType = (int)value;
			}
		}
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(wGameID);
			packField(wVersion);
			packField(iTaskID);
			packField(iType);
			packField(iGiveUp);
		}
		public WPServer_Task_Single_Req(uint userId, ushort gameId, ushort version, int taskId, int iType = 0, int iGiveUp = 0)
		{
			dwUserID = userId;
			wGameID = gameId;
			wVersion = version;
			iTaskID = taskId;
			this.iType = iType;
			this.iGiveUp = iGiveUp;
		}
		/// <summary>
		/// Fills wGameID from Pub.GAME_ID and takes the task area as an enum, defaulting to NORMAL.
		/// </summary>
		public WPServer_Task_Single_Req(uint userId, ushort version, int taskId, EM_TASK_AREATYPE taskAreaType = EM_TASK_AREATYPE.NORMAL, int iGiveUp = 0)
			: this(userId, Pub.GAME_ID, version, taskId, (int)taskAreaType, iGiveUp)
		{
		}
		public override string ToString()
		{
			return string.Format("{0} : userId={1}, gameId={2}, version={3}, taskId={4}, iType={5}({6}), iGiveUp={7}", base.ToString(), dwUserID, wGameID, wVersion, iTaskID, iType, TaskAreaType, iGiveUp);
		}
	}
	/// <summary>
	/// Single-task result made of six 4-byte fields, 24 bytes.
	/// </summary>
	public class WPServer_Task_Single_Resp: BasePacker
	{
		public const int _SIZE = (24);
		public uint dwUserID;
		public int iTaskID;
		public int iTaskState;
		public int iAchievedNum;
		public int iUserData0;
		public int iUserData1;
		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref iTaskID);
			unpackField(ref iTaskState);
			unpackField(ref iAchievedNum);
			unpackField(ref iUserData0);
			unpackField(ref iUserData1);
		}
		public EM_USERTASK_STATE State
		{
			get
			{
				return (EM_USERTASK_STATE)iTaskState;
			}
		}
		public override string ToString()
		{
			return string.Format("{0} : userId={1}, taskId={2}, taskState={3}({4}), achieveNum={5}, data={6}/{7}", base.ToString(), dwUserID, iTaskID, iTaskState, State, iAchievedNum, iUserData0, iUserData1);
		}
	}
	/// <summary>
	/// Packs and unpacks the same four ints in the same order, so one class serves both directions.
	/// </summary>
	public class WPServer_Task_NoticeState: BasePacker
	{
		public const int _SIZE = (16);
		public int iUserID;
		public int iTaskID;
		public int iState;
		public int iResultIndex;
		protected override void packMsgBody()
		{
			packField(iUserID);
			packField(iTaskID);
			packField(iState);
			packField(iResultIndex);
		}
		protected override void unpackMsgBody()
		{
			unpackField(ref iUserID);
			unpackField(ref iTaskID);
			unpackField(ref iState);
			unpackField(ref iResultIndex);
		}
		public EM_USERTASK_STATE State
		{
			get
			{
				return (EM_USERTASK_STATE)iState;
			}
		}
		public override string ToString()
		{
			return string.Format("{0} : iUserID={1}, iTaskID={2}, iState={3}, iResultIndex={4}", base.ToString(), iUserID, iTaskID, iState, iResultIndex);
		}
	}
	/// <summary>
	/// Fetch-prize request. The two-argument constructor sets iUserData to 0.
	/// </summary>
	public class WPServer_Task_FetchPrise_Req: BasePacker
	{
		public const int _SIZE = (12);
		public uint dwUserID;
		public int iTaskID;
		public int iUserData;
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(iTaskID);
			packField(iUserData);
		}
		public WPServer_Task_FetchPrise_Req()
		{
		}
		public WPServer_Task_FetchPrise_Req(uint userId, int taskId)
		{
			dwUserID = userId;
			iTaskID = taskId;
			iUserData = 0;
		}
		public override string ToString()
		{
			return string.Format("{0}: dwUserID={1}, iTaskID={2}, iUserData={3}", base.ToString(), dwUserID, iTaskID, iUserData);
		}
	}
}
