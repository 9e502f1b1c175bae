/*
 * Defines the wire packets for a VIP prize exchange: a request that packs an operation code, game
 * id, user id and caller data, and a response that unpacks the outcome. Fields are written in
 * packMsgBody and read in unpackMsgBody one after another in the listed order, so reordering those
 * calls changes the byte layout.
 */
using System;

using CSUSHORT = System.UInt16;
using CSULONG = System.UInt32;
using CSINT = System.Int32;

namespace Eldeto.Common
{
	#region _GS_REQ_VIP_PRISE
	public class WPServer_ReqVIPPrise : BasePacker
	{
		/// <summary>
		/// 11 bytes: one for byOP, two for wGameID and four for each of the two ints.
		/// </summary>
		public const int _SIZE = sizeof(byte) + sizeof(ushort) + sizeof(int) * 2;

		public byte byOP;
		public ushort wGameID;
		public int iUserID;
		public int iUserData;

		protected override void packMsgBody()
		{
			packField(byOP);
			packField(wGameID);
			packField(iUserID);
			packField(iUserData);
		}

		/// <summary>
		/// Setting narrows the enum to a byte, so only values from 0 to 255 round-trip.
		/// </summary>
		public EM_VIP_PRISE_OP OpType { set { byOP = (byte)value; } get { return (EM_VIP_PRISE_OP)byOP; } }

		public override string ToString()
		{
			// Placeholders {4} and {5} put byOP and OpType right after the base text.
			return string.Format("{0}: op={4}({5}), gameId={1}, userId={2}, userData={3}", 
				base.ToString(), wGameID, iUserID, iUserData, byOP, OpType);
		}

		public WPServer_ReqVIPPrise() { }
		public WPServer_ReqVIPPrise(EM_VIP_PRISE_OP op, ushort gameId, int userId, int userData)
		{
			OpType = op;
			wGameID = gameId;
			iUserID = userId;
			iUserData = userData;
		}
	}
	#endregion

    #region _GS_VIP_PRISE_RESP
    public class WPServer_VIPPriseResp : BasePacker
    {
		/// <summary>
		/// 31 bytes: one for byOP, two for wGameID and seven four-byte ints.
		/// </summary>
		public const int _SIZE = sizeof(byte) + sizeof(ushort) + sizeof(int) * 7;

        public byte byOP;
        public ushort wGameID;
        public int iUserID;
        public int iPriseType;
        public int iPriseNum;
        public int iState;
        public int iResult;
        public int iUserData0;
        public int iUserData1;

		protected override void unpackMsgBody()
		{
			unpackField(ref byOP);
			unpackField(ref wGameID);
			unpackField(ref iUserID);
			unpackField(ref iPriseType);
			unpackField(ref iPriseNum);
			unpackField(ref iState);
			unpackField(ref iResult);
			unpackField(ref iUserData0);
			unpackField(ref iUserData1);
		}

		/// <summary>
		/// These typed views cast the raw fields, and an unnamed value still casts through
		/// unchanged.
		/// </summary>
		public EM_VIP_PRISE_OP OpType { get { return (EM_VIP_PRISE_OP)byOP; } }
		public EM_VIP_PRISE_RESULT Result { get { return (EM_VIP_PRISE_RESULT)iResult; } }
		public EM_FETCH_STATE FetchState { get { return (EM_FETCH_STATE)iState; } }
		public EM_MONEY_TYPE PriseType { get { return (EM_MONEY_TYPE)iPriseType; } }

		public override string ToString()
		{
			return string.Format("{0}: op={1}({2}), result={3}({4}), gameId={5}, userId={6}, prise={7}({8})/{9}, state={10}({11}), data={12}/{13}",
				base.ToString(), byOP, OpType, iResult, Result, wGameID, iUserID, iPriseType, PriseType, iPriseNum, iState, FetchState, iUserData0, iUserData1);
		}
	}
	#endregion
}
