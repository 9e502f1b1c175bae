/*
 * Passes copies of received byte blocks from one thread to another through one locked queue.
 * Enqueue copies a block and wakes any waiting reader, Dequeue waits up to a timeout for one, and
 * Clear drops everything still pending.
 */
using System.Collections.Generic;
using System.Threading;

namespace Eldeto.Common
{
    /// <summary>
    /// 接收线程与解包线程之间的原始数据队列.
    /// 标记: null = 新连接(丢弃半个包), 空数组 = 连接已断开.
    /// </summary>
    public static class NetMsgQueue
    {
        private static readonly Queue<byte[]> mQueue = new Queue<byte[]>();

        public static void Clear()
        {
            lock (mQueue) mQueue.Clear();
        }

        public static void Enqueue(byte[] data, int len)
        {
            byte[] copy = null;
            if (data != null)
            {
                // Only the first len bytes are copied, so the caller may reuse its buffer, while
                // null data goes in as null.
                copy = new byte[len];
                System.Array.Copy(data, copy, len);
            }
            lock (mQueue)
            {
                mQueue.Enqueue(copy);
                Monitor.PulseAll(mQueue);
            }
        }

        /// <summary> 最多等 ms 毫秒; 没有数据时 got=false. </summary>
        public static byte[] Dequeue(int ms, out bool got)
        {
            lock (mQueue)
            {
                // There is one wait only, which ends on a pulse or at the timeout, and got tells a
                // queued null apart from no data at all.
                if (mQueue.Count == 0) Monitor.Wait(mQueue, ms);
                got = mQueue.Count > 0;
                return got ? mQueue.Dequeue() : null;
            }
        }
    }
}
