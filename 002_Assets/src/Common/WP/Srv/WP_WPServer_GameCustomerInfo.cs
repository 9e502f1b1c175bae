/*
 * Requests per-game customer data for a user and rebuilds the reply text, which can arrive split
 * over several packets. Each reply holds a 1024-byte UTF-8 chunk and state bits. UpdateItemsAll
 * passes the chunk to a static accumulator, which restarts on the begin bit and appends otherwise,
 * so the packets must be handled in the order they arrive.
 */
namespace Eldeto.Common
{
	public class WPServer_Get_GameCustomerInfo : BasePacker
	{
		/// <summary>
		/// Bytes per field: 4+2+4+4; the two optional values default to 0.
		/// </summary>
		public const int _SIZE = 14;
		public uint dwUserID;
		public ushort wGameID;
		public int iUserData0;
		public int iUserData1;
		public WPServer_Get_GameCustomerInfo(uint uid, ushort gameId, int usrData0 = 0, int usrData1 = 0)
		{
			dwUserID = uid;
			wGameID = gameId;
			iUserData0 = usrData0;
			iUserData1 = usrData1;
		}
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(wGameID);
			packField(iUserData0);
			packField(iUserData1);
		}
		public override string ToString()
		{
			return string.Format("{0}: dwUserID={1}, wGameID={2}, iUserData0={3}, iUserData1={4}", base.ToString(), dwUserID, wGameID, iUserData0, iUserData1);
		}
	}
	public class WPServer_GameCustomerInfo_Resp : BasePacker
	{
		public const int _SIZE = 1029;
		public int iUserID;
		public byte byState;	// 2 start 4 middle 8 final
		public byte[] strInfo = new byte[1024];
		protected override void unpackMsgBody()
		{
			unpackField(ref iUserID);
			unpackField(ref byState);
			unpackField(strInfo);
		}
		public string Info { get { return Utils.Utf8BytesToUtf8String(strInfo); } }
		/// <summary>
		/// Each flag tests its own bit, so a single packet can be both begin and end.
		/// </summary>
		public bool IsBegin { get { return ((byState & 2) != 0); } }
		public bool IsMiddle { get { return ((byState & 4) != 0); } }
		public bool IsEnd { get { return ((byState & 8) != 0); } }
		public override string ToString()
		{
			return string.Format("{0} : {1}, {2}<{3}|{4}|{5}>, {6}", base.ToString(), iUserID, byState, IsBegin ? "H" : "." , IsMiddle ? "B" : "." , IsEnd ? "T" : ".", Info);
		}
		public void UpdateItemsAll()
		{
			Debugger.Log("UpdateItemsAll: xml={0}", Info);
			WPServer_GameCustomerInfo_Resp_All.AddXml(iUserID, Info, IsBegin, IsEnd);
		}
	}
	public static class WPServer_GameCustomerInfo_Resp_All
	{
		public static string Xml = null;
		static bool _isEnd = false;
		public static bool IsEnd { get { return _isEnd; } }
		static int _usrId = 0;
		public static int UserId { get { return _usrId; } }
		public static void AddXml(int userId, string xml, bool isBegin, bool isEnd)
		{
			_usrId = userId;
			// A chunk with the begin bit replaces the held text, and any other chunk is appended;
			// if Xml is still null, the concatenation yields just the new chunk.
			Xml = isBegin ? xml : Xml + xml;
			// Readers check IsEnd to know the text is complete; one static buffer is shared by
			// every user ID.
			_isEnd = isEnd;
		}
	}
}
