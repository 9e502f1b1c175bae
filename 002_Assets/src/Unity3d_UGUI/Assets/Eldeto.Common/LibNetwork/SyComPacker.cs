/*
 * Frames outgoing messages with a header and an XOR-masked body over the owned SySocket, and turns
 * received bytes back into message objects on a background thread. Socket receive callbacks only
 * put raw chunks into NetMsgQueue. The unpacker thread drains that queue, appends to m_buf, cuts
 * complete frames with Unframe, decodes them through Dicts and hands each result to MsgAckQueue
 * and every registered MsgHandler. Connect queues a null marker and an unexpected disconnect
 * queues an empty array; both make the thread drop any half frame, and the empty one also raises
 * (1,255). A timer sends heartbeats and counts unanswered ones in m_heartMissed, which the
 * unpacker thread resets when an answer arrives, so both threads touch that counter through
 * Interlocked.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Eldeto.Common
{
    /// <summary>
    /// 打包器: 拥有 SySocket. 包 = 4字节包头 [总长低8位, 高7位|0x80, idMain&lt;&lt;2, idSub] + 按 0x7B 异或的包体.
    /// 接收: 解包线程从 NetMsgQueue 取数据, 拼包/拆包, 经 Dicts 解出消息, 交给 MsgAckQueue 和每个登记的模块;
    /// 不在表中的 (及 idMain 18) 整包 (包体已解密) 交给 unknown 处理. 心跳 (3,145); 断线/心跳丢失为 (1,255).
    /// </summary>
    public class SyComPacker
    {
        /// <summary>
        /// The constructor is private, so this instance is the only packer and its socket the only
        /// connection it manages.
        /// </summary>
        public static readonly SyComPacker Singleton = new SyComPacker();

        public const byte XOR_KEY = 0x7B;
        /// <summary>
        /// Ticks allowed without an answer: on the fourth unanswered tick (missed becomes 4) the
        /// timer is stopped and a hard (1,255) is dispatched.
        /// </summary>
        private const int HEART_MISSED_MAX = 3;

        public bool m_forceEatHeartRate = false; // 吞掉心跳应答, 不交给模块

        private readonly SySocket m_socket;
        private MsgHandler m_msgHandler;
        private MsgHandlerUnknown m_msgHandlerUnknown;
        private CbOnDisconnect m_onDisconnect; // 本次连接的调用方回调
        private CbOnSendOk m_onSendOk;
        private Thread m_unpacker;
        private volatile bool m_stopUnpacker;
        /// <summary>
        /// Holds received bytes across chunks, with m_len counting the valid prefix; it starts at
        /// MAX_BUF_LEN and only grows, in Unpacker, when a chunk would not fit.
        /// </summary>
        private byte[] m_buf = new byte[Pub.MAX_BUF_LEN];
        private int m_len;
        private System.Threading.Timer m_heartTimer;
        /// <summary>
        /// Ticks since the last heartbeat answer, written by the timer thread and the unpacker
        /// thread through Interlocked, and plainly reset in StartHeartBeat.
        /// </summary>
        private int m_heartMissed;

        private SyComPacker()
        {
            m_socket = new SySocket(OnReceive, null, OnSendOk, null, OnDisconnect);
        }

        public bool Connected { get { return m_socket.Connected; } }

        public void RegisterMsgHandler(MsgHandler msgHandler, MsgHandlerUnknown msgHandlerUnknown)
        {
            // Delegates combine, so registering the same handler twice makes it run twice per
            // message.
            m_msgHandler += msgHandler;
            m_msgHandlerUnknown += msgHandlerUnknown;
        }

        public bool Connect(string host, int port, CbOnConnect onConnect = null, CbOnConnectReturn onConnectReturn = null, CbOnDisconnect onDisconnect = null, CbOnReceive onReceive = null, CbOnSendOk onSendOk = null, CbOnError onError = null)
        {
            // Replaces the callbacks of the previous connection before anything of the new one can
            // arrive.
            m_onDisconnect = onDisconnect;
            m_onSendOk = onSendOk;
            StartUnpacker();
            // The null marker is queued before the socket connects, so the unpacker clears any
            // half frame left from the last connection before bytes of the new one are appended.
            NetMsgQueue.Enqueue(null, 0);
            return m_socket.Connect(host, port, onConnect, onConnectReturn);
        }

        public void Connect(uint ip, int port, CbOnConnect onConnect = null, CbOnConnectReturn onConnectReturn = null, CbOnDisconnect onDisconnect = null, CbOnReceive onReceive = null, CbOnSendOk onSendOk = null, CbOnError onError = null)
        {
            Connect(Utils.IpString(ip), port, onConnect, onConnectReturn, onDisconnect, onReceive, onSendOk, onError);
        }

        public void Reconnect(string host, int port, CbOnConnect onConnect = null, CbOnConnectReturn onConnectReturn = null, CbOnDisconnect onDisconnect = null, CbOnReceive onReceive = null, CbOnSendOk onSendOk = null, CbOnError onError = null)
        {
            // Does the same work as Connect: a live unpacker thread is reused and the buffer is
            // cleared by the null marker.
            Connect(host, port, onConnect, onConnectReturn, onDisconnect, onReceive, onSendOk, onError);
        }

        public void Reconnect(uint ip, int port, CbOnConnect onConnect = null, CbOnConnectReturn onConnectReturn = null, CbOnDisconnect onDisconnect = null, CbOnReceive onReceive = null, CbOnSendOk onSendOk = null, CbOnError onError = null)
        {
            Connect(Utils.IpString(ip), port, onConnect, onConnectReturn, onDisconnect, onReceive, onSendOk, onError);
        }

        public void Disconnect()
        {
            // Stops the timer first so no new heartbeat tick is scheduled against the socket being
            // closed.
            StopHeartBeat();
            m_socket.Close();
        }

        public bool SendMsg(object msg)
        {
            Pub.TMsgIds ids;
            // Ids come from Dicts by the message type's full name; an unregistered type sends
            // nothing and returns false.
            if (!Dicts.Singleton.GetMsgIds(msg.GetType().FullName, out ids)) return false;
            return SendMsgUnknownStruct(msg, ids.idMain, ids.idSub);
        }

        /// <summary> IPackBySelf: 自己打好的整包原样发送; 其它按消息自带的 ids (MsgUnknownPacker). </summary>
        public bool SendMsgUnknown(object obj)
        {
            var self = obj as Pub.IPackBySelf;
            if (self != null)
            {
                // A self-packing message writes the whole frame, header included, into a
                // MAX_BUF_LEN buffer; a returned length of 0 or less sends nothing.
                byte[] data = new byte[Pub.MAX_BUF_LEN];
                int len = self.PackMe(data);
                return len > 0 && SendData(data, len);
            }
            var p = obj as Pub.IPackMsgBody;
            if (p == null) return false;
            Pub.CMsgIds ids;
            int bodyLen;
            byte[] body = p.Pack(out ids, out bodyLen);
            // Here the ids returned by Pack choose the header; a null ids object returns false
            // without sending.
            return ids != null && SendData(Frame(ids.ids.idMain, ids.ids.idSub, body, bodyLen), Pub.MSG_HEAD_SIZE + bodyLen);
        }

        public bool SendMsgUnknownStruct(object obj, byte idMain, byte idSub)
        {
            var p = obj as Pub.IPackMsgBody;
            if (p == null) return false;
            Pub.CMsgIds ids;
            int bodyLen;
            byte[] body = p.Pack(out ids, out bodyLen);
            // Unlike SendMsgUnknown, the ids from Pack are ignored and the caller's idMain and
            // idSub go into the header.
            return SendData(Frame(idMain, idSub, body, bodyLen), Pub.MSG_HEAD_SIZE + bodyLen);
        }

        public bool SendData(byte[] data, int len)
        {
            return m_socket.Send(data, len);
        }

        /// <summary> 加包头并加密包体. </summary>
        public static byte[] Frame(byte idMain, byte idSub, byte[] body, int bodyLen)
        {
            // The length field covers the whole frame: with the 4-byte header of the class
            // summary, a 3-byte body gives a 7-byte array and a size of 7. Only body bytes are
            // masked with XOR_KEY.
            byte[] data = new byte[Pub.MSG_HEAD_SIZE + bodyLen];
            MsgHead.Pack(new Pub.TMsgIds(idMain, idSub), (ushort)data.Length, data);
            for (int i = 0; i < bodyLen; i++) data[Pub.MSG_HEAD_SIZE + i] = (byte)(body[i] ^ XOR_KEY);
            return data;
        }

        /// <summary> 从 buf[0, len) 切出完整的包 (包体已解密); 余下的半个包移到 buf 前部, len 为其长度. </summary>
        public static List<byte[]> Unframe(byte[] buf, ref int len)
        {
            var frames = new List<byte[]>();
            int off = 0;
            // Example with a 4-byte header: len 10 and a first size of 6 make bytes 0..5 one frame
            // and off 6; the next header says 8 but only 4 bytes remain, so the loop stops, those
            // 4 bytes move to the front and len becomes 4.
            while (len - off >= Pub.MSG_HEAD_SIZE)
            {
                int size = MsgHead.Unpack(buf, off).size;
                // A size shorter than a header could never advance off, so everything buffered is
                // dropped and len ends at 0.
                if (size < Pub.MSG_HEAD_SIZE) { off = len; break; } // 坏数据, 丢弃
                if (len - off < size) break;
                byte[] frame = new byte[size];
                Array.Copy(buf, off, frame, 0, size);
                // Only the copy is unmasked, and only past the header; buf itself is left as
                // received.
                for (int i = Pub.MSG_HEAD_SIZE; i < size; i++) frame[i] ^= XOR_KEY;
                frames.Add(frame);
                off += size;
            }
            Array.Copy(buf, off, buf, 0, len - off);
            len -= off;
            return frames;
        }

        /// <summary> 按 Dicts 解出整包 (已解密) 中的消息; 不在表中时返回 null. </summary>
        public static object Decode(byte[] frame)
        {
            MsgHead h = MsgHead.Unpack(frame);
            Pub.TMsgTypeDelegate mtd;
            if (!Dicts.Singleton.GetTypeFromIds(h.idMain, h.idSub, out mtd)) return null;
            // Needs a parameterless constructor; exceptions from creation or Unpack reach OnFrame,
            // which logs and drops the frame.
            object obj = Activator.CreateInstance(mtd.type);
            var p = obj as Pub.IPackMsgBody;
            // The body length is the frame length minus the header, read from offset
            // MSG_HEAD_SIZE; a type without IPackMsgBody comes back as a bare new instance.
            if (p != null) p.Unpack(frame, frame.Length - Pub.MSG_HEAD_SIZE, Pub.MSG_HEAD_SIZE);
            return obj;
        }

        #region 接收/解包线程
        private void OnReceive(bool success, Pub.SocketResult errId, int length, byte[] data)
        {
            // Runs on the socket's callback and only queues the data, so decoding happens on the
            // unpacker thread; failed or empty reads add nothing.
            if (success && errId == Pub.SocketResult.OK && length > 0) NetMsgQueue.Enqueue(data, length);
        }

        private void OnSendOk(bool success, Pub.SocketResult errId, int length)
        {
            if (m_onSendOk != null) m_onSendOk(success, errId, length);
        }

        private void OnDisconnect(bool success, Pub.SocketResult errId)
        {
            // The caller's callback runs first, for active and unexpected closes alike.
            if (m_onDisconnect != null) m_onDisconnect(success, errId);
            if (success) return; // 主动关闭
            StopHeartBeat();
            // An empty array, unlike Connect's null, tells the unpacker to clear the buffer and
            // dispatch (1,255) with reason Disconnect.
            NetMsgQueue.Enqueue(new byte[0], 0);
        }

        private void StartUnpacker()
        {
            lock (this)
            {
                m_stopUnpacker = false;
                // The stop flag is cleared before the alive check, so a thread asked to stop that
                // has not yet left its loop keeps running and no second one is started.
                if (m_unpacker != null && m_unpacker.IsAlive) return;
                m_unpacker = new Thread(Unpacker);
                // A background thread does not keep the process alive.
                m_unpacker.IsBackground = true;
                m_unpacker.Start();
            }
        }

        public void StopUnpacker()
        {
            // The loop sees the flag only between dequeues; the thread is not joined.
            m_stopUnpacker = true;
        }

        private void Unpacker()
        {
            while (!m_stopUnpacker)
            {
                bool got;
                byte[] data = NetMsgQueue.Dequeue(100, out got);
                // Nothing was taken: go round and re-read m_stopUnpacker.
                if (!got) continue;
                // Both markers drop whatever half frame was buffered before them.
                if (data == null || data.Length == 0) m_len = 0;
                if (data == null) continue;
                if (data.Length == 0)
                {
                    Dispatch(1, 255, new SCMDisconnectOrHeartMissed(true, 0, SCMDisconnectOrHeartMissed.FailReason.Disconnect));
                    continue;
                }
                // Grows to exactly the size needed; the buffer never shrinks afterwards.
                if (m_len + data.Length > m_buf.Length) Array.Resize(ref m_buf, m_len + data.Length);
                Array.Copy(data, 0, m_buf, m_len, data.Length);
                m_len += data.Length;
                // Unframe also moves the leftover to the front and lowers m_len, so the next chunk
                // is appended right after it.
                foreach (byte[] frame in Unframe(m_buf, ref m_len)) OnFrame(frame);
            }
        }

        private void OnFrame(byte[] frame)
        {
            // The header is read before Decode so the log can show the ids when decoding throws.
            MsgHead h = MsgHead.Unpack(frame);
            object obj;
            try
            {
                obj = Decode(frame);
            }
            catch (Exception e)
            {
                Debugger.LogTimeErr("decode 0x{0:X2}--{1:X2}: {2}", h.idMain, h.idSub, e.Message);
                return;
            }
            // Unknown ids and every frame with idMain 18 go whole, body already unmasked, to the
            // unknown handlers and skip MsgAckQueue.
            if (obj == null || h.idMain == 18)
            {
                if (m_msgHandlerUnknown != null) m_msgHandlerUnknown(frame, frame.Length, 0, new Pub.CMsgIds(h.idMain, h.idSub));
                return;
            }
            if (h.idMain == 3 && h.idSub == 145)
            {
                // An answer resets the missed count; a previous value above 1 means HeartBeat
                // already sent a weak (1,255), so one with false and count 0 follows. With
                // m_forceEatHeartRate the answer then stays out of MsgAckQueue and the handlers.
                if (Interlocked.Exchange(ref m_heartMissed, 0) > 1) Dispatch(1, 255, new SCMDisconnectOrHeartMissed(false, 0, SCMDisconnectOrHeartMissed.FailReason.HeartMissed));
                if (m_forceEatHeartRate) return;
            }
            MsgAckQueue.Singleton.Add(h.idMain, h.idSub, obj);
            Dispatch(h.idMain, h.idSub, obj);
        }

        private void Dispatch(byte idMain, byte idSub, object obj)
        {
            // Runs on the unpacker thread for frames and on the timer thread for heartbeat
            // signals. The field is read once, and each handler has its own try, so one throwing
            // does not stop the rest.
            MsgHandler handlers = m_msgHandler;
            if (handlers == null) return;
            foreach (MsgHandler h in handlers.GetInvocationList())
            {
                try { h(idMain, idSub, obj); }
                catch (Exception e) { Debugger.LogTimeErr("0x{0:X2}--{1:X2} {2}: {3}", idMain, idSub, obj, e); }
            }
        }
        #endregion

        #region 心跳
        /// <summary> 每 ms 毫秒发一次 (3,145); 连续 HEART_MISSED_MAX 次没有应答时通知 (1,255). </summary>
        public void StartHeartBeat(int ms)
        {
            lock (this)
            {
                // lock is reentrant, so StopHeartBeat can take it again here; any running timer is
                // replaced.
                StopHeartBeat();
                m_heartMissed = 0;
                // The first tick comes after ms, then every ms, on a thread-pool thread.
                m_heartTimer = new System.Threading.Timer(_ => HeartBeat(), null, ms, ms);
            }
        }

        public void StopHeartBeat()
        {
            lock (this)
            {
                if (m_heartTimer != null) m_heartTimer.Dispose();
                m_heartTimer = null;
            }
        }

        private void HeartBeat()
        {
            if (!Connected)
            {
                StopHeartBeat();
                return;
            }
            // Without answers: tick 1 makes missed 1 and sends; tick 2 dispatches (false,1), tick
            // 3 (false,2); tick 4 makes 4 > 3, stops the timer and dispatches (true,4).
            int missed = Interlocked.Increment(ref m_heartMissed);
            if (missed > HEART_MISSED_MAX)
            {
                StopHeartBeat();
                Dispatch(1, 255, new SCMDisconnectOrHeartMissed(true, missed, SCMDisconnectOrHeartMissed.FailReason.HeartMissed));
                return;
            }
            // the last beat went unanswered: the signal is weaker (an answer sets it back)
            if (missed > 1) Dispatch(1, 255, new SCMDisconnectOrHeartMissed(false, missed - 1, SCMDisconnectOrHeartMissed.FailReason.HeartMissed));
            // Goes through SendMsg, so WPServer_Heart_Rate has to be registered in Dicts or
            // nothing is sent while the count still rises.
            SendMsg(new WPServer_Heart_Rate(0));
        }
        #endregion
    }
}
