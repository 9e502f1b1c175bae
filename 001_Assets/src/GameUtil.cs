/*
 * Groups static entry points that fan out to the per-feature helper classes. Init sets up the
 * room's users, and clearData resets the static state of each helper it lists. Update advances the
 * hu-panel timeout and the click-to-hide panel check. getYOffset measures the height of the
 * visible area around an object.
 */
using UnityEngine;

public class GameUtil {

	public static void Init()
	{
		UserHeaderUtil.iniRoomUser ();
	}

	public static void clearData()
	{

		UserHeaderUtil.ini();

		ButtonPanelUtil.ini();

		ChaHuUtil.ini ();

		ChaTingUtil.ini();

		HuUtil.ini();

		PrepareUtil.ini();

        PigUtil.ini();

        HidePanelUtil.ini();
	}

	public static void BgClick()
	{
		// This shares checkHideHuPanel with Update, so a background click also advances the
		// hu-panel timer by one frame's deltaTime.
		HuUtil.checkHideHuPanel ();
	}

	/// <summary>
	/// GameUtil isn't a MonoBehaviour, so Unity won't call this by itself; a caller has to run it
	/// every frame for the timers to move.
	/// </summary>
	public static void Update()
	{
        HuUtil.checkHideHuPanel();
        HidePanelUtil.updateHidePanel();

	}

    /// <summary>
    /// 计算obj1的偏移量(obj1为任意检索对象)
    /// </summary>
    /// <param name="obj1"></param>
    /// <returns></returns>
    public static float getYOffset(GameObject obj1) {
        // The result is the height of a bounds rectangle. It uses the whole screen for an
        // unclipped panel, the clip range for a clipped panel, and otherwise the camera's pixel
        // rectangle.
        UIRoot mUIRoot = NGUITools.FindInParents<UIRoot>(obj1);
        Camera mCam = NGUITools.FindCameraForLayer(obj1.layer);
        UIPanel mPanel = obj1.GetComponent<UIPanel>();
        Rect mBounds = new Rect();
        UIWidget mWidget = null;

        if (mPanel != null) {
            if (mPanel.clipping == UIDrawCall.Clipping.None) {
                // The height comes out to 2 × Screen.height × pixelSize, which is the UIRoot
                // manualHeight. For example, 720 / 1080 × 0.5 ≈ 0.333 gives yMin -360 and yMax
                // 360, so the height is 720. With no UIRoot the height is Screen.height.
                float pixelSize = (mUIRoot != null) ? mUIRoot.manualHeight / (float)Screen.height * 0.5f : 0.5f;
                mBounds.xMin = -Screen.width * pixelSize;
                mBounds.yMin = -Screen.height * pixelSize;
                mBounds.xMax = -mBounds.xMin;
                mBounds.yMax = -mBounds.yMin;
            } else {
                // clipRange holds the centre in x,y and the size in z,w, so halving the size gives
                // the lower-left corner.
                Vector4 range = mPanel.clipRange;
                mBounds.x = range.x - range.z * 0.5f;
                mBounds.y = range.y - range.w * 0.5f;
                mBounds.width = range.z;
                mBounds.height = range.w;
            }
        } else if (mWidget != null) {
            Transform t = mWidget.cachedTransform;
            Vector3 scale = t.localScale;
            Vector3 localPos = t.localPosition;
            Vector3 relSize = mWidget.relativeSize;
            Vector3 pivotOffset = mWidget.pivotOffset;
            pivotOffset.y -= 1f;
            pivotOffset.x *= mWidget.relativeSize.x * scale.x;
            pivotOffset.y *= mWidget.relativeSize.y * scale.y;
            mBounds.x = localPos.x + pivotOffset.x;
            mBounds.y = localPos.y + pivotOffset.y;

            mBounds.width = relSize.x * scale.x;
            mBounds.height = relSize.y * scale.y;
        } else if (mCam != null) {
            // This is in screen pixels, unlike the panel branches, which use the UI's virtual
            // units.
            mBounds = mCam.pixelRect;
        }
        float pixelDistance = mBounds.height;
        return pixelDistance;
    }


}
