/*
 * Finds or creates a named anchor under the UI camera.
 */
using UnityEngine;

// 界面工具
public class UiUtils
{
    // UI 相机下某一边的锚点 (中间的叫 "Anchor", 其它叫 "Anchor"+边名), 没有就建一个
    public static Transform FindAnchorOrCreat(UIAnchor.Side side)
    {
        Transform cam = UICamera.mainCamera.transform;
        string name = side == UIAnchor.Side.Center ? "Anchor" : "Anchor" + side;
        Transform t = cam.FindChild(name);
        if (t == null)
        {
            t = new GameObject(name).transform;
            t.parent = cam;
            t.localScale = Vector3.one;
        }
        // The UIAnchor side and camera are set on every call, so a reused anchor is corrected too;
        // Side.Left gives "AnchorLeft", Center gives plain "Anchor".
        UIAnchor anchor = t.GetComponent<UIAnchor>();
        if (anchor == null) anchor = t.gameObject.AddComponent<UIAnchor>();
        anchor.side = side;
        anchor.uiCamera = UICamera.mainCamera;
        return t;
    }
}
