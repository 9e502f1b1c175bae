/*
 * Sends a player-to-player action from dwWho to dwTarget. WPServer_SayAction both packs and
 * unpacks the same four fields, so one class serves for sending and for receiving.
 * WPServer_SayActionResult only decodes the server's outcome, including a 64-byte failure text.
 * iAction travels as an int, and ActionType converts it to and from ENUM_ACTION.
 */
using Common;

namespace Eldeto.Common
{
	#region _GS_SAY_ACTION
	public class WPServer_SayAction : BasePacker
    {
		/// <summary>
		/// Two uints and two ints: 16 bytes.
		/// </summary>
		public const int _SIZE = sizeof(uint) * 2 + sizeof(int) * 2;

		public uint dwWho;
        public uint dwTarget;
        public int iAction;
        public int iParam;

		protected override void packMsgBody()
		{
			packField(dwWho);
			packField(dwTarget);
			packField(iAction);
			packField(iParam);
		}

		protected override void unpackMsgBody()
		{
			unpackField(ref dwWho);
			unpackField(ref dwTarget);
			unpackField(ref iAction);
			unpackField(ref iParam);
		}

		/// <summary>
		/// Stores the enum as its int value. The sending constructor sets iAction through this
		/// setter.
		/// </summary>
		public ENUM_ACTION ActionType { set { iAction = (int)value; } get { return (ENUM_ACTION)iAction; } }

		public WPServer_SayAction() { }	// For Unpacker
		public WPServer_SayAction(uint who, uint target, ENUM_ACTION action, int param)
		{
			dwWho = who;
			dwTarget = target;
			ActionType = action;
			iParam = param;
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}-->{2}, action={3}({4}), param={5}", base.ToString(), dwWho, dwTarget, iAction, ActionType, iParam);
		}
	}
	#endregion

	#region _GS_SAY_ACTION_RESULT
	public class WPServer_SayActionResult : BasePacker
	{
		/// <summary>
		/// 16 bytes of integers plus the 64-byte failure text: 80.
		/// </summary>
		public const int _SIZE = sizeof(uint) * 2 + sizeof(int) * 2 + 64;

		public uint dwWho;
        public uint dwTarget;
        public int iAction;
        public int iResult;

		/// <summary>
		/// When iResult is zero this returns the literal text Success without reading strFail.
		/// </summary>
		public string FailInfo { get { return Success ? "Success" : Utils.Utf8BytesToUtf8String(strFail); } }
		private byte[] strFail = new byte[64];
		public bool Success { get { return iResult == 0; } }
		
		public ENUM_ACTION ActionType { get { return (ENUM_ACTION)iAction; } }
		
		protected override void unpackMsgBody()
		{
			unpackField(ref dwWho);
			unpackField(ref dwTarget);
			unpackField(ref iAction);
			unpackField(ref iResult);
			unpackField(strFail);
		}
		
		public override string ToString()
		{
			return string.Format("{0}: {1}-->{2}, action={3}({4}), result={5}({6}), {7}", base.ToString(), dwWho, dwTarget, iAction, ActionType, iResult, Success ? "v" : "x", FailInfo);
		}
	}
	#endregion
}
