/*
 * Incoming one-byte notice; an empty body leaves byRequest at 0 because BasePacker reads missing
 * bytes as zero.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 通知你已离开房间 (3/63): byRequest 为 1 时是自己请求的, 否则被踢出或被邀请去比赛
    /// </summary>
    public class WPServer_YouLeftRoom : BasePacker
    {
        public new const int _SIZE = 1;

        public byte byRequest;

        protected override void unpackMsgBody()
        {
            unpackField(out byRequest);
        }

        public override string ToString()
        {
            return string.Format("{0}: byRequest={1}", base.ToString(), byRequest);
        }
    }
}
