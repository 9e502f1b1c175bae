/*
 * Reads one state byte; ToString shows it as EM_COME_IN_ROOM_STATE, which prints a plain number
 * for values the enum does not define.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 进入房间失败 (3/61), bState 为 EM_COME_IN_ROOM_STATE 的值
    /// </summary>
    public class WPServer_ComeInRoomFail : BasePacker
    {
        public new const int _SIZE = 1;

        public byte bState;

        protected override void unpackMsgBody()
        {
            unpackField(out bState);
        }

        public override string ToString()
        {
            return string.Format("{0}: bState={1}", base.ToString(), (EM_COME_IN_ROOM_STATE)bState);
        }
    }
}
