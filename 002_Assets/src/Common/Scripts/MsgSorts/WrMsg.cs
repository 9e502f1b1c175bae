/*
 * Builds and reads the fixed-layout packets for account registration, quick registration,
 * verification codes, password recovery, mobile binding and registration-info lookups. Each
 * request copies its string arguments as UTF-8 into fixed-size byte arrays and keeps the numeric
 * fields. Its packMsgBody override then passes the arrays and numbers to packField, and the
 * sequence of those calls is the field order. Each response does the reverse in unpackMsgBody
 * through unpackField and exposes the buffers as decoded strings with a Success test on iRes. For
 * every class derived directly from BasePacker, _SIZE equals the sum of its field widths, counting
 * bool as one byte.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    public class WRServer_GetCheckCode_Common : BasePacker
    {
        /// <summary>
        /// 18 = 2 bytes for the ushort wSort plus the 16-byte mobile buffer, the only two fields
        /// packMsgBody hands over.
        /// </summary>
        public const int _SIZE = 18;
        public ushort wSort;
        /// <summary>
        /// Write-only: the number is UTF-8 encoded by Utils and copied into strMobile, and nothing
        /// decodes it back into a string.
        /// </summary>
        public string Mobile { set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strMobile); } }
        byte[] strMobile = new byte[16];
        #region 打包
        protected override void packMsgBody()
        {
            // wSort precedes the mobile bytes; swapping these calls changes the layout that the
            // 18-byte size describes.
            packField(wSort);
            packField(strMobile);
        }

        public WRServer_GetCheckCode_Common(ushort sortId, string mobile)
        {
            wSort = sortId;
            Mobile = mobile;
            Debugger.LogTime($"{nameof(WRServer_GetCheckCode_Common)}");
        }
        #endregion
    }
    public class WRServer_CheckCode_Common_Res : BasePacker
    {
        /// <summary>
        /// eSuccess and eFail are result codes compared with iRes, while CC_STR_NUM only repeats
        /// the 512-byte length of strFailInfo and is not a result.
        /// </summary>
        public enum _RES
        {
            eSuccess = 0,
            eFail = -1,

            CC_STR_NUM = 512,
        }

        /// <summary>
        /// 516 = 4-byte iRes plus the 512-byte failure text.
        /// </summary>
        public const int _SIZE = 516;
        public int iRes;
        public bool Success { get { return iRes == (int)_RES.eSuccess; } }
        /// <summary>
        /// On success it returns the literal "Success" without reading the buffer; any nonzero
        /// iRes, not only eFail, makes it decode the server's text instead.
        /// </summary>
        public string FailInfo { get { return Success ? "Success" : Utils.Utf8BytesToUtf8String(strFailInfo); } }
        byte[] strFailInfo = new byte[512];
        #region 解包
        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
            // Unlike iRes, the array is passed without out, so it must already be allocated at its
            // full 512 bytes before unpacking.
            unpackField(strFailInfo);
        }
        #endregion
        #region 便利方法

        public override string ToString()
        {
            return string.Format("{0}: {1}({2}), {3}", base.ToString(), iRes, Success, FailInfo);
        }
        #endregion
    }

    public class WRServer_GetNewPassWord_Common : BasePacker
    {
        /// <summary>
        /// 84 = 2 (wSort) + 50 (TGID) + 16 (mobile) + 16 (check code), matching the four packField
        /// calls.
        /// </summary>
        public const int _SIZE = 84;
        public ushort wSort;

        /// <summary>
        /// None of these three setters has a getter, so the values exist only as encoded bytes in
        /// the buffers below.
        /// </summary>
        public string TGID { set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strTGID); } }
        public string Mobile { set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strMobile); } }
        public string CheckCode { set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strCheckCode); } }

        byte[] strTGID = new byte[50];
        byte[] strMobile = new byte[16];
        byte[] strCheckCode = new byte[16];
        #region 打包
        protected override void packMsgBody()
        {
            packField(wSort);
            packField(strTGID);
            packField(strMobile);
            packField(strCheckCode);
        }

        public WRServer_GetNewPassWord_Common(ushort sortId, string tgid, string mobile, string checkCode)
        {
            wSort = sortId;
            TGID = tgid;
            Mobile = mobile;
            CheckCode = checkCode;
        }
        #endregion
    }
    public class WRServer_NewPassWord_Common_Res : BasePacker
    {
        public enum _RES
        {
            eSuccess = 0,
            eFail = -1,

            CC_STR_NUM = 512,
        }

        public const int _SIZE = 516;
        public int iRes;
        public bool Success { get { return iRes == (int)_RES.eSuccess; } }
        /// <summary>
        /// strInfo is shared between two meanings: on success it carries the new password, so
        /// Password decodes it and FailInfo returns "Success"; on failure Password is empty and
        /// FailInfo decodes the same bytes as error text.
        /// </summary>
        public string FailInfo { get { return Success ? "Success" : Utils.Utf8BytesToUtf8String(strInfo); } }
        public string Password { get { return Success ? Utils.Utf8BytesToUtf8String(strInfo) : ""; } }
        byte[] strInfo = new byte[512];
        #region 解包
        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
            unpackField(strInfo);
        }
        #endregion
        #region 便利方法

        public override string ToString()
        {
            // When Success is true the decoded password is written out in plain text.
            return string.Format("{0}: {1}({2}), {3}", base.ToString(), iRes, Success, Success ? "PSW=" + Password : FailInfo);
        }
        #endregion
    }

    public class WRServer_Register_Quickly : BasePacker
    {
        /// <summary>
        /// 179 = 50 (TGID) + 1 (bSex) + 33 + 33 + 33 (login name, nick name, password) + 20 (ID
        /// number) + 9 (real name).
        /// </summary>
        public const int _SIZE = 179;
        
        public bool bSex;

        /// <summary>
        /// Unlike the check-code packets these properties also decode, so ToString can print back
        /// what the constructor stored.
        /// </summary>
        public string TGID { get { return Utils.Utf8BytesToUtf8String(strTGID); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strTGID); } }
        public string LoginName { get { return Utils.Utf8BytesToUtf8String(strLoginName); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strLoginName); } }
        public string NickName { get { return Utils.Utf8BytesToUtf8String(strNickName); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strNickName); } }
        public string Password { get { return Utils.Utf8BytesToUtf8String(strPassword); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strPassword); } }
        public string IDNumber { get { return Utils.Utf8BytesToUtf8String(strIDNumber); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strIDNumber); } }
        public string RealName { get { return Utils.Utf8BytesToUtf8String(strRealName); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strRealName); } }

        /// <summary>
        /// The buffers are public, so callers can also write raw bytes into them directly without
        /// going through the string setters.
        /// </summary>
        public byte[] strTGID = new byte[50];
        /*手机号码 or 邮箱 */
        public byte[] strLoginName = new byte[33];
        public byte[] strNickName = new byte[33];
        public byte[] strPassword = new byte[33];
        public byte[] strIDNumber = new byte[20];            /* 身份证号 */
        public byte[] strRealName = new byte[9];             /* 真实姓名 */
