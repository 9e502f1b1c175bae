/*
 * Start names each head sprite by its index, sends that index as the new logo on click and
 * registers HandleMsg with CommModule; OnDestroy unregisters it so no handler outlives the scene.
 */
using Eldeto.Common;
using UnityEngine;

// 修改头像 ("ModifyHead" 场景, 由用户中心 Register.changeHead 进入): 头像 0-9 (nv1-5, nan1-5), 点击即发送修改头像,
// 服务器确认 (3,154) 后回到用户中心; 返回按钮 / Esc 直接回用户中心
public class ModifyHead : MonoBehaviour
{
    public GameObject[] heads;
    public GameObject btn_back;

    void Start()
    {
        for (int i = 0; i < heads.Length; i++)
        {
            // A fresh copy on each loop pass, so each click lambda sends its own index.
            int index = i;
            heads[i].GetComponent<UISprite>().spriteName = Register.getHeadSpriteName(i);
            UIEventListener.Get(heads[i]).onClick = go => CommModule.ChangeLogo(index);
        }
        UIEventListener.Get(btn_back).onClick = go => Back();
        KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(gameObject, KeyCode.Escape, () =>
        {
            Back();
            return true;
        }));
        CommModule.Singleton.RegUiMsgHandler(HandleMsg);
    }

    void OnDestroy()
    {
        CommModule.Singleton.UnRegUiMsgHandler(HandleMsg);
    }

    bool HandleMsg(MsgItem item)
    {
        // The cast runs only after both ids match, because && stops early.
        if (item.idMain == 3 && item.idSub == (byte)WPServerCommand.ID_WPServer_ResultChangeLogo && ((WPServer_ChangeLogo_Resp)item.msg).Success)
        {
            Back();
        }
        // Returns true for every message, whether it matched or not.
        return true;
    }

    void Back()
    {
        SceneManager.LoadScenes("UserCenter");
    }
}
