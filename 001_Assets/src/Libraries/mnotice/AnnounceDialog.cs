/*
 * Shows an announcement list in one shared dialog held in a static field. The first call
 * instantiates the prefab under the UI camera and tweens it in from a given point; later calls
 * clear the old items and reuse it. For each message a hidden template item is cloned, filled with
 * title, content and time, and stacked under the previous clone using the position of its
 * separator line. CloseDialog destroys the dialog so the next call builds it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnnounceDialog
{
    /// <summary>
    /// A destroyed Unity object compares equal to null, so after CloseDialog this reads as null and
    /// the next show rebuilds the dialog.
    /// </summary>
    static GameObject mDialog;

    /// <summary>
    /// 弹出公告列表对话框
    /// </summary>
    /// <param name="msgs"></param>
    /// <param name="from"></param>
    public static void ShowAnounceDialog(List<Message> msgs, Vector3 from)
    {
        //生成公告窗
        if (mDialog == null)
        {
            var obj = Resources.Load("Prefabs/announce_dialog");
            mDialog = UnityEngine.Object.Instantiate(obj) as GameObject;
            // The prefab's own local position is read before reparenting and becomes the tween's
            // end point; the start is the caller's from point.
            var to = mDialog.transform.localPosition;
            mDialog.transform.parent = UICamera.mainCamera.transform;
            ScaleAndMove(mDialog, from, to, true);
        }
        else
        {
            Transform panel = mDialog.transform.FindChild("item_panel");
            // Child 0 is the template, so any child past the first is an old item to remove.
            if (panel.childCount > 1)
            {
                DeleteAllItem(panel);
            }
        }

        //加载列表子项
        GameObject src = mDialog.transform.FindChild("item_panel/item").gameObject;
        // Activated so that clones start active; it is hidden again after the loop.
        src.SetActive(true);
        foreach (Message m in msgs)
        {
            //重设位置 
            GameObject go_item = UnityEngine.Object.Instantiate(src) as GameObject;

            GameObject go_title = go_item.transform.FindChild("Label_title").gameObject;
            GameObject go_content = go_item.transform.FindChild("Label_content").gameObject;
            GameObject go_time = go_item.transform.FindChild("Label_time").gameObject;
            UILabel lab_content = go_content.GetComponent<UILabel>();

            UILabel lab_title = go_title.GetComponent<UILabel>();
            lab_title.text = m.Title;
            lab_content.text = m.Content;
            UILabel lab_time = go_time.GetComponent<UILabel>();
            lab_time.text = m.Time;

            //更新分割线的位置
            Transform icon_line = go_item.transform.FindChild("icon_line");
            // The separator sits 10 units below the bottom of the printed content, e.g. content at
            // y -50 with height 80 puts it at -140.
            float line_y = lab_content.transform.localPosition.y - lab_content.printedSize.y - 10;
            icon_line.transform.localPosition = new Vector3(0, line_y);

            go_item.transform.parent = src.transform.parent;
            go_item.transform.localScale = new Vector3(1, 1, 1);

            Vector3 vector = src.transform.localPosition;

            //修改每个item的坐标
            int index = msgs.IndexOf(m);
            // The clone was just added, so child index holds the previous item, child 0 being the
            // template. Example: previous item at -100 with its line at -140 puts this one at -100
            // - 140 - 40 = -280; the first item keeps the template position.
            if (index > 0)
            {
                Transform item_panel = mDialog.transform.FindChild("item_panel");
                var ply = item_panel.GetChild(index).localPosition.y;
                var ch = Mathf.Abs(item_panel.GetChild(index).FindChild("icon_line").localPosition.y);
                vector.y = ply - ch - 40;   //公告item间距40
                DebugManager.Log("上一个item的y坐标-----{0}，上一个item的高度------{1}", ply, ch);
            }
            go_item.transform.localPosition = vector;

        }
        src.SetActive(false);

        //更新拖动条
        NGUITools.AddWidgetCollider(mDialog.transform.FindChild("item_panel").gameObject);
    }

    public static void CloseDialog()
    {
        if(mDialog != null)
        {
            UnityEngine.Object.Destroy(mDialog);
        }
    }

    /***********介绍公告窗的显示方式-------start******************/
    static void ScaleAndMove(GameObject obj, Vector3 origVect, Vector3 descVect, bool isScale)
    {
        // Both tweens run 0.2 seconds on the same object: scale from 0.01 to 1 while moving from
        // origVect to descVect.
        TweenScale tween_scale = UITweener.Begin<TweenScale>(obj, 0.2f);
        tween_scale.from = new Vector3(0.01f, 0.01f, 1);  //x,y 都从0.01放大到1
        tween_scale.to = new Vector3(1, 1, 1);

        TweenPosition tween_position = UITweener.Begin<TweenPosition>(obj, 0.2f);    //移动过程持续0.2s
        tween_position.from = origVect;
        tween_position.to = descVect;

    }

    private static void DeleteAllItem(Transform parent)
    {
        int count = parent.childCount;
        // Walks backwards from the last child down to 1, keeping the template at 0; each child is
        // detached first because Destroy is deferred, so childCount and GetChild indices are right
        // at once.
        for (int i = count - 1; i >= 1; i--)    //第0项为item模板，不删除
        {
            Transform t = parent.GetChild(i);
            t.parent = null;
            UnityEngine.Object.Destroy(t.gameObject);
        }
    }
    /***********介绍公告窗的显示方式------end******************/
}
