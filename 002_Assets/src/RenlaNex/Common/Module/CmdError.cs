/*
 * Records why a task step failed, with an error code, text and a millisecond count, and formats
 * them as "CmdError: code info (Nms)" for logs.
 */
namespace Eldeto.Common
{
    /// <summary> 任务步骤失败的原因 (放在 MsgCmdItem.msgRecvAry 末尾). </summary>
    public class CmdError
    {
        public EM_CMD_ERR_CODE ErrorCode;
        public string Info;
        public int MilliSeconds;

        public CmdError(EM_CMD_ERR_CODE code, string info, int ms)
        {
            ErrorCode = code;
            Info = info;
            MilliSeconds = ms;
        }

        public override string ToString()
        {
            return string.Format("CmdError: {0} {1} ({2}ms)", ErrorCode, Info, MilliSeconds);
        }
    }
}
