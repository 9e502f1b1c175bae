/*
 * Static entry point that game screens call to use the task system. loginTask and
 * sendGetAllTaskDataMsg store the user id, game id and task version in static fields. TaskHelper
 * reads those fields when building requests, so they must run before status or check requests. The
 * badge helpers and addRewardTaskButton keep the objects they create in static fields, and
 * HideRewardPanel relies on the panel addRewardTaskButton made.
 */
using System;
using Eldeto.Common;

using UnityEngine;

/*
 * ==================================================
 * ==========添加“领取奖励按钮及任务完成数量提示图标”
 *===================================================
 * 使用说明：
 * 1.在要添加任务按钮的activity_rank的inst_prefab中增加脚本TaskMessageHandler.cs（处理任务消息）
*/
public class TaskUtil : MonoBehaviour
{

    
    public static string TaskSceneName = "Task";

    public static string HallSeneName = "RoomChoose";

    public static string taskFolder = "";

    public static GameObject rewardButtonPanel;
	public static int gameID;
    public static int userID;
    
	public static ushort taskVersion;

    public static float checkDuplicateClickTaskButtonTime;

	public static GameObject taskHint;
	public static GameObject taskTip;


	public TaskUtil()
	{
	}

    public static void ShowTask()
    {
        SceneManager.LoadAppScenes(TaskSceneName);
    }


    public static void sendGetAllTaskDataMsg(int gameIDP, int userIDP)
    {
        TaskHelper.Log("TaskUtil_sendGetAllTaskDataMsg  gameIDP " + gameIDP + " userIDP " + userIDP);
		// Once TaskDataManager holds the task list, later calls send nothing and leave the stored
		// ids unchanged.
		if(TaskDataManager.getInstance().allTaskDataList != null){
			//如果已经收到默认配置的服务器返数据，不再发送获取数据信息
			TaskHelper.Log("TaskUtil_sendGetAllTaskDataMsg has data and return ");
			return;				

		}

		gameID = gameIDP;
		userID = userIDP;
        TaskHelper.sendGetAllTaskDataMsg(gameIDP, userIDP);
    }

	/**
	 * 用户登录任务系统
	 * */
	public static void loginTask(long userIDP, int version){		
		
		// The long id is cast to int here and later to uint for requests; the version is cast down
		// to 16 bits.
		userID = (int) userIDP;
		taskVersion = (ushort)version;
		gameID =GlobalData.GAME_ID;
		TaskHelper.Log("TaskUtil_loginTask userID " + userIDP+" GAME_ID "+gameID+" taskVersion = "+taskVersion);
		TaskHelper.sendGetTaskStatusMsg();
	}
	

	/**
	 * 显示新任务图标及提示信息
	*/
	public static void ShowNewTaskHint(GameObject taskHintP){		
		// Each call instantiates a new tip under the hint object.
		GameObject taskTip1 = TaskHelper.newTaskTip (taskHintP);
		ShowNewTaskHint (taskHintP, taskTip1);
	}


	/**
	 * 显示新任务图标及提示信息
	*/
	public static void ShowNewTaskHint (GameObject taskHintP, GameObject taskTipP)
	{
		TaskHelper.Log ("TaskUtil_ShowNewTaskHint  taskHintP "+taskHintP);
		taskHint = taskHintP;		
		taskTip = taskTipP;
		// The badge count comes from TaskDataManager's completed task count at the moment of the
		// call.
		TaskHelper.ShowNewTaskHint (taskHint,taskTip, TaskDataManager.getInstance().getCompleteTaskCount ());
	}

	
	/**
	=========================================
	HideRewardPanel
	退出大厅－－关闭领取奖励按钮
	=========================================
	* */
	public static void HideRewardPanel(){
		rewardButtonPanel.GetComponent<RewardTask>().HideRewardPanel();
		
	}
	
	
	/**
	=========================================
	addRewardTaskButton
	显示领取奖励按钮
	=========================================
	* @param parentObject  按钮的父节点对象
	*@param postion button在parentObject上的位置
	* */
	public static void addRewardTaskButton(GameObject parentObject,Vector3 postion)
	{
		// Any previous panel is destroyed first so repeated calls leave only the new one; Unity
		// performs the destroy at the end of the frame.
		UnityEngine.Object.Destroy(rewardButtonPanel);
		
		
		GameObject rewardPrefab = (GameObject)Resources.Load(taskFolder+"Prefabs/RewardButton");
		rewardButtonPanel = (GameObject)GameObject.Instantiate(rewardPrefab);
		
		rewardButtonPanel.transform.parent = parentObject.transform;
		rewardButtonPanel.transform.localScale = rewardPrefab.transform.localScale;
		rewardButtonPanel.transform.localPosition = postion;
		
	}

    /// <summary>
    /// 处理任务信息消息 结果为true退出接受的消息向后传递
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>

    public static bool HandleTaskMsgs(MsgItem item) {
		return TaskHelper.HandleTaskMsgs (item);
	}



    

}
