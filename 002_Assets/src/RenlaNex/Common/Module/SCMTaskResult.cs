/*
 * Immutable result of a finished task: success flag, task type byte, info text, an error code kept
 * as a string, and any message object. ToString prints each one, using Msg's own ToString.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 任务结果 (1/252): TaskType 160 通用, 162 换桌, 163 进房间, 164-167 手机注册, 169 第三方登录.
    /// </summary>
    public class SCMTaskResult
    {
        public readonly bool Success;
        public readonly byte TaskType;
        public readonly string Info;
        public readonly string ErrorCode;
        public readonly object Msg;

        public SCMTaskResult(bool success, byte taskType, string info, string errorCode, object msg)
        {
            Success = success;
            TaskType = taskType;
            Info = info;
            ErrorCode = errorCode;
            Msg = msg;
        }

        public override string ToString()
        {
            return string.Format("SCMTaskResult: success={0}, type={1}, info={2}, code={3}, msg={4}", Success, TaskType, Info, ErrorCode, Msg);
        }
    }
}
