using UnityEngine;

// 短暂提示: 根上的 "Toast" 文字, 2 秒后消失
public class ToastMgr
{
    public static void Show(string text)
    {
        GameObject go = new GameObject("Toast");
        go.AddComponent<UILabel>().text = text;
        Object.Destroy(go, 2f);
    }
}
