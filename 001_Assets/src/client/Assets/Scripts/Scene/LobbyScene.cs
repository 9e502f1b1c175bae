/*
 * Builds the lobby's room-selection screen and adds a small in-game command console. RoomList
 * shows up to three room slots from the hall's server list. It locks any slot whose minimum score
 * is above the player's money, and it fills in base scores parsed from a remote XML configuration.
 * The per-slot minimums kept in limitserver are reused later to add or remove locks when the
 * player's money changes, whether from a server message or a rewards callback. CMD draws an
 * immediate-mode text box that sends typed commands through the game module's chat channel and
 * keeps a history the player can scroll through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;
using Eldeto.Common.Utility;
using Eldeto.Common.Define;
using Eldeto.Common.LitJson;
using Mono.Xml;
using System;
using System.Security;
using Eldeto.Common.Config;

/// <summary>
/// Room slots are numbered 0 to 2 in code but named server_item1 to server_item3 and server_info1
/// to server_info3 in the scene, hence the many i + 1 offsets.
/// </summary>
public class RoomList : MonoBehaviour
{

    /// <summary>
    /// Static, so the downloaded configuration outlives the scene and is fetched once per process,
    /// as long as a download has succeeded.
    /// </summary>
    private static string xml = string.Empty;

    /// <summary>
    /// One hint per configuration entry, filled by parseXmlData from a localized template; it has
    /// room for only three entries.
    /// </summary>
    public static string[] LeverRoomHint = new string[3];

    /// <summary>
    /// Maps slot index (0 to 2) to that room's low score limit; updateRoomLock only manages locks
    /// for slots present here.
    /// </summary>
    private Hashtable limitserver;

    private void Awake()
    {
        limitserver = new Hashtable();
    }

    /// <summary>
    /// Runs as a coroutine, so the XML download can pause it while the room slots are already laid
    /// out and locked.
    /// </summary>
    IEnumerator Start()
    {
        transform.localPosition = new Vector3(20f, 2f, transform.localPosition.z);

        // The handler is registered before anything else so money updates arriving during setup
        // are not lost.
        CommModule.Singleton.RegUiMsgHandler(UIHandleMessage);
        DebugManager.Log("-------------------------RoomList.Start");
        // Only the first group of server rooms is shown. When the list is non-empty it must have
        // at least three entries, because the loop below indexes 0 to 2.
        ArrayList[] serverlist = HallLogic.AllServerRooms[0];
        ArrayList limitscores = HallLogic.score_limit_list;
        if (serverlist.Length > 0)
        {
            for (int i = 0; i < 3; i++)
            {
                var serveritem = GameObject.Find(string.Format("server_item{0}", i + 1));
                var serverinfo = GameObject.Find(string.Format("server_info{0}", i + 1));
                // Empty or missing slots have both their item and their info objects hidden, so
                // the player cannot enter them.
                if (serverlist[i] == null || serverlist[i].Count <= 0)
                {
                    DebugManager.LogWarning(string.Format("<color=yellow>{0}, {1}, {2}</color>", i, serverlist[i], serverlist[i] == null ? 0 : serverlist[i].Count));
                    if (serveritem != null) serveritem.SetActive(false);
                    if (serverinfo != null) serverinfo.SetActive(false);
                    continue;
                }
                // Only the first room of each slot decides its score limit.
                ServerRoom server_room = (ServerRoom)serverlist[i][0];
                if (server_room != null)
                {
                    ushort server_id = (ushort)server_room.server_id;
                    int sc = 0;
                    //检查房间的限制分数
                    foreach (ST_GameScoreLimit limit in limitscores)
                    {
                        if (server_id == limit.serverID)
                        {
                            DebugManager.LogWarning(string.Format("<color=yellow>limit score: {0} ~ {1}, {2}<=>{3}</color>", limit.iLowLimit, limit.iHighLimit, server_id, limit.serverID));
                            // The first matching limit per slot is kept. For example, server 5
                            // with a limit entry of serverID 5 and iLowLimit 1000 stores
                            // limitserver[0] = 1000 for slot 0.
                            if (!limitserver.ContainsKey(i))
                            {
                                limitserver.Add(i, limit.iLowLimit);
                            }
                            string lowlimit = limit.iLowLimit.ToString();
                            // The lock is a prefab child placed just in front of the slot (z =
                            // -2). Its sprite is chosen per slot, suo1 to suo3.
                            if (Global.CurrentUserMoney < limit.iLowLimit)
                            {
                                GameObject room_lock = (GameObject)Instantiate(Util.loadPrefab("Prefabs/Room/room_lock"));
                                room_lock.transform.parent = serveritem.transform;
                                room_lock.transform.localPosition = new Vector3(0, 0, -2);
                                room_lock.transform.localScale = new Vector3(1, 1, 1);
                                Transform lock_bg = room_lock.transform.Find("lock_bg");
                                lock_bg.GetComponent<UISprite>().spriteName = string.Format("suo{0}", i + 1);
                                lock_bg.GetComponent<UISprite>().MakePixelPerfect();
                            }
                            break;
                        }
                        sc++;
                    }
                }
                else
                {
                    if (serveritem != null) serveritem.SetActive(false);
                    if (serverinfo != null) serverinfo.SetActive(false);
                }
            }
        }
        // Started by name, so it could be stopped by name with StopCoroutine.
        StartCoroutine("CheckKickOutState");

        //获取服务器返回的Xml字符串
        yield return StartCoroutine(getXmlData());
        // An empty string means the download failed or has not yet succeeded, so the base-score
        // labels keep their scene text.
        if (!xml.Equals(string.Empty))
        {
            //解析xml获取基础分。
            Hashtable xmldata = parseXmlData(xml);  // 配置文件里的数据 判断房间是否可进
            // Keys run from 1 to 3 here, matching the 1-based level or position keys produced by
            // parseXmlData.
            for (int i = 1; i <= 3; i++)
            {
                GameObject serveritem = GameObject.Find(string.Format("server_info{0}", i));
                // Only the first UILabel under each info object receives the base score.
                if (serveritem != null && xmldata[i] != null)
                {
                    string[] info = (string[])xmldata[i];
                    string baseScorestring = info[0];
                    string minPointstring = info[1];
                    //获得子对的UILabel的控件
                    UILabel baseScoreLabel = serveritem.GetComponentInChildren<UILabel>();
                    baseScoreLabel.text = baseScorestring;
                }
            }
        }

        // Re-evaluates the locks whenever rewards add money, using the current global money.
        BaseConfig.Instance().RewardsAddMoneyCallBack(() => { RefreshPoint(); });
    }


    IEnumerator CheckKickOutState()
    {
        yield return new WaitForSeconds(0.01f);
    }

    /// <summary>
    /// Takes a confirmation result and only disconnects and returns to the configured back scene
    /// when it is true.
    /// </summary>
    void BackToLogin(bool isok)
    {
        if (isok)
        {
            HallModule.Singleton.Disconnect();
            SceneManager.LoadAppScenes(Global.BackSceneName);
        }
    }

    /// <summary>
    /// 从配置文件里读取房间配置
    /// </summary>
    /// <returns></returns>
    static IEnumerator getXmlData()
    {
        // Downloads only when nothing is cached. On a network error xml stays empty, so the next
        // call tries again.
        if (xml.Equals(string.Empty))
        {
            string url = "http://config.example/mobile/gameConfig.xml";
            bool netError = false;
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                netError = true;
            }
            else
            {
                // The response body is cached in the static field that Start and parseXmlData
                // read.
                xml = www.text;
            }
        }
        DebugManager.Log(" get server text  " + xml);
    }

    /// <summary>
    /// 解析Xml
    /// </summary>
    /// <param name="xml"></param>
    /// <returns></returns>
    private static Hashtable parseXmlData(String xml)
    {
        // Maps a room level to a string array of baseScore, minPoint and condition, in that order.
        Hashtable baseScoreList = new Hashtable();
        SecurityParser parser = new SecurityParser();
        parser.LoadXml(xml);
        // 获得根节点
        SecurityElement copyroot = parser.ToXml();
        int c_count = copyroot.Children.Count;
        string baseScorestring = null;
        string minPointstring = string.Empty;
        // 遍历所有的ad节点
        for (int i = 0; i < c_count; i++)
        {
            // Each child of the root element describes one room. The baseScore and condition
            // attributes are read on every child.
            SecurityElement child = (SecurityElement)copyroot.Children[i];
            // 获得属性
            baseScorestring = child.Attributes["baseScore"].ToString();
            if (child.Attributes.ContainsKey("minPoint"))
            {
                minPointstring = child.Attributes["minPoint"].ToString();
            }
            string condition = child.Attributes["condition"].ToString();
            // A level attribute sets the key, otherwise the 1-based position does. Hashtable.Add
            // throws if two children produce the same key.
            if (child.Attributes.ContainsKey("level"))
            {
                baseScoreList.Add(int.Parse(child.Attributes["level"].ToString()), new string[] { baseScorestring, minPointstring, condition });
            }
            else
            {
                baseScoreList.Add(i + 1, new string[] { baseScorestring, minPointstring, condition });
            }
            string message = TextManager.Get("hall_notqualifiedtoenterroom");
            // Fills placeholder {1} with the base score and {2} with the condition. Index i is the
            // child's position, not its level.
            LeverRoomHint[i] = message.Replace("{1}", baseScorestring).Replace("{2}", condition);
        }
        return baseScoreList;
    }

    /// <summary>
    /// Called from the rewards callback; it reuses the same lock logic with the global money.
    /// </summary>
    private void RefreshPoint()
    {
        updateRoomLock(Global.CurrentUserMoney);
    }

    /// <summary>
    /// Dispatches game-level messages by sub-command and returns true whether or not a case
    /// matched.
    /// </summary>
    private bool UIHandleMessage(MsgItem item)
    {
        switch (item.idMain)
        {
            case (byte)Command.MDM_Game:
                {
                    switch (item.idSub)
                    {
                        case (byte)Command.ASS_GAME_YOUR_DATA_22:
                            OnHallYourGameData22(item);
                            break;
                        case (byte)Command.SUB_GR_HALL_PROPERTY_EX:
                            OnHallPropertyEx(item);
                            break;
                        case (byte)Command.SUB_GR_USER_COMMON_INFO_RESP:
                            OnUserCommonInfoRes(item);
                            break;
                    }
                }
                break;
        }
        return true;
    }

    private void OnHallYourGameData22(MsgItem item)
    {
        GlobalData.has_enterroom = true;
    }

    /// <summary>
    /// Forwards the prepare timeout to the mahjong game module so it is set before a game starts.
    /// </summary>
    private void OnHallPropertyEx(MsgItem item)
    {
        WPServer_Hall_PropertyEX msg = (WPServer_Hall_PropertyEX)item.msg;
        DebugManager.Log("Prepare_Timeout = {0}", msg.PrepareTimeOut);
        Eldeto.Game.MaJiang.Base.MaJiangGameModule.Instance.HandlePrepareTimeMsg(msg);


    }
    /// <summary>
    /// Re-checks the locks against the money reported by the server rather than the global value.
    /// </summary>
    private void OnUserCommonInfoRes(MsgItem item)
    {
        var userInfo = (WPServer_CommonInfo_Res)item.msg;
        updateRoomLock(userInfo.iMoney);
    }
    /// <summary>
    /// Keeps locks in step with money. With a stored limit of 1000, money 999 adds a lock if none
    /// exists, and money 1000 removes an existing one.
    /// </summary>
    private void updateRoomLock(int iMoney)
    {
        for (int i = 0; i < 3; i++)
        {
            if (limitserver.ContainsKey(i))
            {
                var serveritem = GameObject.Find(string.Format("server_item{0}", i + 1));
                if (serveritem != null)
                {
                    // Unity names instantiated prefabs with a "(Clone)" suffix, which is how the
                    // lock added above is found again.
                    Transform transform = serveritem.transform.FindChild("room_lock(Clone)");
                    if (iMoney < (int)limitserver[i])
                    {
                        if (transform == null)
                        {
                            //锁定
                            GameObject room_lock = (GameObject)Instantiate(Util.loadPrefab("Prefabs/Room/room_lock"));
                            room_lock.transform.parent = serveritem.transform;
                            room_lock.transform.localPosition = new Vector3(0, 0, -2);
                            room_lock.transform.localScale = new Vector3(1, 1, 1);
                            Transform lock_bg = room_lock.transform.Find("lock_bg");
                            lock_bg.GetComponent<UISprite>().spriteName = string.Format("suo{0}", i + 1);
                            lock_bg.GetComponent<UISprite>().MakePixelPerfect();
                        }
                    }
                    else
                    {
                        // Destroying only the lock's game object leaves the slot itself usable
                        // again.
                        if (transform != null)
                        {
                            //去除锁
                            Destroy(transform.gameObject);
                        }
                    }
                }
            }
        }
    }
}

/// <summary>
/// At most one console is kept alive through the static _self, which is assigned in Start.
/// </summary>
public class CMD : MonoBehaviour
{
    private static CMD _self;
    private string inputcmd = string.Empty;
    private List<string> inputList = new List<string>();
    private int inputIndex = -1;

    /// <summary>
    /// Returns without creating a second console once an instance has started.
    /// </summary>
    public static void Show()
    {
        if (_self != null) return;

        new GameObject("CMD", typeof(CMD));
    }

    /// <summary>
    /// Preloads example commands into the history; the text after # is a note that DoCmd removes
    /// before sending.
    /// </summary>
    void CommonCmd()
    {
        inputList.Add("/removewall h 2 #从牌墙头部去掉2张牌");
        inputList.Add("/addwall h 2 #从牌墙头部增加2张牌");
        inputList.Add("/setwallh 0 1 2 #设置牌墙头部的牌为1万2万3万");
        inputList.Add("/setwallt 0 1 2 #设置牌墙尾部的牌为1万2万3万");

        inputList.Add("/withuser 6 cl #清除庄家下家手牌");
        inputList.Add("/withuser 5 ting #庄家进行听牌的操作");
        inputList.Add("/withuser 0 mgang 1 #东位置玩家进行面向杠2万的操作");
        inputList.Add("/withuser 0 zgang 1 #东位置玩家进行直杠2万的操作");
        inputList.Add("/withuser 0 agang 1 #东位置玩家进行暗杠2万的操作");
        inputList.Add("/withuser 0 peng 0 #东位置玩家进行碰1万的操作");
        inputList.Add("/withuser 0 delhand 0 1 2 #去掉东位置玩家手中的1万 2万 3万");
        inputList.Add("/withuser 6 sethand 0 1 2 10 #设置庄家下家手牌为1万2万3万1条");
        inputList.Add("/withuser 5 playcard 10 #让庄家打出一张1条");
        inputList.Add("/withuser 6 hu 10 #让庄家下家胡1条");
    }

    /// <summary>
    /// The full line, note included, is stored in history, but only the part before the first # is
    /// sent. Afterwards the input is cleared and history browsing starts over.
    /// </summary>
    void DoCmd()
    {
        inputList.Add(inputcmd);
        inputcmd = inputcmd.Split('#')[0];
        Eldeto.Game.MaJiang.Base.MaJiangGameModule.Instance.SendUserChatContent(inputcmd);
        inputcmd = string.Empty;
        inputIndex = -1;
    }

    /// <summary>
    /// inputIndex is -1 when not browsing. With 3 entries, the first up press gives 2 and further
    /// presses stop at 0. Down presses stop at 2, and a down press from -1 gives 0.
    /// </summary>
    void GetList(bool up = true)
    {
        if (up)
        {
            if (inputIndex == -1)
            {
                inputIndex = inputList.Count;
            }
            inputIndex--;
            if (inputIndex < 0)
            {
                inputIndex = 0;
            }
        }
        else
        {
            inputIndex++;
            if (inputIndex > inputList.Count - 1)
            {
                inputIndex = inputList.Count - 1;
            }
        }
        // Guards the read when history is empty, where the index ends at 0 or -1.
        if (inputList.Count > 0)
        {
            inputcmd = inputList[inputIndex];
        }
    }

    /// <summary>
    /// "/showdebug" is sent immediately and becomes the first history entry, ahead of the preset
    /// commands.
    /// </summary>
    void Start()
    {
        _self = this;
        inputcmd = "/showdebug";
        DoCmd();

        CommonCmd();

    }

    /// <summary>
    /// Redrawn every GUI pass: a full-width text field, a DO button to send, and arrows to step
    /// through history.
    /// </summary>
    void OnGUI()
    {
        inputcmd = GUI.TextField(new Rect(10, 10, Screen.width - 150, 20), inputcmd);

        if (GUI.Button(new Rect(Screen.width - 120, 10, 40, 20), "DO"))
        {
            DoCmd();
        }
        if (GUI.Button(new Rect(Screen.width - 70, 10, 20, 20), "▲"))
        {
            GetList();
        }
        if (GUI.Button(new Rect(Screen.width - 50, 10, 20, 20), "▼"))
        {
            GetList(false);
        }
    }
}
