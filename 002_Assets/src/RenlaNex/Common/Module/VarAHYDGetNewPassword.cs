namespace Eldeto.Common
{
    /// <summary>
    /// 取新密码任务的变量 (任务结果按它的类型名分发).
    /// </summary>
    public class VarAHYDGetNewPassword
    {
    }
}
