/*
 * Registration variables starting from user id 0, empty strings and both flags false.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 新游戏注册任务的变量.
    /// </summary>
    public class VarRegisterNewGame : VarRegisterQuickly
    {
        public VarRegisterNewGame() : base(0u, "", "", "", "", "", false, false)
        {
        }
    }
}
