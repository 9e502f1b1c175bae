/*
 * Runs one task at a time on a background thread. Each step either connects, or sends a message
 * and polls MsgAckQueue for the replies Dicts lists for it; the step's handler then adjusts the
 * result. m_run works as a generation number: RunTask and StopTask bump it, and a thread holding
 * an older number stops at its next check. Only the thread still stored in m_thread reports
 * through onTaskDone and sets TaskDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Eldeto.Common
{
    /// <summary>
    /// 任务引擎: 在自己的线程上逐步执行 MsgCmdItem[] (null 步骤跳过): 连接, 或发送后等待 Dicts 中登记的应答,
    /// 再调用步骤的处理函数; 最后调用 onTaskDone(成功, 已完成的步骤). 成功的连接步骤不放入完成队列.
    /// </summary>
    public class MsgCmdManager
    {
        public static readonly MsgCmdManager Singleton = new MsgCmdManager();

        private CbOnCmdReady m_onCmdReady;
        private CbOnTaskDone m_onTaskDone;
        private Thread m_thread;
        private int m_run; // 每次 RunTask/StopTask 加一, 旧任务据此停止
        private volatile bool m_interrupt;
        /// <summary>
        /// Starts true, so TaskDone reads as finished before any task has run.
        /// </summary>
        private volatile bool m_taskDone = true;

        public object Var { get; set; }

        /// <summary> 任务结束时是否调用 onTaskDone (调用后置为 false). </summary>
        public volatile bool NotifyUiTaskResult;

        public bool TaskDone { get { return m_taskDone; } }

        public bool isRunning { get { Thread t = m_thread; return t != null && t.IsAlive; } }

        public void SetCallBacks(CbOnCmdReady onCmdReady, CbOnTaskDone onTaskDone)
        {
            m_onCmdReady = onCmdReady;
            m_onTaskDone = onTaskDone;
        }

        /// <summary> waitAcks=false: 消息发出即完成, 不等应答. </summary>
        public void RunTask(MsgCmdItem[] items, object var, bool waitAcks = true)
        {
            // A running task is replaced: its result is suppressed first, then StopTask waits up
            // to 3 seconds for its thread.
            if (isRunning)
            {
                NotifyUiTaskResult = false;
                StopTask(true);
            }
            Var = var;
            m_interrupt = false;
            m_taskDone = false;
            NotifyUiTaskResult = true;
            // The thread keeps this generation number; any later RunTask or StopTask makes it
            // stale.
            int run = Interlocked.Increment(ref m_run);
            m_thread = new Thread(() => Run(items, waitAcks, run));
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        /// <summary> 结束当前任务 (算失败); force: 等任务线程退出. </summary>
        public void StopTask(bool force)
        {
            Interlocked.Increment(ref m_run);
            Thread t = m_thread;
            // Join is skipped on the task thread itself, for example when a handler stops its own
            // task, because joining itself could only wait out the timeout.
            if (force && t != null && t != Thread.CurrentThread) t.Join(3000);
        }

        /// <summary> 提前结束当前任务, 算成功. </summary>
        public void InterruptTask()
        {
            // Run and the ack polling both check this flag. Steps already done still count, and
            // the result stays successful unless a step failed.
            m_interrupt = true;
        }

        public void Stop()
        {
            StopTask(true);
        }

        private void Run(MsgCmdItem[] items, bool waitAcks, int run)
        {
            var done = new Queue<MsgCmdItem>();
            bool ok = true;
            foreach (MsgCmdItem item in items)
            {
                // Null steps are skipped before the stop check.
                if (item == null) continue;
                if (run != m_run || m_interrupt) break;
                bool stepOk;
                try
                {
                    stepOk = RunItem(item, waitAcks, run);
                }
                catch (Exception e)
                {
                    Debugger.LogTimeErr("task step {0}: {1}", item.ID, e);
                    item.msgRecvAry.Add(new CmdError(EM_CMD_ERR_CODE.EXCEPTION, e.Message, 0));
                    stepOk = false;
                }
                Debugger.LogTime("task step {0}: {1}", stepOk ? "OK" : "FAIL", item);
                // For example, connect OK, send A OK, send B failing gives done = [A, B]; a failed
                // connect is kept so its CmdError is visible.
                if (!stepOk || item.cmdType != MsgCmdItem.CmdType.CMD_CONNECT) done.Enqueue(item);
                if (!stepOk) { ok = false; break; }
            }
            // Being stopped by a newer generation counts as failure; an interrupt keeps the
            // result.
            if (run != m_run && !m_interrupt) ok = false;
            // A replaced task ends silently, because the newer thread owns the callback and
            // TaskDone.
            if (m_thread != Thread.CurrentThread) return;
            if (NotifyUiTaskResult && m_onTaskDone != null)
            {
                try { m_onTaskDone(ok, done); }
                catch (Exception e) { Debugger.LogTimeErr("onTaskDone: {0}", e); }
            }
            // Cleared so a result is reported at most once per RunTask.
            NotifyUiTaskResult = false;
            m_taskDone = true;
        }

        private bool RunItem(MsgCmdItem item, bool waitAcks, int run)
        {
            DateTime begin = DateTime.Now;
            Pub.TMsgIds ids = new Pub.TMsgIds();
            // When the step has no message, ids keep their default value.
            if (item.msg != null) Dicts.Singleton.GetMsgIds(item.msg.GetType().FullName, out ids);
            // useLastAddr lets onCmdReady, given the ids, replace the message before it is used.
            if (item.useLastAddr && m_onCmdReady != null) item.msg = m_onCmdReady(ids, item.msg);
            var acks = new ArrayList();
            bool ok = true;
            if (item.cmdType == MsgCmdItem.CmdType.CMD_CONNECT)
            {
                CmdConnect cmd = (CmdConnect)item.msg;
                // host is used when set; otherwise the numeric ip is formatted as a string.
                ok = SyComPacker.Singleton.Connect(string.IsNullOrEmpty(cmd.host) ? Utils.IpString(cmd.ip) : cmd.host, cmd.port);
                // msgRecvAry gets the connect command on success, or a CONN_ERR carrying the
                // elapsed milliseconds.
                item.msgRecvAry.Add(ok ? (object)cmd : new CmdError(EM_CMD_ERR_CODE.CONN_ERR, SySocket.ConnError, Ms(begin)));
            }
            else
            {
                Pub.TMsgIds[] wait = new Pub.TMsgIds[0];
                Pub.TMsgTypeDelegate mtd;
                // CmdNull sends nothing and waits for its own acks; other messages wait for the
                // Dicts ack list, or for nothing when waitAcks is false.
                if (item.msg is CmdNull)
                    wait = ((CmdNull)item.msg).acks;
                else if (waitAcks && Dicts.Singleton.GetTypeFromIds(ids, out mtd))
                    wait = mtd.m_ackMsgIdsAry;
                if (!(item.msg is CmdNull))
                {
                    // Stale replies are removed before sending, so an old answer cannot satisfy
                    // this step.
                    foreach (Pub.TMsgIds a in wait) MsgAckQueue.Singleton.Remove(a);
                    ok = SyComPacker.Singleton.SendMsg(item.msg);
                    // A failed send while still connected is reported as NOT_FOUND, otherwise as
                    // CONN_ERR.
                    if (!ok) item.msgRecvAry.Add(new CmdError(SyComPacker.Singleton.Connected ? EM_CMD_ERR_CODE.NOT_FOUND : EM_CMD_ERR_CODE.CONN_ERR, "<SEND>" + item.msg, Ms(begin)));
                }
                // Acks are awaited in order, all sharing one timeout measured from the start of
                // the step.
                for (int i = 0; ok && i < wait.Length; i++)
                {
                    object obj = null;
                    while (obj == null && run == m_run && !m_interrupt && Ms(begin) < item.timeout)
                        obj = MsgAckQueue.Singleton.Take(wait[i], Math.Min(50, item.timeout - Ms(begin)));
                    // Interrupted with no reply: stop waiting without failing the step.
                    if (obj == null && m_interrupt) break;
                    if (obj == null)
                    {
                        ok = false;
                        // On timeout, the replies already taken are recorded ahead of the TIMEOUT
                        // error.
                        item.msgRecvAry.AddRange(acks);
                        item.msgRecvAry.Add(new CmdError(EM_CMD_ERR_CODE.TIMEOUT, "<TIMEOUT>" + item.msg, Ms(begin)));
                    }
                    else acks.Add(obj);
                }
                // With no acks, the message itself is recorded, so a successful step always has at
                // least one entry.
                if (ok) item.msgRecvAry.AddRange(acks.Count > 0 ? acks : new ArrayList { item.msg });
            }
            // The handler runs even after a failure and can turn success into failure, never the
            // reverse.
            if (item.handler != null) ok = item.handler(ok, ids, acks) && ok;
            return ok;
        }

        private static int Ms(DateTime begin)
        {
            // Truncated to whole milliseconds.
            return (int)(DateTime.Now - begin).TotalMilliseconds;
        }
    }
}
