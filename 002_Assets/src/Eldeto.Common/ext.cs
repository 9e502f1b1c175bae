/*
 * Defines fixed- and variable-length packets for a match server, together with RootModule, which
 * ties connection callbacks and message dispatch to the shared SyComPacker. Each packet's byte
 * layout is the order of its packField/unpackField calls, not the order in which its fields are
 * declared. Outgoing objects pass through SendMsg, which sends only types registered in Dicts
 * through RegisterMsg. Incoming decoded messages reach MessageHandler, which tries the subclass's
 * HandleMessages first and then the chain of UI delegates. Undecoded data takes the same two steps
 * through MessageUnknownHandler.
 */
using System;

namespace Eldeto.Common
{
    // 均在 aliance server
    // strug from net
    #region class MatchSvr_UserSignUpInfo_Update_Ret

    public class MatchSvr_UserSignUp_Info : BasePacker
    {
        // 后台版本与实际版本定义不一致！按照实际的写
        public const int _SIZE = 267;

        /// <summary>
        /// Fixed-size byte buffers that travel on the wire as they are; the string properties below
        /// decode them as UTF-8 and copy strings into them. Summed with the two ints, the field
        /// sizes give _SIZE: 4 + 4 + 16 + 97 + 49 + 97 = 267.
        /// </summary>
        private byte[] sPhone = new byte[16];
        private byte[] sName = new byte[48 * 2 + 1];  // MAX_NAME_LEN
        private byte[] sCity = new byte[24 * 2 + 1];  // MAX_CITY_LEN
        private byte[] sCitySub = new byte[48 * 2 + 1];

        public uint wdUserID; // userid 注意堆栈是按64bit对齐的。所以会有大量填充，不要轻易改顺序或类型否则不知道内存有多大

        public int iGameid;  // 478|479

        public string Phone
        {
            get { return Utils.Utf8BytesToUtf8String(sPhone); }
            set { Utils.ArrayCopy(value, sPhone); }
        }
        public string Name
        {
            get { return Utils.Utf8BytesToUtf8String(sName); }
            set { Utils.ArrayCopy(value, sName); }
        }
        public string City
        {
            get { return Utils.Utf8BytesToUtf8String(sCity); }
            set { Utils.ArrayCopy(value, sCity); }
        }
        public string CitySub
        {
            get { return Utils.Utf8BytesToUtf8String(sCitySub); }
            set { Utils.ArrayCopy(value, sCitySub); }
        }

