/*
 * Fixed-layout messages for real-name checks, recording a user's version, TGID, machine and
 * extension strings, and a private-room status update. Requests pack and responses unpack their
 * fields through BasePacker in declaration order. Each text field is a fixed byte array, filled or
 * decoded as UTF-8 through Utils. Together, the array lengths and the order of the packField or
 * unpackField calls define the layout that each _SIZE adds up.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Common
{
    #region 实名认证
    /// <summary>
    /// Both text buffers are packed before any numeric field, so userId sits at byte offset 49 + 49
    /// = 98.
    /// </summary>
    public class WPServer2_RealName_Req : BasePacker
    {
        /// <summary>
        /// Name 49 + ID 49 + userId 4 + four ints 16 + extension 65 = 183.
        /// </summary>
        public const int _SIZE = 49 + 49 + 4 + 4 * 4 + 65;
        private const int REAL_NAME_LEN = 17 + 32;
        private const int ID_LEN = 17 + 32;
        private const int MSG_LEN = 64 + 1;

        byte[] strRealName = new byte[REAL_NAME_LEN];       //真实姓名
        byte[] strIdCard = new byte[ID_LEN];                //身份证ID
        public uint userId;     /// 用户ID
        public int userData0;        /// 用户扩展数据域
        public int userData1;        /// 用户扩展数据域
        public int userData2;        /// 用户扩展数据域
        public int userData3;        /// 用户扩展数据域
        byte[] strExtentInfo = new byte[MSG_LEN];    //扩展信息

        protected override void packMsgBody()
        {
            packField(strRealName);
            packField(strIdCard);
            packField(userId);
            packField(userData0);
            packField(userData1);
            packField(userData2);
            packField(userData3);
            packField(strExtentInfo);
        }

        /// <summary>
        /// userId and the ints are stored directly, and the three strings go through their UTF-8
        /// setters. extentInfo is an empty string when the caller omits it.
        /// </summary>
        public WPServer2_RealName_Req(uint uid, string realName, string idCard, string extentInfo = "", int data0 = 0, int data1 = 0, int data2 = 0, int data3 = 0)
        {
            this.userId = uid;
            RealName = realName;
            IdCard = idCard;
            this.userData0 = data0;
            this.userData1 = data1;
            this.userData2 = data2;
            this.userData3 = data3;
            ExtentInfo = extentInfo;
        }

        public string RealName
        {
            get { return Utils.Utf8BytesToUtf8String(strRealName); }
            // Copies to offset 0 without clearing, like the other text setters. Array.CopyTo
            // throws ArgumentException when the UTF-8 form exceeds 49 bytes.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strRealName, 0); }
        }
        public string IdCard
        {
            get { return Utils.Utf8BytesToUtf8String(strIdCard); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strIdCard, 0); }
        }
        public string ExtentInfo
        {
            get { return Utils.Utf8BytesToUtf8String(strExtentInfo); }
            // Limited to 65 bytes by the same copy rule.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtentInfo, 0); }
        }

        public override string ToString()
        {
            return string.Format("{0}: RealName={1}, IdCard={2}, userId={3}, userData0={4}, userData1={5}, userData2={6}, userData3={7}, ExtentInfo={8}",
                base.ToString(),
                RealName, IdCard, userId, userData0, userData1, userData2, userData3, ExtentInfo
            );
        }
    }

    /// <summary>
    /// One result int, 128 bytes of failure text, four ints and 65 bytes of extension text: 4 + 128
    /// + 16 + 65 = 213.
    /// </summary>
    public class WPServer2_RealName_Resp : BasePacker
    {
        public const int _SIZE = 4 + 128 + 4 * 4 + 65;
        private const int FAIL_INFO_SIZE = 128;
        private const int MSG_LEN = 64 + 1;
        public int iRes;
        byte[] strFailInfo = new byte[FAIL_INFO_SIZE];  /// 错误信息
        public int userData0;        /// 用户扩展数据域
        public int userData1;        /// 用户扩展数据域
        public int userData2;        /// 用户扩展数据域
        public int userData3;        /// 用户扩展数据域
        byte[] strExtentInfo = new byte[MSG_LEN];    //扩展信息

        protected override void unpackMsgBody()
        {
            unpackField(ref iRes);
            unpackField(strFailInfo);
            unpackField(ref userData0);
            unpackField(ref userData1);
            unpackField(ref userData2);
            unpackField(ref userData3);
            unpackField(strExtentInfo);
        }

        /// <summary>
        /// Only an iRes of 0 counts as success; ToString marks it "v", and any other value "x".
        /// </summary>
        public bool Success { get { return iRes == 0; } }
        public string FailInfo { get { return Utils.Utf8BytesToUtf8String(strFailInfo); } }
        public string ExtentInfo { get { return Utils.Utf8BytesToUtf8String(strExtentInfo); } }

        public override string ToString()
        {
            return string.Format("{0}: iRes={1}({2}), FailInfo={3}, userData0={4}, userData1={5}, userData2={6}, userData3={7}, ExtentInfo={8}",
                base.ToString(),
                iRes, Success ? "v" : "x", FailInfo, userData0, userData1, userData2, userData3, ExtentInfo
            );
        }
    }

    #endregion

    #region 记录用户信息
    /// <summary>
    /// Two uints (8 bytes); version 50, TGID 50 and machine number 65 bytes; four ints (16); three
    /// 100-byte extension texts (300). Total: 8 + 165 + 16 + 300 = 489.
    /// </summary>
    public class WPServer2_Record_UserInfo_Req : BasePacker
    {
        public const int _SIZE = 489;
        public uint userId;     /// 用户ID
        public uint iSortId;        /// 游戏类型ID
        byte[] strVersion = new byte[49 + 1];   //游戏版本号
        byte[] strTGID = new byte[49 + 1];     //渠道号
        byte[] strMachineNum = new byte[64 + 1];   //机器编号
        public int userData0;        /// 用户扩展数据域
        public int userData1;        /// 用户扩展数据域
        public int userData2;        /// 用户扩展数据域
        public int userData3;        /// 用户扩展数据域
        byte[] strExtentInfo1 = new byte[99 + 1];    //扩展信息
        byte[] strExtentInfo2 = new byte[99 + 1];    //扩展信息
        byte[] strExtentInfo3 = new byte[99 + 1];    //扩展信息

        protected override void packMsgBody()
        {
            packField(userId);
            packField(iSortId);
            packField(strVersion);
            packField(strTGID);
            packField(strMachineNum);
            packField(userData0);
            packField(userData1);
            packField(userData2);
            packField(userData3);
            packField(strExtentInfo1);
            packField(strExtentInfo2);
            packField(strExtentInfo3);
        }

        /// <summary>
        /// sortId is 338 when the caller omits it. Every string argument, including the
        /// empty-string defaults, is written through its setter.
        /// </summary>
        public WPServer2_Record_UserInfo_Req(uint uid, string version, string tgid, string machineNum, uint sortId = 338u, int data0 = 0, int data1 = 0, int data2 = 0, int data3 = 0,
            string extInfo1 = "", string extInfo2 = "", string extInfo3 = "")
        {
            this.userId = uid;
            this.iSortId = sortId;
            this.Version = version;
            this.TGID = tgid;
            this.MachineNum = machineNum;
            this.userData0 = data0;
            this.userData1 = data1;
            this.userData2 = data2;
            this.userData3 = data3;
            this.ExtentInfo1 = extInfo1;
            this.ExtentInfo2 = extInfo2;
            this.ExtentInfo3 = extInfo3;
        }

        /// <summary>
        /// Each text setter copies from offset 0 and leaves bytes beyond the new value untouched.
        /// CopyTo throws if the UTF-8 form is longer than the buffer: 50, 50, 65 or 100 bytes.
        /// </summary>
        public string Version
        {
            get { return Utils.Utf8BytesToUtf8String(strVersion); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strVersion, 0); }
        }
        public string TGID
        {
            get { return Utils.Utf8BytesToUtf8String(strTGID); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTGID, 0); }
        }
        public string MachineNum
        {
            get { return Utils.Utf8BytesToUtf8String(strMachineNum); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strMachineNum, 0); }
        }
        public string ExtentInfo1
        {
            get { return Utils.Utf8BytesToUtf8String(strExtentInfo1); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtentInfo1, 0); }
        }
        public string ExtentInfo2
        {
            get { return Utils.Utf8BytesToUtf8String(strExtentInfo2); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtentInfo2, 0); }
        }
        public string ExtentInfo3
        {
            get { return Utils.Utf8BytesToUtf8String(strExtentInfo3); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtentInfo3, 0); }
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, iSortId={2}, Version={3}, TGID={4}, MachineNum={5}, userData0={6}, userData1={7}, userData2={8}, userData3={9}, ExtentInfo1={10}, ExtentInfo2={11}, ExtentInfo3={12}",
                base.ToString(),
                userId, iSortId, Version, TGID, MachineNum, userData0, userData1, userData2, userData3, ExtentInfo1, ExtentInfo2, ExtentInfo3
            );
        }
    }

    /// <summary>
    /// Adds to 128 + 4 + 16 + 300 = 448. The sum lists the failure text first, but unpacking reads
    /// result before it.
    /// </summary>
    public class WPServer2_Record_UserInfo_Resp : BasePacker
    {
        public const int _SIZE = 128 + 4 + 4 * 4 + 100 * 3;
        private const int FAIL_INFO_SIZE = 128;
        private const int MSG_LEN = 99 + 1;

        public int result;      /// 错误号,
        byte[] strFailInfo = new byte[FAIL_INFO_SIZE];  /// 错误信息
        public int userData0;        /// 用户扩展数据域
        public int userData1;        /// 用户扩展数据域
        public int userData2;        /// 用户扩展数据域
        public int userData3;        /// 用户扩展数据域
        byte[] strExtentInfo1 = new byte[MSG_LEN];    //扩展信息
        byte[] strExtentInfo2 = new byte[MSG_LEN];    //扩展信息
        byte[] strExtentInfo3 = new byte[MSG_LEN];    //扩展信息

        protected override void unpackMsgBody()
        {
            // result is the first four bytes, and the failure text follows at offset 4.
            unpackField(ref result);
            unpackField(strFailInfo);
            unpackField(ref userData0);
            unpackField(ref userData1);
            unpackField(ref userData2);
            unpackField(ref userData3);
            unpackField(strExtentInfo1);
            unpackField(strExtentInfo2);
            unpackField(strExtentInfo3);
        }

        /// <summary>
        /// Only a result of 0 counts as success.
        /// </summary>
        public bool Success { get { return result == 0; } }

        public string FailInfo { get { return Utils.Utf8BytesToUtf8String(strFailInfo); } }

        public string ExtentInfo1 { get { return Utils.Utf8BytesToUtf8String(strExtentInfo1); } }
        public string ExtentInfo2 { get { return Utils.Utf8BytesToUtf8String(strExtentInfo2); } }
        public string ExtentInfo3 { get { return Utils.Utf8BytesToUtf8String(strExtentInfo3); } }

        public override string ToString()
        {
            return string.Format("{0}: result={1}, FailInfo={2}, userData0={3}, userData1={4}, userData2={5}, userData3={6}, ExtentInfo1={7}, ExtentInfo2={8}, ExtentInfo3={9}",
                base.ToString(),
                result, FailInfo, userData0, userData1, userData2, userData3, ExtentInfo1, ExtentInfo2, ExtentInfo3
            );
        }

        /// <summary>
        /// Returns the raw result as decimal text.
        /// </summary>
        public override string GetBuryingPointResult()
        {
            return result.ToString();
        }
    }

    #endregion

    #region 维护包房状态
    /// <summary>
    /// Unpack only: owner and room ID (8 bytes), a 33-byte password, and four reserved ints (16): 8
    /// + 33 + 16 = 57.
    /// </summary>
    public class WPServer2_PrivateRoomInfo_Update : BasePacker
    {
        public const int _SIZE = 57;

        public uint dwOwner;    //包房共享玩家ID
        public int iPrivateRoomID;  //包房ID
        byte[] strPassword = new byte[32 + 1];
        public int iReserved1;
        public int iReserved2;
        public int iReserved3;
        public int iReserved4;
        public string Password
        {
            get { return Utils.Utf8BytesToUtf8String(strPassword); }
        }
        /// <summary>
        /// Returns iPrivateRoomID unchanged, under another name.
        /// </summary>
        public int BoxNumber
        {
            get { return iPrivateRoomID; }
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref dwOwner);
            unpackField(ref iPrivateRoomID);
            unpackField(strPassword);
            unpackField(ref iReserved1);
            unpackField(ref iReserved2);
            unpackField(ref iReserved3);
            unpackField(ref iReserved4);
        }

        /// <summary>
        /// The log text shows a fixed "***" in place of the password, while the Password property
        /// still decodes the real bytes.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: dwOwner={1}, iPrivateRoomID={2}, Password={3}, iReserved1={4}, iReserved2={5}, iReserved3={6}, iReserved4={7}",
                base.ToString(),
                dwOwner, iPrivateRoomID, "***", iReserved1, iReserved2, iReserved3, iReserved4
            );
        }
    }
    #endregion
}
