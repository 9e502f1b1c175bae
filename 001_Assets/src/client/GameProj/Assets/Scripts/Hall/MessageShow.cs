/*
 * Drives the hall's system-message bar: collapsed, it shows the first message of
 * MessageUI.mSysMsgList in one label; expanded, it shows up to 50 messages as stacked labels.
 * DownFrame toggles between the two by tweening the frame height, and the expand tween calls
 * ShowMsgs when it finishes. CallMsg opens the chat dialog when the player owns a trumpet item.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class MessageShow : MonoBehaviour
{
    public const string tagString = "msg_bar";

    public GameObject mFrameBg;
    public GameObject mLabelContent;
    public GameObject mChat;
    public bool isDrag = false;

    // Use this for initialization
    void Start()
    {
     
        gameObject.tag = tagString;
        if (MessageUI.mSysMsgList.Count > 0)
        {
            SetLabel();
        }

    }

    void SetLabel()
    {
        Message msg = MessageUI.mSysMsgList[0];
        mLabelContent.GetComponent<UILabel>().text = msg.Content;
    }

    void fresh()
    {
        for (int i = 0; i < 3; i++)
        {
            Message msg = MessageManager.CreateMessage(string.Empty, "测试---" + Time.time, "2013-8-27");
            MessageUI.mSysMsgList.Insert(0, msg);
        }
    }

    private static double GetStamp(DateTime dt)
    {
        // Inverse of MessageManager.ConvertIntDateTime: seconds elapsed since the same local-time
        // epoch.
        TimeSpan ts = dt - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        double timeStamp = ts.TotalSeconds;
        return timeStamp;
    }


    private void CallMsg()
    {

        if (Props.GetMyPropsNum(PropsOpType.Trumpet) > 0)
        {
            DebugManager.Log("--------------显示聊天对话框-----------------");

            //获取一个游戏物体对象
            GameObject cd = GameObject.Find("chat_dialog");
            // An already open dialog is left as it is, so repeated calls do not stack dialogs.
            if (cd == null)
            {
                UnityEngine.Object obj = Resources.Load("Prefabs/chat_dialog");
                cd = Instantiate(obj) as GameObject;
                Vector3 chat_dialog_pos = cd.transform.localPosition;
                cd.transform.parent = UICamera.mainCamera.transform;
                // The dialog grows out of the chat button's x and the bar's negated y.
                Vector3 cd_from = new Vector3(mChat.transform.localPosition.x, -(transform.localPosition.y), 0f);
                ScaleAndMove(cd, cd_from, chat_dialog_pos, true);
            }
        }
        else
        {
            Dialog.Show("您还没有“喇叭”道具，请先到商城购买！");
        }
    }

    /// <summary>
    /// Refreshs the list.
    /// </summary>
    public void RefreshList()
    {
        Transform list = transform.FindChild("msg_list");


        // The coroutine runs up to its yield at once, so the old items are queued for destruction
        // before new ones are added; Destroy completes at frame end.
        StartCoroutine(DeleteAllItem(list));

        // Entries past index 49 are dropped from the shared list itself, not only from the
        // display.
        if (MessageUI.mSysMsgList.Count > 50)
        {
            MessageUI.mSysMsgList.RemoveRange(50, MessageUI.mSysMsgList.Count - 50);
        }


        foreach (Message msg in MessageUI.mSysMsgList)
        {
            AddItem(list.gameObject, msg);
        }
    }

    private void DownFrame()
    {
        TweenHeight th = UITweener.Begin<TweenHeight>(mFrameBg, 0.5f);
        th.eventReceiver = gameObject;
        Transform list = transform.FindChild("msg_list");
        // Above 250 the frame is expanded at 280, so this branch collapses it to 35 in 0.2
        // seconds; otherwise it expands over 0.5 seconds.
        if (mFrameBg.GetComponent<UISprite>().height > 250)
        {
            isDrag = false;
            StartCoroutine(DeleteAllItem(list));
            list.gameObject.transform.localPosition = new Vector3(15f, 0f, 0f);
            list.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);


            list.gameObject.SetActive(false);
            mLabelContent.SetActive(true);
            if (MessageUI.mSysMsgList.Count > 0)
            {
                SetLabel();
            }

            th.duration = 0.2f;
            th.from = 280;
            th.to = 35;
        }
        else
        {
            list.gameObject.SetActive(true);
            isDrag = true;
            th.from = 35;
            th.to = 280;
            th.callWhenFinished = "ShowMsgs";
        }
    }

    IEnumerator DeleteAllItem(Transform parent)
    {
        // The count is read first, and destroyed children stay until frame end, so indexing by i
        // stays valid.
        int count = parent.childCount;

        DebugManager.Log("---------------------删除消息列表-----------------" + count);

        for (int i = 0; i < count; i++)
        {
            Transform t = parent.GetChild(i);

            Destroy(t.gameObject);
        }
      
        yield return true;
    }

    void ShowMsgs()
    {
        DebugManager.Log("---------------------显示消息列表-----------------");

        mLabelContent.SetActive(false);
        GameObject list = transform.FindChild("msg_list").gameObject;
        list.SetActive(true);
        
        DebugManager.Log("childCount---------{0}，mSysMsgList count-----------{1}", list.transform.childCount,MessageUI.mSysMsgList.Count);

        // Items are rebuilt only when the list is empty, as it is after a collapse has destroyed
        // them.
        if (list.transform.childCount == 0)
        {
            if (MessageUI.mSysMsgList.Count > 50)
            {
                MessageUI.mSysMsgList.RemoveRange(50, MessageUI.mSysMsgList.Count - 50);
            }

            foreach (Message msg in MessageUI.mSysMsgList)
            {
                AddItem(list, msg);
            }

            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list.transform);

            // Content taller than 250 gets a collider stretched to its height and centered halfway
            // down, so a 400-high list gets center y -200.
            if (b.size.y > 250f)
            {
                BoxCollider bc = list.GetComponent<BoxCollider>();
                bc.size = new Vector3(760f, b.size.y, 0f);
                Vector3 size = bc.center;
                size.y = -b.size.y / 2;
                bc.center = size;
            }

            
        }
    }

    private void AddItem(GameObject parent, Message msg, bool isRefresh = false)
    {
        GameObject item = Instantiate(Resources.Load("Prefabs/Label")) as GameObject;
        Vector3 localScale = item.transform.localScale;
        Vector3 vector = item.transform.localPosition;
        item.transform.parent = parent.transform;
        item.transform.localScale = localScale;

        // IndexOf compares references, so each item's slot follows its place in the shared list:
        // index 2 sits 70 units below the prefab's y.
        int index = MessageUI.mSysMsgList.IndexOf(msg);

        vector.y -= index * 35;

        item.transform.localPosition = vector;

        item.GetComponent<UILabel>().text = msg.Content;
    }

    private static void ScaleAndMove(GameObject obj, Vector3 posFrom, Vector3 posTo, bool isScale)
    {
        TweenScale ts = UITweener.Begin<TweenScale>(obj, 0.2f);
        // Scale grows from 0.01 to full while position moves from posFrom to posTo, both over 0.2
        // seconds.
        ts.from = new Vector3(0.01f, 0.01f, 1f);
        ts.to = new Vector3(1f, 1f, 1f);

        TweenPosition tp = UITweener.Begin<TweenPosition>(obj, 0.2f);
        tp.from = posFrom;
        tp.to = posTo;
    }
}
