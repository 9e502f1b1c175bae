/*
 * Builds and drives the task screen. Once task data is ready, drawTask clears the row bookkeeping
 * and creates one row per daily task and one grid cell per life task. Each is recorded in taskMap
 * (row object to data) and idTaskMap (task ID to row object) so that clicks and later status
 * changes can find it. The button handlers get and dayGet look up the clicked row's parent in
 * taskMap, send a prize request, mark the task as in progress and redraw just that row. The static
 * entry points redrawTask, redrawAllTask and setResponse find the live instance by scene and
 * object name and do nothing elsewhere, while Update hides the two pop-up messages after their
 * timers run out.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Eldeto.Common;
using UnityEngine;

/// <summary>
/// Start and the draw methods use mainPanel, popLifePanel, messageObject, prizeMessageObject and
/// lifeTaskLabel without null checks, so all of them must be assigned on the component.
/// </summary>
public class Task: MonoBehaviour
{
    /// <summary>
    /// Keyed by the instantiated row object; get and dayGet index it with the clicked object's
    /// parent, so the clickable child must sit directly under the row.
    /// </summary>
    private Dictionary<UnityEngine.GameObject, TaskData> taskMap = new Dictionary<UnityEngine.GameObject, TaskData>();
    /// <summary>
    /// Keeps one row per task ID; a later row drawn with the same ID replaces the earlier entry.
    /// </summary>
    private Dictionary<int, UnityEngine.GameObject> idTaskMap = new Dictionary<int, UnityEngine.GameObject>();
    /// <summary>
    /// Every row created by the draw methods, kept so drawTask can destroy them all before
    /// rebuilding.
    /// </summary>
    private List<UnityEngine.GameObject> showDataList = new List<UnityEngine.GameObject>();
    public GameObject messageObject;

    public UnityEngine.GameObject prizeMessageObject;

    private int LifeWidth = 824;
	
    public UnityEngine.GameObject popLifePanel;

    /// <summary>
    /// Static, so one value is shared by every Task instance; Awake assigns it.
    /// </summary>
    public static CommModule common;

    /// <summary>
    /// Seconds messageObject has been visible; it goes back to zero when the message is hidden.
    /// </summary>
    private float messageTime;

    private bool messageStartTimer;

    private float prizeMessageTime;


    private bool prizeMessageStartTimer;

    void Update()
    {
        // Each timer advances only while its flag is set. get sets messageStartTimer and
        // setTheResponse sets prizeMessageStartTimer. Reaching the limit hides the object and
        // resets both the flag and the counter, e.g. at 60 fps the task message hides after about
        // 300 frames.
        if(messageStartTimer == true)
        {
            messageTime += Time.deltaTime;
            if(messageTime >= 5.00f)
            {
                messageObject.SetActive(false);	
                messageStartTimer = false;
                messageTime = 0;

            }

        }

        // The prize message uses a shorter 2-second limit.
        if (prizeMessageStartTimer == true)
        {
            prizeMessageTime += Time.deltaTime;
            if (prizeMessageTime >= 2.0f)
            {
                prizeMessageObject.SetActive(false);
                prizeMessageStartTimer = false;
                prizeMessageTime = 0;

            }

        }
    }

    void Awake()
    {

        common = CommModule.Singleton;
      
    }  
    // Use this for initialization
    void Start()
    {

        // Incoming UI messages go to HandleMsgs, which hands them on to TaskUtil.
        CommModule.AddStaticUiMsgHandler(HandleMsgs);

        // Escape pressed on this object loads the room-choice scene through OnBack, and the
        // delegate then returns true.
        KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(this.gameObject,KeyCode.Escape,delegate() {
              OnBack();
              return  true;
        }));
        
        // GameObject.Find only searches active objects, so an object named Panel must be active
        // when Start runs.
        GameObject.Find("Panel").SetActive(false);
		
        popLifePanel.SetActive(false);
      
        messageObject.SetActive(false);
      
        prizeMessageObject.SetActive(false);

        // drawTask returns early when data is not prepared; the rows then have to be built by a
        // later drawTask call, such as through redrawAllTask.
        drawTask();
      
        // The daily tab is shown first, so the life-task content is hidden to match the
        // changeCompleteMessage(true) call made in drawTask.
        transform.FindChild("main/content_lifeTask").gameObject.SetActive(false);
      
        checkLifeTaskAni();
      
        // With no cached data the full task list is requested; otherwise only the statuses are
        // requested.
        if(!TaskDataManager.getInstance().isDataPrepared())
            TaskHelper.sendGetAllTaskDataMsg(TaskUtil.gameID,TaskUtil.userID);

        else
            TaskHelper.sendGetTaskStatusMsg();
      
        EnterTask.addEnterTask();
      
        EnterTask.GetInstance().startLoading();

        StatisticsUtil.addUIEvent(TaskUtil.TaskSceneName);
    }

    void checkLifeTaskAni()
    {
        // A count of zero or less destroys the label's animation component, and nothing in this
        // class adds it back.
        if(TaskDataManager.getInstance().getCompleteLifeTaskCount() <=0 )
            removeLifeTaskAni();
    }

    void removeLifeTaskAni()
    {
        Destroy(lifeTaskLabel.GetComponent<UISpriteAnimation>());
    }

    #region 统一消息管理调度接口

    /// <summary>
    /// Its result is what TaskUtil.HandleTaskMsgs returns for the item.
    /// </summary>
    public bool HandleMsgs(MsgItem item)
    {
        return TaskUtil.HandleTaskMsgs(item);
    }
    #endregion

   

  
    /// <summary>
    /// Compared by reference in OnPress, where pressing it removes its animation.
    /// </summary>
    public UnityEngine.GameObject lifeTaskLabel;
      

    /*点击领取奖励*/
    void sendGetPrizeMsg(int taskID)
    {
        // The request carries the current user ID cast to uint and the clicked task's ID.
        WPServer_Task_FetchPrise_Req req = new WPServer_Task_FetchPrise_Req();
		
        req.dwUserID = (uint)TaskUtil.userID;
		
        req.iTaskID = taskID;
		
        (HallModule.Singleton as RootModule).SendMsg(req,100);
      
        TaskHelper.Log(" sendGetPrizeMsg taskID=" + taskID);
    }

    void drawTask()
    {
       
        // Does a full rebuild: it skips when data is not prepared, and otherwise clears both maps
        // and destroys every earlier row before drawing, so repeated calls never leave duplicate
        // rows.
        if(TaskDataManager.getInstance().isDataPrepared() == false)
            return;
        
        taskMap.Clear();
        
        idTaskMap.Clear();
        
        foreach (UnityEngine.GameObject obj in showDataList)
            Destroy(obj);

        showDataList.Clear();
        
        drawDayTask();
        
        drawLifeTask();
        
        // Resets the completion summary to the daily list, whichever tab is open.
        changeCompleteMessage(true);
    }

    private void ClosePopLifePanel(UnityEngine.GameObject obj)
    {
        TaskHelper.Log(" ClosePopLifePanel ");
        popLifePanel.SetActive(false);

    }

    void drawDayTask()
    {
        // Rows are stacked downward 112 units apart starting at y = 52, e.g. index 0 at 52, index
        // 1 at -60 and index 2 at -172; x comes from the prefab.
        UnityEngine.GameObject dayTaskContainer = mainPanel.transform.Find("content_dayTask").gameObject;

        UnityEngine.GameObject dayTaskRow = (UnityEngine.GameObject)Resources.Load(TaskUtil.taskFolder + "Prefabs/DayTaskRow");

        int dayTaskWidth = 112;
        List<TaskData> taskList = TaskDataManager.getInstance().dayTaskList;
        
        for (int i = 0; i < taskList.Count; i++)
         {
            UnityEngine.GameObject dayTaskData = (UnityEngine.GameObject)Instantiate(dayTaskRow);

            // Assigning transform.parent keeps the world transform, so scale and position are then
            // set again in local space.
            dayTaskData.transform.parent = dayTaskContainer.transform;

            dayTaskData.transform.localScale = dayTaskRow.transform.localScale;

            dayTaskData.transform.localPosition = new Vector3(dayTaskRow.transform.localPosition.x,
                -dayTaskWidth * i + 52, 0);

            dayTaskData.transform.Find("name").GetComponent<UILabel>().text = taskList[i].TaskTitle;

            dayTaskData.transform.Find("info").GetComponent<UILabel>().text = taskList[i].TaskInfo;

            dayTaskData.transform.Find("daySprite").GetComponent<UISprite>().spriteName = getDayImageName(taskList[i].iTaskIcon);

            dayTaskData.transform.Find("prize").GetComponent<UILabel>().text = getPrizeString(taskList[i]);

            drawDayStatus(taskList[i], dayTaskData);
            
            // Removing before adding replaces an entry with the same key instead of throwing on a
            // duplicate.
            if (idTaskMap.ContainsKey(taskList[i].iTaskID))
                idTaskMap.Remove(taskList[i].iTaskID);
            
            idTaskMap.Add(taskList[i].iTaskID, dayTaskData);
            
            if (taskMap.ContainsKey(dayTaskData))
                taskMap.Remove(dayTaskData);
            
            taskMap.Add(dayTaskData, taskList[i]);
            
            showDataList.Add(dayTaskData);
        }
    }

    void drawDayStatus(TaskData taskData, UnityEngine.GameObject dayTaskRow)
    {
        // All three status widgets are hidden first so that exactly one ends up visible: the get
        // button, hasGet, or the process label.
        dayTaskRow.transform.Find("GetButton").gameObject.SetActive(false);
        dayTaskRow.transform.Find("process").gameObject.SetActive(false);
        dayTaskRow.transform.Find("hasGet").gameObject.SetActive(false);
        if(taskData.iTaskState == TaskData.USERTASK_COMPECTED)
        {
           
            dayTaskRow.transform.Find("GetButton").gameObject.SetActive(true);
            
            // The button's message is sent to this object, so its handler on Task receives the
            // click.
            dayTaskRow.transform.Find("GetButton").GetComponent<UIButtonMessage>().target = this.gameObject;
        
        }
        else if(taskData.iTaskState == TaskData.USERTASK_CLOSE)
        {
            dayTaskRow.transform.Find("hasGet").gameObject.SetActive(true);
        }

        else 
        {
           
            dayTaskRow.transform.Find("process").gameObject.SetActive(true);
            
            // USERTASK_INPRISE shows the server-dealing text; every other state shows progress as
            // achieved over goal on a second line, e.g. "3/10".
            if(taskData.iTaskState == TaskData.USERTASK_INPRISE)
                dayTaskRow.transform.Find("process").GetComponent<UILabel>().text = TaskHelper.GetLanguageText("serverDealing");
            
            else
            dayTaskRow.transform.Find("process").GetComponent<UILabel>().text = TaskHelper.GetLanguageText("dealing")+"\n"+taskData.iAchiefNum + "/" + taskData.iGoalNum;
        }
        
    }

    string getDayImageName(int imageID)
    {
        // Icon IDs 1 to 6 map to day1 through day6; anything else, including 0 and negatives,
        // gives day0.
        if(imageID > 6 || imageID < 1 )
            imageID = 0;
        
        return "day"+imageID;
    }

    UnityEngine.GameObject drawLifeTask()
    {
       DebugManager.Log("  drawLifeTask " + TaskDataManager.getInstance().lifeTaskList.Count);

        // Life tasks are laid out in a five-column grid. Column i % 5 picks an x from posArray
        // (-300 to 300 in steps of 150), and row i / 5 moves the cell down 150 from y = 25. For
        // example, i = 7 is column 2, row 1, which gives (0, -125).
        UnityEngine.GameObject lifeTaskContainer = mainPanel.transform.Find("content_lifeTask").gameObject;

        UnityEngine.GameObject lifeTaskRow = (UnityEngine.GameObject)Resources.Load(TaskUtil.taskFolder + "Prefabs/LifeTaskData");

        List<TaskData> taskList = TaskDataManager.getInstance().lifeTaskList;

        int lifeTaskRowWidth = 150;
        int lifeTaskColumnWidth = 150;
        int[,] posArray ={{ -2 * 150, 0, }, { -1 * 150, 0, }, { 0, 0, }, { 1 * 150, 0 },
				{ 2 * 150, 0}};

        for (int i = 0; i < taskList.Count; i++)
         {
            if (i >= taskList.Count)
                break;
            
            int columnIndex = i % 5;
            
            int rowIndex = i / 5;
         
            UnityEngine.GameObject lifeTaskData = (UnityEngine.GameObject)Instantiate(lifeTaskRow);
            
            lifeTaskData.transform.parent = lifeTaskContainer.transform;
            
            lifeTaskData.transform.localScale = lifeTaskRow.transform.localScale;
            
            lifeTaskData.transform.localPosition = new Vector3(posArray[columnIndex, 0],
                posArray[columnIndex, 1] - lifeTaskColumnWidth*rowIndex + 25, 0);

            lifeTaskData.transform.Find("sprite").GetComponent<UIButtonMessage>().target = this.gameObject;
			
            // Adding UIDragScrollView to the clickable sprite lets a drag that starts on it still
            // scroll the container's UIScrollView.
            lifeTaskData.transform.Find("sprite").transform.gameObject.AddComponent<UIDragScrollView>();
			
            lifeTaskData.transform.Find("sprite").GetComponent<UIDragScrollView>().scrollView = lifeTaskContainer.gameObject.GetComponent<UIScrollView>();
			
            lifeTaskData.transform.Find("texture").GetComponent<UIButtonMessage>().target = this.gameObject;
            
            drawLifeStatus(taskList[i], lifeTaskData);
            
            if (idTaskMap.ContainsKey(taskList[i].iTaskID))
                idTaskMap.Remove(taskList[i].iTaskID);
            
            idTaskMap.Add(taskList[i].iTaskID, lifeTaskData);
            
            if (taskMap.ContainsKey(lifeTaskData))
                taskMap.Remove(lifeTaskData);
            
            taskMap.Add(lifeTaskData, taskList[i]);
            
            showDataList.Add(lifeTaskData);
        }
        // The container is returned, but drawTask does not use it.
        return lifeTaskContainer;
    }

    void drawLifeStatus(TaskData taskData, UnityEngine.GameObject lifeTaskData)
    {
       
        UnityEngine.GameObject lifeCoverObject = lifeTaskData.transform.Find("lifeCover").gameObject;

        UnityEngine.GameObject spriteImageObject = lifeTaskData.transform.Find("sprite").gameObject;

        UnityEngine.GameObject textureImageObject = lifeTaskData.transform.Find("texture").gameObject;

        
        // USERTASK_COMPECTED shows the cover with the normal atlas. USERTASK_CLOSE and
        // USERTASK_INPRISE hide the cover and use the other atlas. Any other state hides the cover
        // and uses the normal atlas.
        if (taskData.iTaskState == TaskData.USERTASK_COMPECTED)
        {

            lifeCoverObject.SetActive(true);

            drawLifeImage(spriteImageObject,textureImageObject,taskData.iTaskIcon,false);
        
        }
        else if (taskData.iTaskState == TaskData.USERTASK_CLOSE ||taskData.iTaskState == TaskData.USERTASK_INPRISE)
        {

            lifeCoverObject.SetActive(false);

            drawLifeImage(spriteImageObject, textureImageObject,taskData.iTaskIcon,true);
        }

        else
        {
            lifeCoverObject.SetActive(false);

            drawLifeImage(spriteImageObject, textureImageObject, taskData.iTaskIcon, false);


        }

    }

    void drawLifeImage(UnityEngine.GameObject spriteImageObject,UnityEngine.GameObject textureImageObject,int imageID,bool enable)
    {

        // IDs outside 1 to 12 fall back to 1, so the sprite name runs from lm1 to lm12. enable
        // picks the atlas: false loads Atlases/task_normal and true loads Atlases/task.
        if(imageID > 12 || imageID< 1)
            imageID = 1;
		
        string imageString = "lm" + imageID;
		
        string atlasString = string.Empty;

        if (enable == false)
            atlasString = "Atlases/task_normal";
			
        else
            atlasString = "Atlases/task";
		
        UnityEngine.Object obj = Resources.Load(atlasString, typeof(UIAtlas));
		
        UIAtlas lifeAtlas = obj as UIAtlas;
		
        spriteImageObject.GetComponent<UISprite>().atlas = lifeAtlas;

        if (imageID > 12)
        {
            spriteImageObject.SetActive(false);
            textureImageObject.SetActive(true);
            string imageUrl = "http://localhost:8080/docs/xlch/task/h3.png";
            loadImageFromUrl(textureImageObject.GetComponent<UITexture>(),imageUrl);
        }
        else
        {
            spriteImageObject.SetActive(true);
            textureImageObject.SetActive(false);
            spriteImageObject.GetComponent<UISprite>().spriteName = imageString;
        }
    }

    void loadImageFromUrl(UITexture uITexture,string imageUrl)
    {
        // A NetImageLoader is added on every call; the GetComponent after it returns the first one
        // on the object.
        uITexture.gameObject.AddComponent<NetImageLoader>();
        uITexture.gameObject.GetComponent<NetImageLoader>().setImage(imageUrl);
    }

    void OnTabClick(UnityEngine.GameObject obj)
    {
        // The clicked object's name decides the result: only the tab whose name matches gets state
        // true, and the summary follows dayTask. Any other name hides both panels and shows the
        // life-task totals.
        SetShowState("dayTask", obj.name.Equals("dayTask"));

        SetShowState("lifeTask", obj.name.Equals("lifeTask"));
      
        changeCompleteMessage(obj.name.Equals("dayTask"));
    }

    void changeCompleteMessage(bool dayTask)
    {
        // The labels are looked up by global name on every call, so CompleteText and CompleteRate
        // must be active in the scene.
        if (TaskDataManager.getInstance().isDataPrepared() == false)
            return;
        
        if (dayTask)
        {
            string caculateRate = getCompleteRate(TaskDataManager.getInstance().dayTaskList);

            GameObject.Find("CompleteText").GetComponent<UILabel>().text = TaskHelper.GetLanguageText("todayComplete");

            GameObject.Find("CompleteRate").GetComponent<UILabel>().text = caculateRate;
        }
        else
        {
            string caculateRate = getCompleteRate(TaskDataManager.getInstance().lifeTaskList);

            GameObject.Find("CompleteText").GetComponent<UILabel>().text = TaskHelper.GetLanguageText("lifeComplete");

            GameObject.Find("CompleteRate").GetComponent<UILabel>().text = caculateRate;
        }
    }

    string getCompleteRate(List<TaskData> taskList)
    {
        // USERTASK_COMPECTED, USERTASK_CLOSE and USERTASK_INPRISE all count as done. States
        // [COMPECTED, other, CLOSE] give "2 / 3", and an empty list gives "0 / 0".
        int completeCount = 0;
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i].iTaskState == TaskData.USERTASK_COMPECTED
                || taskList[i].iTaskState == TaskData.USERTASK_CLOSE
                || taskList[i].iTaskState == TaskData.USERTASK_INPRISE)
                completeCount++;

        }

        return completeCount + " / " + taskList.Count;
    }

    void get(UnityEngine.GameObject obj)
    {
        // Indexing taskMap throws KeyNotFoundException if the clicked object's parent is not a
        // drawn row.
        UnityEngine.GameObject taskObject = obj.transform.parent.gameObject;

        TaskData taskData = taskMap[taskObject];

        TaskHelper.Log(" get " + taskData.TaskTitle);
        // The request is sent and the local state is moved to USERTASK_INPRISE before the redraw,
        // so a second click falls into the next branch instead of sending again.
        if(taskData.iTaskState == TaskData.USERTASK_COMPECTED)
        {
            messageObject.transform.Find("label").GetComponent<UILabel>().text = taskData.TaskInfo
                + TaskHelper.GetLanguageText("prizeLabel") + getPopPrizeString(taskData) + " "+TaskHelper.GetLanguageText("getPrizeLabel");

            messageObject.SetActive(true);
            
            messageStartTimer = true;
            
            sendGetPrizeMsg(taskData.iTaskID);
            
            taskData.iTaskState = TaskData.USERTASK_INPRISE;
            
            redrawTheTask(taskData.iTaskID);
            
            // In test mode the server answer is simulated straight away through setResponse.
            if(TaskDataManager.Test)
                setResponse(taskData.iTaskID);
        
        }
        else if (taskData.iTaskState == TaskData.USERTASK_INPRISE)
        {
            
            messageObject.SetActive(true);
            messageObject.transform.Find("label").GetComponent<UILabel>().text = taskData.TaskInfo
            + TaskHelper.GetLanguageText("prizeLabel") + getPopPrizeString(taskData) + " " + TaskHelper.GetLanguageText("dealingLabel");

            messageStartTimer = true;

        }

        else if (taskData.iTaskState == TaskData.USERTASK_CLOSE)
        {
           // USERTASK_CLOSE and every remaining state both open the detail panel.
           showPopLifePanel(taskData);
        }

        else
        {
           showPopLifePanel(taskData);
        }
    }

    void showPopLifePanel(TaskData taskData)
    {
        // The atlas is chosen by the same rule as in drawLifeStatus, and the get child is shown
        // only for USERTASK_CLOSE.
        popLifePanel.SetActive(true);

        UnityEngine.GameObject spriteImageObject = popLifePanel.transform.Find("medal/sprite").gameObject;

        UnityEngine.GameObject textureImageObject = popLifePanel.transform.Find("medal/texture").gameObject;

        bool enable = taskData.iTaskState == TaskData.USERTASK_CLOSE || taskData.iTaskState == TaskData.USERTASK_INPRISE;

        drawLifeImage(spriteImageObject, textureImageObject, taskData.iTaskIcon,enable);
        
        popLifePanel.transform.Find("lablePanel/name").GetComponent<UILabel>().text = taskData.TaskTitle;
        
        popLifePanel.transform.Find("lablePanel/des").GetComponent<UILabel>().text = taskData.TaskInfo;
        
        popLifePanel.transform.Find("lablePanel/prize").GetComponent<UILabel>().text = getPopPrizeString(taskData);
        
        popLifePanel.transform.Find("lablePanel/complete").GetComponent<UILabel>().text = " " +taskData.iAchiefNum + "/" + taskData.iGoalNum;
        
        if(taskData.iTaskState == TaskData.USERTASK_CLOSE)
        {
            popLifePanel.transform.FindChild("get").gameObject.SetActive(true);
        
        }
        else
        {
            popLifePanel.transform.FindChild("get").gameObject.SetActive(false);
        }

    }

    string getPopPrizeString(TaskData taskData)
    {
        // Joins the prizes with commas and strips the trailing one, e.g. [a, b] gives "a,b"; a
        // null or empty list gives an empty string.
        string prizeString = string.Empty;
        if (taskData.priseString == null)
            return prizeString;
        foreach (string prize in taskData.priseString)
        {
            prizeString = prizeString + prize + ",";
        }

        if (prizeString.Length == 0)
            return prizeString;

        return prizeString.Substring(0, prizeString.Length - 1);

    }

    string getPrizeString(TaskData taskData)
    {
        // Works like getPopPrizeString but puts one prize per line for the row label, e.g. [a, b]
        // gives "a\nb".
        string prizeString = string.Empty;
        if (taskData.priseString == null)
            return prizeString;
        foreach (string prize in taskData.priseString)
        {
            prizeString = prizeString + prize +"\n";
        }

        if (prizeString.Length == 0)
            return prizeString;

        return prizeString.Substring(0, prizeString.Length -1 );
  
    }

    void dayGet(UnityEngine.GameObject obj)
    {
        UnityEngine.GameObject taskData = obj.transform.parent.gameObject;
      
        TaskData data = taskMap[taskData];
       
        // Only USERTASK_COMPECTED does anything; clicks in any other state are ignored.
        if (data.iTaskState == TaskData.USERTASK_COMPECTED)
        {
           
            TaskHelper.Log(" dayGet " + data.TaskTitle + " " + idTaskMap.Count);
          
            sendGetPrizeMsg(data.iTaskID);
           	
            data.iTaskState = TaskData.USERTASK_INPRISE;
            
            redrawTheTask(data.iTaskID);
            
            if (TaskDataManager.Test)
                setResponse(data.iTaskID);
        }

    }

    void OnPress(UnityEngine.GameObject obj)
    {
        UISprite sprite = obj.GetComponent<UISprite>();

        // Any other object whose press reaches here is ignored.
        if(obj == lifeTaskLabel)
        {
          removeLifeTaskAni();
        }
    }

    void SetShowState(string name, bool state)
    {
        // The tab sprite becomes name_1 when selected and name_2 otherwise, and the panel under
        // main/content_ plus the name is shown only when selected.
        UnityEngine.GameObject go = transform.FindChild("Top/" + name).gameObject;
        UnityEngine.GameObject panel = transform.FindChild("main/content_" + name).gameObject;
        UISprite sprite = go.GetComponent<UISprite>();
        string sname = name + (state ? "_1" : "_2");
        sprite.spriteName = sname;
        sprite.MakePixelPerfect();
        Vector3 pos = go.transform.localPosition;
        pos.y =  state ? -40 : -40;
        go.transform.localPosition = pos;

        panel.SetActive(state);
    }

    void OnBack()
    {
        SceneManager.LoadAppScenes("RoomChoose");
    }

   

    #region 内部方法
    /// <summary>
    /// Static entry point for callers outside the scene object; it does nothing when the task scene
    /// is not loaded.
    /// </summary>
    internal static void redrawTask(int taskID)
    {
        Task task = getTask();
        if (task != null)
            task.redrawTheTask(taskID);
    }
    internal static Task getTask()
    {
        // Checks the loaded scene name first, then the object named task; it returns null outside
        // the task scene.
        if (Application.loadedLevelName.Equals(TaskUtil.TaskSceneName))
        {
            GameObject obj  = GameObject.Find("task");
            Task task =  obj.GetComponent<Task>();

            return task;
        }
        TaskHelper.Log(" getTask_null ");
        return null;
    }

   

    private void redrawTheTask(int taskID)
    {
        // Updates only the status widgets of the row for taskID, searching both the daily and life
        // lists, without rebuilding; a task with no drawn row is skipped.
        TaskHelper.Log(" redrawTheTask_M  taskID " + taskID);
       
        List<TaskData> taskList = TaskDataManager.getInstance().dayTaskList;
       
        for(int i = 0 ; i < taskList.Count;i++)
        {
            if(taskList[i].iTaskID == taskID && idTaskMap.ContainsKey(taskID))
            {

                UnityEngine.GameObject temp = idTaskMap[taskID];

                if (temp != null)
                   drawDayStatus(taskList[i], temp);
            }
        }

        taskList = TaskDataManager.getInstance().lifeTaskList;
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i].iTaskID == taskID && idTaskMap.ContainsKey(taskID))
            {


                UnityEngine.GameObject temp = idTaskMap[taskID];

                if (temp != null)
                    drawLifeStatus(taskList[i], temp);
            }
        }

    }

    /* 
     * redrawAllTask
     * 设置所有数据后,重新绘制
     * 注:若要特定绘制, 则要用redrawTask
     */
    internal static void redrawAllTask()
    {
        DebugManager.Log("  redrawAllTask ");

        Task task = getTask();

        if (task != null)
            task.drawTask();
    }
    #endregion


    #region 模拟服务器交互

    internal static void setResponse(int taskID)
    {
        // Applies a simulated server reply to the task and then redraws only its row.
        Task task = getTask();

        if(task != null)
        {
            task.setTheResponse(taskID);
        
            task.redrawTheTask(taskID);
        }
    }

    void setTheResponse(int taskID)
    {
        TaskHelper.Log( " setTheResponse_M   "+taskID);

        List<TaskData> allTaskList = TaskDataManager.getInstance().allTaskDataList;

        // Searches the full task list instead of the daily or life lists, and every entry with a
        // matching ID is updated.
        for (int i = 0; i < allTaskList.Count; i++)
        {

            if (allTaskList[i].iTaskID == taskID)
            {
                prizeMessageObject.transform.Find("label").GetComponent<UILabel>().text = TaskHelper.GetLanguageText("congratulation")+" "
                    + getPopPrizeString(allTaskList[i]);

                prizeMessageObject.SetActive(true);
                
                // The closed state is set before the redrawTheTask call in setResponse runs.
                allTaskList[i].iTaskState = TaskData.USERTASK_CLOSE;
                
                MoneyAni.showAni();
                
                prizeMessageStartTimer = true;
            }
        }

       
    }
    #endregion
	
	
	/// <summary>
	/// The root that both draw methods search for content_dayTask and content_lifeTask.
	/// </summary>
	public UnityEngine.GameObject mainPanel;
}