#region 打包
        protected override void packMsgBody()
        {
            packField(strTGID);
            // bSex sits between TGID and the login name in the packed layout, even though it is
            // declared before TGID.
            packField(bSex);
            packField(strLoginName);
            packField(strNickName);
            packField(strPassword);
            packField(strIDNumber);
            packField(strRealName);
        }

        /// <summary>
        /// sex, idNumber and realName are optional, so a caller may supply only the first four
        /// strings.
        /// </summary>
        public WRServer_Register_Quickly(string tgid, string loginName, string nickName, string password, bool sex = false, string idNumber = "", string realName = "")
        {
            TGID = tgid;
            NickName = nickName;
            LoginName = loginName;
            Password = password;
            bSex = sex;
            IDNumber = idNumber;
            RealName = realName;
        }
        public override string ToString()
        {
            // Every field, the password included, is printed in clear text.
            return string.Format("{0}: {1}, {2}, {3}, {4}, {5}, {6}, {7}", base.ToString(), TGID, LoginName, Password, bSex, NickName, IDNumber, RealName);
        }
#endregion
    }

    public class WRServer_RegisterQuickly_Res : BasePacker
    {
        /// <summary>
        /// Unlike the other responses, failures here are positive: 1 for a general failure and 2
        /// for eFailMaxIP; EM_STR_NUM repeats the 128-byte length of strFailInfo.
        /// </summary>
        public enum _RES
        {
            eSuccess = 0,
            eFail = 1,
            eFailMaxIP = 2,

            EM_STR_NUM = 128,            /* 错误字符串    */
        }

        /// <summary>
        /// 132 = 4-byte iRes plus the 128-byte failure text.
        /// </summary>
        public const int _SIZE = 132;
        public int iRes;
        /// <summary>
        /// The cast accepts any int, so an unlisted code from the server still yields a _RES value,
        /// and ToString prints it as the bare number.
        /// </summary>
        public _RES Result { get { return (_RES)iRes; } }
        public bool Success { get { return Result == _RES.eSuccess; } }
        public string FailInfo { get { return Success ? "Success" : Utils.Utf8BytesToUtf8String(strFailInfo); } }
        public byte[] strFailInfo = new byte[128];
        #region 解包
        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
            unpackField(strFailInfo);
        }
        #endregion
        #region 便利方法

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}", base.ToString(), Result, FailInfo);
        }
        #endregion
    }

    public class WRServer_Reg_Req : BasePacker
    {
        /// <summary>
        /// 312 = 99 for three 33-byte strings, 1 logo, 1 sex, 4 + 4 flags, 65 machine number, 50
        /// TGID, 32 email, 32 key, 4 + 4 + 4 for isModifyPsw, iGameId and iBindMn, 1 + 1 + 2 + 2
        /// version parts, 2 for userData1 and 4 for userData2.
        /// </summary>
        public const int _SIZE = 312;
        public string LoginName { get { return Utils.Utf8BytesToUtf8String(strLoginName); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strLoginName); } }
        public string NickName { get { return Utils.Utf8BytesToUtf8String(strNickName); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strNickName); } }
        public string Password { get { return Utils.Utf8BytesToUtf8String(strPassword); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strPassword); } }
        public string MachineNumber { get { return Utils.Utf8BytesToUtf8String(strMachineNumber); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strMachineNumber); } }
        public string TGID { get { return Utils.Utf8BytesToUtf8String(strTGID); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strTGID); } }
        public string EmailAddr { get { return Utils.Utf8BytesToUtf8String(strEmailAddr); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strEmailAddr); } }
        /// <summary>
        /// Key uses Array.CopyTo rather than Utils.ArrayCopy, so an encoded key longer than the
        /// 32-byte buffer throws ArgumentException.
        /// </summary>
        public string Key { get { return Utils.Utf8BytesToUtf8String(strKey); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strKey, 0); } }
        public byte iLogo;                  /* 玩家logo */
        public bool bSex;
        public uint iFlag;                   /* 是否自动注册*/
        public uint iSortId;
        public int isModifyPsw;
        public int iGameId;                /*  游戏号 */
        public uint iBindMn;           /* 是否用机器码绑定*/
        public byte versionNo1;            /* 新游戏版本号 1*/
        public byte versionNo2;            /* 新游戏版本号 2*/
        public ushort versionNo3;           /* 新游戏版本号 3*/
        public ushort versionNo4;           /* 新游戏版本号 4*/

        /// <summary>
        /// Exposes the four version fields as one dotted string: the getter joins them and the
        /// setter splits and parses the text back into them.
        /// </summary>
        public string GameVersion
        {
            get { return string.Format("{0}.{1}.{2}.{3}", versionNo1, versionNo2, versionNo3, versionNo4); }
            set
            {
                // All four parts are reset first, so a rejected or partly numeric version never
                // keeps parts from an earlier assignment.
                versionNo1 = versionNo2 = 0;
                versionNo3 = versionNo4 = 0;
                // A null value throws at Split; parts after the fourth are ignored.
                var parts = value.Split('.');
                var length = parts.Length;
                if (length < 4)
                {
                    Debugger.LogTimeErr("GameVersion({0}) is INVALID !!! ({1} for 4 parts)", value, length);
                    return;
                }

                int n = 0;
                // Each part is parsed on its own, so a non-numeric part stays 0 while the rest
                // still apply: "1.x.3.4" gives 1.0.3.4. The casts keep only the low bits in the
                // default unchecked context, so "1.300.70000.2" becomes 1.44.4464.2.
                if (int.TryParse(parts[0], out n))
                {
                    versionNo1 = (byte)n;
                }
                if (int.TryParse(parts[1], out n))
                {
                    versionNo2 = (byte)n;
                }
                if (int.TryParse(parts[2], out n))
                {
                    versionNo3 = (ushort)n;
                }
                if (int.TryParse(parts[3], out n))
                {
                    versionNo4 = (ushort)n;
                }
            }
        }

        /// <summary>
        /// The constructor never sets userData1 or userData2, so both pack as 0 unless the caller
        /// assigns them.
        /// </summary>
        public ushort userData1;            /* 用户数据1*/
        public int userData2;           /* 用户数据2*/

        byte[] strLoginName = new byte[33];
        byte[] strNickName = new byte[33];
        byte[] strPassword = new byte[33];
        byte[] strMachineNumber = new byte[65];
        byte[] strTGID = new byte[50];
        byte[] strEmailAddr = new byte[32];
        byte[] strKey = new byte[32];
        #region 打包
        protected override void packMsgBody()
        {
            // iLogo, bSex, iFlag and iSortId sit between the password and the machine number, and
            // the version bytes follow iBindMn, so this order differs from the order the fields
            // are declared in.
            packField(strLoginName);
            packField(strNickName);
            packField(strPassword);
            packField(iLogo);
            packField(bSex);
            packField(iFlag);
            packField(iSortId);
            packField(strMachineNumber);
            packField(strTGID);
            packField(strEmailAddr);
            packField(strKey);
            packField(isModifyPsw);
            packField(iGameId);
            packField(iBindMn);
            packField(versionNo1);
            packField(versionNo2);
            packField(versionNo3);
            packField(versionNo4);
            packField(userData1);
            packField(userData2);
        }

        public WRServer_Reg_Req(bool isAutoRegister, bool pswIsModified, string tgid, string loginName, string nickName, string password, int logoIndex, bool sex, int sortId, string machineNumber, string emailAddr, string key, int gameId, string gameVersion)
        {
            LoginName = loginName;
            NickName = nickName;
            Password = password;
            iLogo = (byte)logoIndex;
            bSex = sex;
            // iBindMn is set equal to iFlag, so both pack as 1 for auto-register and as 0
            // otherwise.
            iFlag = isAutoRegister ? 1u : 0u;
            iBindMn = iFlag;
            // sortId is cut to a byte before it is widened to uint, so only 0-255 survive: 300
            // packs as 44 and -1 as 255.
            iSortId = (byte)sortId;
            MachineNumber = machineNumber;
            TGID = tgid;
            EmailAddr = emailAddr;
            Key = key;
            isModifyPsw = pswIsModified ? 1 : 0;
            iGameId = gameId;
            // GameVersion is assigned last; a malformed string logs an error but the packet is
            // still built, with version 0.0.0.0.
            GameVersion = gameVersion;
        }
