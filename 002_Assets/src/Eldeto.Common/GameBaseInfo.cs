/*
 * Builds the mobile-binding and password-reset exchanges: a request that packs a user ID and
 * fixed-width UTF-8 text buffers, and responses that read a result code, a failure message and,
 * for a reset, a password digest. Each string lives in a fixed-size byte array whose length fixes
 * the wire layout, and the string properties convert to and from those buffers through UTF-8
 * helpers. The password-reset request reuses the bind-mobile request's layout unchanged, and
 * ToString masks both the password and the digest.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Common
{
    public class WPServer_New_Bind_Mobile_Req : BasePacker
    {
        /// <summary>
        /// A 4-byte user ID plus 33 + 16 + 16 + 32 buffer bytes gives 101.
        /// </summary>
        public const int _SIZE = 101;

        /// <summary>
        /// The property setters copy into fixed buffers, so each value has to fit its buffer: 33
        /// bytes for the password and 16 each for the phone number and check code.
        /// </summary>
        public WPServer_New_Bind_Mobile_Req(uint userID, string password, string phoneNumber, string checkCode)
        {
            userId = userID;
            Password = password;
            PhoneNumber = phoneNumber;
            CheckCode = checkCode;
        }
        public uint userId;                                     //用户ID
        byte[] strPassword = new byte[33];                      //密码
        byte[] strPhoneNumber = new byte[16];                   //手机号
        byte[] strCheckCode = new byte[16];                     //验证码
        /// <summary>
        /// Nothing in this class writes this buffer, so it is packed as the 32 zero bytes it was
        /// created with.
        /// </summary>
        byte[] strKey = new byte[32];                           //终端，暂不使用

        public string Password
        {
            get
            {
                return strPassword.Utf8BytesToUtf8String();
            }
            set
            {
                // Copies the encoded bytes into the buffer starting at index 0.
                value.Utf8StringToUtf8Bytes().CopyTo(strPassword, 0);
            }
        }
        public string PhoneNumber
        {
            get
            {
                return strPhoneNumber.Utf8BytesToUtf8String();
            }
            set
            {
                value.Utf8StringToUtf8Bytes().CopyTo(strPhoneNumber, 0);
            }
        }
        public string CheckCode
        {
            get
            {
                return strCheckCode.Utf8BytesToUtf8String();
            }
            set
            {
                value.Utf8StringToUtf8Bytes().CopyTo(strCheckCode, 0);
            }
        }
        public string Key
        {
            get
            {
                return strKey.Utf8BytesToUtf8String();
            }
        }
        /// <summary>
        /// The order and buffer lengths here make up the 101-byte body.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(userId);
            packField(strPassword);
            packField(strPhoneNumber);
            packField(strCheckCode);
            packField(strKey);
        }
        public override string ToString()
        {
            // The password is replaced with *** so this text never contains it; the phone number
            // and check code are printed as they are.
            return string.Format("{0}: userId={1}, Password={2}, PhoneNumber={3}, CheckCode={4}, Key={5}",
                base.ToString(), userId, "***", PhoneNumber, CheckCode, Key);
        }

    }


    public class WPServer_New_Bind_Mobile_Resp : BasePacker
    {
        /// <summary>
        /// A 4-byte result plus 128 bytes of failure text gives 132.
        /// </summary>
        public const int _SIZE = 132;

        int iRes;
        byte[] strFailInfo = new byte[128];

        protected override void unpackMsgBody()
        {
            unpackField(ref iRes); 
            unpackField(strFailInfo); 
        }
        public EM_RESULT BindRes
        {
            get
            {
                return (EM_RESULT)iRes;
            }
        }
        public bool Success
        {
            get
            {
                return iRes == 0;
            }
        }
        public string FailInfo
        {
            get
            {
                return strFailInfo.Utf8BytesToUtf8String();
            }
        }
        public override string ToString()
        {
            return string.Format("{0}: iRes={1}({2}), {3}",
                base.ToString(),
                BindRes, Success ? "v" : "x",
                FailInfo);
        }

        public override string GetBuryingPointResult()
        {
            return iRes.ToString();
        }

    }
    /// <summary>
    /// Adds nothing to the bind-mobile request, so it packs the same 101-byte body.
    /// </summary>
    public class WPServer_Mobile_Reset_Psw_Req : WPServer_New_Bind_Mobile_Req
    {
        public WPServer_Mobile_Reset_Psw_Req(uint userID, string password, string phoneNumber, string checkCode)
            : base(userID, password, phoneNumber, checkCode)
        {
        }
    }

    public class WPServer_Mobile_Reset_Psw_Resp : BasePacker
    {
        /// <summary>
        /// 4 + 128 + 49 + three 4-byte ints (12) gives 193.
        /// </summary>
        public const int _SIZE = 193;

        public int iRes; // 返回值，可参考 EM_RESULT

        public int ex0;
        public int ex1;
        public int ex2;

        byte[] strFailInfo = new byte[128]; // 失败原因
        byte[] strPswMD5 = new byte[49]; // 新密码的MD5

        /// <summary>
        /// The three trailing ints are still read after the two buffers, so the whole 193-byte body
        /// is consumed in order.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iRes); 
            unpackField(strFailInfo); 
            unpackField(strPswMD5); 

            // 以下的字段暂时不用了
            unpackField(ref ex0);
            unpackField(ref ex1);
            unpackField(ref ex2);
        }
        public EM_RESULT ResetResult
        {
            get
            {
                return (EM_RESULT)iRes;
            }
        }
        public bool Success
        {
            get
            {
                return iRes == 0;
            }
        }
        public string FailInfo
        {
            get
            {
                return strFailInfo.Utf8BytesToUtf8String();
            }
        }
        public string PswMD5 // 新密码的MD5
        {
            get
            {
                return strPswMD5.Utf8BytesToUtf8String();
            }
        }
        public override string ToString()
        {
            // The digest is masked as ***, while the failure text and the three trailing ints are
            // printed.
            return string.Format("{0}: iRes={1}({2}), failInfo={3}, pswMd5={4}, data={5}/{6}/{7}",
                base.ToString(),
                ResetResult, Success ? "v" : "x",
                FailInfo,
                "***",
                ex0, ex1, ex2);
        }

        public override string GetBuryingPointResult()
        {
            return iRes.ToString();
        }

    }

}
