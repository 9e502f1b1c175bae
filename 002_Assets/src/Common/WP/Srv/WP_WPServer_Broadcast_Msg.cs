/*
 * Decodes two kinds of server broadcast. The first is a chat or notice line with type, area, pin
 * flag, sort key and a fixed 768-byte UTF-8 text buffer. The second is an extra form that adds
 * four prize icon and count pairs and has a shorter text buffer. Both read their raw type byte
 * through the first class's chat type enum.
 */
namespace Eldeto.Common
{
	public class WPServer_Broadcast_Msg : BasePacker
	{
		/// <summary>
		/// Two bytes, a ushort, four 4-byte values, then the text: 1+1+2+16+768 = 788.
		/// </summary>
		public const int _SIZE = 788;
		public enum EM_CHAT_TYPE : int
		{
			SYSTEM,
			JINJISAI,
			USERCHAT,
			BUGLE,
			GM,
			MOBILE,
		}
		/// <summary>
		/// The values are powers of two, so one area byte can carry several flags; a combined byte
		/// cast to this enum has no single name.
		/// </summary>
		public enum EM_CHAT_AREA : int
		{
			HALL_CHAT = 1,
			GAME_CHAT = 2,
			GAME_HORSE = 4,
			GAME_STATIC = 8,
			GAME_MOBILE = 16,
		}
		private const int ROOM_CHAT_INFO_LEN = 768;
		public byte byChatType;
		public byte byChatArea;
		public ushort wIsTop;
		public int iSortID;
		public uint dwUserID;
		public uint dwTime;
		public uint dwUserData1;
		public byte[] strInfo = new byte[ROOM_CHAT_INFO_LEN];
		public EM_CHAT_TYPE ChatType { get { return (EM_CHAT_TYPE)byChatType; } }
		public EM_CHAT_AREA ChatArea { get { return (EM_CHAT_AREA)byChatArea; } }
		/// <summary>
		/// Decoded from the raw buffer on every access, not cached.
		/// </summary>
		public string TextMsg { get { return Utils.Utf8BytesToUtf8String(strInfo); } }
		protected override void unpackMsgBody()
		{
			unpackField(ref byChatType);
			unpackField(ref byChatArea);
			unpackField(ref wIsTop);
			unpackField(ref iSortID);
			unpackField(ref dwUserID);
			unpackField(ref dwTime);
			unpackField(ref dwUserData1);
			unpackField(strInfo);
		}
		public override string ToString()
		{
			return string.Format("{0}: {1}, {2}, isTop={3}, sortId={4}, userId={5}, time={6}, {7}, {8}", base.ToString(), ChatType, ChatArea, wIsTop, iSortID, dwUserID, dwTime, dwUserData1, TextMsg); 
		}
	}

	public class WPServer_BroadcastExtra_Msg : BasePacker
	{
		const int MAX_ITEM = 4;
		const int LOCAL_MES_LEN = 384;
		/// <summary>
		/// A type byte, three ints, two 4-element int arrays and 384 text bytes: 1+12+16+16+384 =
		/// 429.
		/// </summary>
		public const int _SIZE = 429;
		byte byChatType;
		public int iTime;
		public int iUserID;
		public int iUserData1;
		public int[] iPriseIcon = new int[MAX_ITEM];
		public int[] iPriseNum = new int[MAX_ITEM];
		byte[] strInfo = new byte[LOCAL_MES_LEN];
		public WPServer_Broadcast_Msg.EM_CHAT_TYPE ChatType { get { return (WPServer_Broadcast_Msg.EM_CHAT_TYPE)byChatType; } }
		public string Info { get { return Utils.Utf8BytesToUtf8String(strInfo); } }
		protected override void unpackMsgBody()
		{
			// The type byte comes first, ahead of any int, so all later fields follow it
			// unaligned.
			unpackField(ref byChatType);
			unpackField(ref iTime);
			unpackField(ref iUserID);
			unpackField(ref iUserData1);
			unpackField(iPriseIcon);
			unpackField(iPriseNum);
			unpackField(strInfo);
		}
		public override string ToString()
		{
			return string.Format("{0}: byChatType={1}({2}), iTime={3}, iUserID={4}, iUserData1={5}, iPriseIcon={6}, iPriseNum={7}, strInfo={8}",
				base.ToString(),
				byChatType, ChatType, iTime, iUserID, iUserData1,
				Utils.AryToString<int>(iPriseIcon, false), Utils.AryToString<int>(iPriseNum, false),
				Info);
		}
	}
}