        /// <summary>
        /// Writes both ints before the four buffers, even though the buffers are declared first,
        /// and unpackMsgBody reads them in the same order. Reordering the calls in either method
        /// changes the wire layout for both sides.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(wdUserID);
            packField(iGameid);
            packField(sPhone);
            packField(sName);
            packField(sCity);
            packField(sCitySub);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out wdUserID);
            unpackField(out iGameid);
            unpackField(sPhone);
            unpackField(sName);
            unpackField(sCity);
            unpackField(sCitySub);
        }

        public MatchSvr_UserSignUp_Info()
        { }

        /// <summary>
        /// Sets the fields through the properties, so each string is copied into its fixed buffer
        /// and not stored by reference.
        /// </summary>
        public MatchSvr_UserSignUp_Info(uint uid, int gameId, string phone, string name, string city, string citySub)
        {
            this.wdUserID = uid;
            this.iGameid = gameId;
            this.Phone = phone;
            this.Name = name;
            this.City = city;
            this.CitySub = citySub;
        }

        public override string ToString()
        {
            return string.Format("{0}: wdUserID={1}, iGameid={2}, Phone={3}, Name={4}, City={5}, CitySub={6}",
                base.ToString(), wdUserID, iGameid, Phone, Name, City, CitySub);
        }
    }
    /// <summary>
    /// Has an unpackMsgBody but no packMsgBody, so it is only decoded. _SIZE is two 4-byte ints
    /// plus the 97-byte error buffer, 8 + 97 = 105.
    /// </summary>
    public class MatchSvr_UserSignUpInfo_Update_Ret : BasePacker
    {
        // 后台版本与实际版本定义不一致！按照实际的写
        public const int _SIZE = 8 + (48 * 2 + 1); // wdUserID + iRet + sErrorInfo
        private byte[] sErrorInfo = new byte[48 * 2 + 1];
        public uint wdUserID; // userid 注意堆栈是4bytes对齐的。所以会有大量填充，不要轻易改顺序或类型否则不知道内存有多大
        public int iRet; // 0-成功 其它-中国汉字错误字符串

        enum EM_RET
        {
            eRet_Success = 0,
            eRet_Fast = 1,
        }

        /// <summary>
        /// Only iRet == 0 counts as success; any other value, including eRet_Fast (1), reports
        /// failure.
        /// </summary>
        public bool Success
        {
            get { return iRet == (int)EM_RET.eRet_Success; }
        }
        public string ErrorInfo
        {
            // On success the buffer is not decoded and "OK" is returned, so sErrorInfo is read
            // only when iRet is non-zero.
            get { return Success ? "OK" : Utils.Utf8BytesToUtf8String(sErrorInfo); }
        }


        /// <summary>
        /// Reads the reply as wdUserID, iRet and then sErrorInfo, which is not the order the fields
        /// are declared in.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out wdUserID);
            unpackField(out iRet);
            unpackField(sErrorInfo);
        }

        public override string ToString()
        {
            return string.Format("{0}: wdUserID={1}, iRet={2}({3}), sErrorInfo={4}",
                base.ToString(), wdUserID, iRet, Success ? "v" : "x", ErrorInfo);
        }

    }

    #endregion

    // 在字段前给字段赋予默认值

    /// <summary>   send. </summary>
    public class MatchSvr_HonorRoom_Req : BasePacker
    {
        /// <summary>
        /// The three 4-byte ints packed below, 3 × 4 = 12.
        /// </summary>
        public const int _SIZE = 12; // uid, gameId, unknown
        public uint dwUserID; // userId
        public int gameID;    // 请求不会加密，所以不需要用ushort
        public int iReserved1;

        /// <summary>
        /// Has a packMsgBody but no unpackMsgBody, so it is only encoded; iReserved1 is zeroed by
        /// the constructor and sent as 0.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(gameID);
            packField(iReserved1);
        }

        public MatchSvr_HonorRoom_Req(uint uid, int gameId)
        {
            this.dwUserID = uid;
            this.gameID = gameId;
            this.iReserved1 = 0;
        }

        public override string ToString()
        {
            return string.Format("{0}: dwUserID={1}, gameID={2}, iReserved1={3}",
               base.ToString(), dwUserID, gameID, iReserved1);
        }

    }

    /// <summary>   recive. </summary>
    public class HonorRoom_UnitData : ISelfSize
    {
        private UInt16 matchNameLen;
        private byte[] strMatchName;
        private UInt16 timeLen;
        private byte[] strTime;

        /// <summary>
        /// Size as laid out on the wire: each string takes a 2-byte length prefix plus its bytes. A
        /// 10-byte name and a 19-byte time give 2 + 10 + 2 + 19 = 33.
        /// </summary>
        public int GetSize()
        {
            return 2 + matchNameLen + 2 + timeLen;
        }

        internal string MatchName { get { return Utils.Utf8BytesToUtf8String(this.strMatchName); } }

        internal string MatchTime { get { return Utils.Utf8BytesToUtf8String(this.strTime); } }

        public HonorRoom_UnitData() { }

        /// <summary>
        /// Both reads share offset, so the time field is parsed starting right after the name's
        /// length and bytes; swapping the two calls would misread the data.
        /// </summary>
        public HonorRoom_UnitData(byte[] data, int dataLen)
        {
            int offset = 0;
            BasePacker.UnpackLenAndData(data, ref offset, ref this.matchNameLen, ref this.strMatchName);
            BasePacker.UnpackLenAndData(data, ref offset, ref this.timeLen, ref this.strTime);
        }
    }

    public class HonorRoom_Unit : VarUnitDataContainer<HonorRoom_UnitData>, ISelfSize
    {
        /// <summary>
        /// Four 4-byte ints plus a 768-byte region, 16 + 768 = 784.
        /// </summary>
        public const int _SIZE = 4 + 4 + 4 + 4 + 768;

        public int iRank; // 当前奖牌等级
        public int iPicId; // 图片序号
        public int iReserved1; // 预留
        public int iReserved2; // 预留

        public override int GetSize ()
        {
            // The 16 bytes are the four ints read first in unpackMsgBody, and the unit data's own
            // length-prefixed size is added to them.
            return 16 + UnitData.GetSize ();
        }

        protected override void unpackMsgBody()
        {
            unpackField(out iRank);
            unpackField(out iPicId);
            unpackField(out iReserved1);
            unpackField(out iReserved2);

            // The four ints are read first; everything after them goes into the inherited buff.
            unpackField(buff);
        }

        /// <summary>
        /// Both names forward to UnitData, which decodes its stored UTF-8 bytes on each read.
        /// </summary>
        public string MatchName { get { return UnitData.MatchName; } }

        public string MatchTime { get { return UnitData.MatchTime; } }

        public override string ToString()
        {
            return string.Format("{0}: iRank={1}, iPicId={2}, iReserved1={3}, iReserved2={4}, MatchName={5}, MatchTime={6}",
                base.ToString(), iRank, iPicId, iReserved1, iReserved2, MatchName, MatchTime);
        }

    }    

    public class MatchSvr_HonorRoom_List_Resp : HeadBodyTail<HonorRoom_Unit>
    {
        public const int _SIZE = 1024;

        public uint dwUserID; // userId
        public int iRank1Count; // 金牌数量
        public int iRank2Count; // 银牌数量
        public int iRank3Count; // 铜牌数量

        public int iTotalCount;

        /// <summary>
        /// Reads five 4-byte header ints, then the inherited flag and bNum, and then the remaining
        /// bytes into buff for the HonorRoom_Unit entries.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out dwUserID);
            unpackField(out iRank1Count);
            unpackField(out iRank2Count);
            unpackField(out iRank3Count);
            unpackField(out iTotalCount);

            unpackField(out flag);
            unpackField(out bNum);
            unpackField(buff);
        }

        public override string ToString ()
        {
            return string.Format("{0}: dwUserID={1}, iRank1Count={2}, iRank2Count={3}, iRank3Count={4}, iTotalCount={5}",
                base.ToString(), dwUserID, iRank1Count, iRank2Count, iRank3Count, iTotalCount);
        }

    }    

    #region RootModule

    /*
     * 1.网络的具体实现：具体的消息处理等应当在子Modle中实现
     * 2.网络处理的最终结果都通过MsgHandler交由调用者，调用者无需管理子Model，通过处理回调消息即可
     */
    public class RootModule
    {
        /// <summary>
        /// Set only by the parameterless constructor; the constructor that takes callbacks leaves
        /// it unassigned.
        /// </summary>
        public readonly RootModule Singleton;

        private System.Threading.Timer m_timer;
        private readonly System.Threading.AutoResetEvent m_areStop = new System.Threading.AutoResetEvent(false); // 开始或结束时为true
        private readonly System.Threading.AutoResetEvent m_areResult = new System.Threading.AutoResetEvent(false); // 执行结果后设置为true

        /// <summary>
        /// Both refer to process-wide singletons, so every RootModule instance shares one
        /// connection and one message dictionary.
        /// </summary>
        internal SyComPacker m_packer = SyComPacker.Singleton;
        internal Dicts m_dicts = Dicts.Singleton;

        private CbOnConnect m_onConnect;
        private CbOnDisconnect m_onDisconnect;
        private CbOnSendOk m_onSendOk;
        private CbOnError m_onError;

        /// <summary>
        /// Starts as a delegate that always returns true rather than null, so SendMsg can invoke it
        /// directly without a null check.
        /// </summary>
        protected MsgHandler m_msgHandlerUI = (_1, _2, _3) => true;
        protected MsgHandlerUnknown m_msgHandlerUnknownUI;

        public RootModule()
        {
            m_onError = null;
            m_onSendOk = null;
            m_onConnect = null;
            m_onDisconnect = null;
            // Hooks this instance into the shared packer so that decoded and undecoded incoming
            // data reach MessageHandler and MessageUnknownHandler.
            m_packer.RegisterMsgHandler(MessageHandler, MessageUnknownHandler);
            Singleton = this;
        }

        /// <summary>
        /// Passes obj straight to the UI delegates and skips the HandleMessages override.
        /// </summary>
        public void UploadToUI(byte idMain, byte idSub, object obj)
        {
            HandleUiMessages(idMain, idSub, obj);
        }

        public RootModule(CbOnError onError, CbOnSendOk onSendOk = null, CbOnConnect onConnect = null, CbOnDisconnect onDisconnect = null)
        {
            m_onError = onError;
            m_onSendOk = onSendOk;
            m_onConnect = onConnect;
            m_onDisconnect = onDisconnect;
            m_packer.RegisterMsgHandler(MessageHandler, MessageUnknownHandler);
        }

        public bool RegisterMsg(string name, Pub.TMsgIds ids, AckMsgHandler handler = null, params Pub.TMsgIds[] ackMsgIdsAry)
        {
            return m_dicts.AddItem(name, ids, handler, ackMsgIdsAry);
        }

        public bool RegisterMsg(string name, byte idMain, byte idSub, bool isUiMsg, AckMsgHandler handler = null, params Pub.TMsgIds[] ackMsgIdsAry)
        {
            // Wraps the raw ids into a TMsgIds and then registers in the same way as the overload
            // above.
            Pub.TMsgIds ids = new Pub.TMsgIds(idMain, idSub, isUiMsg);
            return m_dicts.AddItem(name, ids, handler, ackMsgIdsAry);
        }

        public void UnRegisterMsgHandlers()
        {
            // Resets to the always-true delegate, not to null, which keeps direct invocations of
            // m_msgHandlerUI valid.
            m_msgHandlerUI = ((_1, _2, _3) => true);
            m_msgHandlerUnknownUI = null;
        }

        // 处理构造的消息
        public void RegisterMsgHandler(MsgHandler msgHandler, MsgHandlerUnknown msgHandlerUnknown = null, bool forceUnRegisterOthers = true)
        {
            // By default the chain is reset first, leaving the always-true delegate followed by
            // msgHandler. A multicast bool delegate returns the result of its last target, so
            // msgHandler's result is what callers see.
            if (forceUnRegisterOthers)
                UnRegisterMsgHandlers();
            // A null msgHandler returns here, before msgHandlerUnknown is looked at, so in that
            // case the unknown handler is not added either.
            if (msgHandler == null)
                return;
            if (m_msgHandlerUI == null)
                m_msgHandlerUI = msgHandler;
            else
                m_msgHandlerUI += msgHandler;
            if (msgHandlerUnknown != null)
            {
                if (m_msgHandlerUnknownUI == null)
                    m_msgHandlerUnknownUI = msgHandlerUnknown;
                else
                    m_msgHandlerUnknownUI += msgHandlerUnknown;
            }
        }

        public void RegisterMsgHandlerUnknown(MsgHandlerUnknown msgHandlerUnknown)
        {
            if (msgHandlerUnknown != null)
            {
                if (m_msgHandlerUnknownUI == null)
                    m_msgHandlerUnknownUI = msgHandlerUnknown;
                else
                    m_msgHandlerUnknownUI += msgHandlerUnknown;
            }
        }

        public bool Connect(string host, int port)
        {
            // Returns the packer's result; the uint overload below discards it.
            return m_packer.Connect(host, port, m_onConnect, null, m_onDisconnect, null, m_onSendOk, m_onError);
        }

        public void Connect(uint ip, int port)
        {
            m_packer.Connect(ip, port, m_onConnect, null, m_onDisconnect, null, m_onSendOk, m_onError);
        }

        public void Reconnect(string host, int port, CbOnConnect onConnect = null)
        {
            // An onConnect passed here is used for this reconnect only, and the stored m_onConnect
            // is used when none is given.
            m_packer.Reconnect(host, port, onConnect ?? m_onConnect, null, m_onDisconnect, null, m_onSendOk, m_onError);
        }

        public void Reconnect(uint ip, int port)
        {
            m_packer.Reconnect(ip, port, m_onConnect, null, m_onDisconnect, null, m_onSendOk, m_onError);
        }

        public void Disconnect()
        {
            m_packer.Disconnect();
        }

        public virtual bool SendMsg(object msgObj, int timeout = 100)
        {
            // When offline, sends a synthetic disconnect message with ids 1/255 to the UI handlers
            // and returns false without touching the dictionary.
            if (!SyComPacker.Singleton.Connected)
            {
                m_msgHandlerUI(1, 255, new SCMDisconnectOrHeartMissed(false, 0, SCMDisconnectOrHeartMissed.FailReason.Disconnect));
                return false;
            }
            Pub.TMsgIds ids;
            // A type that was never added through RegisterMsg is logged and rejected here, looked
            // up by its full type name.
            if (!m_dicts.GetMsgIds(msgObj.GetType().FullName, out ids))
            {
                Debugger.Log("ERROR: NOT IN Dictionary! [{0}]", msgObj.GetType().FullName);
                return false;
            }
            // The packer's outcome is not checked, so true only means the message was passed on.
            m_packer.SendMsg(msgObj);

            return true;
        }

        public virtual bool SendMsgUnknown(object obj)
        {
            return m_packer.SendMsgUnknown(obj);
        }

        public void SendData(byte[] data)
        {
            // Sends the whole array; there is no overload for sending part of it.
            m_packer.SendData(data, data.Length);
        }

        public bool SendMsgUnknownStruct(object obj, byte idMain, byte idSub)
        {
            return m_packer.SendMsgUnknownStruct(obj, idMain, idSub);
        }

        //非程序异常时返回false
        public virtual bool HandleMessagesUnknown(byte[] data, int length, int offset = 0, Pub.CMsgIds cids = null)
        {
            return false;
        }

        //非程序异常时返回false
        protected virtual bool HandleMessages(ref byte idMain, ref byte idSub, ref object obj) //true-成功 false-失败
        {
            return false;
        }

        /// <summary>
        /// The UI delegates run first and then the virtual HandleMessages, whose result is
        /// returned. Because the ids are passed by ref, an override can change the ids stored in
        /// cids.
        /// </summary>
        protected bool HandleMessages(Pub.CMsgIds cids, object obj)
        {
            if (cids == null)
                return false;

            HandleUiMessages(cids.ids.idMain, cids.ids.idSub, obj); // 先交给UI层处理，有必要再通知本级处理

            return HandleMessages(ref cids.ids.idMain, ref cids.ids.idSub, ref obj);
        }

        /// <summary>
        /// m_packer is the shared singleton, so finalizing any RootModule disconnects the common
        /// connection and stops MsgCmdManager's tasks.
        /// </summary>
        ~RootModule()
        {
            Disconnect();
            ClearTask();
        }

        protected virtual bool HandleUiMessages(byte idMain, byte idSub, object obj)
        {
            // Uses the result of the last delegate in the chain; it returns false only if the
            // chain has been set to null.
            return m_msgHandlerUI != null && m_msgHandlerUI(idMain, idSub, obj);
        }

        private bool HandleUiMessagesUnknown(byte[] data, int length, int offset = 0, Pub.CMsgIds cids = null)
        {
            return m_msgHandlerUnknownUI != null && m_msgHandlerUnknownUI(data, length, offset, cids);
        }

        /// <summary>
        /// Gives the subclass override the first try. If it returns true, the UI is skipped unless
        /// Debugger._alwaysCallUiMsgHandler is set; a false result or an exception passes the
        /// message to the UI instead.
        /// </summary>
        private bool MessageHandler(byte idMain, byte idSub, object obj)
        {
            Pub.TMsgIds ids = new Pub.TMsgIds(idMain, idSub, false);
            try
            {
                if (HandleMessages(ref idMain, ref idSub, ref obj))
                {
                    if (!Debugger._alwaysCallUiMsgHandler)
                        return true;
                }
            }
            catch (Exception ex)
            {
                // Logs the ids as two hex digits each, so idMain 1 and idSub 10 show as 0x01--0A,
                // and control then continues to the UI handlers.
                Debugger.LogTimeErr("0x{0:X2}--{1:X2} {2}, {3}, {4}", idMain, idSub, obj.GetType(), ex.Message, new System.Diagnostics.StackTrace());
            }
            return HandleUiMessages(idMain, idSub, obj);
        }

        private bool MessageUnknownHandler(byte[] data, int length, int offset = 0, Pub.CMsgIds cids = null)
        {
            // The UI unknown-handler chain runs only when the override declines the data.
            if (HandleMessagesUnknown(data, length, offset, cids))
                return true;
            return HandleUiMessagesUnknown(data, length, offset, cids);
        }

        #region task技术

        /// <summary>
        /// Passes true to MsgCmdManager.StopTask; the finalizer calls this after Disconnect.
        /// </summary>
        public void ClearTask()
        {
            MsgCmdManager.Singleton.StopTask(true);
        }

        #endregion

        private void OnConnect(bool success, Pub.SocketResult errId, string dns = "", string ip = "")
        {
        }

        public void Log(object obj)
        {
            Debugger.Log(obj);
        }


        /// <summary>
        /// Reads and writes the process-wide Debugger.LogInfo flag, so it affects every instance,
        /// not just this module.
        /// </summary>
        public bool LogInfo
        {
            get { return Debugger.LogInfo; }
            set { Debugger.LogInfo = value; }
        }

        public bool Connected { get { return m_packer.Connected; } }
    }
    #endregion
}
