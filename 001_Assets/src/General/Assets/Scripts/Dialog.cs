/*
 * All overloads build a DialogXlch labelled 确 定 / 取 消 unless other labels are given; the short
 * forms show only the OK button.
 */
using UnityEngine;

// 对话框入口
public class Dialog
{
    public static GameObject Show(string text)
    {
        return Show(text, null, true);
    }

    public static GameObject Show(string text, DialogXlch.ClickDelegate cb)
    {
        return Show(text, cb, true);
    }

    public static GameObject Show(string text, DialogXlch.ClickDelegate cb, bool onlyOk)
    {
        return DialogXlch.Create(text, cb, onlyOk, "确 定", "取 消");
    }

    // withTimer: 10 秒无人点击就自动确定 (比赛界面用)
    public static GameObject Show(string text, DialogXlch.ClickDelegate cb, bool onlyOk, bool withTimer)
    {
        GameObject go = Show(text, cb, onlyOk);
        // After 10 s the dialog closes as OK; the null check skips this when the user already
        // closed it, since a destroyed Unity object compares equal to null.
        if (withTimer) Timer.Wait(10f, () => { if (go != null) go.GetComponent<DialogXlch>().Close(true); });
        return go;
    }

    public static GameObject Show(string text, DialogXlch.ClickDelegate cb, string ok, string cancel)
    {
        return DialogXlch.Create(text, cb, false, ok, cancel);
    }

    public static void ShowOnlyMessage(string text)
    {
        Show(text, null, true);
    }

    // 结果提示: 只有确定按钮
    public static void showResult(string text, DialogXlch.ClickDelegate cb, bool success)
    {
        DebugManager.Log("showResult " + success + " " + text);
        // success is only logged; the dialog looks the same either way.
        Show(text, cb, true);
    }
}
