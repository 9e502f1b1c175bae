/*
 * New game account registration reply, filled by unpackMsgBody, which reads twelve fields in
 * declaration order. The text fields sit in fixed-size byte buffers, and read-only properties
 * decode them as UTF-8. Success and Result interpret res, and ToString prints every field.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 新游戏帐号注册反馈
    /// </summary>
    public class WRServer_NewGameReg_Resp : BasePacker
    {

        #region def of enum _RES

        public enum _RES
        {
            Success      = 0,
            Fail         = 1,
            FailMaxIP    = 2,   //注册账号达到IP限制数量
        };

        #endregion

        #region def properties

        public int     res;
        public byte[]  strFailInfo = new byte[STR_NUM]; // 注册失败原因
        public bool    sex;
        public uint    reqUser;
        private byte[] strLoginName = new byte[STR_LNAME_NUM];
        private byte[] strNickName = new byte[STR_LNAME_NUM];
        private byte[] strStrEx0 = new byte[STR_NUM];
        /// <summary>
        /// This buffer is twice STR_NUM long, which is why _SIZE counts STR_NUM three times for the
        /// two extra strings.
        /// </summary>
        private byte[] strStrEx1 = new byte[STR_NUM*2];
        public int userData0;        // 转接服扩充使用
        public int userData1;        // 转接服扩充使用
        public int userData2;        // 转接服扩充使用
        public int userData3;        // 转接服扩充使用

        #endregion def of properties

        #region def of _SIZE

        private const int EM_STR_NUM = 128;
        /// <summary>
        /// The groups follow the unpack order: res (4); fail text, sex and reqUser (STR_NUM + 1 +
        /// 4); the login and nick names plus StrEx0 and the double-length StrEx1 (2 × STR_LNAME_NUM
        /// + 3 × STR_NUM); and the four userData ints (16). sex is a bool but is counted as one
        /// byte here.
        /// </summary>
        new public const int _SIZE = (4*1 + (STR_NUM + 1 + 4) + (STR_LNAME_NUM*2 + STR_NUM*3) + (4*4));

        #endregion

        protected override void unpackMsgBody()
        {
            unpackField(ref res);
            unpackField(strFailInfo);
            unpackField(ref sex);
            unpackField(ref reqUser);
            unpackField(strLoginName);
            unpackField(strNickName);
            unpackField(strStrEx0);
            unpackField(strStrEx1);
            unpackField(ref userData0);
            unpackField(ref userData1);
            unpackField(ref userData2);
            unpackField(ref userData3);
        }

        #region def of useful property


        #region string props

        public string FailInfo
        {
            get { return Utils.Utf8BytesToUtf8String(strFailInfo); }
        }

        public string LoginName
        {
            get { return Utils.Utf8BytesToUtf8String(strLoginName); }
        }

        public string NickName
        {
            get { return Utils.Utf8BytesToUtf8String(strNickName); }
        }

        public string StrEx0
        {
            get { return Utils.Utf8BytesToUtf8String(strStrEx0); }
        }

        public string StrEx1
        {
            get { return Utils.Utf8BytesToUtf8String(strStrEx1); }
        }

        #endregion

        public bool Success
        {
            // Only res 0 succeeds. Fail, FailMaxIP and any code outside the enum count as failure,
            // and an unlisted code such as 3 prints as 3 through Result.
            get { return Result == _RES.Success; }
        }

        public _RES Result
        {
            get { return (_RES)res; }
        }

        #endregion def of useful property

        #region override methods

        public override string ToString()
        {
            return
                string.Format(
                    "{0}: res={1}({2}), FailInfo={3}, sex={4}, reqUser={5}, LoginName={6}, NickName={7}, StrEx0={8}, StrEx1={9}, userData0={10}, userData1={11}, userData2={12}, userData3={13}",
                    base.ToString(), res, Result,
                    FailInfo, sex, reqUser, LoginName, NickName, StrEx0, StrEx1,
                    userData0, userData1, userData2, userData3);
        }

        #endregion
    }
}
