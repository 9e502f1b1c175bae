/*
 * Registers a UI message handler on Start that forwards every message to TaskUtil.HandleTaskMsgs.
 */
using Eldeto.Common;


using UnityEngine;

/**
 * 处理任务消息
 *
*/
public class TaskMessageHandler : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		CommModule.Singleton.RegUiMsgHandler(new UiMsgHandler(HandleMsgs));

	}

	public bool HandleMsgs(MsgItem item)
	{

		return TaskUtil.HandleTaskMsgs(item);
	}
}
