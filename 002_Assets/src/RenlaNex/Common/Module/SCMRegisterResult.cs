/*
 * Registration outcome as a struct: success flag, the error flag and the registration variables,
 * printed together by ToString.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 注册结果 (1/3).
    /// </summary>
    public struct SCMRegisterResult
    {
        public bool Success;
        public EM_ERROR_FLAG ErrorFlag;
        public VarRegisterQuickly ResData;

        public override string ToString()
        {
            return string.Format("SCMRegisterResult: success={0}, flag={1}, {2}", Success, ErrorFlag, ResData);
        }
    }
}
