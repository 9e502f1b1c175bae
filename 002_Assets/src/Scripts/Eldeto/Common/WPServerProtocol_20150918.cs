/*
 * Declares the wire messages for phone binding, machine binding, hall login, hall and room data
 * and room entry, each one a BasePacker subclass. A class that is sent overrides packMsgBody, and
 * a class that is received overrides unpackMsgBody. In both, the order of the packField or
 * unpackField calls is the byte order on the wire, and _SIZE is the sum of those field widths.
 * Text lives in fixed-size zero-initialised byte arrays, and string properties convert it through
 * the Utils UTF-8 helpers. Messages that carry a list hold a count and a raw buffer, and
 * ItemsHelper.GetItems turns the two into node objects on demand.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Eldeto.Common
{
    #region 网页登录房间认证2，绑定、解除绑定
    /// <summary>
    /// 网页登录房间认证--绑定手机请求包
    /// </summary>
    public class WPServer_Bind_Mobile_Req : BasePacker
    {
        /// <summary>
        /// 53 bytes, summed in pack order: 1 for the op byte, 4 for the user id, then 16 each for
        /// the new mobile, the old mobile and the verify code.
        /// </summary>
        public const int _SIZE = 1 + 4 + 16 + 16 + 16;

        /// <summary>
        /// 操作方法 EM_BIND_TYPE
        /// </summary>
        public byte byOP;

        /// <summary>
        /// 用户ID
        /// </summary>
        public uint dwUserId;

        /// <summary>
        /// 手机号，utf-8编码
        /// </summary>
        public byte[] strMobile = new byte[16];
        /// <summary>
        /// The getter decodes the whole 16-byte buffer. The setter encodes the value and copies it
        /// in from index 0 without clearing the buffer first, so the encoded bytes must fit in 16,
        /// and a shorter value written after a longer one leaves the old tail bytes in place.
        /// </summary>
        public String MobileNumber
        {
            get { return Utils.Utf8BytesToUtf8String(this.strMobile); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(this.strMobile, 0); }
        }

        /// <summary>
        /// 旧手机号，utf-8编码
        /// </summary>
        public byte[] strOldMobile = new byte[16];
        public String OldMobileNumber
        {
            get { return Utils.Utf8BytesToUtf8String(this.strOldMobile); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(this.strOldMobile, 0); }
        }

        /// <summary>
        /// 验证码
        /// </summary>
        public byte[] strVerifyCode = new byte[16];
        public String VerifyCode
        {
            get { return Utils.Utf8BytesToUtf8String(this.strVerifyCode); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(this.strVerifyCode, 0); }
        }

        /// <summary>
        /// Strings go through the properties so that each lands in its fixed buffer. The arrays are
        /// freshly zeroed here, so short values end up zero-padded.
        /// </summary>
        public WPServer_Bind_Mobile_Req(byte op, uint userId, string strMobile, string strMobileOld, string strVerifyCode)
        {
            byOP = op;
            dwUserId = userId;
            MobileNumber = strMobile;
            OldMobileNumber = strMobileOld;
            VerifyCode = strVerifyCode;
        }

        /// <summary>
        /// The wire order is op, user id, new mobile, old mobile, then verify code. Swapping any
        /// two calls changes the layout the server parses, even though _SIZE stays the same.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(byOP);
            packField(dwUserId);
            packField(strMobile);
            packField(strOldMobile);
            packField(strVerifyCode);
        }

        /// <summary>
        /// A plain cast of the raw byte, so a value that has no EM_BIND_TYPE member still converts
        /// and prints as its number.
        /// </summary>
        public EM_BIND_TYPE OperationType
        {
            get { return (EM_BIND_TYPE)byOP; }
        }

        public override string ToString()
        {
            return string.Format(
                "{0}: userId={1}, op={2}({3}), mobile=old-{4} / new-{5}, verifyCode={6}",
                base.ToString(),
                this.dwUserId,
                this.byOP, this.OperationType,
                this.OldMobileNumber, this.MobileNumber,
                this.VerifyCode
                );
        }

    } // end of WPServer_Bind_Mobile_Req

    /// <summary>
    /// 网页登录房间认证--绑定手机回应包
    /// </summary>
    public class WPServer_Bind_Mobile_Resp : BasePacker
    {
        /// <summary>
        /// 167 bytes: 1 for success, 4 for the user id, 1 for op, 1 for the bound flag, two 16-byte
        /// mobiles, then 128 bytes of result text.
        /// </summary>
        public const int _SIZE = 1 + 4 + 1 + 1 + 16 + 16 + 128;

        /// <summary>
        /// 操作结果
        /// </summary>
        public byte bSuccess;

        /// <summary>
        /// 用户ID
        /// </summary>
        public uint dwUserId;

        /// <summary>
        /// 手机号，utf-8编码
        /// </summary>
        public byte[] strMobile = new byte[16];
        public String MobileNumber
        {
            get { return Utils.Utf8BytesToUtf8String(this.strMobile); }
        }

        /// <summary>
        /// 旧手机号，utf-8编码
        /// </summary>
        public byte[] strOldMobile = new byte[16];
        public String OldMobileNumber
        {
            get { return Utils.Utf8BytesToUtf8String(this.strOldMobile); }
        }

        /// <summary>
        /// OP参见，EM_BIND_TYPE
        /// </summary>
        public byte byOP;
        public EM_BIND_TYPE OperationType
        {
            get { return (EM_BIND_TYPE)this.byOP; }
        }

        /// <summary>
        /// 如果操作失败，则服务器提供的信息
        /// </summary>
        public byte[] szResultInfo = new byte[128];
        public string ResultInfo
        {
            get { return Utils.Utf8BytesToUtf8String(this.szResultInfo); }
        }

        /// <summary>
        /// Any nonzero byte counts as success, so 1 and 2 both give true and only 0 gives false.
        /// </summary>
        public bool Success
        {
            get { return (this.bSuccess == 0) ? false : true; }
        }

        /// <summary>
        /// 此消息的信息内容是否显示：1-显示，0-不显示
        /// <para>操作DB成功时，不显示</para>
        /// </summary>
        public byte bIsBound;
        /// <summary>
        /// Same nonzero test as Success, applied to the bound/display flag byte.
        /// </summary>
        public bool Bound
        {
            get { return this.bIsBound == 0 ? false : true; }
        }

        /// <summary>
        /// Only this read sequence matters, not the order the fields are declared in. The op byte
        /// and bound flag come straight after the user id, and the old mobile is read before the
        /// new one, which is the reverse of the request's pack order.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out this.bSuccess);
            unpackField(out this.dwUserId);
            unpackField(out this.byOP);
            unpackField(out this.bIsBound);
            unpackField(this.strOldMobile);
            unpackField(this.strMobile);
            unpackField(this.szResultInfo);
        }

        public override string ToString()
        {
            return string.Format(
                "{0}: ok={1}({2}), userId={3}, op={4}({5}), isBound={6}({7}), mobile=old-{8} / new-{9}, info={10}",
                base.ToString(),
                this.bSuccess, this.Success,
                this.dwUserId,
                this.byOP, this.OperationType,
                this.bIsBound, this.Bound,
                this.OldMobileNumber, this.MobileNumber,
                this.ResultInfo
                );
        }
    }; // end of WPServer_Bind_Mobile_Resp
    #endregion

    #region 网页登录房间认证2，绑定数字卡
    /// <summary>
    /// 绑定电脑请求包
    /// <para>取消关掉</para>
    /// </summary>
    public class WPServer_Bind_Mac_Req : BasePacker
    {
        /// <summary>
        /// 87 bytes: 4 for the user id, 1 for the bind flag, 49 for the machine number and 33 for
        /// the password.
        /// </summary>
        public const int _SIZE = 4 + 1 + 49 + 33;

        public uint dwUserId;
        public byte bIsBind;               // 0/查询  1/绑定  2/取消关定
        public byte[] szMachineNumber = new byte[49];
        public byte[] szPwd = new byte[33];
    } // end of WPServer_Bind_Mac_Req

    /// <summary>
    /// 绑定电脑回应包
    /// </summary>
    public class WPServer_Bind_Mac_Resp : BasePacker
    {
        /// <summary>
        /// Result codes for byRetVal: 0 is a plain failure, 1 is success, and 2 is a failure whose
        /// name says the binding is full.
        /// </summary>
        public enum RES
        {
            MS_BINDMAC_FAIL = 0,
            MS_BINDMAC_SUCCESS = 1,
            MS_BINDMAC_FAIL_FULL = 2,
        }

        public byte byRetVal;
        public uint dwUserId;
        public byte[] szResultInfo;
        public string ResultInfo
        {
            get { return Utils.Utf8BytesToUtf8String(this.szResultInfo); }
        }
    } // end of WPServer_Bind_Mac_Resp

    /// <summary>
    /// 绑定电脑-获取验证码请求包
    /// </summary>
    public class WPServer_Bind_Mac_GetCode : BasePacker
    {
        public byte byRequest;      // 是否检查名称:0-不检查,1-检查
    } // end of WPServer_Bind_Mac_GetCode

    /// <summary>
    /// 绑定电脑-获取验证码响应包
    /// </summary>
    public class WPServer_Bind_Mac_GetCode_Res : BasePacker
    {
        public byte bSuccess;
        public byte[] strBindCode = new byte[16];

        /// <summary>
        /// 用户id
        /// </summary>
        public uint userId;

        /// <summary>
        /// 如果操作失败，则服务器提供的信息
        /// </summary>
        public byte[] szResultInfo = new byte[128];
        public string ResultInfo
        {
            get { return Utils.Utf8BytesToUtf8String(this.szResultInfo); }
        }

    } // end of WPServer_Bind_Mac_GetCode_Res
    #endregion

    // 客户端无需处理
    #region LogonServer - 向GlobalServer查询
    /// <summary>
    /// LogonServer上游服务器列表请求包 CMD_WPServe_ReqServerList
    /// </summary>
    public class WPServer_ReqServerList : BasePacker
    {
        public const int _SIZE = 2;

        public UInt16 wReqtype;     // 0-GameSever,1-GlobalServer(默认值)

        /// <summary>
        /// Packing and unpacking touch the same single 2-byte field, so this class can both build
        /// and read the message.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(wReqtype);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out wReqtype);
        }
    }
    #endregion

    #region DB Proxy
    // 客户端无需处理
    /// <summary>
    /// 网页连接DBPROXY请求包;CMD_WPServe_CONNECT_GS
    /// </summary>
    public class WPServer_CONNECT_GS : BasePacker
    {
        /// <summary>
        /// 10 bytes: a 4-byte IP, a 4-byte port and a 2-byte game id, packed in that order.
        /// </summary>
        public const int _SIZE = 4 + 4 + 2;

        public UInt32 m_dwIP;
        public UInt32 m_dwPort;
        public UInt16 m_wGameID;

        protected override void packMsgBody()
        {
            packField(m_dwIP);
            packField(m_dwPort);
            packField(m_wGameID);
        }
    }

    /// <summary>
    /// 网页连接DBPROXY响应; CMD_WPServe_CONNECT_GS_Ret
    /// </summary>
    public class WPServer_CONNECT_GS_Ret : BasePacker
    {
        public enum _RES
        {
            eSuccess = 0,
            eFail = -1,
        }

        public const int _SIZE = 4;

        public Int32 iRes;

        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
        }

        /// <summary>
        /// Only an exact 0 is success. Both -1 and any other value the server might send count as
        /// failure.
        /// </summary>
        public bool Success
        {
            get { return (iRes == (int)_RES.eSuccess); }
        }

        public override string ToString()
        {
            // Shows the raw result code followed by "v" for success or "x" for failure.
            return string.Format("{0}: {1}({2})", base.ToString(), iRes, Success ? "v" : "x");
        }
    }
    #endregion

    #region 网页_DB_快速登录
    /// <summary>
    /// CMD_WPServe_CONNECT_GS_SIMPLE, 网页连接DBPROXY请求轻量型
    /// </summary>
    public class WPServer_CONNECT_GS_SIMPLE : BasePacker
    {
        public const int _SIZE = 4 + 4 + 2;

        public UInt32 m_dwIP;
        public UInt32 m_dwPort;
        public UInt16 m_wGameID;

        /// <summary>
        /// The values are stored as given. The IP is a 32-bit number, which ToString turns into
        /// text through Utils.IpStringFormated, while the port is printed raw.
        /// </summary>
        public WPServer_CONNECT_GS_SIMPLE(UInt32 ip, UInt32 port, UInt16 gameId)
        {
            this.m_dwIP = ip;
            this.m_dwPort = port;
            this.m_wGameID = gameId;
        }

        protected override void packMsgBody()
        {
            packField(m_dwIP);
            packField(m_dwPort);
            packField(m_wGameID);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}:{2}", base.ToString(), Utils.IpStringFormated(this.m_dwIP), this.m_dwPort);
        }
    }
    /// <summary>
    /// The reply to the simple connect request has the same 4-byte layout and the same success
    /// rule, where only iRes == 0 is success.
    /// </summary>
    public class WPServer_CONNECT_GS_Simple_Ret : BasePacker
    {
        public enum _RES { eSuccess = 0, eFail = -1 };

        public const int _SIZE = 4;

        public Int32 iRes;

        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
        }

        public bool Success
        {
            get { return (iRes == (int)_RES.eSuccess); }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}({2})", base.ToString(), iRes, Success ? "v" : "x");
        }
    }
    #endregion

    #region 客户端与大厅之消息
    // 客户端-->大厅
    /// <summary>
    /// 登录请求
    /// </summary>
    public class WPServer_HallLogin : BasePacker
    {
        /// <summary>
        /// 118 bytes: three 4-byte ids, a 49-byte name, a 33-byte password hash, 1 logo byte, a
        /// 16-byte serial, 1 version byte, a 2-byte sort and 4-byte rights.
        /// </summary>
        public const int _SIZE = 4 + 4 + 4 + 49 + 33 + 1 + 16 + 1 + 2 + 4;

        public byte[] name = new byte[49];
        /// <summary>
        /// 用户昵称
        /// </summary>
        public String Name
        {
            get { return Utils.Utf8BytesToUtf8String(this.name); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(this.name, 0); }
        }

        /// <summary>
        /// 登录热线大厅统一MD5
        /// </summary>
        public byte[] psw = new byte[33];
        /// <summary>
        /// 用户密码;MD5码全为小写
        /// </summary>
        public String Password
        {
            get { return Utils.Utf8BytesToUtf8String(this.psw); }
            // The input is lowercased and then run through MD5Helper.GetMD5Str, and the UTF-8
            // bytes of that result are stored, so the getter returns the stored hash and not the
            // plain password. A null value throws at ToLower.
            set { Utils.Utf8StringToUtf8Bytes(MD5Helper.GetMD5Str(value.ToLower())).CopyTo(this.psw, 0); }
        }

        /// <summary>
        /// 直接赋值
        /// </summary>
        public String PasswordMd5
        {
            get { return Utils.Utf8BytesToUtf8String(this.psw); }
            // Stores an already-hashed value verbatim. It shares the psw buffer with Password, so
            // whichever setter runs last decides what is sent.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(this.psw, 0); }
        }

        public byte[] bySerialNumberJY = new byte[16];
        /// <summary>
        /// The setter only writes. It copies the caller's bytes into the 16-byte buffer from offset
        /// 0, so the source array must not be longer than 16.
        /// </summary>
        public byte[] SerialNumberJY { set { value.CopyTo(this.bySerialNumberJY, 0); } }


        public UInt32 _userID;
        /// <summary>
        /// 登陆的服务器ID，每个ID号代表一个不同的大厅
        /// 当=0xffffffff时由服务器自动选择大厅登陆
        /// 
        /// 内容登录时为serverId ，激活的时serverId=所激活的游戏ID
        /// </summary>
        public UInt32 serverID;
        public UInt32 userID;
        public byte userLogo;

        /// <summary>
        /// 版本号
        /// </summary>
        public byte byClientVer;
        /// <summary>
        /// 排序，办会桌前使用
        /// </summary>
        public UInt16 wSort;
        public UInt32 dwRight;

        /// <summary>
        /// Wire order: _userID, serverID, userID, name, password hash, logo, serial, version, sort,
        /// then rights. It must stay in step with _SIZE and with the server's layout.
        /// </summary>
        protected override void packMsgBody()
        {
            this.packField(_userID);
            this.packField(serverID);
            this.packField(userID);
            this.packField(name);
            this.packField(psw);
            this.packField(userLogo);
            this.packField(bySerialNumberJY);
            this.packField(byClientVer);
            this.packField(wSort);
            this.packField(dwRight);
        }

        public override string ToString()
        {
            // The password slot is always printed as "***", so the hash never reaches logs through
            // ToString.
            return string.Format(
                "{0}: {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}",
                base.ToString(),
                _userID,
                serverID,
                userID,
                Name,
                "***",
                userLogo,
                Utils.BytesToString(bySerialNumberJY),
                byClientVer,
                wSort,
                dwRight
                );
        }
    } // end of WPServer_HallLogin

    // 大厅-->客户端
    /// <summary>
    /// 登陆包返回消息---大厅
    /// </summary>
    public class WPServer_HallLogin_Ret : BasePacker
    {
        public enum _RES
        {
            eFail = -1,
            eSuccess = 0,
            eFailFull = 1,
            eFailAlarm = 2,
        }

        /// <summary>
        /// 132 bytes: a 4-byte result code followed by 128 bytes of failure text.
        /// </summary>
        public const int _SIZE = 4 + 128;

        public Int32 iRes;
        /// <summary>
        /// A raw cast, so codes outside the four named values still convert and print as numbers.
        /// </summary>
        public _RES Result
        {
            get { return (_RES)iRes; }
        }
        public bool Success
        {
            get { return (iRes == (int)_RES.eSuccess); }
        }

        private byte[] szFailInfo = new byte[128];
        /// <summary>
        /// 错误码描述
        /// </summary>
        public String FailInfo
        {
            get { return Utils.Utf8BytesToUtf8String(this.szFailInfo); }
        }

        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
            unpackField(szFailInfo);
        }

        public override string ToString()
        {
            // Prints "SUCCESS" when iRes is 0, and otherwise prints the server's failure text in
            // its place.
            return string.Format("{0}: {1}({2}), {3}", base.ToString(), iRes, Result, this.Success ? "SUCCESS" : this.FailInfo);
        }
    }; // end of WPServer_HallLogin_Ret

    // 客户端-->大厅
    /// <summary>
    /// 客户端锁定需要加入的大厅之ID
    /// </summary>
    public class WPServer_HallLock : BasePacker
    {
        public int iServerId;
    };
    #endregion

    #region 大厅—也(游戏数据)
    /// <summary>
    /// 大厅数据包，规则约定为game100的数据
    /// </summary>
    public class WPServer_YourGameData22 : BasePacker
    {
        /// <summary>
        /// 60 bytes in total. The two one-byte bitfield bytes, which hold run-away/limit-IP and
        /// bank-password/max-cut, are each counted as 1.
        /// </summary>
        public const int _SIZE = 4
            + 4
            + 4
            + 4
            + 4
            + 4
            + 1
            + 1
            + 4
            + 2
            + 1
            + 2
            + 1
            + 4
            + 4
            + 4
            + 2
            + 2
            + 4
            + 4;
        
        public Int32 lScore;
        public Int32 eMoney;
        public UInt32 dwRight;
        public Int32 lTotal;
        public Int32 lWin;
        public Int32 lLose;
        /// <summary>
        /// A packed byte: the low 7 bits hold bRunAway and bit 7 holds bLimitIP. For example, 0x85
        /// reads as bRunAway 5 and bLimitIP 1.
        /// </summary>
        private byte _bf_RunAway_LimitIP;
        /// <summary>
        /// The setter masks the new value to 7 bits and keeps bit 7. Assigning 0x90 therefore
        /// stores 0x10 in the low bits and leaves bLimitIP unchanged.
        /// </summary>
        public byte bRunAway { get { return (byte)(this._bf_RunAway_LimitIP & 0x7F); } set { this._bf_RunAway_LimitIP = (byte)((this._bf_RunAway_LimitIP & 0x80) | ((value & 0x7F) << 0)); } }
        public byte bLimitIP { get { return (byte)((this._bf_RunAway_LimitIP >> 7) & 0x1); } set { this._bf_RunAway_LimitIP = (byte)((this._bf_RunAway_LimitIP & 0x7F) | ((value & 0x1) << 7)); } }
        public byte bCut;
        public Int32 lMinScore;
        public UInt16 wDifScore;
        /// <summary>
        /// A packed byte: bit 0 is bHasBankPsw and bits 1 to 7 are bMaxCut. For example, 0x0B reads
        /// as bHasBankPsw 1 and bMaxCut 5, because 0x0B &gt;&gt; 1 = 5.
        /// </summary>
        private byte _bf_HasBankPsw_MaxCut;
        public byte bHasBankPsw { get { return (byte)(this._bf_HasBankPsw_MaxCut & 0x1); } set { this._bf_HasBankPsw_MaxCut = (byte)((this._bf_HasBankPsw_MaxCut & 0xFE) | ((value & 0x1) << 0)); } }
        public byte bMaxCut { get { return (byte)((this._bf_HasBankPsw_MaxCut >> 1) & 0x7F); } set { this._bf_HasBankPsw_MaxCut = (byte)((this._bf_HasBankPsw_MaxCut & 0x1) | ((value & 0x7F) << 1)); } }
        public UInt16 wMinNetSpeed;
        public byte bMaxRunAway;
        public Int32 eBankValue;
        public UInt32 dwBeginExperience;
        public UInt32 dwDegree;
        public UInt16 wThisExperience;
        public UInt16 wCurrExperience;
        public Int32 iCharms;
        public Int32 iReliveTime;

        /// <summary>
        /// The two packed bytes are read raw at their wire positions, and the bit properties decode
        /// them afterwards. The sequence totals 60 bytes, which matches _SIZE.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out lScore);
            unpackField(out eMoney);
            unpackField(out dwRight);
            unpackField(out lTotal);
            unpackField(out lWin);
            unpackField(out lLose);
            unpackField(out _bf_RunAway_LimitIP);
            unpackField(out bCut);
            unpackField(out lMinScore);
            unpackField(out wDifScore);
            unpackField(out _bf_HasBankPsw_MaxCut);
            unpackField(out wMinNetSpeed);
            unpackField(out bMaxRunAway);
            unpackField(out eBankValue);
            unpackField(out dwBeginExperience);
            unpackField(out dwDegree);
            unpackField(out wThisExperience);
            unpackField(out wCurrExperience);
            unpackField(out iCharms);

            unpackField(out this.iReliveTime);
        }

        public override string ToString()
        {
            // The win rate is computed in floating point and formatted as a percentage. For
            // example, 3 wins out of 4 prints as 75.00%.
            return string.Format(
                "{0}: score={1}, money={2}, win/total={3}/{4}={5:P2}, lose={6}, bCut={7}",
                base.ToString(),
                this.lScore,
                this.eMoney,
                this.lWin, this.lTotal, this.lWin * 1.0 / this.lTotal,
                this.lLose,
                this.bCut
                );
        }
    };

    public class WPServer_Hall_UserData22_Node : BasePacker
    {
        /// <summary>
        /// 65 bytes per node: 4 for the id, 1 for state, 4 for money, 4 for score, 1 for room, 1
        /// for station, 1 for sex, then a 49-byte name.
        /// </summary>
        public const int _SIZE = 4 + 1 + 4 + 4 + 1 + 1 + 1 + 49;

        public UInt32 _userID;
        public byte bState;
        public Int32 eMoney;
        public Int32 lScores;
        public byte roomID;
        public byte roomStation;
        public byte bSex;

        public byte[] strName = new byte[49];
        public String Name
        {
            get { return Utils.Utf8BytesToUtf8String(this.strName); }
        }

        protected override void unpackMsgBody()
        {
            unpackField(out _userID);
            unpackField(out bState);
            unpackField(out eMoney);
            unpackField(out lScores);
            unpackField(out roomID);
            unpackField(out roomStation);
            unpackField(out bSex);
            unpackField(this.strName);
        }

        public override string ToString()
        {
            return string.Format(
                "{0}: userId={1}, state={2}, eMoney={3}, lScores={4}, roomId={5}, station={6}, sex={7}, name={8}",
                base.ToString(),
                this._userID,
                this.bState,
                this.eMoney,
                this.lScores,
                this.roomID,
                this.roomStation,
                this.bSex,
                this.Name
                );
        }
    }; // end of WPServer_Hall_UserData22_Node
    #endregion
    #region 大厅—信息
    /// <summary>
    /// 简单大厅数据包
    /// </summary>
    public class WPServer_Hall_UserData22 : BasePacker
    {
        /// <summary>
        /// 1025 bytes: a 1-byte node count followed by a fixed 1024-byte node buffer.
        /// </summary>
        public const int _SIZE = 1024 + 1;
        public byte bSize;      // 数据长度

        /// <summary>
        /// The count is read first, and then all 1024 buffer bytes are read whatever the count
        /// says. At 65 bytes per node, the buffer has room for 15 full nodes, which is 975 bytes.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out bSize);
            unpackField(dataInfo);
        }

        public byte[] dataInfo = new byte[1024];
        /// <summary>
        /// Each access calls ItemsHelper.GetItems again with the current buffer and bSize, so the
        /// result reflects the latest unpack.
        /// </summary>
        public List<WPServer_Hall_UserData22_Node> Items
        {
            get { return ItemsHelper.GetItems<WPServer_Hall_UserData22_Node>(this.dataInfo, this.bSize); }
        }

        public override string ToString()
        {
            return FmtHelper.ToString<WPServer_Hall_UserData22_Node>(base.ToString(), this.Items, true);
        }
    } // end of WPServer_Hall_UserData22

    /// <summary>
    /// 有游戏对像在ROOM桌的表
    /// 游戏--->大厅
    /// CMD_WPServe_2_Hall_RoomList
    /// </summary>
    public class WPServer_Hal_PlayingRoomList : BasePacker
    {
        public enum OP
        {
            _MAX_NUMS = 512,
        }

        public UInt16 wNums;
        /// <summary>
        /// The attribute fixes the array at 512 UInt16 entries, but only for interop marshalling.
        /// wNums is the count field alongside it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (short)OP._MAX_NUMS)]
        public UInt16[] room;
    }

    /// <summary>
    /// 大厅服务器的简单设置信息.07.02.03定义结构
    /// </summary>
    public class WPServer_Hall_ServerInfo21 : BasePacker
    {
        /// <summary>
        /// 50 bytes, including the 2-byte short fields, the 4-byte floats and the two 7-byte money
        /// text buffers.
        /// </summary>
        public const int _SIZE = 1 + 1 + 2 + 4 + 1 + 1 + 4 + 2 + 2 + 4 + 2 + 2 + 1 + 1 + 2 + 7 + 7 + 4 + 2;

        public byte iMaxWatchers;
        public byte bIsVisitorRoom;
        public short   iMaxRooms;
        public float   fTaxRate;
        public byte   byTaxMethod;
        public byte   bHasTreasureBox;
        public float   fBonusRate;
        public short   iRoundGameFee;
        public short   sOnlineTimeFee;
        public int   iLowRoundLimitTime;
        /// <summary>
        /// Despite its prefix, this field is a 2-byte short, and it is counted and read as one.
        /// </summary>
        public short   fGameFeePerSecond;
        public short   sLowLimitOnlineTime;
        public byte   byGameFeeMethod;
        public byte	  byRuleId;			// 游戏规则ID
        public UInt16  wFlagId;			// 房间第几套标识 			
        private byte[] strMoneyName = new byte[7];
        public String MoneyName
        {
            get { return Utils.Utf8BytesToUtf8String(this.strMoneyName); }
        }
        private byte[] strMoneyUnit = new byte[7];
        public String MoneyUnit
        {
            get { return Utils.Utf8BytesToUtf8String(this.strMoneyUnit); }
        }

        public float   fMoneyRate;               // 银币比例                        
        public UInt16  wPortion;            // 份数                             



        /// <summary>
        /// The read order follows the declaration order. Both 7-byte text buffers come before
        /// fMoneyRate and wPortion.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out this.iMaxWatchers);
            unpackField(out this.bIsVisitorRoom);
            unpackField(out this.iMaxRooms);
            unpackField(out this.fTaxRate);
            unpackField(out this.byTaxMethod);
            unpackField(out this.bHasTreasureBox);
            unpackField(out this.fBonusRate);
            unpackField(out this.iRoundGameFee);
            unpackField(out this.sOnlineTimeFee);
            unpackField(out this.iLowRoundLimitTime);

            unpackField(out this.fGameFeePerSecond);
            unpackField(out this.sLowLimitOnlineTime);
            unpackField(out this.byGameFeeMethod);
            unpackField(out this.byRuleId);
            unpackField(out this.wFlagId);

            unpackField(this.strMoneyName);
            unpackField(this.strMoneyUnit);

            unpackField(out this.fMoneyRate);
            unpackField(out this.wPortion);
        }
    }; // end of WPServer_Hall_ServerInfo21
    #endregion

    /// <summary>
    /// 锁一个ROOM桌椅.不让MAN进来
    /// </summary>
    public class WPServer_Hall_LockRoom : BasePacker
    {
        public const int _SIZE = 2;
        
        public UInt16 roomID;

        /// <summary>
        /// Sends only the 2-byte room id, which matches _SIZE.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(this.roomID);
        }
    };

    /// <summary>
    /// 结构，大厅信息, 07.02.03定义
    /// </summary>
    public class WPServer_Hal_ServerInfoEX : BasePacker
    {
        /// <summary>
        /// 31 bytes: 1 for the queue limit, an 11-byte money name, a 2-byte DB port, four 4-byte
        /// ints, then 1 byte for bForceEqu.
        /// </summary>
        public const int _SIZE = 1 + 11 + 2 + 4 + 4 + 4 + 4 + 1;

        public byte byLowQueneUsersLimit;
        public byte[] strMoneyName2 = new byte[11];
        public String MoneyName
        {
            get { return Utils.Utf8BytesToUtf8String(this.strMoneyName2); }
        }
        public UInt16 wDBPort;
        public Int32 iMaxUsers;
        public Int32 iMinUsers;
        public Int32 iMaxWatchers;
        public Int32 iMaxForce;
        public byte bForceEqu;

        protected override void unpackMsgBody()
        {
            unpackField(out this.byLowQueneUsersLimit);
            unpackField(this.strMoneyName2);
            unpackField(out this.wDBPort);
            unpackField(out this.iMaxUsers);
            unpackField(out this.iMinUsers);
            unpackField(out this.iMaxWatchers);
            unpackField(out this.iMaxForce);
            unpackField(out this.bForceEqu);
        }
    };

    #region 已取消
    /// <summary>
    /// 强杀房间
    /// </summary>
    public class WP_WPServe_User_CutGameServer : BasePacker
    {
        public const int _SIZE = 1;
        public byte byRequest;
        /// <summary>
        /// A single request byte is the whole body, which matches _SIZE of 1.
        /// </summary>
        protected override void packMsgBody()
        {
            this.packField(this.byRequest);
        }
    }


    /// <summary>
    /// One record of the room list in the cut-server reply, with 2 bytes of activity id and 2 bytes
    /// of user count.
    /// </summary>
    public class ST_Simple_RoomInfo : BasePacker, ISelfSize
    {
        public const int _SIZE = 2 + 2;     // 2+2 每结构的大小
        public UInt16 wActID;
        public UInt16 wUsers;

        /// <summary>
        /// Returns the fixed 4-byte record size through ISelfSize. A 1024-byte buffer can hold 256
        /// such records, but the one-byte count tops out at 255.
        /// </summary>
        public int GetSize()
        {
            return _SIZE;
        }

        protected override void unpackMsgBody()
        {
            unpackField(out this.wActID);
            unpackField(out this.wUsers);
        }

        public override string ToString()
        {
            return string.Format("{0}: actId={1}, users={2}", base.ToString(), this.wActID, this.wUsers);
        }
    }
    /// <summary>
    /// 强杀房间返回
    /// </summary>
    public class WP_WPServe_User_CutGameServer_Ret : BasePacker
    {
        /// <summary>
        /// 1026 bytes: 1 for the result, 1 for the room count and 1024 for the record buffer.
        /// </summary>
        public const int _SIZE = 1 + 1 + 1024;
        public byte byRes;
        public byte byRoomNum;
        private byte[] listInfo = new byte[1024];
        public enum _RES
        {
            eFail = -1,
            eSuccess = 0,
        }

        /// <summary>
        /// The result and count are read first, and then the whole 1024-byte buffer is read. Items
        /// later decodes byRoomNum records from that buffer.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out byRes);
            unpackField(out byRoomNum);
            unpackField(listInfo);
        }

        /// <summary>
        /// Only a result byte of 0 is success. Every other byte value, 1 to 255, counts as failure.
        /// </summary>
        public bool Success
        {
            get { return (byRes == (Byte)_RES.eSuccess); }
        }

        public List<ST_Simple_RoomInfo> Items 
        {
            get { return ItemsHelper.GetItems<ST_Simple_RoomInfo>(this.listInfo, this.byRoomNum); }
        }

        public override string ToString()
        {
            // Lists every decoded room record through FmtHelper, then adds the raw result and
            // count.
            return string.Format("{0}: byRes={1}, byRoomNum={2}", FmtHelper.ToString<ST_Simple_RoomInfo>(base.ToString(), this.Items, true), byRes, byRoomNum);
        }

        /// <summary>
        /// Returns the raw result byte as decimal text, for example "0" on success.
        /// </summary>
        public override string GetBuryingPointResult()
        {
            return this.byRes.ToString();
        }
    }
    /// <summary>
    /// 请求一断网络的速度
    /// </summary>
    public class WPServer_Hal_RequestType : BasePacker
    {
        /// <summary>
        /// iNetSpeed (0) is the only request type defined for iType.
        /// </summary>
        public enum OP
        {
            iNetSpeed = 0,
        }

        public const int _SIZE = 4;

        public Int32 iType;

        /// <summary>
        /// Packs and unpacks the same 4-byte field, so one class can both write and read the
        /// message.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(this.iType);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out this.iType);
        }

    }; // end of WPServer_Hal_RequestType
    /// <summary>
    /// 回应一断网络的速度
    /// </summary>
    public class WPServer_Hal_RespondType : BasePacker
    {
        /// <summary>
        /// Mirrors the request type, and its only code is iNetSpeed = 0.
        /// </summary>
        public enum OP
        {
            iNetSpeed = 0,
        }

        public const int _SIZE = 4;
        public Int32 iType;

        protected override void packMsgBody()
        {
            packField(this.iType);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out this.iType);
        }
    };
    #endregion

    #region 大厅通知相关
    /// <summary>
    /// 游戏服通告大厅该UID服务器
    /// </summary>
    public class WP_WPServe_CutUser_Return : BasePacker
    {
        /// <summary>
        /// 3 bytes: a 2-byte room id followed by a 1-byte station.
        /// </summary>
        public const int _SIZE = 2 + 1;
        
        public UInt16 roomID;
        public byte roomStation;

        protected override void unpackMsgBody()
        {
            unpackField(out roomID);
            unpackField(out roomStation);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}",
                base.ToString(), this.roomID, this.roomStation);
        }
    }


    /// <summary>
    /// 通知大厅发送该包给客户端
    /// </summary>
    public class WP_WPServe_UserComeInRoom : BasePacker
    {
        /// <summary>
        /// 7 bytes: a 4-byte user id, a 2-byte room id and a 1-byte station, read in that order.
        /// </summary>
        public const int _SIZE = 4 + 2 + 1;

        public UInt32 _userID;
        public UInt16 roomID;
        public byte roomStation;

        protected override void unpackMsgBody()
        {
            unpackField(out this._userID);
            unpackField(out this.roomID);
            unpackField(out this.roomStation);
        }
    }
    /// <summary>
    /// The watcher variant has the same 7-byte layout and read order as the player version.
    /// </summary>
    public class WP_WPServe_WatchUserComeInRoom : BasePacker
    {
        public const int _SIZE = 4 + 2 + 1;

        public UInt32 _userID;
        public UInt16 roomID;
        public byte roomStation;

        protected override void unpackMsgBody()
        {
            unpackField(out this._userID);
            unpackField(out this.roomID);
            unpackField(out this.roomStation);
        }
    }
    /// <summary>
    /// Also 7 bytes with the same order, but the id field here is named userID, not _userID.
    /// </summary>
    public class WP_WPServe_SelfComeInRoom : BasePacker
    {
        public const int _SIZE = 4 + 2 + 1;

        public UInt32 userID;
        public UInt16 roomID;
        public byte roomStation;

        protected override void unpackMsgBody()
        {
            unpackField(out this.userID);
            unpackField(out this.roomID);
            unpackField(out this.roomStation);
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, room={2}, station={3}",
                base.ToString(), this.userID, this.roomID, this.roomStation);
        }
    }

    /// <summary>
    /// table.wac发用户资料的包给大厅，通知大厅发给客户端
    /// </summary>
    public class WP_WPServe_UserComeInRoomEX : BasePacker
    {
        /// <summary>
        /// 103 bytes: 10 bytes of id, room, station and flags, five 4-byte numbers, a 49-byte
        /// nickname, an 8-byte honour, then four 4-byte ints.
        /// </summary>
        public const int _SIZE = 4
            + 2 + 1
            + 1
            + 1
            + 1
            + 4
            + 4
            + 4
            + 4
            + 4
            + 49
            + 8
            + 4
            + 4
            + 4
            + 4;

        public UInt32 _userID;
        /// <summary>
        /// A read-only alias for _userID, so callers can use the same name as the other messages.
        /// </summary>
        public UInt32 userID
        {
            get { return _userID; }
        }

        public UInt16 roomID;
        public byte roomStation;
        public byte bSex;
        public byte bRunAway;
        public byte bCut;
        public Int32 Money;
        public Int32 iScore;
        public UInt32 dwWinNum;
        public UInt32 dwLoseNum;
        public UInt32 dwTotalNum;
        private byte[] strNickName = new byte[49];   // 昵称
        /// <summary>
        /// 昵称
        /// </summary>
        public String NickName
        {
            get { return Utils.Utf8BytesToUtf8String(this.strNickName); }
        }
        /// <summary>
        /// 积分
        /// </summary>
        public Int64 i64Honour;

        /// <summary>
        /// 玩家当前状态 EM_PlayerStatus
        /// </summary>
        public Int32 iPlayerStatus;
        /// <summary>
        /// 玩家当前状态
        /// </summary>
        public EM_PlayerStatus PlayerStatus
        {
            // A raw cast, so a status number with no EM_PlayerStatus member still converts.
            get { return (EM_PlayerStatus)this.iPlayerStatus; }
        }

        /// <summary>
        /// iUserData1	用户自定义ID1,协议中无:合集红黑大战GAME204使用，用来存放排队信息
        /// </summary>
        public Int32 iUserData1;

        /// <summary>
        /// iUserData2	用户自定义ID2
        /// </summary>
        private Int32 iUserData2;
        /// <summary>
        /// 头像ID
        /// </summary>
        public Int32 HeadIndex
        {
            get { return this.iUserData2; }
            set { this.iUserData2 = value; }
        }
        /// <summary>
        /// 胜率
        /// </summary>
        public float WinRate
        {
            // A zero total is replaced by 1 to avoid dividing by zero, so 0 games gives 0. For
            // example, 3 wins out of 12 gives 0.25, which ToString shows as 25.00%.
            get
            {
                return ((float)this.dwWinNum * 1.0f / (this.dwTotalNum == 0 ? 1 : this.dwTotalNum));
            }
        }


        public Int32 iUserData3;

        /// <summary>
        /// The read order matches the 103-byte _SIZE. The nickname comes after the three game
        /// counters, and the three user-data ints come last.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out this._userID);
            unpackField(out this.roomID);
            unpackField(out this.roomStation);
            unpackField(out this.bSex);
            unpackField(out this.bRunAway);
            unpackField(out this.bCut);
            unpackField(out this.Money);
            unpackField(out this.iScore);
            unpackField(out this.dwWinNum);
            unpackField(out this.dwLoseNum);
            unpackField(out this.dwTotalNum);
            unpackField(this.strNickName);
            unpackField(out this.i64Honour);
            unpackField(out this.iPlayerStatus);
            unpackField(out this.iUserData1);
            unpackField(out this.iUserData2);
            unpackField(out this.iUserData3);
        }

        public override string ToString()
        {
            return string.Format(
                "{0}: userId={1}, room={2}, station={3}, sex={4}, runAway={5}, cut={6}, money={7}, score={8}, win/total={9}/{10}={11:P2}, lose={12}, nickName={13}, honor={14}, playerStatus={15}({16}), headIndex={17}",
                base.ToString(),
                this.userID,
                this.roomID, 
                this.roomStation, 
                this.bSex, 
                this.bRunAway, 
                this.bCut, 
                this.Money, 
                this.iScore, 
                this.dwWinNum, this.dwTotalNum, this.WinRate,
                this.dwLoseNum, 
                this.NickName, 
                this.i64Honour, 
                this.iPlayerStatus, this.PlayerStatus,
                this.HeadIndex
                );
        }
    } // end of WP_WPServe_UserComeInRoomEX

    /// <summary>
    /// GameTable游戏服务器通知观战用户进入REEX
    /// </summary>
    public class WP_WPServe_WatchUserComeInRoomEX : BasePacker
    {
        /// <summary>
        /// 76 bytes: 4 for the id, 2 for the room, 1 for the station, a 49-byte nickname, then five
        /// 4-byte numbers.
        /// </summary>
        public const int _SIZE = 4 + 2 + 1 + 49 + 4 + 4 +4 +4 +4;

        public UInt32 _userID;
        public UInt16 roomID;
        public byte roomStation;
        public Int32 Money;
        public Int32 iScore;
        public byte[] strNickName = new byte[49];
        /// <summary>
        /// 昵称
        /// </summary>
        public String NickName
        {
            get { return Utils.Utf8BytesToUtf8String(this.strNickName); }
        }
        public UInt32 dwWinNum;
        public UInt32 dwLoseNum;
        public UInt32 dwTotalNum;

        /// <summary>
        /// The nickname is read last, after the three counters, even though it is declared between
        /// iScore and dwWinNum.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out this._userID);
            unpackField(out this.roomID);
            unpackField(out this.roomStation);
            unpackField(out this.Money);
            unpackField(out this.iScore);
            unpackField(out this.dwWinNum);
            unpackField(out this.dwLoseNum);
            unpackField(out this.dwTotalNum);
            unpackField(this.strNickName);
        }
    } // end of WP_WPServe_WatchUserComeInRoomEX


    /// <summary>
    /// 游戏服务器通告大厅移除该用户
    /// </summary>
    public class WP_WPServer_UserLeftRoom : BasePacker
    {
        /// <summary>
        /// Carries only the 4-byte id of the user to remove.
        /// </summary>
        public const int _SIZE = 4;
        public UInt32 _userID;

        protected override void unpackMsgBody()
        {
            unpackField(out this._userID);
        }

        public override string ToString()
        {
            return string.Format("{0}: userID = {1}", base.ToString(), this._userID);
        }
    }
    /// <summary>
    /// 游戏服务器通告大厅移除该用户
    /// </summary>
    public class WP_WPServer_UserLeft : BasePacker
    {
        /// <summary>
        /// Same 4-byte layout and reading as WP_WPServer_UserLeftRoom.
        /// </summary>
        public const int _SIZE = 4;
        public UInt32 _userID;

        protected override void unpackMsgBody()
        {
            unpackField(out this._userID);
        }

        public override string ToString()
        {
            return string.Format("{0}: userID = {1}", base.ToString(), this._userID);
        }
    }
    #endregion

    #region 进房
    /// <summary>
    /// 用户->游戏服务器:进房请求包
    /// <para>大厅->游戏服务器</para>
    /// </summary>
    public class WP_WPServer_ComeInRoom : BasePacker
    {
        /// <summary>
        /// 3 bytes: a 2-byte table id followed by a 1-byte chair, packed in that order.
        /// </summary>
        public const int _SIZE = 2 + 1;

        public UInt16 roomID;
        public byte roomStation;

        /// <summary>
        /// The table id maps to roomID and the chair maps to roomStation.
        /// </summary>
        public WP_WPServer_ComeInRoom(UInt16 idTable, byte idChair)
        {
            this.roomID = idTable;
            this.roomStation = idChair;
        }

        /// <summary>
        /// Leaves both fields at 0 for the caller to set before packing.
        /// </summary>
        public WP_WPServer_ComeInRoom()
        {

        }

        protected override void packMsgBody()
        {
            this.packField(this.roomID);
            this.packField(this.roomStation);
        }

        public override string ToString()
        {
            return string.Format("{0}: room={1}, station={2}", base.ToString(), this.roomID, this.roomStation);
        }
    }

    /// <summary>
    /// 进房加密码
    /// </summary>
    public class WP_WPServer_ComeInRoom_PSW : BasePacker
    {
        public UInt16 roomID;
        public byte roomStation;
        /// <summary>
        /// Has the same 33-byte width as the login password hash buffer.
        /// </summary>
        public byte[] gamePSW = new byte[33];
    }
    #endregion
}
