/*
 * Connects the hall and room network modules to Unity UI code through one shared message queue,
 * and offers static helpers that build and send the game's request messages. Incoming messages
 * arrive through HandleMessages or HandleUnknownMessages, which wrap them as MsgItem objects and
 * enqueue them under a lock on the shared queue. The GetMsg coroutine, started once from Start,
 * drains that queue on the main loop and passes each item first to the static handler chain and
 * then to the registered UI handler chain. Most other members forward a call to HallModule,
 * RoomModule, SyComPacker or Pub, usually by building a request object and passing it to
 * HallModule.Singleton.SendMsg. Awake must run before handlers are registered, and Stop or
 * OnDestroy ends delivery.
 */
namespace Eldeto.Common
{
#pragma warning disable 618
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using Matchsvr;
    using UnityEngine;
    using Debug = Debugger;
    using Support;
    using Sm;

    /// <summary>
    /// A Unity component meant to live on one persistent GameObject; most of its state is static,
    /// so registrations and queued messages are shared by every caller, not held per instance.
    /// </summary>
    public class CommModule : MonoBehaviour
    {
        /// <summary>
        /// Loop flag for the GetMsg coroutine; true means no delivery loop is running. It is
        /// volatile because Stop and OnDestroy write it while the coroutine reads it between
        /// frames.
        /// </summary>
        private volatile bool m_stop;
        /// <summary>
        /// Chain of UI handlers added through RegUiMsgHandler and RegUIMsgHandler. Despite the
        /// prefix it is static; Awake_Drasazo replaces it with a no-op starter delegate, which
        /// keeps the chain non-null when GetMsg invokes it but discards anything registered before
        /// Awake ran.
        /// </summary>
        private static UiMsgHandler m_uiMsgHandler = null;

        /// <summary>
        /// Shared inbound queue of MsgItem objects. Producers enqueue under lock(mQueue) and GetMsg
        /// dequeues under the same lock.
        /// </summary>
        private static Queue mQueue = new Queue();
        /// <summary>
        /// Snapshot of every handler delegate, static chain first and then the instance chain,
        /// rebuilt by UpdateHandlers while holding its own lock.
        /// </summary>
        private static ArrayList mHandlers = new ArrayList();
        /// <summary>
        /// Handler chain that GetMsg calls before m_uiMsgHandler for each message. It starts with a
        /// no-op delegate returning true, so the chain is never null and can be invoked without a
        /// check.
        /// </summary>
        private static UiMsgHandler mStaticUiMsgHandler =
            new UiMsgHandler((MsgItem item) => { return true; });

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the Singleton getter returns it while a live
        /// component exists.
        /// </summary>
        private static CommModule mSingleton = null;

        //==== 动态绑定 ====
        public static bool Active { get; set; }

        /// <summary>
        /// Both properties return the same static queue object, so items seen through one are seen
        /// through the other.
        /// </summary>
        private static Queue MsgQueue { get { return mQueue; } }
        public static Queue m_queue { get { return mQueue; } }

        /// <summary>
        /// Removing before adding means a delegate passed here more than once still appears in the
        /// chain only once. The chain is changed at once and GetMsg reads this field directly, so
        /// the change applies to the next delivered message without calling UpdateHandlers.
        /// </summary>
        public static UiMsgHandler AddStaticUiMsgHandler(UiMsgHandler hdl)
        {
            mStaticUiMsgHandler -= hdl;
            mStaticUiMsgHandler += hdl;

            return mStaticUiMsgHandler;
        }

        /// <summary>
        /// Removes the delegate if present; the no-op starter delegate stays, so the returned chain
        /// is never null.
        /// </summary>
        public static UiMsgHandler DelStaticUiMsgHandler(UiMsgHandler hdl)
        {
            mStaticUiMsgHandler -= hdl;

            return mStaticUiMsgHandler;
        }

        /// <summary>
        /// Drops every static handler by replacing the chain with a fresh no-op delegate instead of
        /// setting it to null, which keeps GetMsg able to invoke it.
        /// </summary>
        public static void ClearStaticUiMsgHandlers()
        {
            mStaticUiMsgHandler = new UiMsgHandler((MsgItem _1) => { return true; });
        }

        //==== 动态绑定 ====

        static private HallModule hall { get { return HallModule.Singleton; } }
        /// <summary>
        /// hall and room read the module singletons on each access rather than caching them.
        /// </summary>
        static private RoomModule room { get { return RoomModule.Singleton; } }


        /// <summary>
        /// Returns the instance recorded in Awake; when none is recorded it constructs a new
        /// CommModule with new instead.
        /// </summary>
        public static CommModule Singleton
        {
            get { if (mSingleton != null)return mSingleton; return new CommModule(); }
        }
        public static void print(object message)
        {
            MonoBehaviour.print(message);
        }
        #region Unity
        /// <summary>
        /// Runs before Start: keeps this GameObject alive across scene loads, records the
        /// singleton, sets m_stop to true so Start will launch the delivery loop, then wires the
        /// network modules.
        /// </summary>
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            print("Awake: " + Application.loadedLevelName);
            mSingleton = this;
            // Start only launches GetMsg when this flag is true, so setting it here arms exactly
            // one launch per Awake.
            m_stop = true;
            Awake_Drasazo();
        }

        /// <summary>
        /// Reports how many delegates are currently in the UI handler chain, including the no-op
        /// starter delegate.
        /// </summary>
        string getDelegatesString()
        {
            return m_uiMsgHandler.GetInvocationList().Length.ToString();
        }

        /// <summary>
        /// Must run before any UI registration, because it replaces the UI handler chain and hooks
        /// HandleMessages into both network modules.
        /// </summary>
        void Awake_Drasazo()
        {
            // The starter delegate returns true and does nothing; it keeps later -= operations
            // from ever leaving the chain null.
            m_uiMsgHandler = new UiMsgHandler((MsgItem item) => { return true; });

            // The hall module gets both the normal handler and HandleUnknownMessages, so messages
            // it passes on as raw bytes are queued as well.
            hall.RegisterMsgHandler(new MsgHandler(HandleMessages), new MsgHandlerUnknown(HandleUnknownMessages), true);
            // The room module is registered with no unknown-message handler, so only its regular
            // messages reach the queue.
            room.RegisterMsgHandler(new MsgHandler(HandleMessages), null, true);

            // Routes Unity log output into LogCallback so errors and exceptions are written
            // through Debugger with the "UI:::" prefix.
            Application.RegisterLogCallback(LogCallback);
        }

        /// <summary>
        /// Filters Unity log entries: exceptions are logged with their condition and stack trace on
        /// separate lines, errors and asserts with the condition only, and every other log type is
        /// ignored.
        /// </summary>
        public void LogCallback(string condition, string stackTrace, LogType type)
        {
            switch (type)
            {
                case LogType.Exception:
                    Debugger.LogTimeErr("UI::: {0},{1}{2}", condition, Environment.NewLine, stackTrace);
                    break;
                case LogType.Error:
                case LogType.Assert:
                    Debugger.LogTimeErr("UI::: {0}", condition);
                    break;
            }
        }
        /// <summary>
        /// Marks delivery active and, if Awake armed m_stop, clears it, refreshes the handler
        /// snapshot and starts the GetMsg coroutine by name. A second call to Start finds m_stop
        /// false and starts no second loop.
        /// </summary>
        public void Start()
        {
            // Active is the pause switch GetMsg checks; setting it here means delivery begins
            // enabled even if it was switched off earlier.
            Active = true; // default: active 
            if (m_stop)
            {
                m_stop = false;
                UpdateHandlers();
                StartCoroutine("GetMsg");
                print("CommModule Start ...");
            }
        }
        #endregion

        /// <summary>
        /// A null argument is ignored. Otherwise the delegate is removed from the UI chain and the
        /// handler snapshot is rebuilt.
        /// </summary>
        public void UnRegUiMsgHandler(UiMsgHandler uiMsgHandler)
        {
            if (uiMsgHandler == null)
            {
                return;
            }
            else
            {
                m_uiMsgHandler -= uiMsgHandler;
                UpdateHandlers();
            }
        }

