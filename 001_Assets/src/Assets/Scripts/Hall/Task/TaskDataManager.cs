/*
 * Assembles task records from three paged server responses (task definitions, prize descriptions
 * and per-user states) into one sorted list plus visible, hidden, daily and lifetime sublists, all
 * held by one eagerly created instance. Each setter resets its buffer when a page carries the
 * start flag, appends the page's items, and on the end flag marks its part ready and calls
 * mergeData. The merge proceeds only once all three parts are marked ready, so the three streams
 * may finish in any order. After merging it either redraws the task scene or refreshes the hall
 * hint. Later notices and prize-fetch responses find tasks by ID among the merged records.
 */
using Eldeto.Common;
using System;
using System.Collections.Generic;

/**
 *任务数据管理类 
 * */
public class TaskDataManager {

	public enum TASK_AREA_TYPE { ACTIVITY_TASK_AREA = EM_TASK_AREATYPE.ACTIVITY }

	/// <summary>
	/// Keyed by task ID and rebuilt on every merge. When IDs repeat, the first record is kept.
	/// State pages, notices and prize errors look tasks up here.
	/// </summary>
	private Dictionary<int, TaskData> taskMap = new Dictionary<int,TaskData>();

	private List<TaskSimpleInfo> tasklist;

	/// <summary>
	/// Each readiness flag is cleared when its part sends a start page and set on its end page.
	/// Nothing clears the flags after a merge, so a part that finishes again merges its new buffer
	/// with the other two parts' last buffers.
	/// </summary>
	private bool hasTaskData;

	private bool hasPrizeData;

	private bool hasStatusData;

	private List<TaskPriseInfo> prizelist;

	private List<TaskState> statelist;

	private bool taskDebug = true;

	/// <summary>
	/// Stays null until the first merge, which isDataPrepared relies on. The sublists hold the same
	/// TaskData objects, so a state change on one record shows in every list.
	/// </summary>
	public List<TaskData> allTaskDataList;
	public List<TaskData> dayTaskList;
	public List<TaskData> lifeTaskList;
	public List<TaskData> invisibleList;
	public List<TaskData> visibleList;
	public static bool Test;

	/// <summary>
	/// Test is set to false here, so construction builds no lists.
	/// </summary>
	private TaskDataManager() {
        Test = false;
		if (Test) {
			iniTestData();
		}
	}
	private static TaskDataManager instance = new TaskDataManager();
	
	public static TaskDataManager getInstance() {
		return instance;
	}
	public bool isDataPrepared(){
		return allTaskDataList != null;
	}
	
