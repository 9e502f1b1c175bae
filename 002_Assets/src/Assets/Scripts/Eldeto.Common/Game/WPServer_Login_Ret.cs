/*
 * Login reply holding a result code, a flag word of failure reasons and a fixed-size UTF-8 failure
 * text, laid out as 4 + 4 + STR_NUM bytes. It can be filled by unpackMsgBody on a default instance
 * or decoded directly by the byte[] constructor. The int constructor instead makes a failure
 * placeholder locally. ToBytes writes the same layout back, and Result and FailInfoByVal turn the
 * two numbers into enum names for ToString.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 登陆回话（单点登陆）
    /// </summary>
    public class WPServer_Login_Ret : BasePacker
    {
        new public const int _SIZE = 4 + 4 + STR_NUM;

        #region def of enum

        public enum _RES
        {
            eFail = -1,
            SUCCESS = 0,

            UNKNOW_USERID = 1,
            INVALID_PASSWORD = 2,
            DBERR = 3,
            PT_SEND_ERR = 4,
            PT_TIMEOUT = 5,
            PTUSER_NEED_REGISTER = 6,
            OTHER_BIT_ERROR = 7,
        };

        [System.Flags]
        public enum _RES2
        {
            MS_LOGIN_FAIL_OTHER = 0x00001,
            MS_LOGIN_FAIL_ACCOUNT = 0x00002,
            MS_LOGIN_FAIL_MAC_BINDED = 0x00004,
            MS_LOGIN_FAIL_SUB_PSW_UNSET = 0x00008,
            MS_LOGIN_FAIL_PASSWORD = 0x00010,
            MS_LOGIN_FAIL_NEED_REGISTER = 0x00020, // 强制要求应用侧发起注册流程，可能密码不对，也可能是MAC码问题，或发验证码确认
            MS_LOGIN_FAIL_NEED_BINDCODE = 0x00040, // 强制要求应用侧发起绑定验证流程
            MS_LOGIN_FAIL_NEED_MB_SEND_YZ = 0x00080, // 强制要求应用侧发送验证码
            MS_LOGIN_FAIL_NEED_GET_BINDCODE = 0x00100, // 强制要求应用侧来获取验证码
            MS_LOGIN_FAIL_NEED_MB_SEND_JBD = 0x00200, // 强制要求应用侧指挥客户端发送进不对的SMS进行固化
            MS_LOGIN_FAIL_MB_ERR_OVER_FIVE = 0x00400, // 验证码输入错误超过5次，出错了
        };
        #endregion def of enum

        public int iRes;
        public uint dwRetVal;
        public byte[] szFailInfo = new byte[STR_NUM]; //失败原因

        public bool InitByUser = false;

        #region def of useful properties
        public bool Success
        {
            get { return iRes == 0; }
        }

        public string FailInfo
        {
            // The stored text is decoded only when iRes is non-zero. When iRes is 0 the getter
            // returns a fixed message instead, and ToString shows SUCCESS in that case.
            get { if (!Success) return Utils.Utf8BytesToUtf8String(szFailInfo); return "网络通信异常"; }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(szFailInfo, 0); }
        }
        #endregion def of useful properties

        public override string ToString()
        {
            return string.Format("{0}: {1}({2}), {3}({4}), \"{5}\", [InitByUser={6}]", base.ToString(), iRes, Result, dwRetVal, FailInfoByVal, (Success ? "SUCCESS" : FailInfo), InitByUser);
        }

        /// <summary>
        /// Reports the result code as text: "2" for INVALID_PASSWORD, "-1" for eFail, and "0" on
        /// success.
        /// </summary>
        public override string GetBuryingPointResult()
        {
            if (!Success)
            {
                return iRes.ToString();
            }
            else
            {
                return "0";
            }
        }

        public _RES Result
		{get { return (_RES)iRes;}}

        public string FailInfoByVal
        {
            // _RES2 is a Flags enum, so a combined value such as 0x12 prints as the ACCOUNT and
            // PASSWORD failure names joined by a comma. A value of 0 prints as "0", and bits with
            // no name make the whole value print as a number.
            get { return ((_RES2)(int)dwRetVal).ToString(); }
        }

        #region constructor

        public WPServer_Login_Ret()
        {
        }

        public WPServer_Login_Ret(int inttmp)
        {
            // Marks a reply built locally rather than received: iRes -1 maps to eFail, and
            // InitByUser appears in ToString.
            iRes = -1; //发生错误
            dwRetVal = 0;
            FailInfo = "网络异常! [0]";

            InitByUser = true;
        }

        public WPServer_Login_Ret(byte[] data)
        {
            int offset = 0;
            iRes = unpackInt(data, ref offset);
            dwRetVal = (uint)unpackInt(data, ref offset);
            unpackByteAry(data, szFailInfo, STR_NUM, ref offset);
        }

        #endregion constructor

        public override byte[] ToBytes()
        {
            var ret = new byte[_SIZE];
            int offset = 0;

            packInt(ret, iRes, ref offset);
            packInt(ret, (int)dwRetVal, ref offset);
            packByteAry(ret, szFailInfo, STR_NUM, ref offset);
            return ret;
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref iRes);
            unpackField(ref dwRetVal);
            unpackField(szFailInfo);
        }
    }
}
