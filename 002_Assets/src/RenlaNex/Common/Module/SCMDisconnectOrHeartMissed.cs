/*
 * Immutable notice that the link failed. It says whether this counts as an error, how many
 * heartbeats were missed, and whether the cause was a disconnect or missed heartbeats; ToString
 * formats all three.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 连接断开或心跳丢失 (1/255).
    /// </summary>
    public class SCMDisconnectOrHeartMissed
    {
        public enum FailReason
        {
            Disconnect,
            HeartMissed,
        }

        public readonly bool IsError;
        public readonly int CountOfHeartBeatMissed;
        public readonly FailReason Reason;

        public SCMDisconnectOrHeartMissed(bool isError, int countOfHeartBeatMissed, FailReason reason)
        {
            IsError = isError;
            CountOfHeartBeatMissed = countOfHeartBeatMissed;
            Reason = reason;
        }

        public override string ToString()
        {
            return string.Format("SCMDisconnectOrHeartMissed: error={0}, missed={1}, reason={2}", IsError, CountOfHeartBeatMissed, Reason);
        }
    }
}
