/*
 * Fast registration outcome. As a struct its default has Success false and ResData null, and
 * FailInfo then returns "".
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 快速(游客)注册结果 (1/4).
    /// </summary>
    public struct SCMFastRegResult
    {
        public bool Success;
        public VarFastReg ResData;

        public string FailInfo
        {
            get { return ResData == null ? "" : ResData.FailInfo; }
        }

        public override string ToString()
        {
            return string.Format("SCMFastRegResult: success={0}, {1}", Success, ResData);
        }
    }
}
