/*
 * Builds and decodes login-server packets for logging in with an already hashed password and for
 * changing a password. Request classes fill their fields in constructors and write them in
 * packMsgBody. Response classes read their fields in unpackMsgBody and turn the raw result codes
 * into flags, enum values and text. String fields travel in fixed-size byte buffers: property
 * setters fill them from UTF-8 strings and getters decode them back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;          // StructLayout, Marshal, Ptr   // for mono

namespace Eldeto.Common
{
    /// <summary>
    /// 客户端登录平台请求包 WPServer_Login
    /// </summary>
    public class WPServer_Login_MD5 : WPServer_Login
    {
        /// <summary>
        /// Hands an empty password to the base constructor and then assigns the supplied digest to
        /// Password, so the digest replaces whatever the base set.
        /// </summary>
        public WPServer_Login_MD5(string name, string passwdMD5, 
            bool isVisitor, string bindcode)
            : base(name, "", isVisitor, bindcode)
        {
            Password = passwdMD5;
        }

        public WPServer_Login_MD5(byte[] data)
        {
        }

        public const int _SIZE = 165;
    }

    /// <summary>
    /// 密码修改 WPServer_PSWChange_Req = 71,
    /// </summary>
    public class WPServer_PSWChange_Req : BasePacker  
    {
        public const int _SIZE = 4 + 4;    // 8;

        public int iUserID;
        public int iUserData;

        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iUserData);
        }

        public WPServer_PSWChange_Req(int userId, int userData)
        {
            iUserID = userId;
            iUserData = userData;
        }
    }

    /// <summary>
    /// 密码修改应答 WPServer_PSWChange_Resp = 72
    /// </summary>
    public class WPServer_PSWChange_Resp : BasePacker  
    {
        public const int _SIZE = 4 + 4 + 4;    // 12

        public int iUserID;
        public int isChanged;
        public int iUserData;

        /// <summary>
        /// Reads the user ID, the change flag and the user data in that order; isChanged stays a
        /// raw int here.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out iUserID);
            unpackField(out isChanged);
            unpackField(out iUserData);
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, changed={2}, userData={3}",
                base.ToString(), 
                iUserID, isChanged, iUserData);
        }
    }

    /// <summary>
    /// 密码修改请求，参考WPServer_Mail_Req
    /// </summary>
    public class WPServer_ChangePSW : BasePacker
    {
        public const int _SIZE = 12;

        public uint dwUserID = 0;
        /// <summary>
        /// The setters below copy UTF-8 bytes into the front of these buffers, so each encoded
        /// string must fit its length (49 or 33 bytes). Only the leading bytes are overwritten, and
        /// the rest keep their earlier contents, which are zero on a new instance.
        /// </summary>
        private byte[] strLoginName = new byte[49];
        private byte[] strPassword = new byte[33];                // 密码最长为32
        private byte[] strPasswordOld = new byte[33]; 

        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(strLoginName);
            packField(strPassword);
            packField(strPasswordOld);
        }

        public string Name
        {
            set
            {
                Utils.Utf8StringToUtf8Bytes(value)
                    .CopyTo(strLoginName, 0);
            }
        }

        /// <summary>
        /// 设置新密码
        /// </summary>
        public string PswNew
        {
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPassword, 0); }
        }

        /// <summary>
        /// 设置老密码
        /// </summary>
        public string PswOld
        {
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPasswordOld, 0); }
        }

        /// <summary>
        /// Runs the three setters to encode each string. packMsgBody then writes the user ID, name,
        /// new password and old password in that order.
        /// </summary>
        public WPServer_ChangePSW(uint userId, string name, 
            string pswNew, string pswOld)
        {
            dwUserID = userId;
            Name = name;
            PswNew = pswNew;
            PswOld = pswOld;
        }
    }

    /// <summary>
    /// 密码修改应答 对应服务端的 SERVER_CMD_CHANGEPSW = 171,
    /// </summary>
    public class WPServer_ChangePSW_Res : BasePacker
    {
        public const int _SIZE = 12;

        /// <summary>
        /// Starts at 1, so Success is false until a response has been unpacked.
        /// </summary>
        public int iRes = 1;
        private byte[] strFailInfo = new byte[128];   // 服务器状态信息，详见ENUM_COMMON_ERRORWORD

        protected override void unpackMsgBody()
        {
            unpackField(out iRes);
            unpackField(strFailInfo);
        }

        /// <summary>
        /// Only a result code of 0 counts as success; codes 1, 2 and any other value are failures.
        /// </summary>
        public bool Success { get { return iRes == 0; } }

        /// <summary>
        /// The cast has no range check, so an unlisted code still yields an _RES value, and
        /// ToString prints it as a number.
        /// </summary>
        public _RES Result { get { return (_RES)iRes; } }
        public enum _RES  // 见SERVER_CMD_CHANGEPSW 和 ENUM_MODIFYPSW_RESULT 
        {
            /// <summary>
            /// 修改密码成功
            /// </summary>
            eSuccess = 0,
            /// <summary>
            /// 修改密码失败
            /// </summary>
            eFail = 1,
            /// <summary>
            /// 未登陆
            /// </summary>
            eFailNotLogined = 2,

            /// <summary>
            /// 字符串数量
            /// </summary>
            EM_STR_NUM = 128
        }

        /// <summary>
        /// On failure the 128-byte info buffer is decoded as UTF-8. On success the buffer is
        /// ignored and the fixed text "Success" is returned.
        /// </summary>
        public string FailInfo
        {
            get
            {
                if (!Success)
                {
                    return Utils.Utf8BytesToUtf8String(strFailInfo);
                }
                else
                {
                    return "Success";
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}({2}), {3}",
                base.ToString(), iRes, Result, FailInfo);
        }
    }
}
