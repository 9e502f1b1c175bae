/*
 * Numbers a user task's states from 0 to 4.
 */
namespace Eldeto.Common
{
    public enum EM_USERTASK_STATE
    {
        UNACCPECTED = 0 ,
        ACCPECTED = 1,
        COMPECTED = 2,
        INPRISE = 3,
        CLOSE = 4 , // 任务关闭 
    }
}
