using System.Collections.Generic;
using Eldeto.Common;
using System;
using UnityEngine;

public class MessageHandler
{
    private int witchDay = -1;
    public static readonly MessageHandler Singleton = new MessageHandler();
    private Vector3 mVector3;
    private GameObject mMessageBtn;
    public static bool HasRequestedAnnounce = false;

    private static HashSet<int> noticeIds = new HashSet<int>();

    public static int newMsgCount = 0;
    private bool hasSpeicalTimeRewards = false;

    static int index = 0;

    /// <summary>
    /// 大厅初始化时的静态注册（用于获取个人消息和公告）
    /// </summary>
    public void Register()
    {
        CommModule.AddStaticUiMsgHandler(HandleMsg);
    }

    /// <summary>
    /// 进入消息界面时，实例化的注册（用于获取个人消息和公告）
    /// </summary>
    /// <param name="msgBtn"></param>
    public void Register(GameObject msgBtn)
    {

        DebugManager.Log("--------------Register  MessageHandler------------------");

        //如果静态早已经注册，这里会先删除再注册一次
        CommModule.DelStaticUiMsgHandler(HandleMsg);
        CommModule.AddStaticUiMsgHandler(HandleMsg);

        this.mMessageBtn = msgBtn;

        if (MessageHandler.newMsgCount <= 0)
        {
            mMessageBtn.transform.FindChild("msgHint").gameObject.SetActive(false);
        }
        else
        {
            UpdateMsgNumber();
        }

        mVector3 = msgBtn != null ? msgBtn.transform.localPosition : new Vector3(0f, 0f, 0f);

        //下面是请求公告
        if (!HasRequestedAnnounce)
        {
            DebugManager.Log("-----------------请求公告列表-----------------------");

            MessageUI.mAnnounceMsgList.Clear();

            HallModule.Singleton.SendMsg(new WPServer_Notice_Req((int)Global.CurrentUserId_uint, (int)Global.GameId, 0, 0), (ushort)emDestination.to_sever);
            HasRequestedAnnounce = true;
        }
    }