#endregion
#region 便利方法

        public override string ToString()
        {
            return string.Format("{0}: LoginName={1}, NickName={2}, Password={3}, iLogo={4}, bSex={5}, iFlag={6}, iSortId={7}, MachineNumber={8}, TGID={9}, EmailAddr={10}, Key={11}, isModifyPsw={12}, iGameId={13}, iBindMn={14}, gameVersion={15}", base.ToString(), LoginName, NickName, Password, iLogo, bSex, iFlag, iSortId, MachineNumber, TGID, EmailAddr, Key, isModifyPsw, iGameId, iBindMn, GameVersion);
        }
#endregion
    }
    public class WRServer_Reg_Resp : BasePacker
    {
        /// <summary>
        /// 267 = 4 (iRes) + 128 (fail text) + 4 (userId) + 49 (MD5 text) + 33 + 33 (nick and login
        /// name) + 4 (iBindMn) + 3 × 4 user data.
        /// </summary>
        public const int _SIZE = 267;
        public int iRes;                    /* 错误码--允许<0为返回错误 =0返回正确数据 */
        public uint userId;              /* 用户ID */
        public string FailInfo { get { return Utils.Utf8BytesToUtf8String(strFailInfo); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strFailInfo);  } }
        public string PswMD5 { get { return Utils.Utf8BytesToUtf8String(strPswMD5); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strPswMD5);  } }
        public string LoginName { get { return Utils.Utf8BytesToUtf8String(strLoginName); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strLoginName);  } }
        public string NickName { get { return Utils.Utf8BytesToUtf8String(strNickName); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strNickName);  } }

        /// <summary>
        /// Any nonzero iRes, negative or positive, counts as failure; FailInfo decodes the buffer
        /// either way, unlike the responses above that substitute "Success".
        /// </summary>
        public bool Success { get { return iRes == 0; } }
        public bool IsBoundMachineNumber { get { return iBindMn != 0; } }

        public uint iBindMn;           /* 是否已经绑定 */
        public int userData0;                /* 用户数据0 */
        public int userData1;                /* 用户数据1 */
        public int userData2;                /* 用户数据2 */
        private byte[] strFailInfo = new byte[128];
        private byte[] strPswMD5 = new byte[49];
        private byte[] strNickName = new byte[33];
        private byte[] strLoginName = new byte[33];
        #region 解包
        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
            unpackField(strFailInfo);
            unpackField(out userId);
            unpackField(strPswMD5);
            // The nick name is read before the login name; both buffers are 33 bytes, so swapping
            // these two reads would quietly exchange the values.
            unpackField(strNickName);
            unpackField(strLoginName);
            unpackField(out iBindMn);
            unpackField(out userData0);
            unpackField(out userData1);
            unpackField(out userData2);
        }
        #endregion
        #region 便利方法

        public override string ToString()
        {
            return string.Format("{0}: iRes={1}({2}), FailInfo={3}, userId={4}, MD5={5}, userName={6}, nickName={7}, isBindMn={8}({9})", base.ToString(), iRes, Success ? "v" : "x", FailInfo, userId, PswMD5, LoginName, NickName, iBindMn, IsBoundMachineNumber);
        }
        #endregion
    }

    public class WRServer_GetRegInfo_Req : WPServer_GetLoginInfo_Req
    {
        /// <summary>
        /// new hides an inherited member, so a reference through this type reads 205 while a
        /// reference through the base type reads the base's constant; packing is left entirely to
        /// the base.
        /// </summary>
        public new const int _SIZE = 205;

        public WRServer_GetRegInfo_Req(string machineNumber, int gameId) : base(machineNumber, gameId){}
    }
    public class WRServer_GetRegInfo_Resp : WPServer_GetLoginInfo_Resp
    {
        /// <summary>
        /// Only the size constant, 187, is added here; unpacking is whatever the base class does.
        /// </summary>
        public new const int _SIZE = 187;
    }

    public class WRServer_Mobile_Reset_Psw_Req : WPServer_Mobile_Reset_Psw_Req
    {
        /// <summary>
        /// Only forwards its four arguments to the base constructor and declares no _SIZE of its
        /// own.
        /// </summary>
        public WRServer_Mobile_Reset_Psw_Req(uint userID, string password, string phoneNumber, string checkCode) : base(userID, password, phoneNumber, checkCode){}
    }
    public class WRServer_Mobile_Reset_Psw_Resp : WPServer_Mobile_Reset_Psw_Resp
    {
        public new const int _SIZE = 193;
    }

    public class WRServer_Bind_Mobile_Req : WPServer_Bind_Mobile_Req
    {
        /// <summary>
        /// This size has to cover the base layout plus the 65-byte machine number that this class
        /// appends.
        /// </summary>
        public new const int _SIZE = 118;
        //购买前用户使用机器码进行绑定
        protected override void packMsgBody()
        {
            // The base fields are packed first and the machine number is appended after them;
            // calling base afterwards would move the machine number to the front.
            base.packMsgBody();
            packField(strMachineNumber);
        }

        public string MachineNumber { get { return Utils.Utf8BytesToUtf8String(strMachineNumber); } set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), strMachineNumber); } }
        /// <summary>
        /// C# runs field initializers before the base constructor, so this buffer already exists
        /// while the base constructor runs.
        /// </summary>
        byte[] strMachineNumber = new byte[65];

        /// <summary>
        /// mobileOld and veririfyCode are optional. MachineNumber is assigned only after the base
        /// constructor returns.
        /// </summary>
        public WRServer_Bind_Mobile_Req(uint userId, string mobile, string machineNumber, string mobileOld = "", string veririfyCode = "") : base(130, userId, mobile, mobileOld, veririfyCode)
        {
            MachineNumber = machineNumber;
        }
        public override string ToString()
        {
            return string.Format("{0}, machineNumber={1}", base.ToString(), MachineNumber);
        }
    }
    public class WRServer_Bind_Mobile_Resp : WPServer_Bind_Mobile_Resp
    {
        public new const int _SIZE = 167;
    }

    public class WRServer_Mobile_CheckCode_Req : BasePacker
    {
        /// <summary>
        /// 286 = 128 (signature) + 8 (long timestamp) + 49 (login name) + 16 (mobile) + 65 (machine
        /// number) + 5 × 4 ints.
        /// </summary>
        public const int _SIZE = 286;
        //用户客户端获取手机短信验证码密钥
        public long lTimeStamp;
        public int gameId;
        public int iUserData0, iUserData1, iUserData2, iUserData3;
        protected override void packMsgBody()
        {
            // The signature and its timestamp are packed first, ahead of the identity fields, even
            // though the buffer is declared after the constructor's inputs.
            packField(strCheckcodeSigned);
            packField(lTimeStamp);
            packField(strLoginName);
            packField(strMobileNumber);
            packField(strMachineNumber);
            packField(gameId);
            packField(iUserData0);
            packField(iUserData1);
            packField(iUserData2);
            packField(iUserData3);
        }
        byte[] strCheckcodeSigned = new byte[128];
        byte[] strLoginName = new byte[49];
        byte[] strMobileNumber = new byte[16];
        byte[] strMachineNumber = new byte[65];

        public WRServer_Mobile_CheckCode_Req(string loginName, string mobileNumber, string machineNumber, int gameId)
        {
            // MobileNumber is the only assignment here that also produces the signature, so the
            // signature depends on the mobile number alone, not on the login name, machine number
            // or gameId.
            LoginName = loginName;
            MobileNumber = mobileNumber;
            this.gameId = gameId;
            MachineNumber = machineNumber;
            iUserData0 = iUserData1 = iUserData2 = iUserData3 = 0;
        }

        public string LoginName { get { return Utils.Utf8BytesToUtf8String(strLoginName); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strLoginName, 0); } }
        public string MachineNumber { get { return Utils.Utf8BytesToUtf8String(strMachineNumber); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strMachineNumber, 0); } }
        /// <summary>
        /// Setting MobileNumber also sets CheckcodeSigned from the same value, so the signature and
        /// lTimeStamp are recomputed whenever the number changes; the other setters leave them
        /// alone.
        /// </summary>
        public string MobileNumber { get { return Utils.Utf8BytesToUtf8String(strMobileNumber); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strMobileNumber, 0); CheckcodeSigned = value; } }
        /// <summary>
        /// The setter stores the digest returned by MD5Helper rather than its input, so the getter
        /// returns that digest. Assigning this directly replaces the signature made from the mobile
        /// number, and a digest longer than 128 bytes makes CopyTo throw.
        /// </summary>
        public string CheckcodeSigned { get { return Utils.Utf8BytesToUtf8String(strCheckcodeSigned); } set { Utils.Utf8StringToUtf8Bytes(MD5Helper.GetMD5Str(value, ref lTimeStamp)).CopyTo(strCheckcodeSigned, 0); } }
  
        public override string ToString()
        {
            return string.Format("{0}: CheckcodeSigned={1}, LoginName={2}, MobileNumber={3}, MachineNumber={4}, gameId={5}, data={6}/{7}/{8}/{9}", base.ToString(), CheckcodeSigned, LoginName, MobileNumber, MachineNumber, gameId, iUserData0, iUserData1, iUserData2, iUserData3);
        }
    }
    public class WRServer_Mobile_CheckCode_Resp : BasePacker
    {
        /// <summary>
        /// 152 = 4 (iRes) + 4 × 4 user data + 4 (userId) + 128 (fail text).
        /// </summary>
        public const int _SIZE = 152;
        //用户客户端获取手机短信验证码密钥的返回
        public int iRes;
        public int iUserData0, iUserData1, iUserData2, iUserData3;
        public uint userId;
        byte[] strFailInfo = new byte[128];

        public bool Success { get { return iRes == 0; } }
        /// <summary>
        /// FailInfo is decoded whatever iRes holds; unpacking fills strFailInfo directly and never
        /// goes through this setter.
        /// </summary>
        public string FailInfo { get { return Utils.Utf8BytesToUtf8String(strFailInfo); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strFailInfo, 0); } }
        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
            unpackField(out iUserData0);
            unpackField(out iUserData1);
            unpackField(out iUserData2);
            unpackField(out iUserData3);
            unpackField(out userId);
            unpackField(strFailInfo);
        }

        public override string ToString()
        {
            return string.Format("{0}: iRes={1}, userId={2}, data0={3}/{4}/{5}/{6}, {7}", base.ToString(), FieldHelper.Result(iRes), userId, iUserData0, iUserData1, iUserData2, iUserData3, FailInfo);
        }
    }

    public class WRServer_NewGameReg_Req : BasePacker
    {
        /// <summary>
        /// 607 = 99 for three 33-byte strings, 1 logo, 1 sex, 4 + 4 for flag and sortId, 65 machine
        /// number, 50 TgId, 33 email, 33 key, 4 gameId, 33 version, 128 + 128 extra strings and 6 ×
        /// 4 user data.
        /// </summary>
        public const int _SIZE = 607;
        /// <summary>
        /// TG_LEN, MAC_LEN and EM_STR_NUM equal the lengths of strTgId, strMachineNumber and each
        /// of strStrEx0 and strStrEx1, but those arrays are sized with literals, so changing a
        /// constant does not resize them.
        /// </summary>
        const int TG_LEN = 50;
        const int MAC_LEN = 65;
        const int EM_STR_NUM = 128;
        //快速注册
              public string LoginName { get { return Utils.Utf8BytesToUtf8String(strLoginName); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strLoginName, 0); } }
              public string NickName  { get { return Utils.Utf8BytesToUtf8String(strNickName); }  set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strNickName, 0); } }
              public string Password  { get { return Utils.Utf8BytesToUtf8String(strPassword); }  set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPassword, 0); } }
        byte[] strLoginName = new byte[33];
        byte[] strNickName  = new byte[33];
        byte[] strPassword  = new byte[33];
        public string MachineNumber { get { return Utils.Utf8BytesToUtf8String(strMachineNumber); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strMachineNumber, 0); } }
        public byte iLogo;                  /* 玩家logo */
        public bool bSex;
        public uint flag;                 /* 是否自动注册0=不自动1=自动 */
        public uint sortId;
        byte[] strMachineNumber = new byte[65]; /*机器码 */
        public string TgId { get { return Utils.Utf8BytesToUtf8String(strTgId); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTgId, 0); } }
        byte[] strTgId = new byte[50]; /*由客户端输出,并且不为空 */


        public string EmailAddr { get { return Utils.Utf8BytesToUtf8String(strEmailAddr); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strEmailAddr, 0); } }
        public string Key       { get { return Utils.Utf8BytesToUtf8String(strKey); }       set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strKey, 0); } }
        public int gameId;
        public string Ver { get { return Utils.Utf8BytesToUtf8String(strVer); } set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strVer, 0); } }
        public string StrEx0    { get { return Utils.Utf8BytesToUtf8String(strStrEx0); }    set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strStrEx0, 0); } }
        public string StrEx1    { get { return Utils.Utf8BytesToUtf8String(strStrEx1); }    set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strStrEx1, 0); } }

        /// <summary>
        /// The email and key buffers are 33 bytes here, one more than the 32 used in
        /// WRServer_Reg_Req.
        /// </summary>
        byte[] strEmailAddr = new byte[33];
        byte[] strKey       = new byte[33];
        byte[] strVer       = new byte[33];
        byte[] strStrEx0    = new byte[128];
        byte[] strStrEx1    = new byte[128];

        public int userData0;
        public int userData1;
        public int userData2;
        public int userData3;
        public int userData4;
        public int userData5;