	/// <summary>
	/// Returns without doing anything until all three parts are ready. It then rebuilds every list
	/// and the map from scratch, so nothing from an earlier merge is kept.
	/// </summary>
	private void mergeData() {
		TaskHelper.Log (" mergeData " + hasTaskData + hasPrizeData + hasStatusData);
		if (hasTaskData && hasPrizeData && hasStatusData) {
			TaskHelper.Log(" mergeDatalog  tasklist.Count "+tasklist.Count+"  prizelist.Count  "+prizelist.Count+" statelist.Count  " + statelist.Count);
			allTaskDataList = new List<TaskData>();
			Dictionary<int, TaskPriseInfo> priseDataMap = new Dictionary<int, TaskPriseInfo>();
			taskMap =new Dictionary<int, TaskData>();
			foreach (TaskPriseInfo prizeInfo in prizelist) {				
				if(taskDebug){
					TaskHelper.Log(" TaskPriseInfo PriseID =   " + prizeInfo.iPriseID+" PriseDesc = "+prizeInfo.PriseDesc);
				} 
				// When prize IDs repeat, the first description wins.
				if(!priseDataMap.ContainsKey(prizeInfo.iPriseID)){
					priseDataMap.Add(prizeInfo.iPriseID, prizeInfo);
				}			    
			}
		
			foreach (TaskSimpleInfo taskSimpleInfo in tasklist) {
				TaskData taskData = new TaskData();
				taskData.iTaskAreaType = taskSimpleInfo.iTaskAreaType;
				taskData.iTaskIcon= taskSimpleInfo.iTaskIcon;
				taskData.iTaskID = taskSimpleInfo.iTaskID;
				taskData.iGoalNum=taskSimpleInfo.iGoalNum;
				taskData.TaskTitle = taskSimpleInfo.TaskTitle;
				taskData.TaskInfo = taskSimpleInfo.TaskInfo;				
				taskData.iPriseID= taskSimpleInfo.PriseIDs;
				taskData.iIndex = taskSimpleInfo.byTaskIndex;
				taskData.visible = taskSimpleInfo.TaskVisible;
				taskData.byShowType = taskSimpleInfo.byShowType;
				taskData.priseString = new List<string>();
				if(taskDebug){
					TaskHelper.Log(" TaskSimpleInfo TaskID " + taskData.iTaskID + " Title " + taskData.TaskTitle + " Info " + taskData.TaskInfo+ " AreaType "+taskData.iTaskAreaType+" GoalNum "+taskData.iGoalNum + " icon "+ taskData.iTaskIcon+" index "+taskData.iIndex+" TaskVisible  "+taskSimpleInfo.TaskVisible);
				}
				
				// A prize ID of 0 is skipped and an unknown ID becomes " ". For PriseIDs {5, 0, 9}
				// where only 5 is known, priseString becomes [desc5, " "], so positions no longer
				// line up with iPriseID.
				for (int i=0; i<taskData.iPriseID.Length; i++) {
					if(taskData.iPriseID[i] == 0){
						TaskHelper.Log("taskData.iPriseID[i] == 0 ");
						continue;
					}
					string prizeString = " ";
					if(priseDataMap.ContainsKey(taskData.iPriseID[i])){
						prizeString = priseDataMap[taskData.iPriseID[i]].PriseDesc;
					}
					taskData.priseString.Add(prizeString);
					if(taskDebug){
						TaskHelper.Log(" Task match prize ,  Title = " + taskData.TaskTitle + " index "+i+" PriseID "+taskData.iPriseID[i]+" prizeDes "+prizeString);					
					}				
					
				}	
				// A repeated task ID still goes into allTaskDataList, but only the first record is
				// in the map, so state updates reach only that one.
				if(!taskMap.ContainsKey(taskData.iTaskID)) {
					taskMap.Add(taskData.iTaskID, taskData);
				}
				
					allTaskDataList.Add(taskData);

				
				                                                        
			}

			// States for unknown IDs are logged and dropped. A task with no state keeps TaskData's
			// default achieved count and state.
			foreach (TaskState state in statelist) {
				if(!taskMap.ContainsKey(state.iTaskID)) {
					TaskHelper.Log("Not Found matched Task "+ state.iTaskID +" when get  TaskState ");
					continue;
				}
				TaskData taskData = taskMap[state.iTaskID];
				taskData.iAchiefNum = state.iAchievedNum;
				taskData.iTaskState = state.iTaskState;
				if(taskDebug){
					TaskHelper.Log (" TaskState  iTaskID = " + taskData.iTaskID + "  title " + taskData.TaskTitle + " AchiefNum " + taskData.iAchiefNum + " State " + taskData.iTaskState);
				} 
			}
			// List.Sort() uses TaskData's default comparer, and every sublist inherits that order.
			allTaskDataList.Sort();
			dayTaskList = new List<TaskData> ();
			lifeTaskList = new List<TaskData> ();
			invisibleList = new List<TaskData> ();
			visibleList = new List<TaskData> ();
			// Hidden tasks go only into invisibleList. Visible tasks whose area type is neither
			// day nor life appear only in visibleList.
			foreach(TaskData taskData in allTaskDataList) {
				if(taskData.visible == true) {
					visibleList.Add(taskData);
					if(taskData.iTaskAreaType == (int)EM_TASK_AREATYPE.EM_TASK_AREATYPE_DAY) {
						dayTaskList.Add(taskData);
					} else if(taskData.iTaskAreaType == (int)EM_TASK_AREATYPE.EM_TASK_AREATYPE_LIFE) {
						lifeTaskList.Add(taskData);
					}
				}else {
					invisibleList.Add(taskData);
				}
			}
			if(taskDebug){
				TaskHelper.Log(" daylifeTaskList dayTaskList.Count " + dayTaskList.Count+" lifeTaskList.Count "+lifeTaskList.Count);
				TaskHelper.Log (" invisibleList.Count " + invisibleList.Count+" allTaskDataList.Count "+allTaskDataList.Count);
			TaskHelper.Log(" loadedLevelName " +UnityEngine.Application.loadedLevelName+" getCompleteTaskCount() " + getCompleteTaskCount());
            }
			// Only these two scenes are refreshed. In any other scene the merged data is stored
			// silently.
			if(UnityEngine.Application.loadedLevelName.Equals(TaskUtil.TaskSceneName)) {
				EnterTask.GetInstance().endLoading();
				Task.redrawAllTask();
			}else if(UnityEngine.Application.loadedLevelName.Equals(TaskUtil.HallSeneName)){
				TaskHelper.ShowNewTaskHint(TaskUtil.taskHint, TaskUtil.taskTip, getCompleteTaskCount() );
			}

            DebugManager.Log("merge task data in scene" + UnityEngine.Application.loadedLevelName);
			
		}
	}
	
	
	/// <summary>
	/// Builds 39 synthetic tasks with goal 10. The achieved count is i%10, the state cycles on i%3
	/// and the area alternates on i%2. For example, i=4 gives achieved 4, NOT_FETCH and DAY.
	/// Setting the area after Add still works because the list holds the reference.
	/// </summary>
	private void iniTestData() {
		allTaskDataList = new List<TaskData>();
		
		           
		for(int i=0; i<39; i++){
			TaskData taskData = new TaskData();			
			taskData.iTaskID= i;
			taskData.iTaskIcon= i;
			taskData.TaskTitle= " title "+i;
			taskData.TaskInfo = " info "+i;
			taskData.iGoalNum= 10;
			taskData.iAchiefNum = i%10;
			taskData.priseString = new List<string>();
			taskData.priseString.Add(i+"000����");
			taskData.priseString.Add(i+"000����");
			taskData.visible = true;
			if(i%3== 0){
				taskData.iTaskState = (int)EM_TASK_STATE.EM_TASK_STATE_NO;
			}else if(i%3== 1){
				taskData.iTaskState = (int)EM_TASK_STATE.EM_TASK_STATE_NOT_FETCH;
			}else {
				taskData.iTaskState = (int)EM_TASK_STATE.EM_TASK_STATE_OK;
			}
			allTaskDataList.Add(taskData);
			if(i%2== 0){
				taskData.iTaskAreaType = (int)EM_TASK_AREATYPE.EM_TASK_AREATYPE_DAY;
			}
			else {
				taskData.iTaskAreaType = (int)EM_TASK_AREATYPE.EM_TASK_AREATYPE_LIFE;
			}
		                                                        
		}
		allTaskDataList.Sort();
		
		dayTaskList = new List<TaskData> ();
		lifeTaskList = new List<TaskData> ();
		invisibleList = new List<TaskData> ();
		visibleList = new List<TaskData> ();
		foreach(TaskData taskData in allTaskDataList) {
			if(taskData.visible == true) {
				visibleList.Add(taskData);
				if(taskData.iTaskAreaType == (int)EM_TASK_AREATYPE.EM_TASK_AREATYPE_DAY) {
					dayTaskList.Add(taskData);
				} else if(taskData.iTaskAreaType == (int)EM_TASK_AREATYPE.EM_TASK_AREATYPE_LIFE) {
					lifeTaskList.Add(taskData);
				}
			}else {
				invisibleList.Add(taskData);
			}
		}
	
	}