    public bool HandleMsg(MsgItem item)
    {
        switch (item.idMain)
        {
            case (byte)MainMsgID.eMainMsgID_WPHall:
                switch (item.idSub)
                {
                    case (byte)HallMsg.SUB_MSG_NOTICE:

                        WPServer_Notice_Resp resp = (WPServer_Notice_Resp)item.msg;


                        HandleAnnounce(resp);

                        break;
                    case (byte)HallMsg.SUB_MSG_BROADCAST: //收到广播喊话
                        WPServer_BroadcastEX_Msg msg = (WPServer_BroadcastEX_Msg)item.msg;

                        HandleNotice(msg);

                        break;
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// 处理广播喊话信息
    /// </summary>
    /// <param name="msg"></param>
    void HandleNotice(WPServer_BroadcastEX_Msg msg)
    {
        DebugManager.LogWarning("系统消息content--------{0}；time---------{1}；type----------{2}",
            msg.Body, msg.iTime, msg.byChatType);

        bool isNew = false;

        Message message = MessageManager.CreateMessage(msg.Body, msg.iTime);
        message.Uid = msg.iUserData0;
        message.Title = "个人消息";

        //系统通知
        if (msg.byChatType == (int)emBroadcastChatType.em_BroadcastChatType_System)
        {
            message.SysType = SystemType.EM_MESSAGE_SYSTEM;

            MessageUI.mSysMsgList.Insert(0, message);
        }
        else if (msg.byChatType == (int)emBroadcastChatType.em_BroadcastChatType_Horn)
        {
            message.SysType = SystemType.EM_MESSAGE_BUGLE;

            MessageUI.mSysMsgList.Insert(0, message);

            if (Application.loadedLevelName.Equals("gaming"))
            {
                PopMessageUtil.showPopMessage(msg.Body, 1);
            }
        }
        else if (msg.byChatType == (int)emBroadcastChatType.em_BroadcastChatType_Users)
        {
            isNew = true;

            newMsgCount++;

            List<Message> msgList = MessageManager.GetMsgList(MsgType.TYPE_SYSTEM);
            msgList.Insert(0, message);
            MessageManager.SaveMsgList(MsgType.TYPE_SYSTEM, msgList);
        }

        if (Application.loadedLevelName.Equals("RoomChoose"))
        {
            if (isNew)
            {

                UpdateMsgNumber();
            }
            else
            {
                GameObject obj = GameObject.FindGameObjectWithTag(MessageShow.tagString);
                MessageShow msgShow = obj.GetComponent<MessageShow>();
                if (!msgShow.isDrag)
                {
                    UILabel label = obj.transform.FindChild("Label_content").GetComponent<UILabel>();

                    label.text = msg.Body;
                }
                else
                {
                    msgShow.RefreshList();
                }

                UpdateMsgNumber();
            }
            return;
        }

    }

    void HandleAnnounce(WPServer_Notice_Resp resp)
    {
        List<WP_Notice_Node> ntList = resp.ItemsSorted;

        DebugManager.LogWarning("收到公告数量---------{0}", ntList.Count);

        if (ntList != null && ntList.Count > 0)
        {
            List<WP_Notice_Node> new_notice_list = new List<WP_Notice_Node>();

            foreach (WP_Notice_Node node in ntList)
            {
                DebugManager.LogWarning("公告title---------{0}；content--------{1}；time---------{2}；id-------------{3}",
                    node.Title, node.Body, node.Time,node.iNoticeId);

                noticeIds.Add(node.iNoticeId);
            }

            if (resp.IsEnd)
            {
                HashSet<int> msgIds = MessageManager.GetMsgIds();

                MessageUI.mAnnounceMsgList.InsertRange(0, NodesToMsgs(ntList));

                DebugManager.LogWarning("---------------公告index---------------"+ntList[0].iIndex);

                if (Application.loadedLevelName.Equals("Message"))
                {
                    DebugManager.LogWarning("---------------刷新公告----------------");
                    MessageUI.ReloadAnnounce(MessageUI.mAnnounceMsgList);
                }
                //如果是大厅界面，那么在界面上进行个人消息和系统消息的显示
                else if (Application.loadedLevelName.Equals("RoomChoose"))
                {
                    DebugManager.LogWarning("---------------大厅界面返回的公告的数量-------------{0}", ntList.Count);


                    List<WP_Notice_Node> tempList = new List<WP_Notice_Node>();
                    foreach (WP_Notice_Node node in ntList)
                    {
                        if (node.SourceType == EM_SOURCE_TYPE.EM_SourceType_Server)    //运营公告
                        {
                            if (!msgIds.Add(node.iNoticeId))    //尝试添加公告id到该用户历史记录，若返回false，说明该公告已经读过。
                            {
                                tempList.Add(node);
                            }
                            else
                            {
                                if (node.ShowType == EM_SHOW_TYPE.EM_ShowType_Dialog)
                                {
                                    new_notice_list.Add(node);
                                }
                            }
                        }
                        else if (node.ShowType == EM_SHOW_TYPE.EM_ShowType_Dialog)
                        {
                            new_notice_list.Add(node);
                        }
                        else    //跑马灯通知
                        {
                            //这是为了解决服务器发送的公告体中含有'\n'时，无法在客户端之间显示公告体的问题
                            string data = node.Body.Replace("\n", "  ");

                            PopMessageUtil.showPopMessage(node.Title + " " + data, 1);
                        }
                    }

                    foreach (WP_Notice_Node node in tempList)
                    {
                        ntList.Remove(node);
                    }


                    DebugManager.LogWarning("---------------比现有的最新公告的数量---------------{0}", ntList.Count);

                    if (ntList.Count > 0)
                    {
                        DebugManager.LogWarning("---------------大厅界面有新公告，弹框显示----------------");
                        if (new_notice_list.Count > 0)
                        {
                            ShowAnnounces(NodesToMsgs(new_notice_list));
                        }
                        newMsgCount += ntList.Count;
                        MessageUI.hasNewAnnounceMsg = true;


                        UpdateMsgNumber();
                    }
                }
                else if (Application.loadedLevelName.Equals("gaming"))
                {
                    string data = ntList[0].Body.Replace("\n", " ");
                    PopMessageUtil.showPopMessage(ntList[0].Title + " " + data, 1);
                    newMsgCount++;
                    MessageUI.hasNewAnnounceMsg = true;
                }
                else
                {
                    if (ntList[0].ShowType == EM_SHOW_TYPE.EM_ShowType_ScrollText)
                    {
                        DebugManager.LogWarning("-------------显示在顶部的跑马灯上---------");

                        string data = ntList[0].Body.Replace("\n", " ");
                        PopMessageUtil.showPopMessage(ntList[0].Title + " " + data, 1);
                    }
                    else
                    {
                        DebugManager.LogWarning("-------------显示弹框---------");
                        ShowAnnounces(NodesToMsgs(ntList));
                    }
                    newMsgCount ++;

                    MessageUI.hasNewAnnounceMsg = true;
                }

                MessageManager.SaveMsgIds(msgIds);
            }

        }

    }

    List<Message> NodesToMsgs(List<WP_Notice_Node> notices)
    {
        List<Message> msgList = new List<Message>();
        foreach (WP_Notice_Node node in notices)
        {
            Message msg = MessageManager.CreateMessage(node.Title, node.Body, node.Time);
            msg.Id = node.iNoticeId;
            msgList.Add(msg);
        }
        return msgList;

    }

    public void UpdateMsgNumber()
    {
        if (mMessageBtn != null && MessageHandler.newMsgCount > 0)
        {
            mMessageBtn.transform.FindChild("msgHint/number").gameObject.GetComponent<UILabel>().text =
               (MessageHandler.newMsgCount <= 60) ? MessageHandler.newMsgCount.ToString() : "60";

            mMessageBtn.transform.FindChild("msgHint").gameObject.SetActive(true);
        }
    }

    private void ShowAnnounces(List<Message> msgs)
    {
        AnnounceDialog.ShowAnounceDialog(msgs, mVector3);
    }
}
