/*
 * Shows a scrolling message: an existing object named "PopMessage" takes the new text when its
 * Replace accepts it, otherwise a new PopMessage/Label/Text hierarchy is built.
 */
using UnityEngine;

// 跑马灯提示: 已有的替换文字, 否则新建一个 PopMessage
public class PopMessageUtil
{
    public enum PopMessageType { TIP }

    public static void showPopMessage(string text, PopMessageType type)
    {
        // Every call made through this overload shows the text once, whatever the type.
        showPopMessage(text, 1);
    }

    public static void showPopMessage(string text, int repeat)
    {
        GameObject old = GameObject.Find("PopMessage");
        if (old != null && old.GetComponent<PopMessage>() != null && old.GetComponent<PopMessage>().Replace(text))
        {
            return;
        }
        GameObject go = new GameObject("PopMessage");
        GameObject label = new GameObject("Label");
        label.transform.parent = go.transform;
        GameObject textObj = new GameObject("Text");
        textObj.transform.parent = label.transform;
        textObj.AddComponent<UILabel>().text = text;
        // The PopMessage component is added only after its Label/Text children and their text
        // exist.
        go.AddComponent<PopMessage>().repeat = repeat;
    }
}
