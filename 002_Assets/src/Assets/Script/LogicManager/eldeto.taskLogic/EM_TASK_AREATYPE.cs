/*
 * Numbers task areas 0–8; the last line adds aliases equal to NORMAL (0), ACHIEVEMENT (1) and
 * ACTIVITY (3).
 */
namespace Eldeto.Common
{
    public enum EM_TASK_AREATYPE
    {
        NORMAL = 0 ,
        ACHIEVEMENT = 1,
        REWARD = 2 ,
        ACTIVITY = 3,
        UPGRADE = 4 , // 晋升赛

        LIMITENUM = 5,// 可领取任务
        CHECKONCE = 6 , //首次任务
        REPEAT = 7 , // 日常任务
        REPEATEX = 8 , // 活动重复任务
        EM_TASK_AREATYPE_DAY = NORMAL, EM_TASK_AREATYPE_LIFE = ACHIEVEMENT, EM_TASK_AREATYPE_ACTIVITIES = ACTIVITY, // 任务界面的叫法
    }
}
