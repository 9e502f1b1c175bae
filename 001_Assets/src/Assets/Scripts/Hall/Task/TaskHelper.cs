/*
 * Sends task requests to the hall server and routes its task replies, passing status, definitions
 * and prize data to TaskDataManager. CheckState and FetchPrise store a per-task callback in a
 * static dictionary before sending a request. HandleTaskMsgs later finds the task id in the reply,
 * invokes that callback and removes it. ShowNewTaskHint and newTaskTip build and update the badge
 * that shows the completed-task count.
 */
using System;
using Eldeto.Common;
using System.Collections.Generic;
using LitJson;
using UnityEngine;


//判断是否显示有新的任务
//判断任务领取成功
public class TaskHelper
{
    /// <summary>
    /// Pending state callbacks keyed by task id, added by CheckState and invoked then removed when
    /// a 207 reply for that id arrives.
    /// </summary>
    private static Dictionary<int, Action<int>> CheckFuncList = new Dictionary<int, Action<int>>();
    public static void ShowNewTaskHint(GameObject taskHint, GameObject taskTip, int number)
    {
        TaskHelper.Log(" drawShowNewTaskHint2  " + taskHint + number);
        if (taskHint == null)
        {
            return;
        }
        if (number <= 0)
        {
            taskHint.SetActive(false);
        }
        else
        {
            taskHint.SetActive(true);
            TaskHelper.Log(" drawShowNewTaskHint2 222 " + taskHint + number);
            taskHint.transform.Find("number").GetComponent<UILabel>().text = number.ToString();
            if (number >= 10)
            {
                taskHint.transform.Find("taskBg").GetComponent<UISprite>().spriteName = "newTaskBg2";
            }
            
            bool showTip = true && (0 == PlayerPrefs.GetInt(TIP_KEY, 0));
            
            showTip = false;
            if (showTip)
            {
                PlayerPrefs.SetInt(TIP_KEY, 1);
                taskTip.SetActive(true);
            }
            else
            {
                taskTip.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pending prize callbacks keyed by task id, added by FetchPrise and consumed by a 216 reply;
    /// without an entry the reply goes to TaskDataManager instead.
    /// </summary>
    private static Dictionary<int, Action<bool>> FetchFuncList = new Dictionary<int, Action<bool>>();

    public static void sendGetTaskStatusMsg()
    {
        TaskHelper.Log(" sendGetTaskStatusMsg  ");
        // Built from TaskUtil's static user id, game id and version, so loginTask or
        // TaskUtil.sendGetAllTaskDataMsg must have set them first.
        WPServer_Task_Userinfo_Req statusmsg = new WPServer_Task_Userinfo_Req((uint)TaskUtil.userID, (ushort)TaskUtil.gameID, TaskUtil.taskVersion);
        HallModule.Singleton.SendMsg(statusmsg, 100);
    }


    public static void sendGetAllTaskDataMsg(int gameID, int userID)
    {

        // This request uses TaskUtil's statics while the next two use the parameters;
        // TaskUtil.sendGetAllTaskDataMsg stores its arguments in those statics before calling, so
        // all three match.
        WPServer_Task_Userinfo_Req statusmsg = new WPServer_Task_Userinfo_Req((uint)TaskUtil.userID, (ushort)TaskUtil.gameID, TaskUtil.taskVersion);
        HallModule.Singleton.SendMsg(statusmsg, 100);

        WPServer_Task_Antetype_Req infoMsg1 = new WPServer_Task_Antetype_Req();
        infoMsg1.wGameID = (ushort)gameID;
        infoMsg1.dwUserID = (uint)userID;
        HallModule.Singleton.SendMsg(infoMsg1, 100);

        WPServer_Task_PriseInfo_Req priseMsg = new WPServer_Task_PriseInfo_Req();
        priseMsg.wGameID = (ushort)gameID;
        priseMsg.dwUserID = (uint)userID;
        HallModule.Singleton.SendMsg(priseMsg, 100);
    }

    //-----------------------处理收到任务系统的消息--------------------------
	/*
	==================================================
				TaskHelper
				HandleTaskMsgs
				任务消息处理器
	==================================================
	*/
	public static bool HandleTaskMsgs(MsgItem item)
	{
        // Every path returns false, so a task message is handled here and still passed on to later
        // handlers; null items, main ids other than 3 and unlisted sub ids are ignored.
        Log("TaskUtil_HandleTaskMsgs in    item " + item);
        if (item == null)
        {
            return false;
        }
        if (item.idMain != 3)
        {
            return false;
        }
        if (item.idSub == 209 || item.idSub == 211 || item.idSub ==213 
		    || item.idSub ==214 || item.idSub == 216 || item.idSub == 207)
        {
            TaskHelper.Log("TaskUtil_HandleTaskMsgsTask    item " + item);
        }
        else
        {            
			return false;
        }
		if(item.idSub == 209){//返回任务数据
			WPServer_Task_Antetype_Resp tasksmsg = (WPServer_Task_Antetype_Resp)item.msg;
			TaskDataManager.getInstance().setTaskInfo(tasksmsg);
			
			
			
		}else if(item.idSub == 211){//返回奖励领取数据
			WPServer_Task_PriseInfo_Resp prisemsg =(WPServer_Task_PriseInfo_Resp) item.msg;
			TaskDataManager.getInstance().setTaskPrizeInfo(prisemsg);

		}else if(item.idSub == 213) {//返回任务状态数据
			WPServer_Task_Userinfo_Resp statusmsg = (WPServer_Task_Userinfo_Resp)item.msg;
			TaskDataManager.getInstance().setTaskStates(statusmsg);
		} else if(item.idSub == 214) {//任务状态变化
			WPServer_Task_NoticeState statemsg = (WPServer_Task_NoticeState)item.msg;
			TaskDataManager.getInstance().setTaskNotice(statemsg);
		} else if(item.idSub == 216) {
			WPServer_Task_FetchPrise_Resp resp = (WPServer_Task_FetchPrise_Resp)item.msg;
            // If FetchPrise registered callbacks for this task, all of them receive resp.Success
            // and the entry is dropped, so a later reply for the same id falls through to
            // TaskDataManager.
            if (FetchFuncList.ContainsKey(resp.iTaskID))
            {
                FetchFuncList[resp.iTaskID](resp.Success);
                FetchFuncList.Remove(resp.iTaskID);
            }
            else
            {
                TaskDataManager.getInstance().setTaskPrizeResponse(resp);
            }
		} else if(item.idSub == 207) {
			WPServer_Task_Single_Resp resp=(WPServer_Task_Single_Resp)item.msg;
            // Combined callbacks fire once with the task state and are removed; e.g. two
            // CheckState(5, ...) calls send two requests, the first reply runs both callbacks and
            // the second finds no entry and is ignored.
            if (CheckFuncList.ContainsKey(resp.iTaskID) && CheckFuncList[resp.iTaskID] != null)
            {
                
                CheckFuncList[resp.iTaskID](resp.iTaskState);
                CheckFuncList.Remove(resp.iTaskID);
            }
			
		}
		return false;
	}

	public static string GetLanguageText(string key)
	{
        return TextManager.GetLanguageText(TaskUtil.taskFolder + "Text/taskString", key);
	}
	internal static GameObject newTaskTip (GameObject taskHint)
	{
		// Parenting comes before scale and position because assigning transform.parent keeps world
		// values; the copy then takes the prefab's scale and a fixed local offset with the
		// prefab's z.
		GameObject tipPrefab = (GameObject)Resources.Load (TaskUtil.taskFolder + "Prefabs/tip");
		GameObject tip = (GameObject)GameObject.Instantiate(tipPrefab);
        tip.transform.parent = taskHint.transform;
		tip.transform.localScale = tipPrefab.transform.localScale;
		tip.transform.localPosition = new Vector3(-116, 64, tipPrefab.transform.localPosition.z);
		
		return tip;
	}

    /// <summary>
    /// 回调函数，参数为任务状态 iTaskState=0 未完成 iTaskState=1 可领取 iTaskState=2 已完成 iTaskState=4 没有此任务
    /// </summary>
    public static void CheckState(int id, Action<int> func)
    {

        WPServer_Task_Single_Req req;
        // Repeated calls for the same id combine delegates with +=, so every waiting caller is
        // notified by the single reply that clears the entry.
        if (CheckFuncList.ContainsKey(id))
        {
            CheckFuncList[id] += func;
        }
        else
        {
            CheckFuncList[id] = func;
        }
        req = new WPServer_Task_Single_Req(Global.CurrentUserId_uint, Global.GameId, TaskUtil.taskVersion, id, 0, 0);
        req.TaskAreaType = EM_TASK_AREATYPE.EM_TASK_AREATYPE_ACTIVITIES;
        HallModule.Singleton.SendMsg(req, 100);
    }

    /// <summary>
    /// 回调函数Function func
    /// </summary>
    public static void FetchPrise(int id, Action<bool> func)
    {
        WPServer_Task_FetchPrise_Req req;
        if (FetchFuncList.ContainsKey(id))
        {
            FetchFuncList[id] += func;
        }
        else
        {
            FetchFuncList[id] = func;
        }
        req = new WPServer_Task_FetchPrise_Req();
        req.dwUserID = Global.CurrentUserId_uint;
        req.iTaskID = id;
        req.iUserData = 3;
        HallModule.Singleton.SendMsg(req, 100);
    }

    public static void Log(string txt)
    {
        DebugManager.Log(txt);
    }

    private const string TIP_KEY = "tasktip";

}
