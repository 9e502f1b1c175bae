/*
 * Builds an OK-only DialogXlch and shifts it along z by -10 per level, so level 2 gives z = -20; a
 * null callback is ignored.
 */
using UnityEngine;

// 可叠加的对话框: 层级越高越靠前
public class DialogCanMulti
{
    public delegate void ClickDelegate(bool isOK);

    public GameObject Show(string text, ClickDelegate cb, int level)
    {
        GameObject go = DialogXlch.Create(text, isOK => { if (cb != null) cb(isOK); }, true, "确 定", "取 消");
        go.transform.localPosition = new Vector3(0, 0, -10 * level);
        return go;
    }
}
