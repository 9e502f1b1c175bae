/*
 * Handles touches on the player's own hand tiles, through callbacks on each tile's sprite. A press
 * raises a tile, and pressing a raised tile plays it in OUTCARD state. A drag either moves the
 * selection to the tile under the finger or, in OUTCARD state, picks the tile up and plays it if
 * it is released above the hand. The static mState, set through SetState, is shared by every tile
 * and decides which gestures apply. Results go out through SendEvent to the static Handle
 * delegate. Focus and Gray show or hide the "cover2" and "cover1" overlays on tiles read from
 * MJPUI.Instance.Data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

public class  MJPUIOp : MonoBehaviour
{
    /// <summary>
    /// Shared by every tile instance; SendEvent builds and sends nothing while it is null.
    /// </summary>
    public static MJPUIEventHandle Handle;

    /// <summary>
    /// Once IsDragMoving sets this, it stays true for the rest of the gesture, and the next press
    /// clears it.
    /// </summary>
    private bool mIsDragMoving = false;
    private Vector3 mPressPosition;
    private GameObject mCurrentObj;
    private UISprite mCurrentSprite;
    /// <summary>
    /// Added to a tile root's localPosition to raise it; everywhere in this class, a y above 0
    /// means the tile is raised.
    /// </summary>
    private Vector3 mSelectPosition = new Vector3(0, 40, 0);
    private static MJPUIOPState mState = MJPUIOPState.OUTCARD;

    void OnPress(bool isDown)
    {
        if (UICamera.touchCount > 1)
            return;

        if (mState == MJPUIOPState.UNKNOW)
            return;

        if (isDown)
        {
            // The press point is kept in the hand container's local space so CheckVectorIsMove can
            // compare later touches against it.
            mIsDragMoving = false;
            mPressPosition = TouchToVector();
            mCurrentObj = transform.parent.gameObject;
            mCurrentSprite = GetComponent<UISprite>();
            OnPressDown();
        }
        else
        {
            // Taps are fully handled on press-down, so release only matters after the tile was
            // picked up.
            if (mIsDragMoving == true)
            {
                DragMovingEnd();
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (UICamera.touchCount > 1)
            return;

        if (mState != MJPUIOPState.RADIO && mState != MJPUIOPState.OUTCARD)
            return;

        if (IsDragMoving())
            DragMoving(delta);
        else
           DragSlide(delta);
    }

    /// <summary>
    /// MULTI toggles each tile on its own. UNSELECT only lowers a raised tile. Otherwise, pressing
    /// a lowered tile first resets the whole hand, so at most one tile stays raised.
    /// </summary>
    void OnPressDown()
    {
        if (mState == MJPUIOPState.MULTI)
        {
            Select(transform.parent.gameObject);
            return;
        }

        if (mState == MJPUIOPState.UNSELECT)
        {
            if (transform.parent.localPosition.y > 0)
            {
                Select(transform.parent.gameObject);
            }

            return;
        }

        if (transform.parent.transform.localPosition.y > 0)
        {
            if (mState == MJPUIOPState.OUTCARD)
                OutCard(transform.parent.gameObject);
            else
                UnSelect();
        }
        else
        {
            UnSelect();
            Select(transform.parent.gameObject);
        }
    }

    public static void SetState(MJPUIOPState state)
    {
        mState = state;
    }

    bool IsDragMoving()
    {
        if (mState != MJPUIOPState.OUTCARD)
            return false;

        if (mIsDragMoving == true)
            return true;
        // The move test runs only until it first succeeds; after that the cached true is returned.
        mIsDragMoving = CheckVectorIsMove(TouchToVector());
        return mIsDragMoving;
    }

    Vector3 TouchToVector()
    {
        // Screen touch to world through the UI camera, then into the Self SHOU container's local
        // space, so the result is comparable with tile localPositions.
        Vector3 pos = MJPUIPanel.Instance.GetSelfShouParent().InverseTransformPoint(UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos));
        
        return pos;
    }

    bool CheckVectorIsMove(Vector3 pos)
    {
        // Half of the tile's y scale times its parent's; for example, scales 80 and 1 give 40.
        float yBoundary = transform.localScale.y * transform.parent.localScale.y / 2f + 0f;

        // Counts as a pick-up when the touch is over 10 above the press point and more than 10
        // sideways from the tile. For example, a press at y 0 on a tile at x 100, then a touch at
        // (115, 12), returns true.
        if (mCurrentObj != null && pos.y > mPressPosition.y + 10)
        {
            if ((pos.x > mCurrentObj.transform.localPosition.x + 10) || (pos.x < mCurrentObj.transform.localPosition.x - 10))
                return true;
        }

        if (pos.y > yBoundary)
            return true;
        return false;
    }

    bool CheckVectorInSpace(Vector3 pos)
    {
        float yBoundary = transform.localScale.y * transform.parent.localScale.y / 2f + 0f;

        // True when the release point is back below the hand's boundary, meaning the tile returns
        // instead of being played.
        if (pos.y < yBoundary)
            return true;
        return false;
    }

    void DragSlide(Vector2 delta)
    {
        GameObject obj = PickTouchObj();
        if (obj == null)
            return;
        
        GameObject newObj = obj.transform.parent.gameObject;
        // Reacts only when the finger enters a different tile. UnSelect lowers it first, so Select
        // always raises it.
        if (newObj != null && newObj != mCurrentObj)
        {
            mCurrentObj = newObj;
            mCurrentSprite = obj.GetComponent<UISprite>();

            UnSelect();
            Select(newObj);
        }
    }

    void DragMoving(Vector2 delta)
    {
        if (mCurrentObj == null)
            return;

        // Lifts the dragged sprite 100 depth levels, once, so it draws over the other tiles;
        // DragMovingEnd takes it off when the tile returns.
        if (mCurrentSprite.depth < 100)
            mCurrentSprite.depth += 100;
        
        mCurrentObj.transform.localPosition = TouchToVector() + new Vector3(-30, 40, -4);

        // On Android and iOS the dragged tile is held a further 30 units above the touch point.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            mCurrentObj.transform.localPosition += new Vector3(0, 30, 0);
    }
    void DragMovingEnd()
    {
        if (CheckVectorInSpace(TouchToVector()))
        {
            // UnSelect then snaps every hand tile, including this one, back to its stored
            // position.
            if (mCurrentSprite != null && mCurrentSprite.depth > 100)
                mCurrentSprite.depth -= 100;
            
            UnSelect();
        }
        else
        {
            Focus(null);
            OutCard(mCurrentObj);
        }
    }

    GameObject PickTouchObj()
    {
        Camera currentCamera = UICamera.currentCamera;
        if (currentCamera == null)
            currentCamera = Camera.main;

        Ray ray = currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
        RaycastHit obj;
        if (Physics.Raycast(ray, out obj))
        {
            // Only a collider named "MJ" counts; any other hit returns null, and DragSlide ignores
            // it.
            if (obj.collider.name.Equals("MJ"))
                return obj.collider.gameObject;
        }

        return null;
    }

    //表示多个一样的	
    public static int Focus(MaJiangPai mj)
    {
        // Skips missing objects and UNKNOW and MO tiles. A null mj clears every overlay and
        // returns 0. Otherwise it returns how many tiles match mj; for example, three matching
        // tiles give 3.
        int count = 0;
        List<MJPUIInfo> lis = MJPUI.Instance.Data.GetAll();

        foreach (MJPUIInfo item in lis)
        {
            if (item.obj == null)
                continue;
            if (item.type == MJPUIType.UNKNOW)
                continue;
            if (item.type == MJPUIType.MO)
                continue;

            if (mj == null)
            {
                item.obj.transform.FindChild("cover2").gameObject.SetActive(false);
                item.isFocus = false;
            }
            else if (mj.MjType == item.value.MjType && mj.MjValue == item.value.MjValue)
            {
                item.obj.transform.FindChild("cover2").gameObject.SetActive(true);
                item.isFocus = true;
                count++;
            }
            else
            {
                item.obj.transform.FindChild("cover2").gameObject.SetActive(false);
                item.isFocus = false;
            }
        }

        return count;
    }

    void Select(GameObject obj)
    {
        // Toggles: a raised tile is lowered and the highlight cleared, and a lowered one is raised
        // and its matches are highlighted.
        if (obj.transform.localPosition.y > 0)
        {
            SendEvent(MJPUIEvent.EVENT.UNSELECT, obj);
            obj.transform.localPosition -= mSelectPosition;
            Focus(null);
        }
        else
        {
            SendEvent(MJPUIEvent.EVENT.SELECT, obj);
            obj.transform.localPosition += mSelectPosition;
            Focus(GetMjByObj(obj));
        }
    }

    public static void UnSelect()
    {
        // A null obj leaves the event's value and obj unset.
        SendEvent(MJPUIEvent.EVENT.UNSELECT, null);
        Focus(null);

        SitDirection site = MJPUI.TurnSite(Orientation.Self);
        List<MJPUIInfo> lisShou = MJPUI.Instance.Data.Get(site, MJPUIType.SHOU);
        List<MJPUIInfo> lisMo = MJPUI.Instance.Data.Get(site, MJPUIType.MO);

        foreach (MJPUIInfo item in lisShou)
        {
            if (item.obj != null)
            {
                item.obj.transform.localPosition = item.postion;
            }
        }
        // Only the first MO tile is reset.
        if (lisMo.Count > 0 && lisMo[0].obj != null)
            lisMo[0].obj.transform.localPosition = lisMo[0].postion;
    }

    static MaJiangPai GetMjByObj(GameObject obj)
    {
        // A tile's identity comes from the sprite name of its "MJ" child, so every tile root needs
        // that child.
        string name = obj.transform.FindChild("MJ").GetComponent<UISprite>().spriteName;
        return MaJiangPai.getMJByName(name);
    }

    void OutCard(GameObject obj)
    {
        if (obj == null)
            return;
        SendEvent(MJPUIEvent.EVENT.OUTCARD, obj);
    }

    public static void Gray(List<MaJiangPai> list, bool IsNotGray)
    {
        string msg = "IsNotGray=" + IsNotGray;

        SitDirection site = MJPUI.TurnSite(Orientation.Self);
        // A list holding only null matches nothing. All tiles then get cover1 when IsNotGray is
        // true, and none do when it is false.
        if (list == null)
        {
            list = new List<MaJiangPai>();
            list.Add(null);
        }

        msg += ",NEED GRAY LIST=[";
        foreach (MaJiangPai obj in list)
        {
            msg += obj + "��";
        }
        msg += "] ";

        List<MJPUIInfo> lisShou = new List<MJPUIInfo>();
        lisShou.AddRange(MJPUI.Instance.Data.Get(site, MJPUIType.SHOU));
        lisShou.AddRange(MJPUI.Instance.Data.Get(site, MJPUIType.MO));

        foreach (MJPUIInfo item in lisShou)
        {
            if (item.obj == null)
                continue;
            bool bCheck = false;
            foreach (MaJiangPai obj in list)
            {
                if (obj == null)
                    continue;
                if (obj.MjType == item.value.MjType && obj.MjValue == item.value.MjValue)
                {
                    bCheck = true;
                }
            }
            if (IsNotGray == true)
                bCheck = !bCheck;

            UISprite cover = item.obj.transform.FindChild("cover1").GetComponent<UISprite>();
            UISprite sprite = item.obj.transform.FindChild("MJ").GetComponent<UISprite>();
            
            cover.transform.localPosition = sprite.transform.localPosition;
            // The overlay sits on the tile sprite, one depth level above it.
            cover.depth = sprite.depth + 1;
            cover.gameObject.SetActive(bCheck);

            if (bCheck)
            {
                // Covered tiles are put back at their stored position, so none is left raised.
                item.obj.transform.localPosition = item.postion;
            }
            msg += item.value + "=" + bCheck + "��";
        }
    }

    static void SendEvent(MJPUIEvent.EVENT type, GameObject obj)
    {
        if (Handle != null)
        {
            MJPUIEvent evt = new MJPUIEvent();
            evt.type = type;
            // Every event carries the state that was current when it was sent.
            evt.state = mState;
            if (obj != null)
            {
                evt.value = GetMjByObj(obj);
                evt.obj = obj;
            }
            Handle(evt);
        }
    }
}
