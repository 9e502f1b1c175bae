/*
 * Holds the process-wide settings and message plumbing for a networked game client, all as static
 * members and nested types of one class. Callers supply server hosts, proxy, game id, device info
 * and callbacks through the public setters, and other code reads them back through internal fields
 * and properties. TMsgIds names a message by main and sub id, TMsgTypeDelegate ties those ids to a
 * type, a handler and up to four ack ids, and MsgCmdItem and MsgCmdSequence send queued commands
 * through the shared SyComPacker. The network and provider setters record whether each value
 * changed, and NetProviderChanged reads those records after pulling fresh values from registered
 * callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;

namespace Eldeto.Common
{
    public class Pub
    {
        /// <summary>
        /// Success and error codes returned as strings; GetBPErr builds error text on top of
        /// BP_ERR.
        /// </summary>
        public const string BP_OK = "0";  //接口返回的OK;
        public const string BP_ERR = "-1"; //接口返回的Error;

        /// <summary>
        /// Header sizes in bytes, with the Lua variant one byte longer than the plain one.
        /// </summary>
        public const byte MSG_HEAD_SIZE = 4;
        public const byte LUAMSG_HEAD_SIZE = 5;

        internal const ushort GAME_ID_GUANDAN       = 213;
        internal const ushort GAME_ID_XLCH          = 214; //西兰花
        public const int GAME_ID_SHOWHAND           = 215; //梭哈
        internal const ushort GAME_ID_NJMJ          = 217;
        internal const ushort GAME_ID_TLJ           = 218; //拖拉机:218
        internal const ushort GAME_ID_DDZ           = 230; //斗地主:230

        public const int THREAD_SLEEP_TIME  = 50 ;
        public const int MAX_REPEAT_TIMES   = 1200 ;

        /// <summary>
        /// Cap on ack ids kept per message; both constructors that take ack ids truncate longer
        /// lists to this count.
        /// </summary>
        public const int ACK_CNT_MAX        = 4;

        public const int MAX_MSG_LEN        = 1024;
        /// <summary>
        /// Ten times MAX_MSG_LEN, which is 10240 bytes.
        /// </summary>
        public const int MAX_BUF_LEN        = 10*1024;

        public const int MAX_USER_CNT_OF_ROOM = 400;

        private const string VER            = "V3.2.2";
        /// <summary>
        /// Appends "_D" to the private version, giving "V3.2.2_D".
        /// </summary>
        public const string ELDETO_COMMON_VER = VER + "_D";

        public const byte True      =1;
        public const byte False     =0;

        public const byte TRUE      =1;
        public const byte FALSE     =0;

        public const byte T         =1;
        public const byte F         =0;

        public const byte yes       =1;
        public const byte no        =0;

        public const byte Y         =1;
        public const byte N         =0;

        public const byte UNKNOWN_MSG_ID_MAIN = 0;
        public const byte UNKNOWN_MSG_ID_SUB  = 0;
        public const byte TMPLT_MSG_ID_MAIN   = 18;
        public const byte TMPLT_MSG_ID_SUB    = 54;
        /// <summary>
        /// The template and Python message ids share the pair 18/54, while Lua uses 18/250.
        /// </summary>
        public const byte PYTHON_MSG_ID_MAIN  = 18;
        public const byte PYTHON_MSG_ID_SUB   = 54;
        public const byte LUA_MSG_ID_MAIN     = 18;
        public const byte LUA_MSG_ID_SUB      = 250;

        public const ushort TASK_VER_CURR     = 2;

        public const string KEY_REGISTER_IP_LIST = "KEY_REGISTER_IP_LIST";
        public const string KEY_CENTER_IP_LIST   = "KEY_CENTER_IP_LIST";

        public static bool ForceCreateLog = false;

        internal static string _HostIpFromXml;
        internal static string PROXY_SERVER_IP;
        internal static uint   PROXY_SERVER_IP_DW = 0;
        internal static int    PROXY_SERVER_PORT = 0;
        internal static bool   FILE_CONFIGED = false;
        internal static string CENTER_SERVER_HOST = "center.example";
        internal static int CENTER_SERVER_PORT = 5170;
        /// <summary>
        /// Static initializers run in textual order, so this copies the center host value at type
        /// load; later changes to CENTER_SERVER_HOST do not update it.
        /// </summary>
        internal static string REGISTER_SERVER_IP = CENTER_SERVER_HOST;
        internal static int REGISTER_SERVER_PORT = 5060;
        internal static bool PROXY_IP_PORT_FIXED = false;
        /// <summary>
        /// Game ids listed here count as old games for IsOldGame; only 230 is listed initially.
        /// </summary>
        internal static List<ushort> OldGames = new List<ushort> {GAME_ID_DDZ};

        internal static string GetBPErr(object errorCode)
        {
            // Joins BP_ERR and the code with a space, so GetBPErr(42) gives "-1 42".
            return string.Format("{0} {1}", BP_ERR, errorCode);
        }

        /// <summary>
        /// String arguments bind to this overload instead of the object one, and the output format
        /// is the same.
        /// </summary>
        internal static string GetBPErr(string errorCode)
        {
            return string.Format("{0} {1}", BP_ERR, errorCode);
        }

        internal static string GetFlagIntValue(EM_ERROR_FLAG flag)
        {
            // Returns the enum's underlying integer as text rather than its name.
            return ((int)flag).ToString();
        }

        internal static bool IsOldGame
        {
            get {
                // With the default GAME_ID of 270 this is false, and it becomes true only after
                // GAME_ID is set to a listed id such as 230.
                bool isOldGame = OldGames.Contains(GAME_ID);
                Debugger.LogTime("<x>gameId={0}, isOldGame={1}", GAME_ID, isOldGame);
                return isOldGame;
            }
        }

        [Serializable]
        public struct TMsgIds
        {
            public byte idMain;
            public byte idSub;
            public bool isCustomed; 
            public uint idRes; 

            public override string ToString()
            {
                Pub.TMsgTypeDelegate tmd;
                // Looks up the registered type delegate for these ids so the text can name its
                // message type.
                Dicts.Singleton.GetTypeFromIds(this, out tmd);
                // Ids print as two hex digits each, so main 18 and sub 54 appear as "0x12--36".
                string strType = string.Format("{0}: 0x{1:X2}--{2:X2} {3}", base.ToString(), idMain, idSub, tmd.type);
                return strType;
            }

            public TMsgIds(byte idMain, byte idSub, bool isCustomed = false, uint idRes = 0)
            {
                this.idMain      = idMain;
                this.idSub       = idSub;
                this.idRes       = idRes;
                this.isCustomed  = isCustomed;
            }

            public static bool operator == (TMsgIds ids1, TMsgIds ids2)
            {
                return ids1.idMain     == ids2.idMain
                        && ids1.idSub       == ids2.idSub
                        && ids1.isCustomed  == ids2.isCustomed
                        && ids1.idRes       == ids2.idRes
                        ;
            }

            public static bool operator != (TMsgIds ids1, TMsgIds ids2)
            {
                // Exact negation of ==, so a difference in any one of the four fields makes two
                // ids unequal.
                return ids1.idMain     != ids2.idMain
                        || ids1.idSub       != ids2.idSub
                        || ids1.isCustomed  != ids2.isCustomed
                        || ids1.idRes       != ids2.idRes
                        ;
            }

            public override bool Equals(object obj)
            {
                // Null and boxed values of other types are never equal to an id.
                if (object.ReferenceEquals(obj, null) || !(obj is TMsgIds))
                {
                    return false;
                }
                TMsgIds item = (TMsgIds)obj;
                return item == this;
            }

            public override int GetHashCode()
            {
                // Packs main, sub and the custom flag into the top three bytes and XORs in idRes;
                // main 18, sub 54, not custom, idRes 0 gives 0x12360000.
                return (int)(((idMain<<24) + (idSub<<16) + ((isCustomed?1:0)<<8)) ^ idRes);
            }

        }

        [Serializable]
        public class CMsgIdsComparer : IEqualityComparer<TMsgIds>
        {
            public bool Equals(TMsgIds x, TMsgIds y)
            {
                return x == y;
            }

            public int GetHashCode(TMsgIds obj)
            {
                return obj.GetHashCode();
            }
        }

        [Serializable]
        public class CMsgIds
        {
            public TMsgIds ids;
            public CMsgIds(byte idMain, byte idSub, bool isCustomed = false, uint idRes = 0)
            {
                ids = new TMsgIds(idMain, idSub, isCustomed, idRes);
            }
        }

        [Serializable]
        public class TMsgTypeDelegate
        {
            public System.Type          type;
            public AckMsgHandler    handler;
            public TMsgIds[]    m_ackMsgIdsAry;

            /// <summary>
            /// Copies type and handler and gives this instance its own new ack array, so later
            /// writes to the source array do not reach it; the source array must not be null, which
            /// rules out a source built with the parameterless constructor.
            /// </summary>
            public TMsgTypeDelegate Assign(TMsgTypeDelegate src)
            {
                this.type = src.type;
                this.handler = src.handler;
                this.m_ackMsgIdsAry = null;
                this.m_ackMsgIdsAry = new TMsgIds[src.m_ackMsgIdsAry.Length];
                src.m_ackMsgIdsAry.CopyTo(this.m_ackMsgIdsAry, 0);
                return this;
            }

            public TMsgTypeDelegate()
            {
                type   = null;
                handler = null;
                m_ackMsgIdsAry = null;
            }

            public TMsgTypeDelegate(System.Type type, AckMsgHandler handler, params TMsgIds[] ackMsgIdsAry)
            {
                this.type = type;
                this.handler = handler;
                // Keeps at most ACK_CNT_MAX ack ids: six ids passed in leave the first four.
                int cnt = ackMsgIdsAry.Length < ACK_CNT_MAX ? ackMsgIdsAry.Length : ACK_CNT_MAX;
                m_ackMsgIdsAry = new Pub.TMsgIds[cnt];
                Array.Copy(ackMsgIdsAry, m_ackMsgIdsAry, cnt);
            }

        }

        [Serializable]
        public class TMsgNameIds
        {
            public string name;
            public TMsgIds ids;
            public AckMsgHandler handler;
            public TMsgIds[] m_ackMsgIdsAry;

            public TMsgNameIds(string name, byte idMain, byte idSub, bool isCustomed = false, AckMsgHandler handler = null, params TMsgIds[] ackMsgIdsAry)
            {
                this.name = name;
                ids = new TMsgIds(idMain, idSub, isCustomed);
                this.handler = handler;

                int cnt = ackMsgIdsAry.Length < ACK_CNT_MAX ? ackMsgIdsAry.Length : ACK_CNT_MAX;
                m_ackMsgIdsAry = new TMsgIds[cnt];
                Array.Copy(ackMsgIdsAry, m_ackMsgIdsAry, cnt);

            }

        }


        public interface IPackMsgBody
        {
            byte[] Pack(out CMsgIds ids, out int bodyLen, byte[] data = null);
            object Unpack(byte[] data, int len, int offset = 0);
        }

        public interface IPackBySelf
        {
            int PackMe(byte[] data);
        }

        [Serializable]
        public class MsgCmdItem
        {
            TMsgIds m_ids;
            TMsgTypeDelegate m_mtd;
            private EventWaitHandle m_event = new AutoResetEvent(false);
            public bool[] m_ackMsgOk;
            private SyComPacker m_packer = SyComPacker.Singleton;

            public MsgCmdItem(TMsgIds ids
                    , TMsgTypeDelegate mtd
                    )
            {
                this.m_ids = ids;
                // Copies through Assign so the item keeps its own ack array, and the ack flag
                // array below gets the same length.
                this.m_mtd = new TMsgTypeDelegate().Assign(mtd);
                this.m_ackMsgOk = new bool[mtd.m_ackMsgIdsAry.Length];
            }

            ~MsgCmdItem()
            {
                // Signals the event when the object is finalized.
                Interrupt();
            }

            public void Interrupt()
            {
                // An AutoResetEvent lets one later wait through per Set and then resets itself.
                m_event.Set();
            }

            public bool SendMsg(object msg, out int ms)
            {
                int bms;
                // Stores only the millisecond-of-second part of the clock, so ms is a difference
                // of two values in the range 0 to 999.
                bms = DateTime.Now.Millisecond;
                //  SendMsg
                m_packer.SendMsg(msg);
                ms = 0;
                // WaitOne(0) polls without blocking; each earlier Set or Interrupt lets one pass
                // through the loop, and with no pending signal the loop body never runs and ms
                // stays 0.
                while (m_event.WaitOne(0))
                {
                    ms = DateTime.Now.Millisecond - bms;
                }

                // Every path returns true.
                return true;
            }

        }

        [Serializable]
        public class MsgAckTimeout
        {

        }

        [Serializable]
        public class MsgCmdSequence
        {
            Queue<MsgCmdItem> m_queue = new Queue<MsgCmdItem>();

            public object SendCmd(object msg)
            {
                int ms;
                // Dequeues and sends through each item until the queue is empty, so one call
                // consumes every queued item; it stops early and returns a MsgAckTimeout only if
                // an item reports failure, leaving the rest queued.
                while (!this.isEmpty)
                {
                    if (!next.SendMsg(msg, out ms))
                    {
                        return new MsgAckTimeout();
                    }
                }
                return null;
            }

            public int Add(MsgCmdItem item)
            {
                m_queue.Enqueue(item);
                // Returns the queue length after adding, so the first Add returns 1.
                return m_queue.Count;
            }

            private bool isEmpty
            {
                get
                {
                    return m_queue.Count <= 0;
                }
            }

            private MsgCmdItem next
            {
                get
                {
                    if (this.isEmpty)
                    {
                        return null;
                    }
                    // Dequeue removes the item, so reading this property changes the queue.
                    return m_queue.Dequeue();
                }
            }

        }

        public enum SocketResult
        {
            OK = 0
            ,CONNECTING
            ,ERR_NOT_CONNECTED
            ///<summary>发送/接受/连接/解析失败.</summary>
            ,ERR1
            ///<summary>收到消息, 服务器端返回错误.</summary>
            ,ERR2
            ,ERR_STEP1 = ERR1
            ,ERR_ON_RECEIVE = ERR2 + 1
            ,ERR_ON_SEND 
            ,ERR_CONN_TIMEOUT 
            ,ERR_CONN_EXCEPTION 
        };

        private static ushort mGameId = 270;
        public static ushort GAME_ID
        {
            internal set{
                mGameId = value;
                // Setting the game id also recomputes PACK_GAME_MSGS, which is true only for game
                // 213.
                PACK_GAME_MSGS = (mGameId == GAME_ID_GUANDAN );
                Debugger.LogTime("===GameID:{0}, PACK_GAME_MSGS: {1}", mGameId, PACK_GAME_MSGS);
            }
            get{ return mGameId; }
        }
        internal static bool PACK_GAME_MSGS = false;

        private static uint  mClientVersionUint = 20160701;
        public static uint ClientVersionUint
        {
            internal set{ mClientVersionUint = value; }
            get{ return mClientVersionUint; }
        }


        /// <summary>
        /// 设置: 中心/注册 服务器IP:Port
        /// </summary>
        /// <param name="CTS_host">中心服务器（Central Transfer Server）的Host</param>
        /// <param name="CTS_port">中心服务器（Central Transfer Server）的Port</param>
        /// <param name="REG_host">注册服务器的Host</param>
        /// <param name="REG_port">注册服务器的Port</param>
        public static void SetSvrIpPort(string CTS_host, int CTS_port, string REG_host, int REG_port, ushort gameId, string channel, uint clientVersionUint = 20160701)
        {
            // Client version and channel are stored even when a config file has already set the
            // servers.
            ClientVersionUint = clientVersionUint;
            ChannelName =  channel;

            // A loaded config file takes precedence, so the host, port and game id arguments are
            // ignored and only the current values are logged.
            if (FILE_CONFIGED)
            {
                Debugger.LogTime("  Read Config.txt: SvrIp {0}:{1}, {2}:{3}, gameId:{4}",
                        CENTER_SERVER_HOST, CENTER_SERVER_PORT,
                        REGISTER_SERVER_IP, REGISTER_SERVER_PORT, GAME_ID
                    );

                return;
            }
            // NO CONFIG FILE !!!
            Debugger.LogTime("  SetSvrIpPort  {0}:{1}, {2}:{3}", CTS_host, CTS_port, REG_host, REG_port);
            CENTER_SERVER_HOST   = CTS_host;
            CENTER_SERVER_PORT   = CTS_port;
            REGISTER_SERVER_IP   = REG_host;
            REGISTER_SERVER_PORT = REG_port;
            // Goes through the GAME_ID setter, so PACK_GAME_MSGS is refreshed as well.
            GAME_ID = gameId;
        }

        /// <summary>
        /// 指定Proxy的IP/Port，会强制使用 Proxy
        /// 不使用指定的IP/Port，不强制使用 Proxy.
        /// </summary>
        /// <param name="ip">代理服务器IP,如果不指定,将强制使用 CENTER_SERVER.</param>
        /// <param name="port">代理服务器Port, 如果不指定,将强制使用 CENTER_SERVER.</param>
        public static void SetProxyIpPort(string ip = "", int port = 0)
        {
            // As in SetSvrIpPort, a loaded config file keeps its proxy settings and the arguments
            // are dropped.
            if (FILE_CONFIGED)
            {
                Debugger.LogTime("  Read Config.txt: PROXY {0}:{1} (force:{2})",
                        PROXY_SERVER_IP, PROXY_SERVER_PORT, PROXY_IP_PORT_FIXED
                    );
                return;
            }

            Debugger.LogTime("  FORCE_PROXY   {0}:{1}", ip, port);
            // Both a non-empty ip and a positive port are needed to fix the proxy; otherwise only
            // the fixed flag is cleared and the previous IP and port values stay in place.
            if(ip != "" && port > 0)
            {
                PROXY_SERVER_IP     = ip;
                PROXY_SERVER_PORT   = port;
                PROXY_IP_PORT_FIXED = true;
            }
            else
            {
                PROXY_IP_PORT_FIXED = false;
            }
        }

        internal static string GetServer()
        {
            return CENTER_SERVER_HOST;
        }


        /// <summary>
        /// Picks the endpoint to connect to: a remembered one when it is still valid for today,
        /// otherwise the configured center server.
        /// </summary>
        internal static void GetCurrentIpPort(out string ip, out int port)
        {
            // QUICK connect by memory
            ip = CENTER_SERVER_HOST;
            port = CENTER_SERVER_PORT;
            DateTime now = DateTime.Now;
            int hour = now.Hour;
            // Between 02:00 and 03:59 local time the remembered endpoint is reset and the center
            // host and port are returned unchanged.
            if(hour >= 2 && hour < 4)//夜里还原
            {
                CurrentIpPort.Reset();
                return;
            }
            string filename = "";
            // The stored endpoint may overwrite ip and port through the ref parameters.
            CurrentIpPort.GetValue(ref ip, ref port, ref filename);

            // A remembered endpoint dated another day is invalidated, and the caller gets the
            // center server again.
            if(! CurrentIpPort.ValidDateIsToday())
            {
                CurrentIpPort.ValidDate     = "";
                CurrentIpPort.ValidFlag     = false;// false is the default value
                ip = CENTER_SERVER_HOST; // restore server ip and port to original one !
                port = CENTER_SERVER_PORT;
            }
            Debugger.Log("=-=> GetCurrentIpPort({0}, {1})", ip, port);


        }

        internal static void SetCurrentIpPort(string ip, int port)
        {
            Debugger.Log("=-=> SetCurrentIpPort({0}, {1})", ip, port);
            CurrentIpPort.SetValue(ip, port);
        }

        internal static void SetCurrentIpPort(TIpPort ipPort)
        {
            Debugger.Log("=-=> SetCurrentIpPort({0})", ipPort);
            CurrentIpPort.SetValue(ipPort.ip, ipPort.port);
        }
        /// <summary>
        /// One slot per provider, with four entries; SetIPs and GetIPs always handle exactly four.
        /// </summary>
        public static bool UseHostConfig { get; set; }
        private static bool ConnectUseIP = true;
        private static bool LastConnectSuccess = true;
        public static string[] IPs = new string[] {"x0", "x1", "x2", "x3"};
        public static string ChannelName = "examplechannel";
        private static TIpPort CurrentIpPort = new TIpPort();

        /// <summary>
        /// On Wi-Fi the IP is ignored; otherwise the current provider's numeric value picks the
        /// slot, so only values 0 to 3 have one.
        /// </summary>
        internal static void SetConnectIP(string ip)
        {
            Debugger.Log(">>> SetConnectIP( {0} )", ip);
            if(NetType == EM_NET_TYPE.WIFI)
            {
                return;
            }
            IPs[(int)ProviderType] = ip;
        }

        internal static void SetConnectResult(bool result)
        {
            Debugger.Log(">>> SetConnectResult( {0} )", result);
            LastConnectSuccess = result;    
        }

        public static string GetIPs()
        {
            // Joins the four slots with ';', the same format SetIPs parses.
            string strIApS = string.Format("{0};{1};{2};{3}", IPs[0], IPs[1], IPs[2], IPs[3]);
            Debugger.Log(">>> GetIPs(): {0}.", strIApS);
            return strIApS;
        }

        public static void SetIPs(string strIPs)
        {
            Debugger.Log(">>> SetIPs( {0} )", strIPs);
            if(string.IsNullOrEmpty(strIPs))
            {
                return;
            }
            // For "a;b;c;d;e" the first four parts are copied; fewer than four parts are logged
            // and leave IPs as they are.
            string[] asIPs = strIPs.Split(new char[]{';'});
            if(asIPs.Length < 4)
            {
                Debugger.LogTimeErr(">>> SetIPs() cnt={0}, (IPs.Length must >= 4 !)", asIPs.Length);
                return;
            }
            Array.Copy(asIPs, IPs, 4); //[ip,T,H,I]
        }

        #region //////////  Write Read Value with Key ///////////
        /// <summary>
        /// Registers the storage callbacks behind ReadValueWithKey and WriteValueWithKey; until
        /// this is called, reads return their default and writes are dropped.
        /// </summary>
        public static void RegReadWriteValueWithKey(CbReadValueWithKey cbRead, CbWriteValueWithKey cbWrite)
        {
            mCbReadValue = cbRead;
            mCbWriteValue = cbWrite;
        }
        internal static CbReadValueWithKey mCbReadValue;
        internal static CbWriteValueWithKey mCbWriteValue;
        public static string ReadValueWithKey(string key, string value_default = "")
        {
            if(mCbReadValue != null)
            {
                return mCbReadValue(key, value_default);
            }
            else
            {
                Debugger.Log("mCbReadValue is <null> ! \nNOTE: Did you forget to call \"Pub.RegReadWriteValueWithKey()\"?");
                return value_default;
            }
        }

        public static void WriteValueWithKey(string key, string value)
        {
            if(mCbWriteValue != null)
            {
                mCbWriteValue(key, value);
            }
            else
            {
                Debugger.Log("mCbWriteValue is <null> ! \nNOTE: Did you forget to call \"Pub.RegReadWriteValueWithKey()\"?");
            }
        }
        #endregion //////////  Write Read Value with Key ///////////

        #region Device Info: DEVICE_NUMBER/DEVICE_TYPE/RUNTIME_PLATFORM, LOG_FILE_PATH
        /// <summary>
        /// Holds an MD5 digest of a fixed text until SetDeviceInfo replaces it.
        /// </summary>
        private static string mDeviceNumber = Utils.MD5Encrypt("ThisIsMachinenumber");
        public static string DEVICE_NUMBER{
            get { return mDeviceNumber; }
        }

        private static string mDeviceType = "ThisIsDeviceType";
        public static string DEVICE_TYPE{
            get { return mDeviceType; }
        }

        private static string mLogFilePath = "";
        /// <summary>
        /// Computes the path lazily; on web player platforms the switch leaves it empty, so every
        /// read runs it again.
        /// </summary>
        public static string LOG_FILE_PATH
        {
            get {
                if(!string.IsNullOrEmpty(mLogFilePath)) {
                    return mLogFilePath;
                }
                return SetLogFilePath();
            }
        }

        private static RuntimePlatform mRuntimePlatform = RuntimePlatform.Android ;
        public static RuntimePlatform RUNTIME_PLATFORM{
            // Reads Application.platform directly each time, not the value that SetDeviceInfo
            // stores in mRuntimePlatform.
            get { return Application.platform; }
        }
        #endregion //////////  Device Info ///////////

        public static void InitIpList(string strIpListRegister, string strIpListCenter)
        {

        }

        public static void SetDeviceInfo(string deviceNumber, string deviceType)
        {
            mDeviceNumber   = deviceNumber;
            mDeviceType     = deviceType;
            mRuntimePlatform = Application.platform;
            // The log path is set before FileLogger is asked whether a log file exists, and that
            // answer then sets Debugger.LogInfo.
            SetLogFilePath();
            Debugger.LogInfo = FileLogger.LogFileExists();

            Debugger.LogTime("  DN:{0}, DT:{1}, RuntimePlatform:{2}", DEVICE_NUMBER, DEVICE_TYPE, RUNTIME_PLATFORM);

        }

        /// <summary>
        /// if LOG_FILE_PATH not saved, Save it right now on one of log file paths
        /// </summary>
        private static string SetLogFilePath()
        {
            // Android uses /sdcard, desktop players and editors use the desktop folder, iOS uses
            // the persistent data path, and other platforms use a bare file name.
            switch (RUNTIME_PLATFORM) {
            case RuntimePlatform.Android:
                mLogFilePath = "/sdcard";
                break;
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                Debugger.LogInfo = false;

                break;
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXPlayer:
                mLogFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                break;
            case RuntimePlatform.IPhonePlayer:
                mLogFilePath = Application.persistentDataPath;
                break;
            default:
                mLogFilePath = "eldeto.common.log.txt";
                break;
            }

            return mLogFilePath;
        }

        #region Net Provider & NetType
        /// <summary>
        /// Each flag records whether the last assignment to its value changed it; the initial true
        /// makes the first check report a change even before any callback has run.
        /// </summary>
        private static bool IsChangedNetType = true;
        private static bool IsChangedProviderType = true;
        private static bool IsChangedWifiProviderType = true;
        /// <summary>
        /// 网络类型: EM_NET_TYPE
        /// </summary>
        private static EM_NET_TYPE mNetType     = EM_NET_TYPE.NONE ; //default: NONE.
        public static EM_NET_TYPE NetType {
            get { return mNetType; }
            internal set {
                {
                    // Compared against the old value before it is overwritten, so assigning the
                    // same value twice clears the flag.
                    IsChangedNetType = !(mNetType == value);
                }
                mNetType = value;
            }
        }

        /// <summary>
        /// <para>运营商类型: EM_PROVIDER_TYPE.</para>
        /// WiFi : UNICOM = 111, MOBILE, TELECOM, IDC,  HK, OVERSEA ;<para></para>
        /// NotWiFi : UNICOM = 1, MOBILE, TELECOM, IDC,  HK, OVERSEA ;
        /// </summary>
        private static EM_PROVIDER_TYPE mProviderType = EM_PROVIDER_TYPE.NONE ; //default: NONE.
        public static EM_PROVIDER_TYPE ProviderType {
            get { return mProviderType; }
            internal set {
                {
                    IsChangedProviderType = !(mProviderType == value);
                }
                mProviderType = value;
            }
        }

        private static void SetNetProvider(EM_NET_TYPE netType, EM_PROVIDER_TYPE providerType, EM_PROVIDER_TYPE wifiProviderType)
        {
            Debugger.LogTime("SetNetProvider({0}, {1}, {2})", netType, providerType, wifiProviderType);
            NetType = netType;
            // On Wi-Fi the provider slot takes the Wi-Fi provider, so ProviderType can hold the
            // 100-based values from SetWifiProvider.
            ProviderType = netType == EM_NET_TYPE.WIFI ? wifiProviderType : providerType;
            WifiProvider = wifiProviderType;
        }

        #region //////////// Net Provider & NetType for Wifi ////////////

        public static void RegDelegateForGetNetProvider(CbGetNetProviderType cbGetNetType, CbGetNetProviderType cbGetProvider)
        {
            mCbGetNetType = cbGetNetType;
            mCbGetProvider = cbGetProvider;
        }
        private static CbGetNetProviderType mCbGetNetType = null;
        private static CbGetNetProviderType mCbGetProvider = null;

        /// <summary>
        /// 检查Net/Provider，如果改变则重连服务器
        /// </summary>
        /// <value><c>true</c> if net provider changed; otherwise, <c>false</c>.</value>
        public static bool NetProviderChanged
        {
            get
            {
                // Without both callbacks the check reports a change, so callers treat the network
                // as changed.
                if(mCbGetNetType == null || mCbGetProvider == null) {
                    Debugger.LogTimeErr("xxx CbGetNetType/CbGetProvider can NOT found !!!");
                    return true;
                }
                // Passes the current Wi-Fi provider back in, which clears its changed flag; the
                // result then depends on the net type and provider changes plus any
                // SetWifiProvider change since the last check, so a second call with the same
                // callback values returns false.
                SetNetProvider((EM_NET_TYPE)mCbGetNetType() , (EM_PROVIDER_TYPE)mCbGetProvider(), WifiProvider);
                return IsChangedNetType || IsChangedProviderType || IsChangedWifiProviderType;
            }
        }

        private static EM_PROVIDER_TYPE mWifiProvider = EM_PROVIDER_TYPE.NONE ; //Provider for wifi.
        private static EM_PROVIDER_TYPE WifiProvider {
            get { return mWifiProvider; }
            set {
                Debugger.Log("WIFI Provider: {0}", value);
                {
                    IsChangedWifiProviderType = !(mWifiProvider == value);
                }
                mWifiProvider = value;
            }
        }

        /// <summary>
        /// 根据 ISP id 设置 WiFi 运营商
        /// </summary>
        /// <param name="id">匹配的id</param>
        /// <param name="ispIds">ISP id 列表, 寻找与 id 相同的item.</param>
        public static EM_PROVIDER_TYPE SetWifiProvider(int id, params int[] ispIds)
        {
            Debugger.LogTime("-==- SetWifiProvider({0}; {1})", id, Utils.AryToString(ispIds, false));
            // An empty id list maps to provider 0.
            if(ispIds.Length <= 0) { ///< no ISP_ID specified
                int r = 0;
                WifiProvider = (EM_PROVIDER_TYPE)r;
                return (EM_PROVIDER_TYPE)r;
            }

            for (int i = 0; i < ispIds.Length; i++) {
                if(id == ispIds[i]){
                    // The match position is offset by 100: id 7 with list {3, 7} matches at index
                    // 1 and yields 101; no match yields 0.
                    int r = 100 + i;
                    WifiProvider = (EM_PROVIDER_TYPE)r;
                    return (EM_PROVIDER_TYPE)r;
                }
            }

            int rr = 0;
            WifiProvider = (EM_PROVIDER_TYPE)rr;
            return (EM_PROVIDER_TYPE)rr;
        }

        #endregion //////////// Net Provider & NetType for Wifi ////////////

        #region //////////// IsSplitSpecialInput ////////////
        public static void RegDelegateForSplitSpecialInput(CbIsFlag cbIsFlag)
        {
            Debugger.LogTime("RegDelegateForSplitSpecialInput: {0}", cbIsFlag);
            mCbIsSplitSpecialInput = cbIsFlag;
        }
        private static CbIsFlag mCbIsSplitSpecialInput = null;
        internal static bool IsSplitSpecialInput
        {
            // Reports false when no callback is registered.
            get { return mCbIsSplitSpecialInput != null && mCbIsSplitSpecialInput(); }
        }
        #endregion //////////// IsSplitSpecialInput ////////////

        #endregion Net Provider & NetType

    }

}
