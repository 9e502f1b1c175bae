/*
 * Defines the safe-box packets: password reset, state query, setting or changing the password, and
 * deposit or withdrawal. Requests take their values through constructors and pack them in a fixed
 * order. Responses unpack in a fixed order and expose Success for a result of 0, plus enum views
 * of the raw codes. Passwords travel as 16-byte UTF-8 buffers filled by the password setters, and
 * the ToString of those requests prints *** in their place.
 */
using System;

namespace Eldeto.Common
{
    /// <summary> 重置保险箱密码请求（64） </summary>
    public class WPServer2_Safebox_ResetPsw_Req : BasePacker
    {
        /// <summary>
        /// _SIZE 16 covers the game ID, the user ID and two user-data integers, 4 bytes each.
        /// </summary>
        public const int _SIZE = 16;

        /// <summary> 游戏ID </summary>
        public int iGameID;

        /// <summary> 用户ID </summary>
        public uint iUserID;

        public int iUserData0;

        public int iUserData1;


        public WPServer2_Safebox_ResetPsw_Req(int gameId, uint userId, int userData0 = 0, int userData1 = 0)
        {
            iGameID = gameId;
            iUserID = userId;
            iUserData0 = userData0;
            iUserData1 = userData1;
        }

        protected override void packMsgBody()
        {
            // The game ID comes before the user ID here, the reverse of the state request.
            packField(iGameID);
            packField(iUserID);
            packField(iUserData0);
            packField(iUserData1);
        }

        public override string ToString()
        {
            return String.Format("{0}: iGameID={1}, iUserID={2}, iUserData0={3}, iUserData1={4}",
                base.ToString(), iGameID, iUserID, iUserData0, iUserData1);
        }
    }

    public class WPServer2_Safebox_ResetPsw_Resp : BasePacker
    {
        /// <summary>
        /// _SIZE 20 is five 4-byte integers.
        /// </summary>
        public const int _SIZE = 20;

        /// <summary> 游戏ID </summary>
        public int iGameID;

        /// <summary> 用户ID </summary>
        public int iUserID;

        /// <summary> 结果，0: success, 1:验证失败 2,格式非法3,禁止（未授权）4失败 </summary>
        public int iRes;

        public int iUserData0;

        public int iUserData1;


        protected override void unpackMsgBody()
        {
            unpackField(ref iGameID);
            unpackField(ref iUserID);
            unpackField(ref iRes);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
        }


        /// <summary>
        /// Only 0 is success, and the field comment lists 1 to 4 as failures.
        /// </summary>
        public bool Success { get { return iRes == 0; } }

        /// <summary> 重置密码结果 </summary>
        public EM_SAFEBOX_RSTPSW_RESULT Result { get { return (EM_SAFEBOX_RSTPSW_RESULT)iRes; } }

        public override string ToString()
        {
            return String.Format("{0}: iGameID={1}, iUserID={2}, iRes={3}({4}), iUserData0={5}, iUserData1={6}",
                base.ToString(), iGameID, iUserID, iRes, Result, iUserData0, iUserData1);
        }
    }

    /// <summary> 保险箱状态请求（67） </summary>
    public class WPServer2_SafeboxState_Req : BasePacker
    {
        /// <summary>
        /// _SIZE 16, and this request packs the user ID first, then the game ID.
        /// </summary>
        public const int _SIZE = 16;

        /// <summary> 用户ID </summary>
        public uint dwUserID;

        /// <summary> 游戏ID </summary>
        public int iGameID;

        public int iUserData0;

        public int iUserData1;


        public WPServer2_SafeboxState_Req(uint userID, int gameID, int userData0 = 0, int userData1 = 0)
        {
            dwUserID = userID;
            iGameID = gameID;
            iUserData0 = userData0;
            iUserData1 = userData1;
        }

        protected override void packMsgBody() { packField(dwUserID); packField(iGameID); packField(iUserData0); packField(iUserData1);
        }


        public override string ToString()
        {
            return String.Format("{0}: dwUserID={1}, iGameID={2}, iUserData0={3}, iUserData1={4}",
                base.ToString(), dwUserID, iGameID, iUserData0, iUserData1);
        }
    }

    /// <summary> 保险箱状态应答（67, sub 1） </summary>
    public class WPServer2_SafeboxState : BasePacker
    {
        /// <summary>
        /// _SIZE 28 = three 4-byte integers, then the 8-byte deposit, then two 4-byte spares.
        /// </summary>
        public const int _SIZE = 28;

        /// <summary> 用户ID </summary>
        public uint dwUserID;

        /// <summary> 游戏ID </summary>
        public int iGameID;

