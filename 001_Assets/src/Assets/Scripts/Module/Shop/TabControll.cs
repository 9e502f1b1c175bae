using UnityEngine;

// 标签页: 点 Tabs 下第 i 个按钮显示 Pages 下第 i 页, 其余页隐藏
public class TabControll : MonoBehaviour
{
    public Transform Tabs;
    public Transform Pages;
    public int Current = -1;

    void Awake()
    {
        for (int i = 0; i < Tabs.childCount; i++)
        {
            int tab = i;
            UIEventListener.Get(Tabs.GetChild(i).gameObject).onClick = go => Switch(tab);
        }
    }

    public void Switch(int tab)
    {
        Current = tab;
        for (int i = 0; i < Pages.childCount; i++)
        {
            Pages.GetChild(i).gameObject.SetActive(i == tab);
        }
    }
}
