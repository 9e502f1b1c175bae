/*
 * Survives scene loads and, on SwitchAccount, clears queued messages, disconnects, loads the Start
 * scene, logs out and resets the task list.
 */
using UnityEngine;
using Eldeto.Common;

public class AccountSwitcher : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    public void SwitchAccount()
    {
        CommModule.ClearMsgQueue();
        ((RootModule)HallModule.Singleton).Disconnect();
        Application.LoadLevel("Start");

        PlatformHelper.logout(null, null, null);
        TaskDataManager.getInstance ().allTaskDataList = new System.Collections.Generic.List<TaskData>();
    }
}
