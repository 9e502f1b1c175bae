/*
 * Holds one task's data and decides display order between tasks. CompareTo ranks each task by a
 * status value worked out from its area type and state, and breaks ties by iIndex, so sorting a
 * List<TaskData> puts the most finished tasks first.
 */
using System.Collections.Generic;

public class TaskData : System.IComparable<TaskData> 
{
    public const int USERTASK_UNACCPECTED = 0;

    public const int USERTASK_ACCPECTED = 1;
    
    public const int USERTASK_COMPECTED = 2;
    
    public const int USERTASK_INPRISE = 3;
    
    public const int USERTASK_CLOSE = 4;
    
    public const int TASK_AREATYPE_NORMAL = 0;
    
    public const int TASK_AREATYPE_ACHIEVEMENT = 1;
    
    public const int TASK_AREATYPE_REWARD = 2;
    
    public const int PRISE_RESULT_OK = 0;
    
    public const int PRISE_RESULT_TASK_STATE_ERR = 1;
    
    public const int PRISE_RESULT_TASK_TIME = 2;
    
    public const int PRISE_RESULT_TYPE = 1000;
    
    public const int PRISE_RESULT_USERID = 1001;
    
    public const int PRISE_RESULT_NUM = 1002;
    
    public const int PRISE_RESULT_DBERROR = 1003;
    
    public const int PRISE_RESULT_NOTWIRELESS = 2000;
    
    public const int PRISE_RESULT_NOTALLOWIP = 2001;

    
    public int iTaskID;
    
    public int iTaskAreaType;
    
    public int iTaskIcon;
    
    public int iGoalNum;
    
    public int[] iPriseID;

    public List<string> priseString;

    public int iTaskState;
    
    public int iAchiefNum;

    public int iIndex;
    
    public bool visible;

    public byte byShowType;

    public int iDifficult;//任务难易程度
	
    public string TaskTitle;
    
    public string TaskInfo;
    /// <summary>
    /// Caches the rank, with 0 meaning not yet computed; every computed rank is 1 to 5, so a stored
    /// value is never read as unset, and it is kept for the object's life.
    /// </summary>
    private int compareStatusValue = 0;
    /// <summary>
    /// For a completed normal task (rank 1) against an accepted one (rank 3), this returns -2, so
    /// the completed task sorts first; equal ranks compare iIndex instead.
    /// </summary>
    public int CompareTo(TaskData taskData)
    {
        int statusResult = getCompareStatusValue() - taskData.getCompareStatusValue();
        
        if (statusResult != 0)
            return statusResult;
        
        return iIndex - taskData.iIndex;

    }


    int getCompareStatusValue()
    {
        if (compareStatusValue == 0)
        {
            compareStatusValue = caculateCompareStatusValue();
        }

        return compareStatusValue;
    }
    /// <summary>
    /// Only normal-area tasks are ranked by state; all other area types get 1, tying with completed
    /// normal tasks.
    /// </summary>
    int caculateCompareStatusValue()
    {
        if (iTaskAreaType == TASK_AREATYPE_NORMAL)
        {
            switch (iTaskState)
            {
                //完成 返回值小
                case USERTASK_COMPECTED: return 1;
                    
                //领取中 返回值次小
                case USERTASK_INPRISE: return 2;
                
                //正在进行 返回值中
                case USERTASK_ACCPECTED: return 3;
                    
                //未达成 返回值大
                case USERTASK_UNACCPECTED: return 4;
                
                    
                //已关闭 不变 返回值最大啦
                default: return 5;


            }

        }
        return 1;     
    }
}
