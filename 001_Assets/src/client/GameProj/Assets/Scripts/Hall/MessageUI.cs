/*
 * Builds a message screen with two tabs, one for personal messages and one for announcements, each
 * filled by cloning a hidden template row. Start clears the new-message counter, binds Escape to
 * return to the RoomChoose scene, tags both list containers, hides the templates and fills both
 * lists. Announcements come from a static list, so they can be stored before the screen opens.
 * ReloadAnnounce finds the live "Messages" object, removes every announcement row except the first
 * child of the panel, and rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;

class MessageUI : MonoBehaviour
{
    /// <summary>
    /// Both lists are trimmed to their first 20 entries before any rows are built.
    /// </summary>
    public const int maxCount = 20;
    private static int tab = 1;
    public static List<Message> mSysMsgList = new List<Message>();
    public static List<Message> mAnnounceMsgList = new List<Message>();
    public GameObject mSystemItem;
    public GameObject mAnnouceItem;
    /// <summary>
    /// When this is set before Start runs, Start clears it and turns on the sprite animation of the
    /// announce tab.
    /// </summary>
    public static bool hasNewAnnounceMsg = false;

    void Awake()
    {
    }
    void Start()
    {
        MessageHandler.newMsgCount = 0;
        KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(this.gameObject, KeyCode.Escape, () =>
        {
            OnBack();

            return true;
        }));
        // These tags let the list builders and SetTabState find the panels later through
        // FindGameObjectWithTag.
        mSystemItem.transform.parent.tag = "system_panel";
        mAnnouceItem.transform.parent.tag = "announce_panel";

        // The templates stay hidden, and each clone is activated on its own once its position is
        // set.
        mSystemItem.SetActive(false);
        mAnnouceItem.SetActive(false);

        InitMsgList();
        InitAnnouceList(mAnnounceMsgList);

        if (hasNewAnnounceMsg)
        {
            hasNewAnnounceMsg = false;
            transform.FindChild("Top/tab/announce").GetComponent<UISpriteAnimation>().enabled = true;
        }
    }

    /// <summary>
    /// A click on "system" shows the system tab and hides the announce tab, and a click on
    /// "announce" does the reverse; any other name hides both.
    /// </summary>
    private void OnTabClick(GameObject obj)
    {
        SetTabState("system", obj.name.Equals("system"));
        SetTabState("announce", obj.name.Equals("announce"));
    }

    /// <summary>
    /// A selected tab stops its animation and uses the "_up" sprite, while an unselected tab uses
    /// "_down1"; the child with the same name is shown or hidden to match, and a selected panel
    /// gets its widget collider refreshed.
    /// </summary>
    private void SetTabState(string name, bool state)
    {
        Transform tabTransform = transform.FindChild("Top/tab/" + name);
        if (state)
        {
            UISpriteAnimation spAni = tabTransform.GetComponent<UISpriteAnimation>();
            if (spAni != null)
            {
                spAni.enabled = false;
            }
        }
        UISprite sp = tabTransform.GetComponent<UISprite>();
        sp.spriteName = name + (state ? "_up" : "_down1");
        sp.MakePixelPerfect();
        transform.FindChild(name).gameObject.SetActive(state);

        if (state)
        {
            NGUITools.AddWidgetCollider(GameObject.FindGameObjectWithTag(name + "_panel"));
        }
    }

    /// <summary>
    /// 初始化个人消息列表
    /// </summary>
    private void InitMsgList()
    {
        List<Message> msgList = MessageManager.GetMsgList(MsgType.TYPE_SYSTEM);

        if (msgList == null || msgList.Count == 0)
        {
            return;
        }

        if (msgList.Count > maxCount)
        {
            msgList = msgList.GetRange(0, maxCount);
        }

        foreach (Message msg in msgList)
        {
            GameObject item = Instantiate(mSystemItem) as GameObject;

            GameObject msgTitle = item.transform.FindChild("Label_title").gameObject;
            GameObject msgContent = item.transform.FindChild("Label_content").gameObject;
            GameObject msgTime = item.transform.FindChild("Label_time").gameObject;

            // The title is changed on the message object itself, so the replaced text stays on
            // that message after this method.
            msg.Title = msg.Title.Replace("系统", "个人");

            msgTitle.GetComponent<UILabel>().text = msg.Title;
            msgContent.GetComponent<UILabel>().text = msg.Content;
            msgTime.GetComponent<UILabel>().text = msg.Time;

            item.transform.parent = mSystemItem.transform.parent;
            item.transform.localScale = new Vector3(1, 1, 1);

            Vector3 pos = mSystemItem.transform.localPosition;

            int index = msgList.IndexOf(msg);
            // Rows are spaced 150 units apart, so index 2 sits 300 units below the template.
            pos.y -= index * 150;

            item.transform.localPosition = pos;

            item.SetActive(true);
        }

        NGUITools.AddWidgetCollider(GameObject.FindGameObjectWithTag("system_panel"));
        if (msgList.Count > 0)
        {
            gameObject.transform.FindChild("system/tip").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化公告列表
    /// </summary>
    /// <param name="list"></param>
    void InitAnnouceList(List<Message> list)
    {
            if (list == null || list.Count == 0)
            {
                return;
            }

            if (list.Count > maxCount)
            {
                list = list.GetRange(0, maxCount);
            }

            // Duplicates are removed by Id after trimming, keeping the first occurrence, so fewer
            // than 20 rows can appear.
            HashSet<int> msgIds = new HashSet<int>();
            List<Message> iList = new List<Message>();

            foreach (Message msg in list)
            {
                if (msgIds.Add(msg.Id))
                {
                    iList.Add(msg);
                }
            }

            // The announcement content label copies the x position and width of the system content
            // label, so both lists wrap text at the same width.
            Transform tran_to = mSystemItem.transform.FindChild("Label_content");

            float x_pos = tran_to.localPosition.x;
            int width = tran_to.GetComponent<UILabel>().width;

            Transform tran_from = mAnnouceItem.transform.FindChild("Label_content");

            tran_from.localPosition = new Vector3(x_pos, tran_from.localPosition.y, 0f);

            tran_from.GetComponent<UILabel>().width = width;

            foreach (Message msg in iList)
            {
                GameObject item = Instantiate(mAnnouceItem) as GameObject;

                GameObject msgTitle = item.transform.FindChild("Label_title").gameObject;
                GameObject msgContent = item.transform.FindChild("Label_content").gameObject;
                GameObject msgTime = item.transform.FindChild("Label_time").gameObject;

                UILabel la = msgContent.GetComponent<UILabel>();
                la.text = msg.Content;

                msgTitle.GetComponent<UILabel>().text = msg.Title;
                msgTime.GetComponent<UILabel>().text = msg.Time;

                Transform line = item.transform.FindChild("line");

                // The divider sits 10 units below the printed text: with the label at y -40 and a
                // printed height of 60, the line goes to -110.
                float lineY = la.transform.localPosition.y - la.printedSize.y - 10f;

                line.transform.localPosition = new Vector3(0, lineY, 0);


                item.transform.parent = mAnnouceItem.transform.parent;
                item.transform.localScale = new Vector3(1, 1, 1);

                Vector3 pos = mAnnouceItem.transform.localPosition;

                int index = iList.IndexOf(msg);

                // The first row takes the template position. For each later row, panel child
                // number index is read as the row above it, because the template is child 0. For
                // example, with preY -100, the icon at 0 and the line at -110, h is 110 and the
                // new y is -250.
                if (index > 0)
                {
                    Transform announcePanel = transform.FindChild("announce/announce_panel");

                    float preY = announcePanel.GetChild(index).localPosition.y;

                    float h = Mathf.Abs(announcePanel.GetChild(index).FindChild("icon").localPosition.y - announcePanel.GetChild(index).FindChild("line").localPosition.y);

                    pos.y = preY - h - 40;
                }
                item.transform.localPosition = pos;

                item.SetActive(true);
            }

            NGUITools.AddWidgetCollider(GameObject.FindGameObjectWithTag("announce_panel"));
            if (iList.Count > 0)
            {
                gameObject.transform.FindChild("announce/tip").gameObject.SetActive(false);
            }
    }

    void RequestAnnouce()
    {
        // Asks the server for notices, using the current user id, the game id and two zero
        // arguments.
        Eldeto.Common.HallModule.Singleton.SendMsg(new Eldeto.Common.WPServer_Notice_Req((int)Global.CurrentUserId_uint, (int)Global.GameId, 0, 0), (ushort)Eldeto.Common.emDestination.to_sever);
    }

    public static void ReloadAnnounce(List<Message> msg)
    {
        MessageUI msgUI = GameObject.Find("Messages").GetComponent<MessageUI>();
        // FindGameObjectWithTag finds only active objects, so an inactive panel is reached by its
        // path instead.
        GameObject panel = GameObject.FindGameObjectWithTag("announce_panel");
        if (panel == null)
        {
            panel = msgUI.transform.FindChild("announce/announce_panel").gameObject;
        }
        Transform tf = panel.transform;

        int childNum = tf.childCount;
        // The loop runs down to 1 so child 0, the template, is kept. Each child is detached before
        // Destroy, which takes effect later in the frame, so InitAnnouceList's GetChild lookups
        // see only the new rows.
        for (int i = childNum - 1; i >= 1; i--)
        {
            GameObject child = tf.GetChild(i).gameObject;
            child.transform.parent = null;
            Destroy(child);
        }

        msgUI.InitAnnouceList(msg);
    }

    private void OnBack()
    {
        SceneManager.LoadAppScenes("RoomChoose");
    }
}
