/*
 * Holds the byte message IDs for the registration exchanges and the lengths of user-info fields.
 * Every request ID has a response ID one higher, for example WR_MSG_ID_REG_REQ 32 and
 * WR_MSG_ID_REG_RESP 33. The ID names line up with the packet classes in WrMsg.cs, such as
 * WR_MSG_ID_GETCHECKCODE_COMMON with WRServer_GetCheckCode_Common.
 */
namespace Eldeto.Common
{
    public class WrMsgs
    {
        /// <summary>
        /// 异地登录提示
        /// </summary>
        public const byte WRS_SERVER_MSG                        = 5;

        /// <summary>
        /// IDs 1 to 10 form five consecutive request/response pairs, then the numbering jumps to
        /// 16; nothing in this class takes 11 to 15, 22 to 31 or 34 and 35. WRS_SERVER_MSG above
        /// has the same value, 5, as WR_MSG_ID_REGISTER_CUSTOM.
        /// </summary>
        public const byte WR_MSG_ID_REGISTER                    = 1;    /*用户注册*/
        public const byte WR_MSG_ID_REGISTER_RES                = 2;    /*用户注册回应*/
        public const byte WR_MSG_ID_REGISTER_FAST               = 3;    /*用户快速注册*/
        public const byte WR_MSG_ID_REGISTER_FAST_RES           = 4;    /*用户快速注册回应*/
        public const byte WR_MSG_ID_REGISTER_CUSTOM             = 5;    /*用户请求进行注册，内容为用户昵称，服务器反馈是否冲突*/
        public const byte WR_MSG_ID_REGISTER_CUSTOM_RES         = 6;    /*用户请求进行注册，服务器反馈是否冲突*/
        public const byte WR_MSG_ID_REGISTER_FASTTGID           = 7;    /*用户发送退广告请求，并本地注册，内容为机注册出来的昵称，服务器反馈是否冲突*/
        public const byte WR_MSG_ID_REGISTER_FASTTGID_RES       = 8;    /*用户发送退广告请求，并本地注册，服务器反馈是否冲突*/
        public const byte WR_MSG_ID_REGISTER_QUICKLY            = 9;    /*ity版本用户快速注册*/
        public const byte WR_MSG_ID_REGISTER_QUICKLY_RES        = 10;   /*ity版本用户快速注册回应*/

        /// <summary>
        /// These four IDs have no comments of their own. Their names match
        /// WRServer_GetCheckCode_Common, WRServer_CheckCode_Common_Res,
        /// WRServer_GetNewPassWord_Common and WRServer_NewPassWord_Common_Res.
        /// </summary>
        public const byte WR_MSG_ID_GETCHECKCODE_COMMON         = 16;
        public const byte WR_MSG_ID_CHECKCODE_COMMON_RES        = 17;
        public const byte WR_MSG_ID_GETNEWPASSWORD_COMMON       = 18;
        public const byte WR_MSG_ID_NEWPASSWORD_COMMON_RES      = 19;
        public const byte WR_MSG_ID_NEWGAME_FASTREG_REQ         = 20;    /* 注册服务，快速批量注册*/
        public const byte WR_MSG_ID_NEWGAME_FASTREG_RESP        = 21;    /* 注册服务 快速批量注册响应*/
        public const byte WR_MSG_ID_REG_REQ                     = 32;    /* 注册服务报文-对外*/
        public const byte WR_MSG_ID_REG_RESP                    = 33;    /* 注册响应报文-对外*/
        public const byte WR_MSG_ID_3RD_REG_REQ                 = 36;    /* 第三方账号注册请求报文ID*/
        public const byte WR_MSG_ID_3RD_REG_RESP                = 37;    /* 第三方账号注册响应报文ID*/
        public const byte WR_MSG_ID_GET_REG_INFO_REQ            = 38;    /* 取账号信息请求报文ID*/
        public const byte WR_MSG_ID_GET_REG_INFO_RESP           = 39;    /* 取账号信息返回报文ID*/
        public const byte WR_MSG_MOBILE_RESET_PSW_REQ           = 40;    /* 手机账号重设密码请求报文ID*/
        public const byte WR_MSG_MOBILE_RESET_PSW_RESP          = 41;    /* 手机账号重设密码响应报文ID*/
        public const byte WR_MSG_ID_BIND_MOBILE_REQ             = 42;    /* 用户绑定手机账号请求报文ID*/
        public const byte WR_MSG_ID_BIND_MOBILE_RESP            = 43;    /* 用户绑定手机账号响应报文ID*/
        public const byte WR_MSG_MOBILE_CHECKCODE_REQ           = 44;    /* 手机验证码请求*/
        public const byte WR_MSG_MOBILE_CHECKCODE_RESP          = 45;    /* 手机验证码响应 */
        public const byte WR_MSG_ID_VERIFICATIONACCOUNT_REQ = 46;       /*验证用户有效性-请求*/
        public const byte WR_MSG_ID_VERIFICATIONACCOUNT_RESP = 47;      /*验证用户有效性-响应*/

        /// <summary>
        /// The user-name length counts its terminator, so at most 32 bytes of name text fit.
        /// Several of these lengths match buffers in WrMsg.cs: 33 for login name and password, 50
        /// for TGID, and 20 and 9 for the ID number and real name in WRServer_Register_Quickly.
        /// </summary>
        public const int WR_USERINFO_ID_LEN                     = 33;    /* 用户名长度含结束符 */
        public const int WR_USERINFO_PSW_LEN                    = 33;    /* 客户端传过来的密码，这长度MD5密码*/
        public const int WR_GS_USERINFO_PSW_LEN                 = 21;    /* 密码字段长度 */
        public const int WR_USERINFO_TGID_LEN                   = 50;    /* 推广ID */
        public const int WR_USERINFO_EMAIL_LEN                  = 41;    /* 邮箱 */
        public const int WR_USERINFO_IDNUMBER_LEN               = 20;    /* 身份证号*/
        public const int WR_USERINFO_REALNAME_LEN               = 9;     /* 真实姓名*/
    }
}
