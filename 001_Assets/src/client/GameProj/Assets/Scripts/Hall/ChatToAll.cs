/*
 * Dialog that reads the typed text from its input field, sends it as a server-wide broadcast item
 * request, and destroys itself once a non-empty message has been sent.
 */
using UnityEngine;
using Eldeto.Common;

public class ChatToAll : MonoBehaviour
{
    public UIInput mUIInput;

    // Use this for initialization
    void Start()
    {
        mUIInput.inputType = UIInput.InputType.AutoCorrect;
    }

    /// <summary>
    /// 发送聊天信息
    /// </summary>
    private void SendChatContent()
    {
        string strContent = mUIInput.text;
        DebugManager.Log("将要发送的全服喊话为-------------" + strContent);
        // Empty text sends nothing and leaves the dialog open.
        if (!string.IsNullOrEmpty(strContent))
        {
            HallModule.Singleton.SendMsg(new WPServer_UseItemReqWithStr((int)EmPropsOpType.EM_BroadcastEX, strContent), 100);//发送喊话消息
            this.CloseDialog();
        }
    }


    /// <summary>
    /// 关闭聊天对话框
    /// </summary>
    private void CloseDialog()
    {
        Destroy(this.gameObject);
    }
}
