/*
 * Passes zero, empty strings and false for every argument of the VarRegisterQuickly constructor.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 注册任务 (按机器码) 的变量.
    /// </summary>
    public class VarRegisterWithMachineNumber : VarRegisterQuickly
    {
        public VarRegisterWithMachineNumber() : base(0u, "", "", "", "", "", false, false)
        {
        }
    }
}
