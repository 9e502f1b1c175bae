namespace Eldeto.Common
{
    /// <summary>
    /// 手机注册任务的变量 (任务结果按它的类型名分发).
    /// </summary>
    public class VarPhoneReg3
    {
    }
}