        /// <summary>
        /// Rejects null with an error log and false. Otherwise it removes then re-adds the delegate
        /// so it is held once, logs the chain length, the handler and the current stack trace at
        /// error level, and rebuilds the snapshot.
        /// </summary>
        public bool RegUiMsgHandler(UiMsgHandler uiMsgHandler)
        {
            if (uiMsgHandler == null)
            {
                UnityEngine.Debug.LogError("!!! Error: uiMsgHandler can NOT be null !!!");
                return false;
            }
            else
            {
                // The removal is a no-op when the delegate is not yet registered, so the pair
                // works for both first and repeated registration.
                m_uiMsgHandler -= uiMsgHandler;
                m_uiMsgHandler += uiMsgHandler;
                // The count includes the no-op starter delegate, so the first real registration
                // reports 2.
                UnityEngine.Debug.LogError(string.Format("-->[{0}] {1}, {2}",
                    m_uiMsgHandler.GetInvocationList().Length,
                    uiMsgHandler,
                    new System.Diagnostics.StackTrace()
                ));

                UpdateHandlers();
            }
            return true;
        }

        /// <summary>
        /// Static form of RegUiMsgHandler with the same remove-then-add rule, but it returns false
        /// for null without logging and writes no registration log.
        /// </summary>
        public static bool RegUIMsgHandler(UiMsgHandler uiMsgHandler)
        {
            if (uiMsgHandler == null)
            {
                return false;
            }
            else
            {
                m_uiMsgHandler -= uiMsgHandler;
                m_uiMsgHandler += uiMsgHandler;

                UpdateHandlers();
            }
            return true;
        }

        /// <summary>
        /// Queued entry point for parsed messages: it wraps the ids and payload in a MsgItem and
        /// enqueues it, always returning true. Nothing is handled here; GetMsg delivers the item
        /// later on the Unity loop.
        /// </summary>
        public bool HandleMessages(byte idMain, byte idSub, object obj)
        {
            MsgItem item = null;
            // The lock matches the one GetMsg takes around Dequeue, so enqueueing and dequeueing
            // never interleave on the non-thread-safe Queue.
            lock (mQueue)
            {
                // Shop configuration replies are written to the log as they arrive, before being
                // queued like any other message.
                if (obj is WPServer_ShopConfigInfo) { Debug.Log(obj); }
                item = new MsgItem(idMain, idSub, obj);
                mQueue.Enqueue(item);
            }
            return true;
        }

        /// <summary> 支持跳转的报文处理方法（数据部分，可跳越消息头）。 </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <param name="offset"> 指示数据部分的起始位置（前面那段是消息头）。 </param>
        /// <returns></returns>
        public bool HandleUnknownMessages(byte[] data, int len, int offset = 0, Pub.CMsgIds cids = null)
        {
            // Queues an unparsed payload as a byte array taken from the caller's buffer at the
            // given offset, using the main and sub ids carried in cids.
            lock (mQueue)
            {
                // A fresh array is filled so the queued item does not share the caller's buffer;
                // with offset 4 and len 10, it holds data[4] through data[13].
                var dat = new byte[len];
                Array.Copy(data, offset, dat, 0, len);
                var item = new MsgItem(cids.ids.idMain, cids.ids.idSub, dat);
                mQueue.Enqueue(item);
            }
            return true;
        }

        /// <summary>
        /// Rebuilds mHandlers from the static chain and the UI chain, removing from m_uiMsgHandler
        /// any delegate whose target reports itself as the string "null".
        /// </summary>
        private static void UpdateHandlers()
        {
            Delegate[] dels;
            UiMsgHandler hdl;

            lock (mHandlers)
            {
                mHandlers.Clear();
                // Static handlers go first, matching the order GetMsg invokes the two chains.
                mHandlers.AddRange(mStaticUiMsgHandler.GetInvocationList());
                dels = m_uiMsgHandler.GetInvocationList();

                foreach (Delegate del in dels)
                {
                    hdl = del as UiMsgHandler;

                    // Static lambdas have a null Target and are always kept; only instance
                    // delegates whose target's ToString yields "null" are dropped. The loop walks
                    // the dels array taken before any removal, so editing the chain here does not
                    // affect the iteration.
                    if (hdl.Target != null && hdl.Target.ToString() == "null")
                    {
                        m_uiMsgHandler -= hdl;
                        continue;
                    }

                    // add new
                    mHandlers.Add(hdl);
                }
            }
        }


