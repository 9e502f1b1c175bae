namespace Eldeto.Common
{
    /// <summary>
    /// 手机注册 (校验) 任务的变量 (任务结果按它的类型名分发).
    /// </summary>
    public struct VarPhoneReg1
    {
    }
}
