/*
 * Builds a fixed 112-byte fast-registration message from four zero-filled UTF-8 buffers of 50, 33,
 * 20 and 9 bytes, of which the constructor fills only the id and the password.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 快速注册
    /// </summary>
    public class WRServer_Register_TGIDFast : BasePacker
    {
        private byte[] strTGID     = new byte[50];
        private byte[] strPassword = new byte[33];  // 密码
        private byte[] strIDNumber = new byte[20];
        private byte[] strRealName = new byte[9];
        new public const int _SIZE = 50+33+20+9;

        public WRServer_Register_TGIDFast(string psw, string tgId)
        {
            TGID       = tgId;
            Password   = psw;
        }

        /// <summary>
        /// Ignores data and fills the id and password buffers with fixed placeholder text.
        /// </summary>
        public WRServer_Register_TGIDFast(byte[] data) : this("psw?", "tgid?")
        {
        }

        public WRServer_Register_TGIDFast()
        {
        }

        /// <summary>
        /// Copies the buffers to offsets 0, 50, 83 and 103, in the same order packMsgBody uses, for
        /// 50 + 33 + 20 + 9 = 112 bytes.
        /// </summary>
        public override byte[] ToBytes()
        {
            var ret = new byte[_SIZE];
            
            Utils.ArrayCopy(strTGID,     ret, 50);
            Utils.ArrayCopy(strPassword, 0, ret, 50,                33);
            Utils.ArrayCopy(strIDNumber, 0, ret, 50 + 33,           20);
            Utils.ArrayCopy(strRealName, 0, ret, 50 + 33 + 20,      9);
            
            return ret;
        }

        #region def properties
        string Password
        {
            get { return Utils.Utf8BytesToUtf8String(strPassword); }
            // Copies the encoded bytes to the start of the buffer, so shorter text leaves the
            // trailing bytes zero, while text that encodes to more than 33 bytes does not fit.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPassword, 0); }
        }
        string TGID
        {
            get { return Utils.Utf8BytesToUtf8String(strTGID); }
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTGID, 0); }
        }
        #endregion

		protected override void packMsgBody(){
			packField(strTGID);
			packField(strPassword);
			packField(strIDNumber);
			packField(strRealName);
		}

        public override string ToString()
        {
            return string.Format("{0}: psw=***, tgid={1}", base.ToString(), TGID);
        }
    }
}