	/// <summary>
	/// Counts visible tasks in the OK state and returns 0 before any merge. This count drives the
	/// hall hint.
	/// </summary>
	internal int getCompleteTaskCount ()
	{
		int completeCount = 0;
		if (visibleList == null) {
			return 0;
		}
		foreach(TaskData task in visibleList ) {
			if(task.iTaskState == (int)EM_TASK_STATE.EM_TASK_STATE_OK) {
				completeCount++;
			}
		}		
		return completeCount;
	}

	/// <summary>
	/// Same count over lifeTaskList only.
	/// </summary>
	internal int getCompleteLifeTaskCount() {
		int completeCount = 0;
		if (lifeTaskList == null) {
			return 0;
		}
		foreach(TaskData task in lifeTaskList ) {
			if(task.iTaskState == (int)EM_TASK_STATE.EM_TASK_STATE_OK) {
				completeCount++;
			}
		}		
		return completeCount;
	}

	/// <summary>
	/// Notices for unknown IDs are ignored. The state is changed in place, so every list sees it
	/// before the task row is redrawn.
	/// </summary>
	internal void setTaskNotice (WPServer_Task_NoticeState ret)
	{
		if(taskMap.ContainsKey(ret.iTaskID)){
			TaskData task = taskMap[ret.iTaskID];
			task.iTaskState = ret.iState;
			Task.redrawTask(ret.iTaskID);
			if(UnityEngine.Application.loadedLevelName.Equals(TaskUtil.HallSeneName)) {

                
				TaskHelper.ShowNewTaskHint(TaskUtil.taskHint, TaskUtil.taskTip, getCompleteTaskCount() );
			}
		}
	}

