/*
 * Holds received messages in a size-bounded buffer until they are fetched by id. m_MsgList keeps
 * messages in arrival order and m_MsgNumList counts how many of each id it holds; every add or
 * removal updates both so the counts match the list. Enqueue caps the total at 200 by dropping the
 * oldest 20, and caps each id at 20 by dropping that id's oldest. Dequeue returns the oldest
 * message with the requested id.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgQueue
    {
        /// <summary>
        /// 单个元素队列最大数量
        /// </summary>
        private const int QUEUE_ITEM_MAX_NUM = 20;
        /// <summary>
        /// 总共的消息队列最大数量
        /// </summary>
        private const int TOTAL_MAX_NUM = 200;
        /// <summary>
        /// 超出总数时 一下子删除的数量
        /// </summary>
        private const int REMOVE_OVER_NUM = 20;

        /// <summary>
        /// Per-id counts stay at or below 20, so a byte is enough.
        /// </summary>
        Dictionary<uint, byte> m_MsgNumList = new Dictionary<uint, byte>(DictionaryUIntKeyComparer.Instance);
        List<MsgBase> m_MsgList = new List<MsgBase>();

        public void Clear()
        {
            m_MsgList.Clear();
            m_MsgNumList.Clear();
        }
        /// <summary>
        /// 添加消息进入队列
        /// </summary>
        /// <param name="msg"></param>
        public void Enqueue(MsgBase msg)
        {
            // 当 消息队列总数 超出最大值 强行删除一些 以后的入队就可以正常执行了
            if (m_MsgList.Count >= TOTAL_MAX_NUM)
            {
                // When 200 messages are held, the 20 oldest are dropped and their counts lowered
                // first; for example 200 becomes 180, then the new message makes 181.
                for (int i = 0; i < REMOVE_OVER_NUM; i++)
                {
                    if (m_MsgNumList[m_MsgList[i].MsgId] > 0)
                    {
                        m_MsgNumList[m_MsgList[i].MsgId] -= 1;
                    }
                }
                // 删除前面的消息
                m_MsgList.RemoveRange(0, REMOVE_OVER_NUM);
            }
            if (!m_MsgNumList.ContainsKey(msg.MsgId))
            {
                m_MsgNumList[msg.MsgId] = 0;
            }
            // An id already at 20 loses its oldest message so the new one can be added; if the
            // scan finds none, the count is reset to 0 to match the list.
            if (m_MsgNumList[msg.MsgId] >= QUEUE_ITEM_MAX_NUM)
            {
                int _index = 0;
                for (_index = 0; _index < m_MsgList.Count; _index++)
                {
                    if (m_MsgList[_index].MsgId == msg.MsgId)
                    {
                        break;
                    }
                }
                if (_index >= m_MsgList.Count)
                {
                    m_MsgNumList[msg.MsgId] = 0;
                }
                else
                {
                    m_MsgList.RemoveAt(_index);
                    m_MsgNumList[msg.MsgId] -= 1;
                }
            }
            // Appending at the end keeps arrival order, which Dequeue relies on to return the
            // oldest.
            m_MsgList.Add(msg);
            m_MsgNumList[msg.MsgId] += 1;
        }

        /// <summary>
        /// 出队列
        /// </summary>
        /// <param name="msgId"></param>
        /// <returns></returns>
        public MsgBase Dequeue(uint msgId) 
        {
            // Unknown ids and ids with a zero count return null without scanning the list.
            if (!m_MsgNumList.ContainsKey(msgId))
            {
                return null;
            }
            if (m_MsgNumList[msgId] <= 0)
            {
                return null;
            }
            MsgBase _msg = null;
            // 消息队列中 查询消息Id 为 msgId 的消息的 下标
            int _index = 0;
            for (_index = 0; _index < m_MsgList.Count; _index++)
            {
                if (m_MsgList[_index].MsgId == msgId)
                {
                    break;
                }
            }
            // If the count was positive but no message matched, the count is reset to 0 and null
            // is returned.
            if (_index >= m_MsgList.Count)
            {
                m_MsgNumList[msgId] = 0;
                return null;
            }
            _msg = m_MsgList[_index];
            if (_msg.MsgId != msgId)
            {
                return null;
            }

            // 去除 消息 并且 使消息队列总数 -1
            lock (m_MsgList)
            {
                // The index is checked again under the lock before removal; if the list is now too
                // short, null is returned and the count is left as is.
                if (m_MsgList.Count > _index)
                {
                    m_MsgList.RemoveAt(_index);
                    m_MsgNumList[msgId] -= 1;
                }
                else
                {
                    _msg = null;
                }
            }
            return _msg;
        }
    }
}
