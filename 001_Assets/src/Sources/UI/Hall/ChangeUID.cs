/*
 * Shows the user id on its label. Changing account clears queued messages, disconnects, loads
 * Start, logs out and empties the task list.
 */
using UnityEngine;
using System.Collections.Generic;
using Eldeto.Common;

public class ChangeUID : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		UILabel uid = GetComponent<UILabel>();
		uid.text = string.Format("UID: {0}",HallLogic.m_selfinfo.dwUserID);
	}

	void OnClickChangeUID()
	{
		CommModule.ClearMsgQueue();
		HallModule.Singleton.Disconnect();
		Application.LoadLevel("Start");
		PlatformHelper.logout(null, null , null);
		TaskDataManager.getInstance().allTaskDataList = new List<TaskData>();
	}
}
