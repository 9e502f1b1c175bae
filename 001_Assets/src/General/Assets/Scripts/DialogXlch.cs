/*
 * Create builds the dialog in code: a root with this component, a text label, an OK button and,
 * unless onlyOk is set, a cancel button. Every button calls Close with its result, which destroys
 * the dialog and then passes the result to the callback.
 */
using UnityEngine;

// 对话框 (血流成河): 文字 "Label", 按钮 "btn_ok" / "btn_cancel", 点击后关闭并回调
public class DialogXlch : MonoBehaviour
{
    public delegate void ClickDelegate(bool isOK);

    private ClickDelegate callback;

    public static GameObject Create(string text, ClickDelegate cb, bool onlyOk, string ok, string cancel)
    {
        GameObject go = new GameObject("Dialog");
        DialogXlch dialog = go.AddComponent<DialogXlch>();
        dialog.callback = cb;
        dialog.AddChild("Label").AddComponent<UILabel>().text = text;
        dialog.AddButton("btn_ok", ok, true);
        if (!onlyOk)
        {
            dialog.AddButton("btn_cancel", cancel, false);
        }
        return go;
    }

    private GameObject AddChild(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = transform;
        return go;
    }

    private void AddButton(string name, string text, bool isOK)
    {
        GameObject btn = AddChild(name);
        btn.AddComponent<UILabel>().text = text;
        UIEventListener.Get(btn).onClick = delegate(GameObject go) { Close(isOK); };
    }

    public void Close(bool isOK)
    {
        // Unity destroys the object at frame end, so the callback still runs and may open another
        // dialog.
        Destroy(gameObject);
        if (callback != null)
        {
            callback(isOK);
        }
    }
}
