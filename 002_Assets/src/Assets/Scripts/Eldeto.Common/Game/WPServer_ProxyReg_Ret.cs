/*
 * Proxy registration reply whose 4-byte body is a single int result code read by unpackMsgBody.
 * Success and Result interpret that code, and codes other than 0 and -1 print as their number in
 * ToString.
 */
namespace Eldeto.Common
{

    public class WPServer_ProxyReg_Ret : BasePacker
    {
        new public const int _SIZE = 4;
        #region def of enum _RES

        public enum _RES
        {
            eSuccess = 0,
            eFail = -1,
        }
        #endregion def of enum _RES

        public int iRes; //成功为0，发生错误值小于0
        #region def of useful property

        public _RES Result
		{get { return (_RES)iRes; }}

        public bool Success
        {
            get { return iRes == 0; }
        }

        #endregion def of useful property

        protected override void unpackMsgBody()
        {
            unpackField(ref iRes);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}({2})", base.ToString(), iRes, Result);
        }
    }
}