        /// <summary> 保险箱密码是否设置（非0，已设置） </summary>
        public int isPswSet;

        /// <summary> 保险箱存储的乐豆，错误时为负（查询失败，该数据无效，-1, 密码输入错误，-2，未设置密码，-3账号被临时冻结[次数非法]，-4账号被永久冻结） </summary>
        public long iDepositNum;

        /// <summary> 备用 </summary>
        public int iUserData0;

        /// <summary> 备用 </summary>
        public int iUserData1;


        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref iGameID);
            unpackField(ref isPswSet);
            // iDepositNum is a long, so the spare fields start 20 bytes into the body.
            unpackField(ref iDepositNum);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
        }


        /// <summary>
        /// Any nonzero value counts as set, not just 1.
        /// </summary>
        public bool IsPswSet { get { if (isPswSet != 0) { return true; } return false; } }

        /// <summary>
        /// A deposit of 0 still counts as valid. Only the negative error codes listed on
        /// iDepositNum make this false, so -2 (no password set) gives false.
        /// </summary>
        public bool IsUsed { get { return iDepositNum >= 0; } }

        public override string ToString()
        {
            return String.Format("{0}: dwUserID={1}, iGameID={2}, isPswSet={3}, iDepositNum={4}(IsUsed:{5}), iUserData0={6}, iUserData1={7}",
                base.ToString(), dwUserID, iGameID, isPswSet, iDepositNum, IsUsed, iUserData0, iUserData1);
        }
    }

    /// <summary> 保险箱状态应答 </summary>
    public class WPServer2_SafeboxState_Resp : WPServer2_SafeboxState
    {
        /// <summary>
        /// This class reuses the whole layout of WPServer2_SafeboxState, so its _SIZE repeats 28.
        /// </summary>
        public const int _SIZE = 28;
    }

    /// <summary> 保险箱密码设置/修改请求（68） </summary>
    public class WPServer2_SafeBox_Psw_Req : BasePacker
    {
        /// <summary>
        /// _SIZE 48 = four 4-byte integers + a 16-byte old password + a 16-byte new password.
        /// </summary>
        public const int _SIZE = 48;

        private byte[] strOldPassword = new byte[16];
        private byte[] strNewPassword = new byte[16];


        /// <summary> 用户ID </summary>
        public uint dwUserID;

        /// <summary> 游戏ID </summary>
        public int iGameID;

        public int iUserData0;

        public int iUserData1;

        public WPServer2_SafeBox_Psw_Req(uint userId, int gameId, string oldPsw, string newPsw, int userData0 = 0, int userData1 = 0)
        {
            dwUserID = userId;
            iGameID = gameId;
            iUserData0 = userData0;
            iUserData1 = userData1;
            // The passwords are assigned through the setters, which encode them into the fixed
            // buffers that packMsgBody sends.
            OldPassword = oldPsw;
            NewPassword = newPsw;
        }

        public string OldPassword
        {
            get { return Utils.Utf8BytesToUtf8String(strOldPassword); }
            // The encoded bytes are copied over the buffer from index 0, so the password must
            // encode to at most 16 bytes. On a new request the unused tail stays zero, for example
            // a 6-byte password leaves 10 zero bytes.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strOldPassword, 0); }
        }

        public string NewPassword
        {
            get { return Utils.Utf8BytesToUtf8String(strNewPassword); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strNewPassword, 0); }
        }


        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(iGameID);
            packField(iUserData0);
            packField(iUserData1);
            // The integers go first and both passwords last, old before new.
            packField(strOldPassword);
            packField(strNewPassword);
        }

        public override string ToString()
        {
            // Both passwords print as ***, so the text does not contain them.
            return String.Format("{0}: dwUserID={1}, iGameID={2}, iUserData0={3}, iUserData1={4}, OldPassword={5}, NewPassword={6}",
                base.ToString(), dwUserID, iGameID, iUserData0, iUserData1, "***", "***");
        }
    }

    public class WPServer2_Safebox_Psw_Resp : BasePacker
    {
        /// <summary>
        /// _SIZE 20 is five 4-byte integers.
        /// </summary>
        public const int _SIZE = 20;

        /// <summary> 用户ID </summary>
        public uint dwUserID;

        /// <summary> 游戏ID </summary>
        public int iGameID;

        /// <summary> 设置/修改结果，0: success, 1: 旧密码不匹配, 2:非法密码（不符合密码规则）, 3: 权限禁止（未登录等） </summary>
        public int iRes;

        public int iUserData0;

        public int iUserData1;

        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref iGameID);
            unpackField(ref iRes);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
        }

        /// <summary>
        /// Success is 0 only, and PswState names codes 1 to 3 as the failures listed on iRes.
        /// </summary>
        public bool Success { get { return iRes == 0; } }

        /// <summary> 设置/修改结果 </summary>
        public EM_SAFEBOX_PSW_STATE PswState { get { return (EM_SAFEBOX_PSW_STATE)iRes; } }

        public override string ToString()
        {
            return String.Format("{0}: dwUserID={1}, iGameID={2}, iRes={3}({4}), iUserData0={5}, iUserData1={6}",
                base.ToString(), dwUserID, iGameID, iRes, PswState, iUserData0, iUserData1);
        }
    }

    /// <summary> 保险箱取存请求（69） </summary>
    public class WPServer2_SafeboxMoney_Req : BasePacker
    {
        /// <summary>
        /// _SIZE 44 = five 4-byte integers + an 8-byte amount + a 16-byte password.
        /// </summary>
        public const int _SIZE = 44;

        private byte[] strPassword = new byte[16];


        /// <summary> 用户ID </summary>
        public uint dwUserID;

        /// <summary> 游戏ID </summary>
        public int iGameID;

        /// <summary> 操作类型，0：取 1：存 </summary>
        public int iOP;

        public int iUserData0;

        public int iUserData1;

        /// <summary> 操作乐豆数 </summary>
        public long iOpNum;


        protected override void packMsgBody()
        { packField(dwUserID); packField(iGameID); packField(iOP); packField(iUserData0); packField(iUserData1); packField(iOpNum); packField(strPassword);
        }

        public WPServer2_SafeboxMoney_Req(uint userId, int gameId, EM_SAFEBOX_OP op, long opNum, string psw, int userData0 = 0, int userData1 = 0)
        {
            dwUserID = userId;
            iGameID = gameId;
            // SafeboxOP stores the enum as its integer in iOP, which is what gets packed.
            SafeboxOP = op;
            iOpNum = opNum;
            iUserData0 = userData0;
            iUserData1 = userData1;
            Password = psw;
        }
        public EM_SAFEBOX_OP SafeboxOP { get { return (EM_SAFEBOX_OP)iOP; } set { iOP = (int)value; } }

        public string Password {
            get { return Utils.Utf8BytesToUtf8String(strPassword); }
            // This follows the same rule as the other password setters: at most 16 encoded bytes,
            // copied from index 0 over the existing content.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPassword, 0); }
        }

        public override string ToString()
        {
            return String.Format("{0}: dwUserID={1}, iGameID={2}, SafeboxOP={3}({4}), iUserData0={5}, iUserData1={6}, iOpNum={7}, Password={8}",
                base.ToString(), dwUserID, iGameID, iOP, SafeboxOP, iUserData0, iUserData1, iOpNum, "***");
        }
    }

    /// <summary> 保险箱取存应答（69, sub 1） </summary>
    public class WPServer2_SafeboxMoney_Resp : BasePacker
    {
        /// <summary>
        /// _SIZE 32 = six 4-byte integers + the 8-byte deposit, which is read last.
        /// </summary>
        public const int _SIZE = 32;

        /// <summary> 用户ID </summary>
        public uint dwUserID;

        /// <summary> 游戏ID </summary>
        public int iGameID;

        /// <summary> 操作类型，0：取 1：存 </summary>
        public int iOP;

        /// <summary> 操作结果，正常时为0，否则参照应答结果-Num宏定义 </summary>
        public int iRes;

        public int iUserData0;

        public int iUserData1;

        public long iDepositNum;


        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref iGameID);
            unpackField(ref iOP);
            unpackField(ref iRes);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(ref iDepositNum);
        }

        /// <summary>
        /// Success means iRes is 0, and SafeboxOPResp gives the enum view of other codes.
        /// </summary>
        public bool Success { get { return iRes == 0; } }

        public EM_SAFEBOX_OP SafeboxOP { get { return (EM_SAFEBOX_OP)iOP; } }

        /// <summary> 操作结果 </summary>
        public EM_SAFEBOX_MONEYOP_RESP SafeboxOPResp { get { return (EM_SAFEBOX_MONEYOP_RESP)iRes; } }

        public override string ToString()
        {
            // Both iOP and iRes are printed raw and by enum name, so codes with no enum member
            // remain visible as numbers.
            return String.Format("{0}: dwUserID={1}, iGameID={2}, iOP={3}({4}), iRes={5}({6}), iUserData0={7}, iUserData1={8}, iDepositNum={9}",
                base.ToString(), dwUserID, iGameID, iOP, SafeboxOP, iRes, SafeboxOPResp, iUserData0, iUserData1, iDepositNum);
        }
    }
}
