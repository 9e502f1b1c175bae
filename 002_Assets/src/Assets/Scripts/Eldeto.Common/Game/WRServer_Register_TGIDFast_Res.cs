/*
 * Quick registration reply with two decoding paths that read the same layout. The byte[]
 * constructor walks a local offset through unpackInt, a single sex byte and unpackByteAry, while
 * unpackMsgBody hands the same six fields to unpackField. The private buffers are exposed as UTF-8
 * text, and Success and Sex reduce the numeric fields to booleans.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 快速注册Res
    /// </summary>
    public class WRServer_Register_TGIDFast_Res : BasePacker
    {
        /// <summary>
        /// The terms follow the read order: result 4, fail text STR_NUM, sex 1, user id 4, then the
        /// login name sized STR_ANAME_NUM and the nickname sized STR_LNAME_NUM.
        /// </summary>
        new public const int _SIZE = 4 + STR_NUM + 1 + 4 + STR_ANAME_NUM + STR_LNAME_NUM;

        #region def of enum _RES

        public enum _RES
        {
            eSuccess = 0,
            eFail = 1,
            eFailMaxIP = 2,

            EM_STR_NUM = 128
        };

        #endregion def of enum

        public int iRes;
        private byte[] strFailInfo = new byte[STR_NUM];
        private byte bSex;
        public uint dwUserID;
        private byte[] strLoginName = new byte[STR_ANAME_NUM];
        private byte[] strNickName = new byte[STR_LNAME_NUM];

        #region def of useful property

        public string LoginName
        {
            get { return Utils.Utf8BytesToUtf8String(strLoginName); }
        }

        public string NickName
        {
            get { return Utils.Utf8BytesToUtf8String(strNickName); }
        }

        public string FailInfo
        {
            get { return Utils.Utf8BytesToUtf8String(strFailInfo); }
        }

        public bool Success
        {
            get
            {
                // Any non-zero code fails, including eFailMaxIP (2).
                if (iRes != 0)
                {
                    return false;
                }
                return true;
            }
        }

        public bool Sex
        {
            get
            {
                // Any non-zero byte reads as true, which ToString prints as Male.
                if (bSex == 0)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        public override string ToString()
        {
            // Uses a fixed class-name prefix instead of base.ToString().
            return
            string.Format(
                    "WRServer_Register_TGIDFast_Res: {0}({1}), {2}, {3}, {4}, {5}, {6}",
                    iRes, Success, FailInfo, Sex ? "Male" : "Female",
                    dwUserID, LoginName, NickName);
        }

        #region Constructors

        public WRServer_Register_TGIDFast_Res()
        {

        }

        public WRServer_Register_TGIDFast_Res(byte[] data)
        {
            int offset = 0;
            iRes = unpackInt(data, ref offset);
            unpackByteAry(data, strFailInfo, STR_NUM, ref offset);
            // The sex byte is read directly and offset advances by one, matching the 1 in _SIZE.
            bSex = data[offset++];
            dwUserID = (uint)unpackInt(data, ref offset);
            unpackByteAry(data, strLoginName, STR_ANAME_NUM, ref offset);
            unpackByteAry(data, strNickName, STR_LNAME_NUM, ref offset);
        }

        #endregion Constructors

        protected override void unpackMsgBody()
        {
            unpackField(ref iRes);
            unpackField(strFailInfo);
            unpackField(ref bSex);
            unpackField(ref dwUserID);
            unpackField(strLoginName);
            unpackField(strNickName);
        }
    }
}
