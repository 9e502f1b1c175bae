/*
 * Shared queue of received messages, matched on main and sub id only. Add appends and wakes
 * waiters, Remove drops stale matches before a request goes out, and Take blocks until a match
 * arrives or time runs out. Every access locks m_list, which is also the monitor that Add pulses
 * and Take waits on.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Eldeto.Common
{
    /// <summary> 收到的消息, 留给任务步骤取走 (应答可能先于等待它的步骤到达). </summary>
    public class MsgAckQueue
    {
        public static readonly MsgAckQueue Singleton = new MsgAckQueue();

        private const int MAX_CNT = 256;
        private readonly List<KeyValuePair<Pub.TMsgIds, object>> m_list = new List<KeyValuePair<Pub.TMsgIds, object>>();

        public void Clear()
        {
            lock (m_list) m_list.Clear();
        }

        public void Add(byte idMain, byte idSub, object obj)
        {
            lock (m_list)
            {
                // At 256 entries the oldest is dropped to make room.
                if (m_list.Count >= MAX_CNT) m_list.RemoveAt(0);
                m_list.Add(new KeyValuePair<Pub.TMsgIds, object>(new Pub.TMsgIds(idMain, idSub), obj));
                Monitor.PulseAll(m_list);
            }
        }

        /// <summary> 丢掉已收到的 ids (发请求前: 应答须在请求之后). </summary>
        public void Remove(Pub.TMsgIds ids)
        {
            lock (m_list) m_list.RemoveAll(kv => Same(kv.Key, ids));
        }

        /// <summary> 取走最早的 ids 消息, 最多等 ms 毫秒; 没有时返回 null. </summary>
        public object Take(Pub.TMsgIds ids, int ms)
        {
            // The deadline is set before the lock is taken, so time spent waiting for the lock
            // counts against ms. An ms of 0 or less checks once and then gives up.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            lock (m_list)
            {
                while (true)
                {
                    int i = m_list.FindIndex(kv => Same(kv.Key, ids));
                    if (i >= 0)
                    {
                        object obj = m_list[i].Value;
                        m_list.RemoveAt(i);
                        return obj;
                    }
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0) return null;
                    // Wait releases the lock so Add can run. Any Add wakes every waiter, so the
                    // loop searches again.
                    Monitor.Wait(m_list, left);
                }
            }
        }

        private static bool Same(Pub.TMsgIds a, Pub.TMsgIds b)
        {
            return a.idMain == b.idMain && a.idSub == b.idSub;
        }
    }
}
