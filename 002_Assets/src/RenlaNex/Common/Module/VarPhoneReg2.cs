namespace Eldeto.Common
{
    /// <summary>
    /// 手机注册 (注册) 任务的变量 (任务结果按它的类型名分发).
    /// </summary>
    public struct VarPhoneReg2
    {
    }
}
