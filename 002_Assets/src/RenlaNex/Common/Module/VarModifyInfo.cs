namespace Eldeto.Common
{
    /// <summary>
    /// 修改资料任务的变量 (任务结果按它的类型名分发).
    /// </summary>
    public struct VarModifyInfo
    {
    }
}