	internal void setTaskPrizeResponse (WPServer_Task_FetchPrise_Resp ret)
	{
		TaskHelper.Log ("ret.iResult "+ret.iResult+" ret.iTaskID  "+ret.iTaskID);
		// An iResult of 0 means success. Any other value is shown to the user with the task title
		// and the raw code.
		if (ret.iResult == 0) {
			// Hidden tasks have no row to update, so success instead re-requests the user's common
			// info and honour.
			if(isInvisibleTask(ret.iTaskID)){	
				dealInvisibleTask(ret);
			} else {
				Task.setResponse(ret.iTaskID);
			}
			
		} else {
			TaskData taskData = taskMap[ret.iTaskID];
			Dialog.Show(taskData.TaskTitle+" "+TaskHelper.GetLanguageText ("getPrizeError")+" "+ret.iResult);
		}
	}

	private void dealInvisibleTask(WPServer_Task_FetchPrise_Resp ret){
		TaskHelper.Log("dealInvisibleTask");
        CommModule.GetCommonInfo((uint)TaskUtil.userID, (ushort)TaskUtil.gameID, 0, 0);
        CommModule.GetHonour((uint)TaskUtil.userID, (ushort)TaskUtil.gameID, 0, 0);
	}

	/// <summary>
	/// Before the first merge the list is null, so every task is treated as hidden.
	/// </summary>
	private bool isInvisibleTask(int taskID){
		if (invisibleList == null) {
			return true;
		}
		foreach(TaskData taskData in invisibleList) {
			if(taskData.iTaskID == taskID) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Pages accumulate into tasklist between a start flag and an end flag. A single page can carry
	/// both flags.
	/// </summary>
	internal void setTaskInfo (WPServer_Task_Antetype_Resp ret)
	{
		TaskHelper.Log (" ret.byState "+ret.byState+" isStart(ret.byState) "+isStart(ret.byState)+" isEnd(ret.byState) "+isEnd(ret.byState));
		// A start page discards any earlier partial buffer and marks the part not ready, so a
		// stale merge cannot use half-received data.
		if(isStart(ret.byState)){
			tasklist = new List<TaskSimpleInfo>();
			hasTaskData =false;
		}		
		tasklist.AddRange((ret.Items));

		if(isEnd(ret.byState)){
			hasTaskData =true;
			mergeData();
		}
	}

	/// <summary>
	/// Bit 3 (value 8) marks the last page, and bit 1 (value 2) marks the first. For example,
	/// byState 10 (2|8) is a single-page response that both resets and completes.
	/// </summary>
	private bool isEnd(byte p) {
		return (p&8)>0;
	}

	private bool isStart(byte p) {
		return (p&2)>0;
	}

	/// <summary>
	/// Same paging scheme as setTaskInfo, applied to prize descriptions.
	/// </summary>
	internal void setTaskPrizeInfo (WPServer_Task_PriseInfo_Resp ret)
	{
		TaskHelper.Log (" ret.byState "+ret.byState+" isStart(ret.byState) "+isStart(ret.byState)+" isEnd(ret.byState) "+isEnd(ret.byState));
		if(isStart(ret.byState)){
			prizelist = new List<TaskPriseInfo>();
			hasPrizeData =false;
		}
		prizelist.AddRange(ret.Items);
		if(isEnd(ret.byState)){
			hasPrizeData =true;
			mergeData();

		}
	}

	/// <summary>
	/// Same paging scheme, applied to per-user task states. Any exception here, including those
	/// from mergeData and its scene refresh, is logged and swallowed, so the caller never sees it.
	/// </summary>
	internal void setTaskStates (WPServer_Task_Userinfo_Resp ret)
	{
		TaskHelper.Log (" setTaskStates ret.byState "+ret.byState+" isStart(ret.byState) "+isStart(ret.byState)+" isEnd(ret.byState) "+isEnd(ret.byState));
			
		try
		{
			if(isStart(ret.byState))
			{
				statelist = new List<TaskState>();
				hasStatusData =false;
			}		
			statelist.AddRange(ret.Items);
			if(isEnd(ret.byState))
			{
				hasStatusData =true;
				mergeData();
				
			}
		}catch (Exception e) {
			TaskHelper.Log(" setTaskStates  System.Exception "+e.ToString());
		}
	}
	


}
