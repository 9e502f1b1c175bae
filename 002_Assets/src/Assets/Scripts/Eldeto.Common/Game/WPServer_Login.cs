/*
 * Builds the hall login request. The main constructor composes wLoginType from flag bits and
 * stores the name, the encoded password, an ASCII bind code and a machine number derived from
 * Pub.DEVICE_NUMBER. It also keeps the raw password and device number in the two debug strings.
 * ToBytes lays the fields out at fixed offsets (login type, password, name, bind code, machine
 * number), and packMsgBody passes them to packField in that same order. ToString masks both forms
 * of the password.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 登录HALL，第2步
    /// </summary>
    public class WPServer_Login : BasePacker
    {
        new public const int _SIZE = (2 + NAME_PW_LEN + NAME_LEN + 1 + 16 + 65); // 2 + 边界 = 165

        #region def of enum

        #region def of enum typedef _tag_login_type_

        protected const ushort LOGIN_TYPE_VER29 = 0x0001; // 大众版 
        protected const ushort LOGIN_TYPE_PASSPOD = 0x0002; // 四川扑克版
        protected const ushort LOGIN_TYPE_MOBILE = 0x0004; // 移动互联版
        protected const ushort LOGIN_TYPE_ID = 0x0008; // ID登录方式
        protected const ushort LOGIN_TYPE_MD5 = 0x0010; // MD5密码方式
        protected const ushort LOGIN_TYPE_NOLIST = 0x0020; // 无规则列表
        protected const ushort LOGIN_TYPE_VISITOR = 0x0040; // 游客登陆
        protected const ushort LOGIN_TYPE_CLIENTIP = 0x0080; // 使用第二方式发送IP
        protected const ushort LOGIN_TYPE_ACS_PTID = 0x0100; // 通过ACS的发号系统授权，登录的是PTID形式
        protected const ushort LOGIN_TYPE_ACS_USERID = 0x0200; // 通过ACS的发号系统授权，登录的是PTUserID形式
        protected const ushort LOGIN_TYPE_MB_CK_CODE = 0x0400; // 非正式，移动验证码方式（用取回的玩家信息的32-48位存放session ID）
        protected const ushort LOGIN_TYPE_WIRELESS = 0x0800; // 无线平台登录方式
        protected const ushort LOGIN_TYPE_TP = 0x1000; // TP登录
        protected const ushort LOGIN_TYPE_ROBOT = 0x2000; // 机器人登录，连接内网GameCon，不需要账号密码，走特殊流程
        protected const ushort LOGIN_TYPE_IOS = 0x4000; // 请求IOS2牌九充值赠送

        #endregion def of enum typedef _tag_login_type_

        #region def of enum typedef tagLoginFlag

        protected const uint LOGIN_FLAG_MD5_PSW = 0x00000001; // 强制type为MD5
        protected const uint LOGIN_FLAG_ACS_AUTHEN = 0x00000002; // 强制不进行ACS认证
        protected const uint LOGIN_FLAG_NEED_REGISTER = 0x00000004; // 强制要求进行sessionId的固定化，即对帐户进行现场的bindACS

        #endregion def of enum typedef tagLoginFlag

        #endregion def of enum

        public ushort wLoginType;
        protected byte[] psw = new byte[NAME_PW_LEN];
        protected byte[] name = new byte[NAME_LEN + 1];
        protected byte[] szBindCode = new byte[16];
        protected byte[] szMachineNumber = new byte[65];

        public string PSW_INPUT = ""; //仅用于Debug
        public string MACHINE_NUMBER_INPUT = ""; //仅用于Debug

        // 可登录普通玩家(USER型)与访问类玩家(VISITOR型)
        public WPServer_Login(string name, string passwd, bool isVisitor, string bindcode)
        {
            // OR-ing ushort constants yields an int, hence the cast. CLIENTIP and ACS_USERID
            // together give 0x0280; a visitor adds 0x0040 (0x02C0), mobile-code mode adds 0x0400
            // (0x06C0), and the iPhone check below adds 0x4000 (0x46C0).
            wLoginType = (ushort)
                (WPServer_Login.LOGIN_TYPE_CLIENTIP | WPServer_Login.LOGIN_TYPE_ACS_USERID | (isVisitor ? WPServer_Login.LOGIN_TYPE_VISITOR : 0) | (HallLogic.login_with_mobile ? WPServer_Login.LOGIN_TYPE_MB_CK_CODE : 0));
            if (Pub.RUNTIME_PLATFORM == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                wLoginType |= WPServer_Login.LOGIN_TYPE_IOS;
            }
            Name = name;
            PSW_INPUT = passwd;
            // psw receives whatever CSecurity.GetEncodePassword returns; passwd itself is kept
            // only in PSW_INPUT.
            Password = CSecurity.GetEncodePassword(passwd);

            // ASCII encoding turns each non-ASCII character into '?', and CopyTo throws if the
            // result is longer than the 16-byte szBindCode.
            var bcArray = System.Text.Encoding.ASCII.GetBytes(bindcode);
            bcArray.CopyTo(szBindCode, 0);

            MACHINE_NUMBER_INPUT = Pub.DEVICE_NUMBER;
            var outArray = new sbyte[65];
            CSecurity.GetMachineNum(outArray, MACHINE_NUMBER_INPUT);
            // The cast keeps each bit pattern, so sbyte -1 becomes byte 0xFF, and all 65 entries
            // of outArray are copied without change.
            for (int i = 0; i < 65; i++)
            {
                szMachineNumber[i] = (byte)outArray[i];
            }
        }

        public WPServer_Login(byte[] data)
        {
        }

        public WPServer_Login()
        {
        }

        public override byte[] ToBytes()
        {
            var ret = new byte[_SIZE];
            int offset = 0;

            // packShort fills bytes 0-1. The copies below use hard-coded offsets rather than
            // offset, so each start must equal the sum of the lengths before it; the machine
            // number then ends exactly at the last byte of _SIZE.
            packShort(ret, wLoginType, ref offset);
            Utils.ArrayCopy(psw, 0, ret, 2, NAME_PW_LEN);
            Utils.ArrayCopy(name, 0, ret, 2 + NAME_PW_LEN, NAME_LEN + 1);
            Utils.ArrayCopy(szBindCode, 0, ret, 2 + NAME_PW_LEN + NAME_LEN + 1, 16);
            Utils.ArrayCopy(szMachineNumber, 0, ret, 2 + NAME_PW_LEN + NAME_LEN + 1 + 16, 65);

            return ret;
        }

        #region def properties

        public string Name
        {
            get { return Utils.Utf8BytesToUtf8String(name); }
            set { Utils.ArrayCopy(value, name); }
        }

        public string Password
        {
            get { return Utils.Utf8BytesToUtf8String(psw); }
            set { Utils.ArrayCopy(value, psw); }
        }

        public string BindCode
        {
            get { return Utils.Utf8BytesToUtf8String(szBindCode); }
            set { Utils.ArrayCopy(value, szBindCode); }
        }

        public bool IsVisitor
        {
            // Rebuilds wLoginType from scratch, so only CLIENTIP, ACS_USERID and, when the value
            // is true, VISITOR stay set. Bits added by the constructor, such as MB_CK_CODE or IOS,
            // are cleared.
            set
            {
                wLoginType = (ushort)
                    (WPServer_Login.LOGIN_TYPE_CLIENTIP | WPServer_Login.LOGIN_TYPE_ACS_USERID | (value ? WPServer_Login.LOGIN_TYPE_VISITOR : 0));
            }
        }

        #endregion

        protected override void packMsgBody()
        {
            packField(wLoginType);
            packField(psw);
            packField(name);
            packField(szBindCode);
            packField(szMachineNumber);
        }

        public override string ToString()
        {
            return string.Format("{0}: loginType={1}, name={2}, pwd={3}({4}), bindCode={5}, machineNumber={6}:{7}", base.ToString(), wLoginType, Name, "***", "***", BindCode, MACHINE_NUMBER_INPUT, Utils.BytesToString(szMachineNumber));
        }
    }
}
