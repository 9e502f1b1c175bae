/*
 * Defines the bank packets for withdrawing, depositing and changing the bank password, each
 * carrying a fixed-size body. Request classes write their fields in packMsgBody, and response
 * classes read them back in unpackMsgBody, in declaration order. Responses report the outcome in a
 * result byte, where 0 means success.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 取款
    /// </summary>
	public class WP_Bank_Draw_Money : BasePacker
    {
        /// <summary>
        /// 4 bytes for the int amount plus the 20-byte password buffer, 24 bytes in total.
        /// </summary>
        public const int _SIZE = 4 + 20;

        public int iDrawValue;    // 取款数量
        /// <summary>
        /// Keep this at 20 bytes so the packed body still matches _SIZE.
        /// </summary>
        public byte[] strBankPassword = new byte[20];    // 银行密码

        protected override void packMsgBody()
        {
            base.packField(iDrawValue);
            base.packField(strBankPassword);
        }
    }

    /// <summary>
    /// 取款回应
    /// </summary>
    public class WP_Bank_Draw_Money_Res : BasePacker
    {
        public const int _SIZE = 4 + 1;

        public int iDrawValue;      // 取款数量
        public byte byResult;       // 是否成功

        /// <summary>
        /// True only when byResult is 0; any other code counts as failure.
        /// </summary>
        public bool Success { get { return byResult == 0; } }

        protected override void unpackMsgBody()
        {
            // Read order must mirror the body layout: the 4-byte amount first, then the result
            // byte.
            base.unpackField(out iDrawValue);
            base.unpackField(out byResult);
        }
    }

    /// <summary>
    /// 存款
    /// </summary>
	public class WP_Bank_Save_Money : BasePacker
    {
        public const int _SIZE = 4;

        public int iSaveValue;        // 存款数量

        protected override void packMsgBody()
        {
            base.packField(iSaveValue);
        }
    }

    /// <summary>
    /// 存款结果
    /// </summary>
    public class WP_Bank_SaveMoney_Result : BasePacker
    {
        public const int _SIZE = 4 + 1;

        public int iSaveValue;        // 存款数量
        public byte byResult;         // 是否成功

        public bool Success { get { return byResult == 0; } }

        protected override void unpackMsgBody()
        {
            base.unpackField(out iSaveValue);
            base.unpackField(out byResult);
        }
    }

    /// <summary>
    /// 修改银行密码
    /// </summary>
    public class WP_Bank_ChgPsw : BasePacker
    {
        /// <summary>
        /// Two 20-byte password buffers, 40 bytes in total.
        /// </summary>
        public const int _SIZE = 20 + 20;

        public byte[] strOldPsw = new byte[20];   // 旧银行密码
        public byte[] strNewPsw = new byte[20];   // 新银行密码

        protected override void packMsgBody()
        {
            // The old password is packed before the new one.
            base.packField(strOldPsw);
            base.packField(strNewPsw);
        }
    }

    /// <summary>
    /// 修改银行密码
    /// </summary>
    public class WP_Bank_ChgPsw_Result : BasePacker
    {
        public const int _SIZE = 1;

        public byte byResult;         // 是否成功

        public bool Success { get { return byResult == 0; } }

        protected override void unpackMsgBody()
        {
            base.unpackField(out byResult);
        }
    }
}