        /// <summary>
        /// Delivery loop that runs as a coroutine until m_stop becomes true. It waits 0.2 seconds
        /// whenever the queue is empty or Active is false, and otherwise takes one item, invokes
        /// both handler chains and then yields two frames.
        /// </summary>
        private IEnumerator GetMsg()
        {
            MsgItem msgItem;

            while (!m_stop)
            {
                // While Active is false, messages stay queued and keep accumulating until delivery
                // resumes.
                if (mQueue.Count > 0)
                {
                    if (!Active)
                    {
                        yield return new WaitForSeconds(0.2f);
                        continue;
                    }

                    msgItem = null;

                    lock (mQueue)
                    {
                        // The item is cloned while the lock is held, so handlers work on a copy
                        // rather than the object that was queued.
                        msgItem = MsgItem.Clone(mQueue.Dequeue());
                    }

                    if (msgItem != null)
                    {
                        try
                        {
                            // Static handlers run first; if either chain throws, the exception is
                            // logged with the item and the loop continues with the next message.
                            // Handler return values are ignored.
                            mStaticUiMsgHandler(msgItem);
                            m_uiMsgHandler(msgItem);
                        }
                        catch (Exception ex)
                        {
                            Debugger.LogTimeErr("CM >>> {0} >>> {1}", msgItem, ex);
                        }

                        // The two frame yields limit delivery to one message every two frames,
                        // giving UI code a frame between messages; a burst of 10 messages takes at
                        // least 20 frames.
                        yield return null;
                        yield return null;
                    }
                }
                else
                {
                    // The idle wait keeps an empty queue from being polled every frame.
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }

        /// <summary>
        /// Stops the delivery loop, marks it stopped, forgets the singleton and asks Unity to
        /// unload unused assets. Queued messages and registered handlers are static and survive
        /// this.
        /// </summary>
        void OnDestroy()
        {
            StopCoroutine("GetMsg");
            m_stop = true;
            mSingleton = null;
            // The unload runs asynchronously in Unity, so it does not block the destroy call.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Turns off UI notification of task results first, then force-stops the current
        /// MsgCmdManager task; in the other order a result raised while stopping could still reach
        /// the UI.
        /// </summary>
        public static void ClearTask()
        {
            MsgCmdManager.Singleton.NotifyUiTaskResult = false;
            MsgCmdManager.Singleton.StopTask(true); // force stop
        }

        /// <summary>
        /// Full shutdown: it disconnects hall and room, ends the delivery loop, clears the running
        /// task, stops the socket receive thread and the unpacker, stops this component's
        /// coroutines and destroys its GameObject, which in turn runs OnDestroy.
        /// </summary>
        public void Stop()
        {
            Debugger.LogTime("CommModule Stop --L-- " + Application.loadedLevelName);
            hall.Disconnect();
            room.Disconnect();

            m_stop = true;

            ClearTask();

            SySocket.StopRecvThread();
            SyComPacker.Singleton.StopUnpacker();
            StopAllCoroutines();
            // Destroying the GameObject triggers OnDestroy, which also clears mSingleton so later
            // Singleton reads no longer return this instance.
            DestroyObject(gameObject);
        }
        /// <summary>
        /// Quitting the application runs the same shutdown as Stop, so network threads are ended
        /// before exit.
        /// </summary>
        void OnApplicationQuit()
        {
            Stop();
        }

        /// <summary>
        /// Drops every queued message that has not yet been delivered, after logging a stack trace
        /// that shows which caller cleared it.
        /// </summary>
        public static void ClearMsgQueue()
        {
            Debugger.LogTime("xxx ClearMsgQueue, {0}", new StackTrace());
            mQueue.Clear();
        }

        /// <summary>
        /// Forwards credentials to the hall module's login with a default client version value;
        /// pswEncrypted tells it the password is already encrypted.
        /// </summary>
        public static void Login(string name, string psw, string bindcode = "", bool pswEncrypted = false, uint clientVer = 1603220u)
        {
            hall.UserLogin(name, psw, bindcode, pswEncrypted, clientVer);
        }

        /// <summary>
        /// Asks the hall module to log in again, passing the same fixed client version value used
        /// as Login's default.
        /// </summary>
        public static void ReLogin()
        {
            print("R e L o g i n . . .");
            HallModule.Singleton.ReLogin(1603220u);
        }

        /// <summary>
        /// Sends a seat search request with argument 1 through the room module and returns its
        /// result.
        /// </summary>
        public Boolean FindSeat()
        {
            return room.SendFindSeatReq(1);
        }

        /// <summary>
        /// The casts truncate silently: roomid 70000 becomes 4464 as a ushort, and a station above
        /// 255 wraps as a byte.
        /// </summary>
        public Boolean ComeinRoom(int roomid, int station)
        {
            return room.SendComeinRoom((ushort)roomid, (byte)station);
        }

        public bool SendIAmReady()
        {
            return room.SendIAmReady(0);
        }

        public bool SendRoomLeft()
        {
            return room.SendRoomLeft(0);
        }

        public bool SendCutGameServer()
        {
            return hall.SendCutGameServer(0);
        }

        public static void FastRegister(string password, string tgId)
        {
            HallModule.Singleton.DoTaskFastRegisterTuiGuang(password, tgId);
        }

        public void Log(object obj)
        {
            hall.Log(obj);
        }

        public bool LogInfo
        {
            get
            {
                return hall.LogInfo;
            }
        }

        public bool SendBindMobileReq(byte byOP, string strMobile, string strOldMobile, string strVerifyCode)
        {
            return hall.SendBindMobileReq(byOP, strMobile, strOldMobile, strVerifyCode);
        }

        /// <summary>
        /// Combines the bind types into one operation byte by bitwise OR; for example flags 1 and 4
        /// give 5, and no arguments give 0.
        /// </summary>
        public static bool SendBindMobileReq(string strMobile, string strOldMobile, string strVerifyCode, params EM_BIND_TYPE[] bts)
        {
            byte opType = 0;
            foreach (var e in bts)
            {
                opType |= (byte)e;
            }
            return hall.SendBindMobileReq(opType, strMobile, strOldMobile, strVerifyCode);
        }

        public bool SendUserChat(String strDat)
        {
            return room.SendUserChat(strDat);
        }

        public void AHYDGetCheckCode(string mobile, ushort gameId)
        {
            hall.DoTaskAHYDCheckCode(mobile, gameId);
        }

        public void AHYDGetNewPassword(string mobile, string checkCode, ushort gameId)
        {
            hall.DoTaskAHYDGetNewPassword(mobile, checkCode, gameId);
        }

        public void SendGetGameUserNum()
        {
            hall.SendGetGameUserNum();
        }

        /// <summary>
        /// Requests a table change using the table and chair recorded in HallLogic, so those must
        /// reflect the current seat before calling.
        /// </summary>
        public static void ChangeTableEx(bool isNewFindSeatMsg = false)
        {
            Debug.Log("CommModule.ChangeTableEx()");
            HallModule.Singleton.DoTaskChangeTableEx(HallLogic.curr_table, HallLogic.curr_chair, isNewFindSeatMsg);
        }

        /// <summary>
        /// Same as ChangeTableEx, but with the newer seat-finding message flag turned on.
        /// </summary>
        public static void ChangeTable2015()
        {
            CommModule.ChangeTableEx(true);
        }


        public bool SendHallQueneJoin(byte isQuene)
        {
            return hall.SendHallQueneJoin(isQuene);
        }

        public bool SendMacthRank(int serverid, int rankNum = 10)
        {
            return hall.SendMacthRank(serverid, rankNum);
        }

        public bool SendBindInfo()
        {
            return hall.SendBindInfo();
        }

        /// <summary>
        /// Passes both server endpoints and client identity values straight to Pub; gameId, channel
        /// and client version have defaults when omitted.
        /// </summary>
        public static void SetSvrIpPort(string CTS_host, int CTS_port, string REG_host, int REG_port, ushort gameId = 0, string channel = "javgame", uint clientVersionUint = 20160701u)
        {
            Pub.SetSvrIpPort(CTS_host, CTS_port, REG_host, REG_port, gameId, channel, clientVersionUint);
        }
        /// <summary>
        /// Uses a fixed host for both endpoints with fixed ports; packGameMsgs is accepted but not
        /// passed on.
        /// </summary>
        public static void SetSvrIpPort0(ushort gameId = 0, string channel = "javgame", bool packGameMsgs = false, uint clientVersionUint = 20160701u)
        {
            Pub.SetSvrIpPort("game-server.example", 5170,
                       "game-server.example", 5060, gameId, channel, clientVersionUint);

        }
        public static void SetProxyIpPort(string ip = "", int port = 0)
        {
            Pub.SetProxyIpPort(ip, port);
        }

        /// <summary>
        /// Builds a JSON login payload with the current time string as "tid", splits it into chunks
        /// of at most 200, 200 and 127 characters, and sends it as a third-party login.
        /// </summary>
        public static void LoginWebYiDianTong(ushort gameId, string appId, string code, string tgId)
        {
            // Doubled braces in the format string produce literal braces in the JSON; the values
            // are inserted without any escaping.
            string json = string.Format("{{\"appid\":\"{0}\",\"code\":\"{1}\",\"tid\":\"{2}\",\"tgId\":\"{3}\"}}", appId, code, Utils.msNowString, tgId);
            string str = "";
            string str2 = "";
            string str3 = "";
            int totalLen = json.Length;
            // One loop pass per started 200-character block: a 450-character payload gives 3
            // passes with pieces of 200, 200 and 50 characters. Past the third pass nothing is
            // taken, so text beyond 527 characters is dropped.
            int loopCount = totalLen / 200 + 1;
            for (int i = 0; i < loopCount; i++, totalLen -= 200)
            {
                switch (i)
                {
                    case 0:
                        {
                            str2 = json.Substring(0, totalLen > 200 ? 200 : totalLen);
                            break;
                        }
                    case 1:
                        {
                            str = json.Substring(200, totalLen > 200 ? 200 : totalLen);
                            break;
                        }
                    case 2:
                        {
                            str3 = json.Substring(400, totalLen > 127 ? 127 : totalLen);
                            break;
                        }
                }
            }
            // The first 200 characters travel in the specialInput position and the second block in
            // commonInput, matching the parameter order Login_3rdParty uses for this call.
            HallModule.Singleton.DoTaskLogin_3rdParty(emLoginType3rd.ByYDT, "", "", gameId, false, "", "", str, str2, str3);
        }

        public static void ChangeLogo(int index)
        {
            HallModule.Singleton.ChangeLogo(index);
        }

        public static void GetUserLogoIndex(uint userId, int iRes = 0)
        {
            HallModule.Singleton.SendUserDataReq(userId, iRes);
        }

        public static void SetForceEatHeartBeat(bool value)
        {
            SyComPacker.Singleton.m_forceEatHeartRate = value;
        }
        public static void LogTimeMsg(string msg)
        {
            Debugger.LogTime("UI>> " + msg);
        }
        public static void LogTime(string fmt, params object[] args)
        {
            Debugger.LogTime("UI>> " + fmt, args);
        }
        public static void SendGetPerfectAwardInfo()
        {
            HallModule.Singleton.SendGetPerfectAwardInfo();
        }
        public static void SendGetMatchServerList(string TGID)
        {
            // Empties the cached match server list before asking for a new one, so stale entries
            // are not shown with the reply.
            HallLogic.raceserverlist.Clear();
            HallModule.Singleton.SendGetMatchServerList(TGID);
        }
        public static void SendNoticeReq(int userId, int gameId, int curIndex, int userData)
        {
            HallModule.Singleton.SendMsg(new WPServer_Notice_Req(userId, gameId, curIndex, userData), 100);
        }
        public static void SendUserItemReqWithStr(int itemId, string param)
        {
            HallModule.Singleton.SendMsg(new WPServer_UseItemReqWithStr(itemId, param), 100);
        }
        //=== begin private room new ===
        public static void EnterRoom(EM_FIELD_TYPE ft, ServerRoom room = null)
        {
            // With no rule given, the default coin rule is used for the field type.
            EnterRoom(EM_NNRuleID.DEFAULT_or_TongBi, ft, room);
        }
        public static void EnterRoom(EM_NNRuleID rule, EM_FIELD_TYPE ft, ServerRoom room = null)
        {
            HallModule.Singleton.DoTaskEnterRoom2015(rule, ft, room);
        }
        /// <summary>
        /// A non-null room is entered directly with neither rule nor field type set; null re-enters
        /// using the rule and field type recorded for the last room.
        /// </summary>
        public static void EnterRoom(ServerRoom room)
        {
            if (room != null)
            {
                EnterRoom(EM_NNRuleID.NONE, EM_FIELD_TYPE.NONE, room);
            }
            else
            {
                // This path depends on ServerRoom having recorded a previous room.
                EnterRoom(ServerRoom.LastRoom_RuleID, ServerRoom.LastRoom_FieldType, null);
            }
        }
        public static void SendVerifyAccountReq(string loginName, int userData0 = 0, int userData1 = 0, int userData2 = 0, int userData3 = 0, string extentInfo = "")
        {
            hall.DoTaskVerifyAccount(loginName, userData0, userData1, userData2, userData3, extentInfo);
        }

        //=== end private room new ===
        public static void EnterRoom(ushort serverid)
        {
            // Looks the room up by server id; if the lookup yields null, the call falls back to
            // the last room's rule and field type.
            EnterRoom(HallLogic.GetRoomById(serverid));
        }
        /// <summary>
        /// Generic send through the hall module, with the same second argument used by every hall
        /// request here.
        /// </summary>
        public static void SendMsg(object msg)
        {
            HallModule.Singleton.SendMsg(msg, 100);
        }
        /// <summary>
        /// Sends through SyComPacker directly instead of through the hall module.
        /// </summary>
        public static void SendMsgUnknown(object msg)
        {
            SyComPacker.Singleton.SendMsgUnknown(msg);
        }
        /// <summary>
        /// Starts the packer's heartbeat with an interval argument of 15000.
        /// </summary>
        public void StartHeartBeat()
        {
            SyComPacker.Singleton.StartHeartBeat(15000);
        }
        public static void GetCommonInfo(uint userId, ushort gameId, int usrData0 = 0, int usrData1 = 0)
        {
            HallModule.Singleton.SendGetCommonInfo(userId, gameId, usrData0, usrData1);
        }
        public static void GetHonour(uint userId, ushort gameId, int usrData0 = 0, int usrData1 = 0)
        {
            HallModule.Singleton.SendGetHonour(userId, gameId, usrData0, usrData1);
        }
        public static void GetUserData(uint userId, int iRes = 0)
        {
            HallModule.Singleton.SendUserDataReq(userId, iRes);
        }
        /// <summary>
        /// Sends three separate requests in sequence (common info, honour, then user data), each
        /// with default user data values; their replies arrive independently through the queue.
        /// </summary>
        public static void GetScoreHonorGoldpoint(uint userId, ushort gameId)
        {
            GetCommonInfo(userId, gameId);
            GetHonour(userId, gameId);
            GetUserData(userId);
        }
        /// <summary>
        /// Both values are read live from the packer and the hall module on each access.
        /// </summary>
        public static bool SocketConnected { get { return SyComPacker.Singleton.Connected; } }
        public static uint GameSvrId { get { return HallModule.Singleton.GameSvrId; } }


        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="mobile"></param>
        public static void PhoneReg_GetCheckCode(string mobile, ushort sortId = 338)
        {
            HallModule.Singleton.DoTaskPhoneRegGetCheckCode(sortId, mobile);
        }
        /// <summary>
        /// 使用验证码注册账号（手机号）
        /// </summary>
        /// <param name="tgId"></param>
        /// <param name="mobile"></param>
        /// <param name="checkCode"></param>
        public static void PhoneReg_Register(string tgId, string mobile, string checkCode, ushort sortId = 338)
        {
            HallModule.Singleton.DoTaskPhoneRegister(sortId, tgId, mobile, checkCode);
        }
        /// <summary>
        /// 获取密码状态
        /// </summary>
        /// <param name="userId"></param>
        public static void PhoneReg_GetPasswordStatus(int userId, int userData)
        {
            HallModule.Singleton.SendMsg(new WPServer_PSWChange_Req(userId, userData), 100);
        }
        /// <summary>
        /// 修改账号密码（手机号）
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="name"></param>
        /// <param name="pswNew"></param>
        /// <param name="pswOld"></param>
        /// <param name="gameId"></param>
        public static void PhoneReg_ChangePsw(uint userId, string name, string pswNew, string pswOld, uint gameId)
        {
        }
        public static void ReqMail(int userID, int gameID, int curIndex, int userData)
        {
            HallModule.Singleton.SendMsg(new WPServer_Mail_Req(userID, gameID, curIndex, userData), 100);
        }
        public static void ReqAwardRoom(uint userId, int gameId, int reserved)
        {
            HallModule.Singleton.SendMsg(new MatchSvr_AwardRoom_Req2(userId, gameId, reserved), 100);
        }
        public static void SendUsePropItemReq(ENUM_PROPS_ID propId, int param1 = 0, int param2 = 0)
        {
            HallModule.Singleton.SendUsePropItemReq(propId, param1, param2);
        }

        public static void SendGsUserNumReq(uint userId, int gameId, int userData = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer_GSUser_Req(userId, gameId, userData), 100);
        }

        public static void SendActivityReq(int userId, int gameId, int verion)
        {
            HallModule.Singleton.SendMsg(new WPServer_Activity_Req(userId, (ushort)gameId, (ushort)verion), 100);
        }

        public static void SendActivityReqEx(int userId, int gameId, int verion, string channel)
        {
            HallModule.Singleton.SendMsg(new WPServer_ActivityEx_Req(userId, (ushort)gameId, (ushort)verion, channel), 100);
        }

        public static void SendRankReq(int _type, int _page, int _showListNum, int _lastRefTime)
        {
            var cInfo = HallLogic.UserDataEx.CommonInfo;
            // Total games is wins plus losses plus draws; 5 wins, 3 losses and 2 draws send 10
            // along with the win count.
            int allGameNum = cInfo.iWin + cInfo.iLose + cInfo.iDraw;
            // Besides the paging arguments, the request carries the player's logo, score, honour,
            // gold points and money read from HallLogic at call time.
            HallModule.Singleton.SendMsg(new WPServer_Rank_Req(_type, _page, _showListNum, _lastRefTime, (byte)HallLogic.UserDataEx.userData.iLogo, HallLogic.SelfScore, HallLogic.SelfHonor, (int)HallLogic.SelfGoldPoint, HallLogic.m_selfinfo.iMoney, cInfo.iWin, allGameNum), 100);
        }

        /** 获取版本配置列表 **/
        public static void ReqVersionConfig(ENUM_VERSION_CONFIG verType, int clientVer)
        {
            HallModule.Singleton.SendMsg(new WPServer_ConfigVersionReq(verType, clientVer), 100);
        }

        /** 获取道具配置列表 **/
        public static void ReqPropConfig(int param1 = 0, int param2 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer_PropConfigReq(param1, param2), 100);
        }

        /** 获取商城配置列表 **/
        public static void ReqShopConfig(ENUM_SHOP_TYPE shopType, int param1, string carrier)
        {
            HallModule.Singleton.SendMsg(new WPServer_ShopConfigReq(shopType, param1, carrier), 100);
        }

        /** 购买商品 **/
        public static void ReqShopBuy(int id, string carrier = "", string version = "")
        {
            HallModule.Singleton.SendMsg(new WPServer_ShopBuyReq(id, carrier, version), 100);
        }

        /** 互动动画 **/
        public static void ReqSayAction(uint who, uint target, ENUM_ACTION action, int param)
        {
            HallModule.Singleton.SendMsg(new WPServer_SayAction(who, target, action, param), 100);
        }

        /** 领取指定编号的任务奖品 **/
        public static void ReqSingleTaskState(int taskId, ushort version, int data0 = 0, int data1 = 0)
        {
            // The request always uses the logged-in player's id and the game id from Pub, whatever
            // user the caller has in mind.
            HallModule.Singleton.SendMsg(new WPServer_Task_Single_Req(HallLogic.m_selfinfo.dwUserID, Pub.GAME_ID, version, taskId, data0, data1), 100);
        }

        /** 索取金元宝 **/
        public static void ReqGoldIngots(int res1 = 0, int res2 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer_UserGoldIngotsReq(res1, res2), 100);
        }

