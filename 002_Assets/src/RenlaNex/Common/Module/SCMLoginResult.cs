/*
 * Login outcome created with its success flag. The error flag and code, task variables, login
 * reply and user data are filled in as they become known.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 登录任务结果 (1/2), 交给界面.
    /// </summary>
    public class SCMLoginResult
    {
        public bool Success;
        public string FailInfo = "";
        public EM_ERROR_FLAG ErrorFlag;
        public uint ErrorCode;
        public int Timeout;
        public VarLogin TaskVarLogin;
        public WPServer_Login_Ret LoginRet;
        public WPServer_Login_UserData UserData;

        public SCMLoginResult(bool success)
        {
            Success = success;
        }

        /// <summary> 服务器拒绝时为其原因, 否则为任务的失败信息. </summary>
        public string ErrorInfo
        {
            // Example: a LoginRet with Success false yields its FailInfo; a null LoginRet yields
            // this object's FailInfo, "" by default.
            get { return LoginRet != null && !LoginRet.Success ? LoginRet.FailInfo : FailInfo; }
        }

        public override string ToString()
        {
            return string.Format("SCMLoginResult: success={0}, flag={1}, code={2}, info={3}, ret={4}, user={5}", Success, ErrorFlag, ErrorCode, ErrorInfo, LoginRet, UserData);
        }
    }
}
