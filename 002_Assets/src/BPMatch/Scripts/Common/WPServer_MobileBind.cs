/*
 * Request and response packets for phone verification. The client sends a mobile number to get a
 * check code, then sends the number and the code to get a new password, and it reads a result code
 * plus a 512-byte text for each step. Requests set their text through write-only properties that
 * copy UTF-8 bytes into fixed arrays, and packMsgBody then writes a sort word, any ID, and the
 * arrays. Responses can be read from the wire or built in memory through a second constructor that
 * fills the same fields.
 */
using System;

namespace Eldeto.Common
{
    /// <summary>
    /// 请求验证码
    /// </summary>
    public class WPServer_GetCheckCode : BasePacker
    {
        public const int _SIZE = 2 + 16;

        /// <summary>
        /// Copies from index 0 and throws if the encoded text is longer than 16 bytes. Shorter text
        /// leaves the remaining bytes as they were, which is zero for a new array.
        /// </summary>
        public string Mobile { set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strMobile, 0); } }

        private byte[] strMobile = new byte[16];

        // 客户端代码每次 +1, 检查并返回错误
        public ushort wSort = 424;

        /// <summary>
        /// Field initializers run before this body, so strMobile already exists when the Mobile
        /// setter copies into it.
        /// </summary>
        public WPServer_GetCheckCode(string mobile) { Mobile = mobile; }

        protected override void packMsgBody()
        {
            base.packField(wSort);
            base.packField(strMobile);
        }
    }

    /// <summary>
    /// 请求验证码回应
    /// </summary>
    public class WPServer_GetCheckCode_Res : BasePacker
    {
        public const int _SIZE = 4 + 512;

        /// <summary>
        /// The enum holds both the result codes and CC_STR_NUM, which is the 512-byte length of the
        /// text buffer.
        /// </summary>
        public enum _RES
        {
            eSuccess = 0,
            eFail = -1,

            CC_STR_NUM = 512
        }

        private byte[] strFailInfo = new byte[(int)_RES.CC_STR_NUM];
        public int iRes;

        public string FailInfo { get { return Utils.Utf8BytesToUtf8String(strFailInfo); } }

        /// <summary>
        /// Only 0 counts as success; -1 and any other value give false.
        /// </summary>
        public bool Success { get { return iRes == (int)_RES.eSuccess; } }

        public WPServer_GetCheckCode_Res() { }
        public WPServer_GetCheckCode_Res(string failInfo, bool success = false)
        {
            iRes = (int)(success ? _RES.eSuccess : _RES.eFail);
            // On success the given failInfo is ignored and a fixed success text is stored instead.
            Utils.Utf8StringToUtf8Bytes(success ? "获取验证码成功" : failInfo).CopyTo(strFailInfo, 0);
        }

        protected override void unpackMsgBody()
        {
            base.unpackField(out iRes);
            base.unpackField(strFailInfo);
        }
    }

    /// <summary>
    /// 请求新密码(验证手机校验码)
    /// </summary>
	public class WPServer_GetNewPassword : BasePacker
    {
        public const int _SIZE = 2 + 2 + 16 + 16;

        public string Mobile { set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strMobile, 0); } }
        public string CheckCode { set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strCheckCode, 0); } }

        private byte[] strMobile = new byte[16];
        private byte[] strCheckCode = new byte[16];

        // 客户端代码每次 +1, 检查并返回错误
        public ushort wSort = 424;
        // 目前只有 424 使用
        public ushort wTGID;

        public WPServer_GetNewPassword(string mobile, string checkCode, ushort tgID = 424)
        { Mobile = mobile; CheckCode = checkCode; wTGID = tgID; }

        /// <summary>
        /// 2 + 2 + 16 + 16 = 36 bytes: the sort word, wTGID, then the two fixed text arrays.
        /// </summary>
        protected override void packMsgBody()
        {
            base.packField(wSort);
            base.packField(wTGID);
            base.packField(strMobile);
            base.packField(strCheckCode);
        }
    }

    /// <summary>
    /// 请求新密码(验证手机校验码)回应
    /// </summary>
	public class WPServer_GetNewPassword_Res : BasePacker
    {
        public const int _SIZE = 4 + 512;

        private enum _RES
        {
            eFail = -1,
            eSuccess = 0,

            CC_STR_NUM = 512
        }

        private byte[] strInfo = new byte[(int)_RES.CC_STR_NUM];
        public int iRes;

        /// <summary>
        /// This one buffer holds either the error text or the new password, depending on iRes.
        /// </summary>
        private string Info { get { return Utils.Utf8BytesToUtf8String(strInfo); } }

        public bool Success { get { return iRes == (int)_RES.eSuccess; } }

        public string FailInfo { get { return Success ? "" : Info; } }
        /// <summary>
        /// When iRes is 0, Password returns the buffer text and FailInfo returns "". When iRes is
        /// -1, it is the other way round.
        /// </summary>
        public string Password { get { return Success ? Info : ""; } }

        public WPServer_GetNewPassword_Res() { }
        public WPServer_GetNewPassword_Res(string failInfo, bool success = false)
        {
            iRes = (int)(success ? _RES.eSuccess : _RES.eFail);
            Utils.Utf8StringToUtf8Bytes(success ? "获取新密码成功" : failInfo).CopyTo(strInfo, 0);
        }

        protected override void unpackMsgBody()
        {
            base.unpackField(out iRes);
            base.unpackField(strInfo);
        }
    }
}