        /** 预览金元宝回馈 **/
        public static void ReqGoldIngotsBackStat(int res1 = 0, int res2 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer_UserGoldIngotsBackStatReq(res1, res2), 100);
        }

        /** 领取金元宝回馈 **/
        public static void ReqPickUpGoldIngotsBack(int res1 = 0, int res2 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer_UserPickUpGoldIngotsBackReq(res1, res2), 100);
        }

        /// <summary>
        /// 快速一键注册（账号随机生成，不需要用户输入）
        /// </summary>
        /// <param name="tgId"></param>
        /// <param name="loginName"></param>
        /// <param name="nickName"></param>
        /// <param name="password"></param>
        public static void RegisterQuickly(string tgId, string loginName, string nickName, string password, bool sex = false, string idNumber = "", string realName = "")
        {
            HallModule.Singleton.DoTaskRegisterQuickly(tgId, loginName, nickName, password, sex, idNumber, realName);
        }
        //注册帐号，tgId是渠道号，loginName是注册是自定义的账号，nickName是昵称，password是密码
        public static void Register(string tgId, string loginName, string nickName, string password, bool sex = false, string idNumber = "", string realName = "")
        {
            // Plain registration takes the same path as quick registration.
            RegisterQuickly(tgId, loginName, nickName, password, sex, idNumber, realName);
        }

        /** 获取VIP限定配置 **/
        public static void ReqVIPConfig(int param1 = 0, int param2 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer_VIPConfigReq(param1, param2), 100);
        }

        /** 领取代金券 **/
        public static void ReqVIPPrise(EM_VIP_PRISE_OP op, ushort gameId, int userId, int userData)
        {
            HallModule.Singleton.SendMsg(new WPServer_ReqVIPPrise(op, gameId, userId, userData), 100);
        }

        /** 修改vip昵称 **/
        public static void ReqModifyVIPNickName(uint userId, string nickName, int opt = 0)
        {
            // The new nickname is stored on the hall module before sending, so it is already there
            // when the reply is handled.
            HallModule.Singleton.m_newNickName_Vip = nickName;
            HallModule.Singleton.SendMsg(new WPServer_VipModify_NickNameReq(userId, nickName, opt), 100);
        }


        /** 发声答复 **/
        public static void ReqSayIcon(int idMain, int idSub = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer_SayIconReq(idMain, idSub), 100);
        }

        /// <summary>
        /// 请求排赛入口顶级列表
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="gameId"></param>
        /// <param name="version"></param>
        public static void ReqMatchEntryTop(uint userId, ushort gameId, ushort version, string tgId)
        {
            HallModule.Singleton.SendMsg(new MatchSvr_MatchEntryTopReq(userId, gameId, version, tgId), 100);
        }

        /// <summary>
        /// 请求指定赛事入口的列表
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="gameId"></param>
        /// <param name="parentId"></param>
        /// <param name="tgId"></param>
        public static void ReqMatchEntrySub(uint userId, ushort gameId, uint parentId, string tgId, int versionCode = 2)
        {
            HallModule.Singleton.SendMsg(new MatchSvr_MatchEntrySubReq(userId, gameId, parentId, tgId, versionCode), 100);
        }

        /// <summary>
        /// 查询指定比赛仅的状态
        /// </summary>
        /// <param name="entryId"> 赛事入口ID </param>
        /// <param name="versionCode"> 版本号 </param>
        public static void ReqMatchEntryStatus(uint userId, uint entryId, ushort versionCode, ushort gameId, string tgId)
        {
            HallModule.Singleton.SendMsg(new MatchSvr_MatchEntryStatusQuery(userId, entryId, versionCode, gameId, tgId), 100);
        }
        /// <summary>
        /// 请求查询赛事详情。
        /// </summary>
        public static void ReqMatchDetail2(uint userId, uint entryId, ushort versionCode)
        {
            HallModule.Singleton.SendMsg(new MatchSvr_MatchDetailReq2(userId, entryId, versionCode), 100);
        }

        /** 查询任务奖励 **/
        public static void ReqTaskReward(uint userId, ushort gameId, ushort version, ushort needUrl, EM_REWARD_REQ_TYPE reqType, int taskId)
        {
            var dat = new WPServer_Task_Reward_Req(userId, gameId, version, needUrl, reqType, taskId);
            HallModule.Singleton.SendMsg(dat, 100);
        }

        /** 发起支付请求 **/
        public static void ReqShopStock(int type, int channelNum, string iParam1)
        {
            HallModule.Singleton.SendMsg(new WPServer_ShopStockReq(type, iParam1, channelNum), 100);
        }
        /** 通知服务器充值成功 **/
        public static void ReqShopBuyWithStrReq(int type, string userinfo, string carrier)
        {
            HallModule.Singleton.SendMsg(new WPServer_ShopBuyWithStrReq(type, userinfo, carrier), 100);
        }

        public static void RegisterMachineNumber_Quickly(string gameVersion, string tgId, string nickName, string password, string machineNumber)
        {
            HallModule.Singleton.DoTaskRegisterQuickly_MachineNum(gameVersion, tgId, password, nickName, machineNumber);
        }

        /// <summary>
        /// 注册帐号
        /// </summary>
        /// <param name="gameVersion"></param>
        /// <param name="tgId"></param>
        /// <param name="loginName"></param>
        /// <param name="nickName"></param>
        /// <param name="password"></param>
        public static void RegisterMachineNumber(string gameVersion, string tgId, string loginName, string nickName, string password,
            string machineNumber, byte logoIndex = 0, string email = "", int sortId = 338, string key = "", bool sex = false, string idNumber = "", string realName = "")
        {
            // Passes true after gameVersion and false as the final argument, neither of which
            // callers can change.
            HallModule.Singleton.DoTaskRegisterWithMachineNumber(gameVersion, true, tgId, loginName, nickName, password, machineNumber, logoIndex, email, sortId, key, sex, idNumber, realName, false);
        }
        /*
         * 注册新接口，新游戏使用
         */
        public static void Register_NewGame(string tgId, string version, string loginName, string nickName, string password, string machineNumber,
                                                byte logo, bool isAutoRegister = false, uint sortId = 338u, bool sex = false, string eMailAddr = "", string key = "",
                                                string strEx0 = "", string strEx1 = "", int userData0 = 0, int userData1 = 0, int userData2 = 0, int userData3 = 0, int userData4 = 0, int userData5 = 0)
        {
            // The bool is sent as 1 or 0 because the hall request takes a numeric flag.
            UInt32 isAuto = isAutoRegister ? 1u : 0u;
            HallModule.Singleton.DoTaskRegister_NewGame(tgId, version, loginName, nickName, password, machineNumber,
                                                logo, isAuto, sortId, sex, eMailAddr, key,
                                                strEx0, strEx1, userData0, userData1, userData2, userData3, userData4, userData5);
        }

        /// <summary>
        /// Splits specialInput in place into pieces of up to 200, 200 and 127 characters written
        /// back into specialInput, commonInput and proxyInput. A piece is written only when the
        /// input reaches it: at 150 characters only specialInput is touched and the other two keep
        /// the caller's values, while at 250 characters commonInput is replaced by characters 200
        /// to 249.
        /// </summary>
        public static void HandleSpecialInput(ref string commonInput, ref string specialInput, ref string proxyInput)
        {
            //用三个变量分别存储前200字节、201-400字节和400后字节
            string str = specialInput;
            int totalLen = str.Length;
            // Exactly 200 characters gives 2 passes; the second writes an empty string into
            // commonInput because the remaining length is 0.
            int loopCount = totalLen / 200 + 1;
            for (int i = 0; i < loopCount; i++, totalLen -= 200)
            {
                switch (i)
                {
                    case 0:
                        {
                            specialInput = str.Substring(0, totalLen > 200 ? 200 : totalLen);
                            break;
                        }
                    case 1:
                        {
                            commonInput = str.Substring(200, totalLen > 200 ? 200 : totalLen);
                            break;
                        }
                    case 2:
                        {
                            // The third piece is cut to 127 characters, so input longer than 527
                            // loses its tail.
                            proxyInput = str.Substring(400, totalLen > 127 ? 127 : totalLen);
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// 三方登录
        /// </summary>
        /// <param name="loginType3rd">登录类型</param>
        /// <param name="name">登录名</param>
        /// <param name="password">密码</param>
        /// <param name="bindCode">绑定码</param>
        /// <param name="commonInput">通用信息</param>
        /// <param name="specialInput">三方登录信息</param>
        /// <param name="proxyInput">注册的时候的推荐人信息</param>
        public static void Login_3rdParty(emLoginType3rd loginType3rd, string name, string password, string bindCode = "", string commonInput = "", string specialInput = "", string proxyInput = "", uint clientVer = 201603220u)
        {
            // Logs the login type and the split flag, splits specialInput when Pub asks for it,
            // logs the three input lengths with null counted as 0, then picks the hall login call
            // for the game generation.
            Debugger.Log(">>>3rdLogin: {0}, split: {1}", loginType3rd,Pub.IsSplitSpecialInput);
            if (Pub.IsSplitSpecialInput)
                HandleSpecialInput(ref commonInput, ref specialInput, ref proxyInput);
            Debugger.Log(">>>3rdLogin: specialInput length={0}", specialInput == null ? 0 : specialInput.Length);
            Debugger.Log(">>>3rdLogin: commonInput length={0}", commonInput == null ? 0 : commonInput.Length);
            Debugger.Log(">>>3rdLogin: proxyInput length={0}", proxyInput == null ? 0 : proxyInput.Length);
            // The older call takes the game id from Pub and no client version; the newer call
            // takes clientVer instead.
            if (Pub.IsOldGame)
                HallModule.Singleton.DoTaskLogin_3rdParty(loginType3rd, name, password, Pub.GAME_ID, false, bindCode, "", commonInput, specialInput, proxyInput);
            else
                HallModule.Singleton.DoTaskLogin_3rdParty_201412(loginType3rd, name, password, false, bindCode, "", commonInput, specialInput, proxyInput, clientVer);
        }

        /// <summary>
        /// 修改账户参数
        /// </summary>
        /// <param name="uid">MateUserID 绑定账户名</param>
        /// <param name="sex">性别</param>
        /// <param name="loginname">登录名</param>
        /// <param name="nickname">昵称</param>
        /// <param name="password">密码</param>
        /// <param name="oldpassword">旧密码</param>
        public static void ModifyInfo(uint uid, byte sex, string loginname, string nickname, string password, string oldpassword, bool isOldProtocol = false)
        {
            // Chooses the hall module's older or newer info-change call; the arguments are the
            // same either way.
            if (isOldProtocol)
                HallModule.Singleton.DoTaskModifyInfo(uid, sex, loginname, nickname, password, oldpassword);
            else
                HallModule.Singleton.DoTaskModifyInfo201412(uid, sex, loginname, nickname, password, oldpassword);
        }

        /// <summary>
        /// 绑定手机号
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="password"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="checkCode"></param>
        public static void BindMobile(uint userID, string password, string phoneNumber, string checkCode)
        {
            HallModule.Singleton.SendMsg(new WPServer_New_Bind_Mobile_Req(userID, password, phoneNumber, checkCode), 100);
        }

        /// <summary>
        /// 用手机号重置密码
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="password">新密码</param>
        /// <param name="phoneNumber">绑定账号手机号码</param>
        /// <param name="checkCode">验证码</param>
        public static void ResetPasswordMobile(uint userID, string password, string phoneNumber, string checkCode)
        {
            // A user id of 0 means the logged-in player.
            if (userID == 0)
                userID = HallLogic.m_selfinfo.dwUserID;
            // When online, the reset goes over the current hall connection. Otherwise the hall
            // reconnects to the register server first and sends the register-server form of the
            // request.
            if (HallLogic.OnLine)
            {
                HallModule.Singleton.SendMsg(new WPServer_Mobile_Reset_Psw_Req(userID, password, phoneNumber, checkCode), 100);
            }
            else
            {
                // Reconnect comes before SendMsg so the request goes out on the register-server
                // connection.
                HallModule.Singleton.Reconnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT, null);
                HallModule.Singleton.SendMsg(new WRServer_Mobile_Reset_Psw_Req(userID, password, phoneNumber, checkCode), 100);
            }
        }

        /// <summary>
        /// UID与机器码的绑定
        /// </summary>
        /// <param name="machineNumber"></param>
        public static void ReqUidBindMac(uint userID, string machineNumber)
        {
            HallModule.Singleton.SendMsg(new WPServer_Mac_Bind_Uid_Req(userID, Pub.GAME_ID, machineNumber), 100);
        }

        /// <summary>
        /// 获取三方登录类型与账户信息
        /// </summary>
        /// <param name="machineNumber">机器码</param>
        public static void GetLoginInfo(string machineNumber = "")
        {
            HallModule.Singleton.GetLoginInfo(machineNumber);
        }

        /// <summary>
        /// 艺点通android浏览器登录
        /// </summary>
        /// <param name="gameId"></param>
        /// <param name="appId"></param>
        /// <param name="code"></param>
        public static void LoginWeb_3rd_YDT(ushort gameId, string appId, string code, string tgId, string modelType)
        {
            // Same chunking scheme as LoginWebYiDianTong, with gameid and nick fields added to the
            // JSON, and it always uses the newer login call.
            string json = string.Format("{{\"appid\":\"{0}\",\"code\":\"{1}\",\"tid\":\"{2}\",\"tgId\":\"{3}\",\"gameid\":\"{4}\",\"nick\":\"{5}\"}}",
                 appId, code, Utils.msNowString, tgId, gameId, modelType);
            string str = "";
            string str2 = "";
            string str3 = "";
            int totalLen = json.Length;
            int loopCount = totalLen / 200 + 1;
            for (int i = 0; i < loopCount; i++, totalLen -= 200)
            {
                switch (i)
                {
                    case 0:
                        {
                            str2 = json.Substring(0, totalLen > 200 ? 200 : totalLen);
                            break;
                        }
                    case 1:
                        {
                            str = json.Substring(200, totalLen > 200 ? 200 : totalLen);
                            break;
                        }
                    case 2:
                        {
                            str3 = json.Substring(400, totalLen > 127 ? 127 : totalLen);
                            break;
                        }
                }
            }
            HallModule.Singleton.DoTaskLogin_3rdParty_201412(emLoginType3rd.ByYDT, "", "", false, "", "", str, str2, str3, 201603220u);
        }

        /// <summary>
        /// 获取房间人数
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="gameVersion"></param>
        /// <param name="dataType"></param>
        public static void GetGamePeripheralInfo(uint userId, int gameVersion, int dataType)
        {
            HallModule.Singleton.SendMsg(new WPServer_GamePeripheral_Info_Req(userId, Pub.GAME_ID, gameVersion, dataType), 100);
        }


        /// <summary>
        /// 检查客户端版本是否合法
        /// </summary>
        public static void CheckCommonVersion(uint userId, int gameVersion, int dataType, int dataClient)
        {
            HallModule.Singleton.SendMsg(new WPServer_Game_Check_Common_Version_Info_Req(userId, Pub.GAME_ID, gameVersion, dataType, dataClient, 0, 0, 0, 0),
                100);
        }

        /// <summary>
        /// 查询每日签到状态
        /// </summary>
        public static void ReqSignupDaily(int userId, int version, EM_OP_SIGNIN_REQ op)
        {
            HallModule.Singleton.SendMsg(new WPServer2_Dally_Req(userId, Pub.GAME_ID, version, op), 100);
        }

        /// <summary>
        /// 查询累计签到状态
        /// </summary>
        public static void ReqSignupSum(int userId, int version, EM_OP_SIGNIN_REQ op, int index)
        {
            HallModule.Singleton.SendMsg(new WPServer2_Sum_Req(userId, Pub.GAME_ID, version, op, index), 100);
        }

        /// <summary>
        /// 财神（元宝）找回
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="version"></param>
        public static void ReqRecover(int userId, int version = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_RecoverReq(userId, Pub.GAME_ID, version), 100);
        }

        /// <summary>
        /// 商品批量购买
        /// </summary>
        /// <param name="id"></param>
        /// <param name="num"></param>
        /// <param name="carrier"></param>
        public static void ReqShopBatchBuy(int id, int num, string carrier)
        {
            HallModule.Singleton.SendMsg(new WPServer_ShopBatchBuyReq(id, num, carrier), 100);
        }

        /// <summary>
        /// 请求服务器时间
        /// </summary>
        /// <param name="request"></param>
        public static void ReqServerTime(int request = 1)
        {
            HallModule.Singleton.ReqServerTime(request);
        }

        /// <summary>
        /// 请求任务载体
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="version"></param>
        public static void ReqTaskAntetype(uint userId, ushort version = 2)
        {
            HallModule.Singleton.SendMsg(new WPServer_Task_Antetype_Req(userId, Pub.GAME_ID, version), 100);
        }

        /// <summary>
        /// 请求绑定手机验证码
        /// </summary>
        public static void ReqBindMobileCheckCode(string strMobile, string loginName = "")
        {
            HallModule.Singleton.ReqBindMobileCheckCode(strMobile, 0, loginName);
        }

        /// <summary>
        /// 索取任务奖励
        /// </summary>
        public static void ReqFetchPrise(int taskId)
        {
            HallModule.Singleton.SendMsg(new WPServer_Task_FetchPrise_Req(HallLogic.m_selfinfo.dwUserID, taskId), 100);
        }

        /// <summary>
        /// 请求游戏中的特效信息
        /// </summary>
        public static void ReqGameEffect(uint userId, uint userIdTarget, EM_GAME_ACTION actionEffect)
        {
            HallModule.Singleton.SendMsg(new WPServer_Game_Effect_Req(userId, userIdTarget, Pub.GAME_ID, actionEffect), 100);
        }

        /// <summary>
        /// 请求游戏中的特效配置
        /// </summary>
        public static void ReqGameEffectConfig(uint userId)
        {
            HallModule.Singleton.SendMsg(new WPServer_Get_Game_Effect_Config_Req(userId, Pub.GAME_ID), 100);
        }

        /// <summary>
        /// 获取手机绑定验证码
        /// </summary>
        public static void ReqRegMobileCheckCode(string loginName, string mobileNumber)
        {
            // Always switches the hall connection to the register server before asking for the
            // code, even when already online.
            HallModule.Singleton.Reconnect(Pub.REGISTER_SERVER_IP, Pub.REGISTER_SERVER_PORT, null);
            HallModule.Singleton.SendMsg(new WRServer_Mobile_CheckCode_Req(loginName, mobileNumber, Pub.DEVICE_NUMBER, Pub.GAME_ID), 100);
        }

        /// <summary>
        /// 旁观者请求入座
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="roomId"></param>
        public static void ReqWatcherSitDown(byte stationId, ushort roomId = 0)
        {
            HallModule.Singleton.SendMsg(new WP_WPServerWatcherSitDownReq(stationId, roomId), 100);
        }

        /// <summary>
        /// 请求随机奖品描述
        /// </summary>
        public static void ReqRandomDesc(int userId, int taskId, int priseId, int version)
        {
            HallModule.Singleton.SendMsg(new WPServer_RandomDesc_Req(userId, taskId, priseId, version), 100);
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        public static void Disconnect()
        {
            // Lighter than Stop: it clears the running task, disconnects the hall and empties
            // NetMsgQueue, but leaves the room connection, the socket thread and this component
            // running.
            ClearTask();
            HallModule.Singleton.Disconnect();
            NetMsgQueue.Clear();
        }

        /// <summary>
        /// 兑换
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="gameId"></param>
        /// <param name="num"></param>
        /// <param name="moneyType"></param>
        /// <param name="costSubType"></param>
        /// <param name="costNum"></param>
        public static void ReqSuppleMentEX(int userId, int gameId, int num, EM_MONEY_TYPE moneyType, int costSubType, int costNum, EM_SUPPLEMENT supplementType = EM_SUPPLEMENT.DEFAULT)
        {
            HallModule.Singleton.SendMsg(new WPServer2_SuppleMentEXReq(userId, Pub.GAME_ID, num, moneyType, costSubType, costNum, supplementType), 100);
        }

        /// <summary>
        /// 重连
        /// </summary>
        public static void Reconnect()
        {
            // Runs the reconnect on a new thread so the caller is not held while connecting; the
            // thread reads the current endpoint from Pub at the moment it starts.
            var thr = new System.Threading.Thread(() =>
            {
                // Turns off use of the socket's IP list before reconnecting, so the connection
                // goes to the single endpoint Pub reports.
                SySocket.NeedUseIpList = false;
                Debugger.Log("=-=> Reconnect()");
                string ip; int port;
                Pub.GetCurrentIpPort(out ip, out port);
                HallModule.Singleton.Reconnect(ip, port, null);
            });
            thr.Start();
        }

        /// <summary>
        /// 请求新手邮件
        /// </summary>
        /// <param name="iUserID"></param>
        /// <param name="iGameID"></param>
        /// <param name="iVersion"></param>
        /// <param name="iOP"></param>
        /// <param name="iDayIndex"></param>
        /// <param name="iUserData0"></param>
        /// <param name="iUserData1"></param>
        public static void ReqNewbie(int iUserID, int iGameID, int iVersion, int iOP, int iDayIndex, int iUserData0 = 0, int iUserData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_Newbie_Req(iUserID, iGameID, iVersion, iOP, iDayIndex, iUserData0, iUserData1), 100);
        }

        /// <summary>
        /// 请求新手邮件
        /// </summary>
        /// <param name="iUserID"></param>
        /// <param name="iGameID"></param>
        /// <param name="iVersion"></param>
        /// <param name="Operation"></param>
        /// <param name="iDayIndex"></param>
        /// <param name="iUserData0"></param>
        /// <param name="iUserData1"></param>
        public static void ReqNewbie(int iUserID, int iGameID, int iVersion, EM_OP_SIGNIN_REQ Operation, int iDayIndex, int iUserData0 = 0, int iUserData1 = 0)
        {
            // Overload that takes the operation as an enum and sends its integer value.
            HallModule.Singleton.SendMsg(new WPServer2_Newbie_Req(iUserID, iGameID, iVersion, (int)Operation, iDayIndex, iUserData0, iUserData1), 100);
        }

        /// <summary>
        /// 发送重置密码请求
        /// </summary>
        /// <param name="passwordOldMD5"></param>
        /// <param name="passwordNew"></param>
        public static void SendResetPswMD5Req(uint userId, string passwordOldMD5, string passwordNew)
        {
            HallModule.Singleton.SendMsg(new WPServer_ResetPSW_Req(userId, passwordOldMD5, passwordNew), 100);
        }

        public static void SendVerifyAccountReq_afterLogin(string loginName, int userData0 = 0, int userData1 = 0, int userData2 = 0, int userData3 = 0, string extentInfo = "")
        {
            HallModule.Singleton.SendMsg(new WPServer2_Verification_Account_Req(loginName, userData0, userData1, userData2, userData3, extentInfo),
               100);
        }

        /// <summary>
        /// 提交实名认证
        /// </summary>
        public static void SendRealNameReq(uint uid, string realName, string idCard, string extentInfo = "", int data0 = 0, int data1 = 0, int data2 = 0, int data3 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_RealName_Req(uid, realName, idCard, extentInfo, data0, data1, data2, data3), 100);
        }

        /// <summary>
        /// 记录账号个人信息
        /// </summary>
        public static void SendRecordUserInfo(uint uid, string version, string tgid, string machineNum, uint sortId = 338, int data0 = 0, int data1 = 0, int data2 = 0, int data3 = 0,
            string extInfo1 = "", string extInfo2 = "", string extInfo3 = "")
        {
            HallModule.Singleton.SendMsg(new WPServer2_Record_UserInfo_Req(uid, version, tgid, machineNum, sortId, data0, data1, data2, data3, extInfo1, extInfo2, extInfo3), 100);
        }

        /// <summary>
        /// 创建包厢
        /// </summary>
        public static bool CreateBox(EM_NNRuleID rule, int money, string password = "")
        {
            return HallModule.Singleton.DoTaskCreateBox(rule, money, password);
        }

        /// <summary>
        /// 进入包厢
        /// </summary>
        public static bool EnterBox(int boxNumber, string password)
        {
            return HallModule.Singleton.DoTaskEnterBox(boxNumber, password);
        }

        /// <summary>
        /// 群主开始游戏
        /// </summary>

        public static void SendPrivateRoomStartGameReq()
        {
            HallModule.Singleton.SendMsg(new WPServer2_PrivateRoomInfo_StartGame_Req(0, 0, 0, 0), 100);
        }

        /// <summary>
        /// 发送抢红包请求
        /// </summary>
        public static void SendRedPacketFetchReq(int redPacketId, int userId, int askId)
        {
            HallModule.Singleton.SendMsg(new WPServer2_RedPacketFetchReq(redPacketId, userId, askId), 100);
        }

        /// <summary>
        /// 发送抢红包排行榜请求
        /// </summary>
        public static void SendRedPacketRankListReq(int redPacketId, int userId)
        {
            HallModule.Singleton.SendMsg(new WPServer2_RedPacketRankListReq(redPacketId, userId), 100);
        }

        /// <summary>
        /// 各种主动触发的任务的上报
        /// </summary>
        public static void SendTaskClientTrigger(uint userID, int gameID, EM_TRIGGER trigger, int triggerOP = 0, int triggerNum = 1)
        {
            HallModule.Singleton.SendMsg(new WPServer_Task_Client_Trigger(userID, gameID, trigger, triggerOP, triggerNum), 100);
        }

        /// <summary>
        /// 放弃新手任务
        /// </summary>
        public static void SendGiveupNewbieTask(int taskId, ushort version)
        {
            // Same request type as ReqSingleTaskState, with data0 set to 0 and data1 set to 1, for
            // the logged-in player.
            HallModule.Singleton.SendMsg(new WPServer_Task_Single_Req(HallLogic.m_selfinfo.dwUserID, Pub.GAME_ID, version, taskId, 0, 1),
                100);
        }

        public static void SendSafeboxStateReq(uint userID, int gameID, int userData0 = 0, int userData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_SafeboxState_Req(userID, gameID, userData0, userData1), 100);
        }

        public static void SendSafeboxMoneyReq(uint userId, EM_SAFEBOX_OP op, Int64 opNum, string psw = "", int userData0 = 0, int userData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_SafeboxMoney_Req(userId, Pub.GAME_ID, op, opNum, psw, userData0, userData1), 100);
        }

        public static void SendSafeboxPswReq(uint userId, string oldPsw, string newPsw, int userData0 = 0, int userData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_SafeBox_Psw_Req(userId, Pub.GAME_ID, oldPsw, newPsw, userData0, userData1), 100);
        }

        public static void SendSafeboxPswResetReq(uint userId, int userData0 = 0, int userData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_Safebox_ResetPsw_Req(Pub.GAME_ID, userId, userData0, userData1), 100);
        }

        public static void SendVipPositionReq(EM_VIPPOS_REQTYPE reqType, EM_VIPPOS pos, int res1 = 0, int res2 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_VipPosition_Req(reqType, pos, res1, res2), 100);
        }

        public static void SendRoomUserListReq(int param1 = 0, int param2 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_RoomUserList_Req(param1, param2), 100);
        }

        public static void SendGameDirectReq(int param1 = 0, int param2 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_GameDirect_Req(param1, param2), 100);
        }

        public static void SendRecordUserInfo3rd(uint userId, string version)
        {
            HallModule.Singleton.SendMsg(new WPServer2_Record_UserInfo_3rdParty_Req(userId, version), 100);
        }

        /// <summary>
        /// 领取礼包请求
        /// </summary>
        /// <param name="userId"></param>
        public static void SendGiftReq(uint userId, string token, string channel, int userData0 = 0, int userData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_GiftReq((int)Pub.GAME_ID, userId, token, channel, userData0, userData1), 100);
        }

        public static void SendTurnTableUserReq(uint userId, int askId, EM_OP_TURNTABLE op, int userData0 = 0, int userData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_TurnTableUser_Req((int)Pub.GAME_ID, (int)userId, askId, op, userData0, userData1), 100);
        }

        public static void SendTurnTableDescReq(uint userId, int userData0 = 0, int userData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_TurnTableDesc_Req((int)Pub.GAME_ID, (int)userId, userData0, 0), 100);
        }

        public static void SendUserQueue(bool isQueue, int userData0 = 0, int userData1 = 0)
        {
            HallModule.Singleton.SendMsg(new WPServer2_Moblie_UserQueue(isQueue, userData0, userData1), 100);
        }

        public static void SendShopBuyYingYongBao(int shopUnitId, string carrier, string version, string buf, int userdata0 = 0, int userdata1 = 0, int userdata2 = 0, int userdata3 = 0, string extendInfo = "")
        {
            HallModule.Singleton.SendMsg(new WPServer2_ShopBuyYingYongBaoReq(shopUnitId, carrier, version, buf, userdata0, userdata1, userdata2, userdata3, extendInfo), 100);
        }

        public static void SendNoticeAdClick(int userId, int gameId, int adId)
        {
            HallModule.Singleton.SendMsg(new WPServer_NoticeADClick(userId, gameId, adId), 100);
        }

        /// <summary>
        /// Static form of SendRoomLeft with the same argument 0.
        /// </summary>
        public static bool SelfLeftRoom()
        {
            return RoomModule.Singleton.SendRoomLeft(0);
        }

        /// <summary>
        /// Static form of SendCutGameServer with the same argument 0.
        /// </summary>
        public static bool SelfCutGameServer()
        {
            return HallModule.Singleton.SendCutGameServer(0);
        }

        public static void SendNoticeAdReq(string tgid, int userId, int gameId, int iVersion, int idata = 0)
        {
            // Sends a notice advertisement request for the given channel id, user and game version
            // through the hall module.
            HallModule.Singleton.SendMsg(new WPServer_Notice_AD_Req(tgid, userId, gameId, iVersion, idata), 100);
        }
    }
#pragma warning restore 618
}
