/*
 * Numbers the messages of one server message group as byte IDs and defines fixed-size packets that
 * are sent to and read from the server through BasePacker. Outgoing requests fill fixed byte
 * buffers from strings and write them in packMsgBody. Incoming responses fill numeric fields and
 * buffers in unpackMsgBody and expose them as strings and flags. Several classes only derive from
 * another so the same layout can be used under a second type name. The buffer lengths all come
 * from the WpMsgs2 constants, so changing one constant changes the size of every packet that uses
 * it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Random = UnityEngine.Random;

namespace Eldeto.Common
{
	/// <summary>
	/// Holds only constants: the group number, the per-message IDs and the buffer lengths that the
	/// packet classes below use for their byte arrays and _SIZE values.
	/// </summary>
	public class WpMsgs2
	{
		/// <summary>
		/// The group number is kept apart from the per-message IDs below, which restart from small
		/// values, so the value 8 here does not clash with WP_MSG_ID_SAFEBOX_RESETPSW_REQ.
		/// </summary>
		public const byte WPS_SERVER_MSG2 = 8;
		/// <summary>
		/// The IDs are grouped by feature rather than by value. Each value appears only once in
		/// this list, and 7, 16–21, 42, 63, 79 and 109–111 are not used here, so a new ID can take
		/// one of these without clashing.
		/// </summary>
		public const byte WP_MSG_ID_RANK_REQ = (byte)1;
		public const byte WP_MSG_ID_RANK_DAILY_RESP = (byte)4;
		public const byte WP_MSG_ID_RANK_WEEKLY_RESP = (byte)5;
		public const byte WP_MSG_ID_RANK_LIANLEI_RESP = (byte)6;
		public const byte WP_MSG_ID_RANK_TREASURE_RESP = (byte)2;
		public const byte WP_MSG_ID_RANK_GRADE_RESP = (byte)3;
		public const byte WP_MSG_ID_SAFEBOX_RESETPSW_REQ = (byte)8;
		public const byte WP_MSG_ID_SAFEBOX_RESETPSW_RESP = (byte)9;
		public const byte WP_MSG_ID_SAFEBOX_STATE_REQ = (byte)10;
		public const byte WP_MSG_ID_SAFEBOX_STATE_RESP = (byte)11;
		public const byte WP_MSG_ID_SAFEBOX_PSW_REQ = (byte)12;
		public const byte WP_MSG_ID_SAFEBOX_PSW_RESP = (byte)13;
		public const byte WP_MSG_ID_SAFEBOX_MONEY_REQ = (byte)14;
		public const byte WP_MSG_ID_SAFEBOX_MONEY_RESP = (byte)15;
		public const byte WP_MSG_ID_TASK_RANDOMDESC_REQ = (byte)22;
		public const byte WP_MSG_ID_TASK_RANDOMDESC_RESP = (byte)23;
		public const byte WP_MSG_ID_TASK_RANDOM_RESULT = (byte)24;
		public const byte WP_MSG_ID_TASK_ACTICITYSTATE = (byte)25;
		public const byte WP_MSG_ID_REDPACKET_FETCH_REQ = (byte)26;
		public const byte WP_MSG_ID_REDPACKET_FETCH_RESP = (byte)27;
		public const byte WP_MSG_ID_REDPACKET_RANKLIST_REQ = (byte)28;
		public const byte WP_MSG_ID_REDPACKET_RANKLIST_RESP = (byte)29;
		public const byte WP_MSG_ID_NOTICE_AD_RESP = (byte)30;
		public const byte WP_MSG_ID_NOTICE_AD_ClICK = (byte)31;
		public const byte WP_MSG_ID_NOTICE_AD_REQ = (byte)47;
		public const byte WP_MSG_ID_RESETPSW_REQ = (byte)32;
		public const byte WP_MSG_ID_RESETPSW_RESP = (byte)33;
		public const byte WP_MSG_ID_LOGIN_3RDPARTY_MD5 = (byte)34;
		public const byte WP_MSG_ID_GET_LOGIN_INFO_REQ = (byte)35;
		public const byte WP_MSG_ID_GET_LOGIN_INFO_RESP = (byte)36;
		public const byte WP_MSG_ID_MAC_BIND_REQ = (byte)37;
		public const byte WP_MSG_ID_MAC_BIND_RESP = (byte)38;
		public const byte WP_MSG_ID_MODIFY_INFO_REQ = (byte)39;
		public const byte WP_MSG_ID_MODIFY_INFO_RESP = (byte)40;
		public const byte WP_MSG_ID_3RD_REG_REQ = (byte)41;
		public const byte WP_MSG_ID_MODIFY_VIP_NICKNAME_REQ = (byte)43;
		public const byte WP_MSG_ID_MODIFY_VIP_NICKNAME_RESP = (byte)44;
		public const byte WP_MSG_ID_NEW_BIND_MOBILE_REQ = (byte)45;
		public const byte WP_MSG_ID_NEW_BIND_MOBILE_RESP = (byte)46;
		public const byte WP_MSG_ID_MOBILE_RESET_PSW_REQ = (byte)80;
		public const byte WP_MSG_ID_MOBILE_RESET_PSW_RESP = (byte)81;
		public const byte WP_MSG_ID_GAME_PERIPHERALINFO_REQ = (byte)82;
		public const byte WP_MSG_ID_GAME_PERIPHERALINFO_RESP = (byte)83;
		public const byte WP_MSG_ID_GAME_CHECK_COMMON_VERSION_REQ = (byte)84;
		public const byte WP_MSG_ID_GAME_CHECK_COMMON_VERSION_RESP = (byte)85;
		public const byte WP_MSG_ID_GAME_EFFECT_REQ = (byte)86;
		public const byte WP_MSG_ID_GAME_EFFECT_RESP = (byte)87;
		public const byte WP_MSG_ID_GET_GAME_EFFECT_CONFIG_REQ = (byte)88;
		public const byte WP_MSG_ID_GET_GAME_EFFECT_CONFIG_RESP = (byte)89;
		public const byte WP_MSG_ID_VERIFICATIONACCOUNT_REQ = (byte)90;
		public const byte WP_MSG_ID_VERIFICATIONACCOUNT_RESP = (byte)91;
		public const byte WP_MSG_ID_REAL_NAME_REQ = (byte)92;
		public const byte WP_MSG_ID_REAL_NAME_RESP = (byte)93;
		public const byte WP_MSG_ID_RECORD_USER_INFO_REQ = (byte)94;
		public const byte WP_MSG_ID_RECORD_USER_INFO_RESP = (byte)95;
		public const byte WP_MSG_ID_ENTER_ROOM_REQ = (byte)96;
		public const byte WP_MSG_ID_ENTER_ROOM_RESP = (byte)97;
		public const byte WP_MSG_ID_PRIVATEROOM_INFO_UPDATE = (byte)98;
		public const byte WP_MSG_ID_PRIVATEROOM_STARTGAME_REQ = (byte)99;
		public const byte WP_MSG_ID_PRIVATEROOM_STARTGAME_RESP = (byte)100;
		public const byte WP_MSG_ID_VIP_POSITION_REQ = (byte)101;
		public const byte WP_MSG_ID_VIP_POSITION_RESP = (byte)102;
		public const byte WP_MSG_ID_ROOMUSERLIST_REQ = (byte)103;
		public const byte WP_MSG_ID_ROOMUSERLIST_RESP = (byte)104;
		public const byte WP_MSG_ID_GAMEDIRECTION_REQ = (byte)105;
		public const byte WP_MSG_ID_GAMEDIRECTION_RESP = (byte)106;
		public const byte WP_MSG_ID_HALL_UPDATEMONEYPOOL = (byte)107;
		public const byte WP_MSG_ID_HALL_UPDATEEMONEY_EX = (byte)108;
		public const byte WP_MSG_ID_RECORD_USER_INFO_3RDPARTY_REQ = (byte)112;
		public const byte WP_MSG_ID_RECORD_USER_INFO_3RDPARTY_RESP = (byte)113;
		public const byte WP_MSG_ID_TURNTABLEUSER_REQ = (byte)114;
		public const byte WP_MSG_ID_TURNTABLEUSER_RESP = (byte)115;
		public const byte WP_MSG_ID_TURNTABLEDESC_REQ = (byte)116;
		public const byte WP_MSG_ID_TURNTABLEDESC_RESP = (byte)117;
		public const byte WP_MSG_ID_TURNTABLEDESCEX_RESP = (byte)120;
		public const byte WP_MSG_ID_MOBILE_USERQUEUE_REQ = (byte)118;
		public const byte WP_MSG_ID_MOBILE_USERQUEUE_RESP = (byte)119;
		public const byte WP_MSG_ID_FIND_AND_HOLDINGSEAT = (byte)48;
		public const byte WP_MSG_ID_ROOM_USERSTATES_CHANGE = (byte)49;
		public const byte WP_MSG_ID_WATCHER_SITDOWN_REQ = (byte)50;
		public const byte WP_MSG_ID_WATCHER_SITDOWN_RESP = (byte)51;
		public const byte WP_MSG_ID_FAST_CHARGE_HINT = (byte)52;
		public const byte WP_MSG_ID_GET_WEBSN_REQ = (byte)53;
		public const byte WP_MSG_ID_GET_WEBSN_RESP = (byte)54;
		public const byte WP_MSG_ID_MAIL_QUERY_REQ = (byte)55;
		public const byte WP_MSG_ID_MAIL_QUERY_RESP = (byte)56;
		public const byte WP_MSG_ID_MAIL_PICKUP_REQ = (byte)57;
		public const byte WP_MSG_ID_MAIL_PICKUP_RESP = (byte)58;
		public const byte WP_MSG_ID_MAIL_NEW_MAIL_NOTIFY = (byte)59;
		public const byte WP_MSG_ID_MAIL_READ = (byte)60;
		public const byte WP_MSG_ID_SHOP_BATCH_BUY_REQ = (byte)61;
		public const byte WP_MSG_ID_SHOP_BATCH_BUY_RESP = (byte)62;
		public const byte WP_MSG_ID_UPDATETALLY = (byte)64;
		public const byte WP_MSG_ID_DALLY_REQ = (byte)65;
		public const byte WP_MSG_ID_DALLY_RESP = (byte)66;
		public const byte WP_MSG_ID_SUM_REQ = (byte)67;
		public const byte WP_MSG_ID_SUM_RESP = (byte)68;
		public const byte WP_MSG_ID_RECOVER = (byte)69;
		public const byte WP_MSG_ID_SUPPLEMENT_RESP = (byte)70;
		public const byte WP_MSG_ID_RECOVER_REQ = (byte)71;
		public const byte WP_MSG_ID_SUPPLEMENTEX_REQ = (byte)72;
		public const byte WP_MSG_ID_NEWBIE_REQ = (byte)73;
		public const byte WP_MSG_ID_NEWBIE_RESP = (byte)74;
		public const byte WP_MSG_ID_RECOVER_ROOMPLAYER = (byte)75;
		public const byte WP_MSG_ID_GIFT_REQ = (byte)76;
		public const byte WP_MSG_ID_GIFT_RESP = (byte)77;
		public const byte WP_MSG_ID_SHOP_BUY_YINGYONGBAO_REQ = (byte)78;
		
		/// <summary>
		/// Several lengths add one to a base size: 128 + 1 = 129, 64 * 3 + 1 = 193, 10 + 1 = 11, 16
		/// * 3 + 1 = 49 and 32 + 1 = 33. The plain 32, 128 and 512 sizes and SERIAL_NUMBER_LEN have
		/// no extra byte.
		/// </summary>
		public const int CONST_WP_ERROR_LEN_128 = (128 + 1);
		public const int CONST_WP_FAST_CHARG_LEN = 64 * 3 + 1;
		public const int WEB_SN_STR_LEN = 33;
		public const int CONST_BUFF_LEN32 = 32;
		public const int CONST_BUFF_LEN128 = 128;
		public const int CONST_BUFF_LEN512 = 512;
		public const int MONEY_NAME_LEN_2 = 10 + 1;
		public const int USERINFO_ID_LEN_UTF8 = 16 * 3 + 1;
		/// <summary>
		/// This 33-byte length is used for the password and id buffers and also sets the
		/// reset-password buffer size, through CONST_NEW_PSW_LEN = 33 - 16.
		/// </summary>
		public const int CONST_USERINFO_PSW_LEN = 32 + 1;
		public const int SERIAL_NUMBER_LEN = 16;
	}
	
	// 修改登陆密码
	public class WPServer_ResetPSW_Req : BasePacker
	{
		public uint dwUserID;// ID
		/// <summary>
		/// The new-password buffer is 17 bytes, which is smaller than the 33-byte old-password
		/// buffer beside it.
		/// </summary>
		byte[] strPassword = new byte[CONST_NEW_PSW_LEN];// 新密码
		byte[] strPasswordOldMD5 = new byte[WpMsgs2.CONST_USERINFO_PSW_LEN];// 未校验密码

		/// <summary>
		/// Matches the packed widths: 4 for the uint, plus 17 and 33 for the two buffers, gives 54.
		/// </summary>
		public const int _SIZE = 54;

		/// <summary>
		/// Derived from the shared password length, so changing CONST_USERINFO_PSW_LEN resizes this
		/// buffer and also requires _SIZE to be recomputed.
		/// </summary>
		const int CONST_NEW_PSW_LEN = WpMsgs2.CONST_USERINFO_PSW_LEN - 16;

		/// <summary>
		/// Takes the old MD5 password before the new one, but packMsgBody writes the new password
		/// first. The arguments are matched by name here, not by their wire position.
		/// </summary>
		public WPServer_ResetPSW_Req(uint userId, string passwordOldMD5, string passwordNew)
		{
			dwUserID = userId;
			Password = passwordNew;
			PasswordOldMD5 = passwordOldMD5;
		}

		/// <summary>
		/// Writes the user ID, then the 17-byte new password, then the 33-byte old password, which
		/// is the same order that adds up to _SIZE.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(strPassword);
			packField(strPasswordOldMD5);
		}

		public string Password
		{
			get { return Utils.Utf8BytesToUtf8String(strPassword); }
			// Copies the encoded bytes to the start of the fixed buffer. A value longer than 17
			// bytes makes CopyTo throw, and a shorter value leaves any later bytes as they were,
			// including the tail of an earlier, longer value.
			set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPassword, 0); }
		}

		public string PasswordOldMD5
		{
			get { return Utils.Utf8BytesToUtf8String(strPasswordOldMD5); }
			set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPasswordOldMD5, 0); }
		}

		public override string ToString()
		{
			// Builds the log line from the getters, so the passwords are shown decoded from the
			// buffers rather than from the constructor arguments.
			return string.Format("{0}: userId = {1}, password = {2} -> {3}", base.ToString(), dwUserID, PasswordOldMD5, Password);
		}
	}

	public class WPServer_ResetPSW_Resp : BasePacker
	{
		/// <summary>
		/// Only 1 means success. Zero and the negative values are failures, which is the reverse of
		/// the zero-is-success convention in WPServer_Mac_Bind_Uid_Resp and
		/// WPServer_Modify_Info_Res.
		/// </summary>
		public enum Result
		{
			SUCCESS = 1,

			DB_ERROR = 0,
			FAIL_OLD_PSW_ERROR = -1,
			UPDATE_ERROR = -2,
		}

		public const int _SIZE = 8;
		public int dwUserID;
		public int iRes;

		protected override void unpackMsgBody()
		{
			unpackField(ref dwUserID);
			unpackField(ref iRes);
		}

		/// <summary>
		/// A server result of 0 reads as false here, because 0 is DB_ERROR in this packet.
		/// </summary>
		public bool Success { get { return iRes == (int)Result.SUCCESS; } }

		public override string ToString()
		{
			// If iRes is not a member of Result, the cast still succeeds and the enum formats as
			// the bare number, for example "3(3)".
			return string.Format("{0}: userId={1}, result={2}({3})", base.ToString(), dwUserID, iRes, (Result)iRes);
		}
	}
	
	
	/// <summary>
	/// Carries a third-party login or registration. The constructors fill every buffer, and
	/// packMsgBody writes them in field order.
	/// </summary>
	public class WPServer_Login_3rdParty : BasePacker
	{
		public ushort wLoginType; //待登陆的地区ID NONE
		public ushort wThirdPartyType; // 第三方登陆类型 emLoginType3rd

		/// <summary>
		/// Sum of the packed widths: 2 + 2 + 33 + 33 + 16 + 65 + 256 + 256 + 128 = 791.
		/// </summary>
		public const int _SIZE = 791;
		byte[] psw = new byte[WpMsgs2.CONST_USERINFO_PSW_LEN];//数字签名信息
		byte[] id = new byte[WpMsgs2.CONST_USERINFO_PSW_LEN];//账号ID信息
		byte[] szBindCode = new byte[WpMsgs2.SERIAL_NUMBER_LEN];//激活绑定(邀请)码
		/// <summary>
		/// 32 * 2 + 1 = 65 bytes. The private constructor fills this buffer byte by byte from
		/// CSecurity.GetMachineNum.
		/// </summary>
		byte[] szMachineNumber = new byte[WpMsgs2.CONST_BUFF_LEN32 * 2 + 1];//终端类别(一般是PC或者MobileID);用户MACID(二级密码标记)

		byte[] strCommonInput = new byte[WpMsgs2.CONST_BUFF_LEN128 * 2];
		byte[] strSpecialInput = new byte[WpMsgs2.CONST_BUFF_LEN128 * 2];
		byte[] strProxyInput = new byte[WpMsgs2.CONST_BUFF_LEN128];

		protected override void packMsgBody()
		{
			packField(wLoginType);
			packField(wThirdPartyType);
			packField(psw);
			packField(id);
			packField(szBindCode);
			packField(szMachineNumber);
			packField(strCommonInput);
			packField(strSpecialInput);
			packField(strProxyInput);
		}

		public string Password
		{
			get { return Utils.Utf8BytesToUtf8String(psw); }
			// These setters use Utils.ArrayCopy rather than the CopyTo pattern used elsewhere in
			// this file, so their handling of long or short values is whatever that helper does.
			set { Utils.ArrayCopy(value, psw); }
		}

		public string Name
		{
			get { return Utils.Utf8BytesToUtf8String(id); }
			set { Utils.ArrayCopy(value, id); }
		}

		public string BindCode
		{
			get { return Utils.Utf8BytesToUtf8String(szBindCode); }
			set { Utils.ArrayCopy(value, szBindCode); }
		}

		public string MachineNumber
		{
			get { return Utils.Utf8BytesToUtf8String(szMachineNumber); }
			set { Utils.ArrayCopy(value, szMachineNumber); }
		}

		//游戏配置信息区(用于下发一些通用和特殊性的配置信息)
		public string CommonInput
		{
			get { return Utils.Utf8BytesToUtf8String(strCommonInput); }
			set { Utils.ArrayCopy(value, strCommonInput); }
		}

		public string SpecialInput
		{
			get { return Utils.Utf8BytesToUtf8String(strSpecialInput); }
			set { Utils.ArrayCopy(value, strSpecialInput); }
		}

		public string ProxyInput
		{
			get { return Utils.Utf8BytesToUtf8String(strProxyInput); }
			set { Utils.ArrayCopy(value, strProxyInput); }
		}

		public emLoginType3rd LoginType3rd
		{
			get { return (emLoginType3rd)wThirdPartyType; }
			set { wThirdPartyType = (byte)value; }
		}

		/// <summary>
		/// Rebuilds wLoginType from 640 alone: 704 when the value is true and 640 when it is false.
		/// The 1024 bit that the constructor may add is dropped when this setter is used.
		/// </summary>
		public bool IsVisitor { set { wLoginType = (ushort)(640 | (value ? 64 : 0)); } }

		public override string ToString()
		{
			return string.Format("{0}: {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}", base.ToString(), wLoginType, wThirdPartyType, Password, Name, BindCode, MachineNumber, CommonInput, SpecialInput, ProxyInput);
		}

		/// <summary>
		/// Does all the setup for the public and protected constructors. It builds wLoginType,
		/// stores the password either as given or encoded, copies the text fields, and then fills
		/// the machine number from the device.
		/// </summary>
		WPServer_Login_3rdParty(ushort loginType3rd, string name, string password, bool isVisitor, string bindCode, string machineNumber = "", string commonInput = "", string specialInput = "", string proxyInput = "", bool pswIsMD5 = false)
		{
			// Combines bits into the login type. For example, a visitor logging in with
			// HallLogic.login_with_mobile set gives 640 | 64 | 1024 = 1728, and a non-visitor
			// without it gives 640.
			wLoginType = (ushort)(640 | (isVisitor ? 64 : 0) | (HallLogic.login_with_mobile ? 1024 : 0));
			wThirdPartyType = loginType3rd;
			Debugger.LogTimeErr(">>>==={0}, {1}, {2}", loginType3rd, wLoginType, name);
			// When pswIsMD5 is false, the password goes through CSecurity.GetEncodePassword before
			// it is stored. When it is true, the string is copied unchanged, so the caller must
			// pass an already encoded value.
			Password = pswIsMD5 ? password : CSecurity.GetEncodePassword(password);
			Debugger.LogTimeErr("xxxxx \"{0}\" => \"{1}\"", "***", "***");
			Name = name;
			BindCode = bindCode;
			CommonInput = commonInput;
			SpecialInput = specialInput;
			ProxyInput = proxyInput;

			// The buffer has the same 65-byte length as szMachineNumber, so the loop below copies
			// it index by index without going out of range.
			sbyte[] macData = new sbyte[WpMsgs2.CONST_BUFF_LEN32 * 2 + 1];
			CSecurity.GetMachineNum(macData, Pub.DEVICE_NUMBER);
			// Converts each sbyte to byte, keeping the bit pattern, because the packet buffer is
			// byte[] while GetMachineNum fills an sbyte[].
			for (int i = 0; i < WpMsgs2.CONST_BUFF_LEN32 * 2 + 1; ++i)
				szMachineNumber[i] = (byte)macData[i];
		}
		
		/// <summary>
		/// Lets subclasses choose pswIsMD5 while passing the typed enum, which is converted to
		/// ushort for the private constructor.
		/// </summary>
		protected WPServer_Login_3rdParty(emLoginType3rd loginType3rd, string name, string password, bool isVisitor, string bindCode, string machineNumber = "", string commonInput = "", string specialInput = "",
		                               string proxyInput = "", bool pswIsMD5 = false)
			: this((ushort)loginType3rd, name, password, isVisitor, bindCode, machineNumber, commonInput, specialInput, proxyInput, pswIsMD5)
		{}
		
		/// <summary>
		/// The public entry point always passes false for pswIsMD5, so the plain password is always
		/// encoded. Callers holding an encoded password use WPServer_Login_3rdParty_MD5 instead.
		/// </summary>
		public WPServer_Login_3rdParty(emLoginType3rd loginType3rd, string name, string password, bool isVisitor, string bindCode, string machineNumber = "", string commonInput = "", string specialInput = "",
		                               string proxyInput = "")
			: this((ushort)loginType3rd, name, password, isVisitor, bindCode, machineNumber, commonInput, specialInput, proxyInput, false)
		{}
	}

	/// <summary>
	/// Same layout as its base; the only difference is that it passes true for pswIsMD5, so the
	/// password is stored without encoding.
	/// </summary>
	public class WPServer_Login_3rdParty_MD5 : WPServer_Login_3rdParty
	{
		// md5

		public WPServer_Login_3rdParty_MD5(emLoginType3rd loginType3rd, string name, string password, bool isVisitor, string bindCode, string machineNumber = "", string commonInput = "", string specialInput = "",
		                                   string proxyInput = "")
			: base(loginType3rd, name, password, isVisitor, bindCode, machineNumber, commonInput, specialInput, proxyInput, true)
		{}
	}

	/// <summary>
	/// Requests login information for a device. Setting the machine number also produces the
	/// signature and timestamp, so the three fields stay consistent.
	/// </summary>
	public class WPServer_GetLoginInfo_Req : BasePacker
	{
		byte[] strMacSigned = new byte[WpMsgs2.CONST_BUFF_LEN128];//MD5签名结果
		public long lTimeStamp;//当前时间戳
		byte[] strMachineNumber = new byte[WpMsgs2.CONST_BUFF_LEN32 * 2 + 1]; //1-32SN不超过32长

		public int iGameID; // 游戏代号

		/// <summary>
		/// Sum of the packed widths: 128 for the signature, 8 for the long, 65 for the machine
		/// number and 4 for the int, giving 205.
		/// </summary>
		public const int _SIZE = 205;

		protected override void packMsgBody()
		{
			packField(strMacSigned);
			packField(lTimeStamp);
			packField(strMachineNumber);
			packField(iGameID);
		}

		/// <summary>
		/// Setting MachineNumber here fills strMachineNumber, strMacSigned and lTimeStamp in one
		/// step, so the constructor does not assign the timestamp itself.
		/// </summary>
		public WPServer_GetLoginInfo_Req(string machineNumber, int gameId)
		{
			MachineNumber = machineNumber;
			iGameID = gameId;
		}

		public string MachineNumber
		{
			get { return Utils.Utf8BytesToUtf8String(strMachineNumber); }
			set
			{
				Utils.Utf8StringToUtf8Bytes(value).CopyTo(strMachineNumber, 0);
				// Passes the plain machine number to MacSigned, whose setter stores a signature of
				// the value rather than the value itself.
				MacSigned = value;
			}
		}

		public string MacSigned
		{
			get { return Utils.Utf8BytesToUtf8String(strMacSigned); }
			// The getter returns the stored signature, but the setter takes the raw input and
			// stores MD5Helper.GetMD5Str of it. lTimeStamp is passed by ref, so the helper can
			// update the timestamp that is packed next to the signature.
			set { Utils.Utf8StringToUtf8Bytes(MD5Helper.GetMD5Str(value, ref lTimeStamp)).CopyTo(strMacSigned, 0); }
		}

		public override string ToString()
		{
			return string.Format("{0}: MacSigned={1}, lTimeStep={2}, gameID={3}, machineNumber={4}", base.ToString(), MacSigned, lTimeStamp, iGameID, MachineNumber);
		}
	}

	/// <summary>
	/// Reads the server's reply with the account's IDs, names and change flags. The fields must be
	/// unpacked in the order below to total 187 bytes.
	/// </summary>
	public class WPServer_GetLoginInfo_Resp : BasePacker
	{
		public uint userId; // 服务器分配用户ID
		byte[] strNickName = new byte[WpMsgs2.USERINFO_ID_LEN_UTF8];//昵称信息-原始 CONST_USERINFO_NICKNAME_LEN
		byte[] strPswMD5 = new byte[WpMsgs2.USERINFO_ID_LEN_UTF8];//服务器密码信息
		byte[] strLoginName = new byte[WpMsgs2.USERINFO_ID_LEN_UTF8];  //原此网页名称
		byte[] strMobileNumber = new byte[WpMsgs2.SERIAL_NUMBER_LEN];  //对应手机号码
		public int gameID;// 服务器分配游戏ID
		public byte bAccountChanged;// 0未修改 1需要修改
		public byte bNickNameChanged;// 0未修改 1需要修改
		public byte bPasswordChanged;// 0未修改 1需要修改
		public byte bSexChanged;// 0未修改 1需要修改
		public int iBoundMachineNum;  //已绑定的设备数
		public int iUserData0;
		public int iUserData1;

		/// <summary>
		/// 4 + 49 + 49 + 49 + 16 + 4 + 1 + 1 + 1 + 1 + 4 + 4 + 4 = 187.
		/// </summary>
		public const int _SIZE = 187;

		/// <summary>
		/// Reads the fields in declaration order. The four change bytes sit between gameID and
		/// iBoundMachineNum, so moving any of these reads shifts every later field.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref userId);
			unpackField(strNickName);
			unpackField(strPswMD5);
			unpackField(strLoginName);
			unpackField(strMobileNumber);
			unpackField(ref gameID);
			unpackField(ref bAccountChanged);
			unpackField(ref bNickNameChanged);
			unpackField(ref bPasswordChanged);
			unpackField(ref bSexChanged);
			unpackField(ref iBoundMachineNum);
			unpackField(ref iUserData0);
			unpackField(ref iUserData1);
		}

		public string NickName { get { return Utils.Utf8BytesToUtf8String(strNickName); } }

		public string PswMD5 { get { return Utils.Utf8BytesToUtf8String(strPswMD5); } }

		public string LoginName { get { return Utils.Utf8BytesToUtf8String(strLoginName); } }

		public string MobileNumber { get { return Utils.Utf8BytesToUtf8String(strMobileNumber); } }

		/// <summary>
		/// Each flag is true for any non-zero byte, not only for 1.
		/// </summary>
		public bool ChangedAccount { get { return bAccountChanged != 0; } }

		public bool ChangedNickName { get { return bNickNameChanged != 0; } }

		public bool ChangedPassword { get { return bPasswordChanged != 0; } }

		public bool ChangedSex { get { return bSexChanged != 0; } }

		public bool IsBoundMachineNum { get { return iBoundMachineNum != 0; } }

		public override string ToString()
		{
			return string.Format("{0}: userId={1}, gameID={2}, loginName={3}, nickname={4}, pswMd5={5}, mobileNum={6}, changed(name/nick/psw/sex)={7}/{8}/{9}/{10}, boundMacNum={11}, data={12}/{13}",
			                     base.ToString(),
			                     userId,
			                     gameID,
			                     LoginName,
			                     NickName,
			                     PswMD5,
			                     MobileNumber,
			                     bAccountChanged,
			                     bNickNameChanged,
			                     bPasswordChanged,
			                     bSexChanged,
			                     iBoundMachineNum,
			                     iUserData0,
			                     iUserData1);
		}

		/// <summary>
		/// Reports the assigned user ID as the result value.
		/// </summary>
		public override string GetBuryingPointResult()
		{
			return userId.ToString();
		}

		/// <summary>
		/// Repeats the ToString fields without PswMD5, so the password hash is left out of this
		/// output.
		/// </summary>
		public override string GetBuryingPointInfo()
		{
			return string.Format("{0}: userId={1}, gameID={2}, loginName={3}, nickname={4}, mobileNum={5}, changed(name/nick/psw/sex)={6}/{7}/{8}/{9}, boundMacNum={10}, data={11}/{12}",
			                     base.ToString(), userId, gameID, LoginName, NickName, MobileNumber,
			                     bAccountChanged, bNickNameChanged, bPasswordChanged, bSexChanged,
			                     iBoundMachineNum, iUserData0, iUserData1);
		}
	}

	/// <summary>
	/// Binds a user ID to a device. As in the login-info request, setting MachineNumber also signs
	/// it and can set lTimeStamp.
	/// </summary>
	public class WPServer_Mac_Bind_Uid_Req : BasePacker
	{
		public uint userId; //用户ID
		public int gameId;//游戏对应
		public byte[] strMacSigned = new byte[WpMsgs2.CONST_BUFF_LEN128]; //用户MD5签名信息
		public long lTimeStamp; //签名时间
		byte[] strMachineNumber = new byte[WpMsgs2.CONST_BUFF_LEN32 * 2 + 1]; //用于当前扫描的游戏的终端的设备类型

		/// <summary>
		/// 4 + 4 + 128 + 8 + 65 = 209.
		/// </summary>
		public const int _SIZE = 209;

		protected override void packMsgBody()
		{
			packField(userId);
			packField(gameId);
			packField(strMacSigned);
			packField(lTimeStamp);
			packField(strMachineNumber);
		}

		public string MachineNumber
		{
			get { return Utils.Utf8BytesToUtf8String(strMachineNumber); }
			set
			{
				Utils.Utf8StringToUtf8Bytes(value).CopyTo(strMachineNumber, 0);
				MacSigned = value;
			}
		}

		public string MacSigned
		{
			get { return Utils.Utf8BytesToUtf8String(strMacSigned); }
			set { Utils.Utf8StringToUtf8Bytes(MD5Helper.GetMD5Str(value, ref lTimeStamp)).CopyTo(strMacSigned, 0); }
		}

		/// <summary>
		/// The IDs are assigned before MachineNumber, whose setter then fills the signature and
		/// timestamp. No other field depends on them.
		/// </summary>
		public WPServer_Mac_Bind_Uid_Req(uint userId, int gameId, string machineNumber)
		{
			this.userId = userId;
			this.gameId = gameId;
			MachineNumber = machineNumber;
		}

		public override string ToString()
		{
			return string.Format("{0}: userId={1}, gameId={2}, macSigned={3}, timeStamp={4}, machineNumber={5}", base.ToString(), userId, gameId, MacSigned, lTimeStamp, MachineNumber);
		}
	}

	/// <summary>
	/// Here an iRes of 0 is success and any other value is a failure, unlike
	/// WPServer_ResetPSW_Resp, where 1 is success.
	/// </summary>
	public class WPServer_Mac_Bind_Uid_Resp : BasePacker
	{
		int iRes; // 0-成功 1-失败, UID已经绑定MAC地址
		public uint userEx0;//保留字段
		public uint userEx1;//保留字段

		/// <summary>
		/// Three 4-byte fields, read in the order iRes, userEx0, userEx1.
		/// </summary>
		public const int _SIZE = 4 + 4 + 4;

		public bool Success { get { return iRes == 0; } }

		protected override void unpackMsgBody()
		{
			unpackField(ref iRes);
			unpackField(ref userEx0);
			unpackField(ref userEx1);
		}

		public override string ToString()
		{
			return string.Format("{0}: iRes={1}({2}), res1={3}, res2={4}", base.ToString(), iRes, Success ? "v" : "x", userEx0, userEx1);
		}

		public override string GetBuryingPointResult()
		{
			return iRes.ToString();
		}
	}

	/// <summary>
	/// Carries a profile change. _SIZE comes to 4 + 1 + 49 + 49 + 33 + 33 = 169.
	/// </summary>
	public class WPServer_Modify_Info : BasePacker
	{
		public const int _SIZE = 4 + 1 + (WpMsgs2.USERINFO_ID_LEN_UTF8 + WpMsgs2.USERINFO_ID_LEN_UTF8 + WpMsgs2.CONST_USERINFO_PSW_LEN + WpMsgs2.CONST_USERINFO_PSW_LEN);

		public uint dwUserID;
		public byte bSex; //0-男, 1-女

		public byte[] strLoginName = new byte[WpMsgs2.USERINFO_ID_LEN_UTF8];
		/// <summary>
		/// As with the other CopyTo setters, a name longer than 49 bytes makes CopyTo throw, and a
		/// shorter one leaves any later bytes unchanged.
		/// </summary>
		public string LoginName
		{
			get { return Utils.Utf8BytesToUtf8String(strLoginName); }
			set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strLoginName, 0); }
		}

		public byte[] strNickName = new byte[WpMsgs2.USERINFO_ID_LEN_UTF8];
		public string NickName
		{
			get { return Utils.Utf8BytesToUtf8String(strNickName); }
			set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strNickName, 0); }
		}

		public byte[] strPassWord = new byte[WpMsgs2.CONST_USERINFO_PSW_LEN];
		public string Password
		{
			get { return Utils.Utf8BytesToUtf8String(strPassWord); }
			set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPassWord, 0); }
		}

		public byte[] strPassWordOld = new byte[WpMsgs2.CONST_USERINFO_PSW_LEN];
		public string PasswordOld
		{
			get { return Utils.Utf8BytesToUtf8String(strPassWordOld); }
			set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPassWordOld, 0); }
		}

		/// <summary>
		/// Fills every field through the setters, so each string must fit its buffer or
		/// construction throws.
		/// </summary>
		public WPServer_Modify_Info(uint uid, byte sex, string loginname, string nickname, string password, string oldpassword)
		{
			dwUserID = uid;
			bSex = sex;
			LoginName = loginname;
			NickName = nickname;
			Password = password;
			PasswordOld = oldpassword;
		}

		/// <summary>
		/// Writes the sex byte between the user ID and the names, matching the 4 + 1 + ... order
		/// used for _SIZE.
		/// </summary>
		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(bSex);
			packField(strLoginName);
			packField(strNickName);
			packField(strPassWord);
			packField(strPassWordOld);
		}

		public override string ToString()
		{
			return string.Format("{0}: uid={1}, sex={2}, loginName={3}, NickName={4}, pswNew={5}, pswOld={6}", base.ToString(), dwUserID, bSex, LoginName, NickName, Password, PasswordOld);
		}
	}

	/// <summary>
	/// Reuses the base layout under a second type name and adds nothing.
	/// </summary>
	public class WPServer_Modify_Info_Req : WPServer_Modify_Info
	{
		public WPServer_Modify_Info_Req(uint uid, byte sex, string loginname, string nickname, string password, string oldpassword)
			: base(uid, sex, loginname, nickname, password, oldpassword)
		{}
	}

	/// <summary>
	/// Reads the result of a profile change: which steps were handled, the result code and a
	/// failure text.
	/// </summary>
	public class WPServer_Modify_Info_Res : BasePacker
	{
		public enum _RES
		{
			eSuccess = 0,
			eFail = 1,
			eFailNotLogined = 2,

			/// <summary>
			/// This member is not a result code. It only supplies the 128-byte length of
			/// strFailInfo.
			/// </summary>
			EM_STR_NUM = WpMsgs2.CONST_BUFF_LEN128, //错误提示信息长度
		}

		/// <summary>
		/// Bit values that are combined in byStep. enNone has no matching property below.
		/// </summary>
		public enum _STEP
		{
			enNone = 1,
			enUserName = 2,
			enNickname = 4,
			enSex = 8,
			enPassword = 16
		}

		public const int _SIZE = 1 + 4 + 128;

		public byte byStep;
		/// <summary>
		/// Starts as success, so an instance that has not been unpacked reports Success as true.
		/// </summary>
		public int iRes = (int)_RES.eSuccess;
		public byte[] strFailInfo = new byte[(int)_RES.EM_STR_NUM];

		/// <summary>
		/// Each property tests one bit. For example, byStep = 6 sets IsStepUserName and
		/// IsStepNickname and clears the other two.
		/// </summary>
		public bool IsStepUserName { get { return (byStep & (byte)_STEP.enUserName) != 0; } }

		public bool IsStepNickname { get { return (byStep & (byte)_STEP.enNickname) != 0; } }

		public bool IsStepSex { get { return (byStep & (byte)_STEP.enSex) != 0; } }

		public bool IsStepPassword { get { return (byStep & (byte)_STEP.enPassword) != 0; } }

		public bool Success
		{
			get { return iRes == (int)_RES.eSuccess; }
			// false always maps to eFail, so setting Success cannot produce eFailNotLogined.
			set { iRes = value ? (int)_RES.eSuccess : (int)_RES.eFail; }
		}

		public string FailInfo
		{
			get { return Utils.Utf8BytesToUtf8String(strFailInfo); }
			set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strFailInfo, 0); }
		}

		public override string ToString()
		{
			return string.Format("{0}: step={1}, Success={2}, FailInfo={3}", base.ToString(), byStep, Success, FailInfo);
		}

		public override string GetBuryingPointResult()
		{
			return iRes.ToString();
		}

		/// <summary>
		/// 1 + 4 + 128 = 133 bytes, read in the order step, result, text.
		/// </summary>
		protected override void unpackMsgBody()
		{
			unpackField(ref byStep);
			unpackField(ref iRes);
			unpackField(strFailInfo);
		}
	}

	/// <summary>
	/// Repeats the base layout and the same _SIZE of 133 under another type name.
	/// </summary>
	public class WPServer_Modify_Info_Resp : WPServer_Modify_Info_Res
	{
		public const int _SIZE = 1 + 4 + 128;
	}

	/// <summary>
	/// Requests a nickname change. _SIZE is 4 + 4 + 49 = 57.
	/// </summary>
	public class WPServer_VipModify_NickNameReq : BasePacker
	{
		public uint dwUserID;
		public int iOpt; // 沙箱环境测试用

		byte[] szNickName = new byte[WpMsgs2.USERINFO_ID_LEN_UTF8];

		public const int _SIZE = 4 + 4 + WpMsgs2.USERINFO_ID_LEN_UTF8;

		protected override void packMsgBody()
		{
			packField(dwUserID);
			packField(iOpt);
			packField(szNickName);
		}

		public string NickName
		{
			get { return Utils.Utf8BytesToUtf8String(szNickName); }
			set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(szNickName, 0); }
		}

		/// <summary>
		/// opt defaults to 0. It is stored in iOpt and packed between the user ID and the nickname.
		/// </summary>
		public WPServer_VipModify_NickNameReq(uint userId, string nickName, int opt = 0)
		{
			dwUserID = userId;
			NickName = nickName;
			iOpt = opt;
		}

		public override string ToString()
		{
			return string.Format("{0}: id={1}, nickName={2}, opt={3}", base.ToString(), dwUserID, NickName, iOpt);
		}
	}

	public class WPServer_Modify_Vip_NickName_Req : WPServer_VipModify_NickNameReq
	{
		public WPServer_Modify_Vip_NickName_Req(uint userId, string nickName, int opt = 0)
			: base(userId, nickName, opt)
		{}
	}

	/// <summary>
	/// Reads the nickname-change result. _SIZE is 4 + 4 + 64 = 72.
	/// </summary>
	public class WPServer_VipModify_NickNameResp : BasePacker
	{
		public const int _SIZE = 4 + 4 + WpMsgs2.CONST_BUFF_LEN32 * 2;

		public int iOpt;
		public int iResult; //0-成功 1-失败

		byte[] szFailInfo = new byte[WpMsgs2.CONST_BUFF_LEN32 * 2]; //错误描述,Utf8编码

		/// <summary>
		/// On success this returns the literal "Success" without reading szFailInfo. The buffer is
		/// decoded only when iResult is non-zero.
		/// </summary>
		public string FailInfo { get { return Success ? "Success" : Utils.Utf8BytesToUtf8String(szFailInfo); } }

		public bool Success { get { return iResult == 0; } }

		protected override void unpackMsgBody()
		{
			unpackField(ref iOpt);
			unpackField(ref iResult);
			unpackField(szFailInfo);
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}({2}), opt={3}, FailInfo={4}", base.ToString(), iResult, Success ? "v" : "x", iOpt, FailInfo);
		}
	}

	/// <summary>
	/// Adds nothing to its base and exists only as a second type name.
	/// </summary>
	public class WPServer_Modify_Vip_NickName_Resp : WPServer_VipModify_NickNameResp
	{
	}

	/// <summary>
	/// Uses the login layout unchanged and, unlike the public login constructor, lets callers
	/// choose pswIsMD5 directly.
	/// </summary>
	public class WPServer_Reg_3rdParty : WPServer_Login_3rdParty
	{
		public WPServer_Reg_3rdParty(emLoginType3rd loginType3rd, string name, string password, bool isVisitor, string bindCode, string machineNumber = "", string commonInput = "", string specialInput = "",
		                             string proxyInput = "", bool pswIsMD5 = false)
			: base(loginType3rd, name, password, isVisitor, bindCode, machineNumber, commonInput, specialInput, proxyInput, pswIsMD5)
		{}
	}

}
