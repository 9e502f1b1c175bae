/*
 * On start, moves a UIPanel on the same object above all other panels; an object without one is
 * left unchanged.
 */
using UnityEngine;

// 把面板放到最上层
public class SetPanelDepth : MonoBehaviour
{
    void Start()
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.depth = UIPanel.nextUnusedDepth;
    }
}
