/*
 * Three receive-only layouts carry a state byte followed by UTF-8 text, and one send-only request
 * asks for common info about a user and game. The Common layout is one state byte plus a 1024-byte
 * buffer, and the Special subclass reads exactly the same way. The Proxy layout splits the same
 * 1025 bytes into a 33-byte password hash, a 33-byte name and a 958-byte info block.
 * WPServer_Get_CommonInfo is filled through its constructor and only writes its fields, 4 + 2 + 4
 * + 4 = 14 bytes.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 标准信息
    /// </summary>
    public class WPServer_3rdPartyData_Common : BasePacker
    {
        public const int _SIZE = 1 + 1024;

        public byte byState;	    // WPServer_3rdPartyData.STATE
        private byte[] listInfo = new byte[1024];	// 状态对应的整体信息

        public string Info { get { return Utils.Utf8BytesToUtf8String(listInfo); } }

        protected override void unpackMsgBody()
        {
            base.unpackField(out byState);
            base.unpackField(listInfo);
        }

        public override string ToString()
        {
            return string.Format("{0}: byState={1}, Info={2}", base.ToString(), byState, Info);
        }
    }
    /// <summary>
    /// Inherits the field reads of WPServer_3rdPartyData_Common unchanged, so both decode the same
    /// 1025-byte body.
    /// </summary>
    public class WPServer_3rdPartyData_Special : WPServer_3rdPartyData_Common
    {
        /// <summary>
        /// Redeclared with new, with the same value as the base class constant.
        /// </summary>
        public new const int _SIZE = 1 + 1024;

        public override string ToString()
        {
            return string.Format("{0}", base.ToString());
        }
    }

    /// <summary>
    /// 代理信息
    /// </summary>
    public class WPServer_3rdPartyData_Proxy : BasePacker
    {
        /// <summary>
        /// 1 + 33 + 33 + 958 = 1025, the same body size as WPServer_3rdPartyData_Common.
        /// </summary>
        public const int _SIZE = 1 + 33 + 33 + 958;

        public byte byState;			// WPServer_3rdPartyData.STATE

        private byte[] strPswMd5 = new byte[33];      // 密码MD5
        private byte[] strName = new byte[33];        // 名称
        private byte[] listInfo = new byte[958];		// 状态对应的整体信息

        public string PswMd5 { get { return Utils.Utf8BytesToUtf8String(strPswMd5); } }
        public string Name { get { return Utils.Utf8BytesToUtf8String(strName); } }
        public string Info { get { return Utils.Utf8BytesToUtf8String(listInfo); } }

        /// <summary>
        /// The three buffers are fixed-width and sit back to back, so the reads must follow this
        /// order.
        /// </summary>
        protected override void unpackMsgBody()
        {
            base.unpackField(out byState);
            base.unpackField(strPswMd5);
            base.unpackField(strName);
            base.unpackField(listInfo);
        }

        public override string ToString()
        {
            // The literal "***" is printed where PswMd5 would go, so the hash text is never
            // formatted into the string.
            return string.Format("{0}: byState={1}, Name={2}, PswMd5={3}, Info={4}",
                base.ToString(), byState, Name, "***", Info);
        }
    }

    public class WPServer_Get_CommonInfo : BasePacker
    {
        public const int _SIZE = 4 + 2 + 4 + 4;

        public uint dwUserID;           //用户ID
        public ushort wGameID;          //游戏ID
        public int iUserData0;          //预留字段0 比如带入游戏服的查询标志等
        public int iUserData1;          //预留字段1

        /// <summary>
        /// Both reserved integers default to 0 when a caller passes only the user and game IDs.
        /// </summary>
        public WPServer_Get_CommonInfo(uint uid, ushort gameId,
            int usrData0 = 0, int usrData1 = 0)
        {
            dwUserID = uid;
            wGameID = gameId;
            iUserData0 = usrData0;
            iUserData1 = usrData1;
        }

        protected override void packMsgBody()
        {
            base.packField(dwUserID);
            base.packField(wGameID);
            base.packField(iUserData0);
            base.packField(iUserData1);
        }

        public override string ToString()
        {
            return string.Format("{0}: dwUserID={1}, wGameID={2}, iUserData0={3}, iUserData1={4}",
                base.ToString(), dwUserID, wGameID, iUserData0, iUserData1);
        }
    }
}