#region 打包
        protected override void packMsgBody()
        {
            packField(strLoginName);
            packField(strNickName);
            packField(strPassword);
            packField(iLogo);
            packField(bSex);
            packField(flag);
            packField(sortId);
            packField(strMachineNumber);
            packField(strTgId);
            packField(strEmailAddr);
            packField(strKey);
            // gameId is packed between the key and the version string, apart from the six
            // user-data ints at the end.
            packField(gameId);
            packField(strVer);
            packField(strStrEx0);
            packField(strStrEx1);
            packField(userData0);
            packField(userData1);
            packField(userData2);
            packField(userData3);
            packField(userData4);
            packField(userData5);
        }

        /// <summary>
        /// The first eleven arguments are required. Email, key, the two extra strings and the six
        /// user-data ints are optional, and omitted user-data values pack as 0.
        /// </summary>
        public WRServer_NewGameReg_Req(int gameId,string tgId,string ver,string loginName,string nickName,string password,string machineNumber,byte logo,bool sex,uint flag,uint sortId,
                                       string eMailAddr = "", string key = "", string strEx0 = "", string strEx1 = "", int userData0 = 0, int userData1 = 0, int userData2 = 0, int userData3 = 0, int userData4 = 0, int userData5 = 0)
        {
            LoginName = loginName;
            NickName = nickName;
            Password = password;
            iLogo = logo;
            bSex = sex;
            this.flag = flag;
            this.sortId = sortId;
            MachineNumber = machineNumber;
            TgId = tgId;
            EmailAddr = eMailAddr;
            Key = key;
            this.gameId = gameId;
            Ver = ver;
            StrEx0 = strEx0;
            StrEx1 = strEx1;
            this.userData0     = userData0;
            this.userData1     = userData1;
            this.userData2     = userData2;
            this.userData3     = userData3;
            this.userData4     = userData4;
            this.userData5     = userData5;
        }
#endregion
#region 便利方法

        public override string ToString()
        {
            return string.Format("{0}: LoginName={1}, NickName={2}, Password={3}, iLogo={4}, bSex={5}, flag={6}, sortId={7}, MachineNumber={8}, TgId={9}, EmailAddr={10}, Key={11}, gameId={12}, Ver={13}, StrEx0={14}, StrEx1={15}, userData0={16}, userData1={17}, userData2={18}, userData3={19}, userData4={20}, userData5={21}",
                                 base.ToString(), LoginName, NickName, Password, iLogo, bSex, flag, sortId, MachineNumber, TgId, EmailAddr, Key, gameId, Ver, StrEx0, StrEx1, userData0, userData1, userData2, userData3, userData4, userData5);
        }
#endregion
    }
}
