/*
 * A process-wide singleton that drives the client side of a mahjong session. It enters and exits
 * games through the hall and room modules, sends outgoing messages through the hall, and decodes
 * incoming game packets into typed messages. EnterGame must run before SendMsg, DoReady or
 * SendUserChatContent, because it is what fetches the hall and room singletons. The gaming,
 * offline and has-received flags decide whether HandleMaJiangMsg parses a packet, and the game
 * state decides whether SetLastServer remembers a room.
 */
using System;
using Eldeto.Common;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MaJiangGameModule
    {
        public int PrepareWaitSeconds
        {
            get { return m_PrepareWaitSeconds; }
        }
        /// <summary>
        /// Used until HandlePrepareTimeMsg receives a positive timeout from the server.
        /// </summary>
        private int m_PrepareWaitSeconds = 30;

        protected MaJiangGameModule()
        {
        }

        private const int MAX_RECEIVE_NUM = 100;
        /// <summary>
        /// Created eagerly with the class. The protected constructor stops other code from creating
        /// more instances, except through subclasses.
        /// </summary>
        private static MaJiangGameModule s_Instance = new MaJiangGameModule();
        public static MaJiangGameModule Instance
        {
            get { return s_Instance; }
        }

        private HallModule m_Hall = null;
        private RoomModule m_Room = null;

        /// <summary>
        /// True between EnterGame and ExitGame. While it is false, incoming packets are dropped and
        /// IsExiting reports true.
        /// </summary>
        private bool m_IsGaming = false;

        private MjGameStateType m_GameState;
        public MjGameStateType GameState
        {
            get { return m_GameState; }
            set { m_GameState = value; }
        }

        // 是否离线
        private bool m_IsOffline = false;
        public bool IsOffline
        {
            get { return m_IsOffline; }
            set { m_IsOffline = value; }
        }

        // 是否收到过消息. 当 m_IsOffline == true 时, 判断断线前是否收到过网络包, 如果收过, 那么断线后尝试返回, 如果没收到过, 那么断线后尝试重连
        private bool m_HasReceiveMsgs = false;
        public bool HasReceiveMsgs
        {
            get { return m_HasReceiveMsgs; }
            set { m_HasReceiveMsgs = value; }
        }

        // 断线重连时, 从wplobby(或斗地主)传过来的最后进入的房间. 如果是游戏中, 那么进入是为空, 如果是登陆, 那么是从服务器申请的新房间
        public ServerRoom LastServer = null;

        #region 进入游戏
        /// <summary>
        /// Must run before any send, because m_Hall and m_Room start out null.
        /// </summary>
        private void InitModule()
        {
            m_Hall = HallModule.Singleton;
            m_Room = RoomModule.Singleton;
        }
        /// <summary>
        /// // 进入游戏
        /// </summary>
        /// <returns></returns>
        public bool EnterGame()
        {
            InitModule();
            // Resets every session flag so that re-entering does not inherit offline or received
            // state from a previous game.
            m_GameState = MjGameStateType.Inited;
            m_IsGaming = true;
            m_IsOffline = false;
            m_HasReceiveMsgs = false;
            // Requests the game's base info straight away; the replies arrive through
            // HandleMaJiangMsg.
            SendGetGameInfo();
            return m_IsGaming;
        }
        /// <summary>
        /// 进入游戏, 获取游戏数据
        /// </summary>
        private void SendGetGameInfo()
        {
            MsgGetGameBaseInfo msg = new MsgGetGameBaseInfo();
            SendMsg(msg);
        }

        /// <summary>
        /// Resets only the game state and asks for base info again, leaving the gaming and offline
        /// flags unchanged.
        /// </summary>
        public void ChangeDeskInit()
        {
            m_GameState = MjGameStateType.Inited;
            
            MsgGetGameBaseInfo msg = new MsgGetGameBaseInfo();
            SendMsg(msg);
        }
        #endregion

        #region 退出游戏
        /// <summary>
        /// 退出游戏. 发送退出消息给服务器
        /// </summary>
        public void ExitGame()
        {
            // Cleared first so that packets arriving during the exit are ignored by
            // HandleMaJiangMsg.
            m_IsGaming = false;
            m_GameState = MjGameStateType.GameEnd;
            // The null checks allow ExitGame to run even if EnterGame never fetched the modules.
            if (m_Room != null)
            {
                m_Room.SendRoomLeft();
            }
            if (m_Hall != null)
            {
                m_Hall.SendCutGameServer(0);
            }
        }

        public bool IsExiting()
        {
            return !m_IsGaming;
        }
        #endregion

        /// <summary>
        /// Relies on EnterGame having run, because m_Room is null before that.
        /// </summary>
        public void DoReady()
        {
            m_Room.SendIAmReady();
        }

        public void SetLastServer()
        {

            // A finished or freshly initialised game leaves nothing to return to, so the
            // remembered server is cleared.
            if (GameState == MjGameStateType.GameEnd || GameState == MjGameStateType.Inited)
            {
                LastServer = null;
            }
            else
            {
                uint dwServerId = HallLogic.m_selfinfo.dwServerID;
                // Uses the cached last room when its server id matches the player's current
                // server, and otherwise looks the room up by that id.
                if (BaseModule.LastRoom != null && BaseModule.LastRoom.server_id == dwServerId)
                {
                    LastServer = BaseModule.LastRoom;
                }
                else
                {
                    LastServer = HallLogic.GetRoomById((int)dwServerId);
                }
            }
        }

        /// <summary>
        /// 发送消息给服务器
        /// </summary>
        /// <param name="msg"></param>
        public bool SendMsg(MsgBase msg)
        {
            // Logs every outgoing message with its type name, id and ToString text before sending
            // it.
            FileLog.Log("AllMSG", FileLog.Level.I, "S:"+msg.GetType().Name, "MsgId="+msg.MsgId+",Data="+  msg.ToString(), "");
            // Relies on EnterGame having set m_Hall.
            return m_Hall.SendMsgUnknown(msg);
        }

        // 发送聊天消息, 改写大厅的聊天, 改为调用游戏内的聊天
        public bool SendUserChatContent(string content)
        {
            return m_Room.SendUserChat(content);
        }

        #region 处理服务器消息
        /// <summary>
        /// 新接收服务器消息包, 解包
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        /// 思路：游戏未开始的时候判断游戏是否可玩，正在重连的时候不让游戏刷新
        public MsgBase HandleMaJiangMsg(MsgItem item)
        {
            // Set before any check, so it records that traffic arrived even when the packet is
            // then dropped.
            m_HasReceiveMsgs = true;
            if (!m_IsGaming)
            {
                return null;
            }
            if (m_IsOffline)
            {
                return null;
            }
            
            // Only packets with main id 18 and sub id 54 are parsed here; all others return null.
            if (item.idMain != 18 || item.idSub != 54)
            {
                return null;
            }
            Byte[] arr = (Byte[])item.msg;
            int srcLen = arr.Length;
            int offset = 0;
            // Reads the body length from the head at offset 0. For example, if the head says 40
            // and the array holds 48 bytes, the first 40 bytes are copied out and parsing restarts
            // at 0; if the array holds only 30 bytes, the packet is dropped.
            int bodyLen = MsgBase.GetSizeByHead(arr, offset);
            int totalLen = offset + bodyLen;
            if (arr.Length < totalLen)
            {
                return null;
            }
            else if (arr.Length > totalLen)
            {
                byte[] buff2 = BitConverterUtility.CopyNeedBytes(arr, ref offset, bodyLen);
                arr = buff2;
                offset = 0;
            }
            // Skips two int-sized header fields to reach the message id.
            offset += WPConstMsg.SIZE_INT;
            offset += WPConstMsg.SIZE_INT;
            
            // A packet that ends right after the header has no id to read.
            if (offset >= arr.Length)
            {
                return null;
            }

            uint msgId = PackUtility.UnPackFrom<uint>('I', arr, ref offset);
            // Zero is rejected as a message id, since a uint can never be below it.
            if (msgId <= 0)
            {
                return null;
            }
            // The factory picks the message type from the id. An unknown id gives null, and the
            // packet is dropped.
            MsgBase msgRecv = MsgFactory.CreateMsgById(msgId);
            if (msgRecv == null)
            {
                return null;
            }
            // A false return from UnPack and a thrown exception both end in null. Exceptions are
            // logged with the id in hex and the whole buffer as hex text.
            try
            {
                if (!msgRecv.UnPack(arr, offset))
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                FileLog.Log("---parse msg error--msgid=0x" + Convert.ToString(msgRecv.MsgId, 16) + "--exception:" + e.ToString());
                FileLog.Log("--data:" + BitConverterUtility.BytesToHexString(arr));
                return null;
            }

            return msgRecv;
        }
        #endregion
        #region 游戏状态
        /// <summary>
        /// 设置游戏状态
        /// </summary>
        /// <param name="state"></param>
        public void SetGameState(MjGameStateType state)
        {
            m_GameState = state;
        }
        #endregion

        public void HandlePrepareTimeMsg(WPServer_Hall_PropertyEX msg)
        {
            FileLog.Log("-----MaJiangGameModule.cs---WPServer_Hall_PropertyEX---PrepareTimeOut=" + msg.PrepareTimeOut);
            // A zero or negative timeout keeps the current wait, so the 30-second default stays
            // unless the server sends a positive value.
            if (msg.PrepareTimeOut > 0)
            {
                m_PrepareWaitSeconds = msg.PrepareTimeOut;
            }
        }
    }
}
