/*
 * One step of a task: the message or connect request, the reply handler, the timeout and the step
 * kind, plus msgRecvAry collecting what arrives for the step.
 */
using System.Collections;

namespace Eldeto.Common
{
    /// <summary> 任务中的一步: 连接(CmdConnect) 或 发送消息并等待 Dicts 中登记的应答. </summary>
    public class MsgCmdItem
    {
        public enum CmdType
        {
            MSG,
            CMD_CONNECT,
        }

        public const int TIMEOUT_DEFAULT = 10000;

        public int ID;
        public object msg;
        public AckMsgHandler handler;
        public int timeout;
        public CmdType cmdType;
        public bool useLastAddr; // 执行前交 onCmdReady 用上一步的结果填写 (代理地址, 桌号...)
        public ArrayList msgRecvAry = new ArrayList(); // 收到的应答; 连接时为 CmdConnect; 失败时末尾为 CmdError

        public MsgCmdItem(int id, object msg, AckMsgHandler handler = null, int timeout = TIMEOUT_DEFAULT, CmdType cmdType = CmdType.MSG, bool useLastAddr = false)
        {
            ID = id;
            this.msg = msg;
            this.handler = handler;
            // A zero or negative timeout falls back to 10000 ms.
            this.timeout = timeout > 0 ? timeout : TIMEOUT_DEFAULT;
            this.cmdType = cmdType;
            this.useLastAddr = useLastAddr;
        }

        public override string ToString()
        {
            // Log form shows the ID, the kind, msg's own ToString and how many replies were
            // received.
            return string.Format("[{0} {1} {2}, recv={3}]", ID, cmdType, msg, msgRecvAry.Count);
        }
    }
}
