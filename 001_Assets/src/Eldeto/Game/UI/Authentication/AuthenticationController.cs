/*
 * Sends real-name verification requests for the current user and handles the server's replies.
 * DoTask sets the shared isRequestHasAuthentication flag on the TAuthentication singleton and then
 * sends a request. Either a status query with empty fields or a submission with name and
 * identification. The handler registered in the constructor passes each WPServer2_RealName_Resp to
 * OnRealNameAuthenticationResult, which copies the outcome into the shared
 * TAuthenticationReqResult and reads the flag to decide how to update state.
 */
using System;
using Eldeto.Common;
using UnityEngine;

public class AuthenticationController
{

    public enum TaskType
    {
        /// <summary>
        /// 用于判断是否通过实名认证（无实名信息）
        /// </summary>
        REQUEST_REAL_NAME_HAS_AUTHENTICATION = 0,

        /// <summary>
        /// 用于实名认证提交
        /// </summary>
        REQUEST_REAL_NAME_AUTHENTICATION = 1,
    }

    /// <summary>
    /// Invoked only after a successful submission, once hasAuthentication is true; a null delegate
    /// is skipped.
    /// </summary>
    public Action OnStateChange;

    public static readonly AuthenticationController Singleton = new AuthenticationController();

    /// <summary>
    /// Runs once, when the static Singleton is initialised, so the handler is registered a single
    /// time.
    /// </summary>
    private AuthenticationController()
    {
        Log("!!! AuthenticationController");
        CommModule.AddStaticUiMsgHandler(UIHandleMessage);
    }
    static string TAG = "AuthenticationController";

    /// <summary>
    /// Every message gets false back, whether or not it matched.
    /// </summary>
    private bool UIHandleMessage(MsgItem item)
    {
        if (item.msg is WPServer2_RealName_Resp)
        {
            OnRealNameAuthenticationResult(item.msg as WPServer2_RealName_Resp);
        }
        return false;
    }

    private void OnRealNameAuthenticationResult(WPServer2_RealName_Resp msg)
    {
        Log(string.Format("!!! OnRealNameAuthenticationResult {0}", msg.ToString()));

        TSingleton<TAuthenticationReqResult>.Singleton.Reset();

        TSingleton<TAuthenticationReqResult>.Singleton.Success = msg.Success;
        TSingleton<TAuthenticationReqResult>.Singleton.FailInfo = msg.FailInfo;
        // The flag set by the last DoTask call picks the branch: true for a status query, false
        // for a submission.
        if (TSingleton<TAuthentication>.Singleton.isRequestHasAuthentication)
        {
            Log(string.Format("!!! isRequestHasAuthentication {0}", TSingleton<TAuthentication>.Singleton.isRequestHasAuthentication));

            // The stored status is the negation of Success, so Success false gives
            // hasAuthentication true.
            TSingleton<TAuthentication>.Singleton.hasAuthentication = !msg.Success;
        }
        else
        {
            Log(string.Format("!!! isRequestHasAuthentication {0}", TSingleton<TAuthentication>.Singleton.isRequestHasAuthentication));

            if (AuthenticationView.Singleton != null)
            {
                AuthenticationView.Singleton.OnRealNameAuthenticationResult(TSingleton<TAuthenticationReqResult>.Singleton);
            }

            if (msg.Success)
            {
                TSingleton<TAuthentication>.Singleton.hasAuthentication = true;
                //登陆接口修改状态
                if (OnStateChange != null)
                {
                    OnStateChange();
                }

            }
        }
    }

    public void DoTask(TaskType taskType, object obj = null)
    {
        switch (taskType)
        {
            case TaskType.REQUEST_REAL_NAME_HAS_AUTHENTICATION:
                Log("!!! REQUEST REAL NAME HAS AUTHENTICATION？？ ");
                // Set before sending so the reply takes the query branch.
                TSingleton<TAuthentication>.Singleton.isRequestHasAuthentication = true;
                CommModule.SendRealNameReq(Global.CurrentUserId_uint,
                    string.Empty, string.Empty, string.Empty, 0, 0, 0, 0);
                break;
            case TaskType.REQUEST_REAL_NAME_AUTHENTICATION:
                // obj must be a TAuthentication; null throws at Name, and another type fails the
                // cast.
                var authentication = (TAuthentication)obj;
                var realName = authentication.Name;
                var identification = authentication.Identification;
                Log("!!! REQUEST REAL NAME AUTHENTICATION");

                TSingleton<TAuthentication>.Singleton.isRequestHasAuthentication = false;
                CommModule.SendRealNameReq(Global.CurrentUserId_uint,
                    realName, identification, string.Empty, 0, 0, 0, 0);
                break;
        }
    }

    /// <summary>
    /// Each message goes both to the Unity console as an error and to FileLog.
    /// </summary>
    void Log(string str)
    {
        Debug.LogError(str);
        FileLog.Log(str);
    }

}
