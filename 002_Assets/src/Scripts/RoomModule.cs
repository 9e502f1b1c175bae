/*
 * Room module singleton. Each send method wraps its request in the matching packer and passes it
 * to SendMsg with 100 as the second argument.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 房间(游戏服)模块: 发送找座/入座/准备/离开/聊天; 把大厅模块不转发的房间消息 (3,51..95) 交给UI.
    /// </summary>
    public class RoomModule : BaseModule
    {
        public static readonly RoomModule Singleton = new RoomModule();

        /// <summary>
        /// Private, so Singleton is the only instance.
        /// </summary>
        RoomModule()
        {
        }

        // true = 不交给UI. (3,55)(3,66) 已由 HallModule 转发.
        protected override bool HandleMessages(ref byte idMain, ref byte idSub, ref object obj)
        {
            // Worked cases: (3,60) returns false and reaches the UI, while (3,55), (3,96) and
            // (2,60) return true.
            return !(idMain == 3 && idSub >= 51 && idSub <= 95 && idSub != 55 && idSub != 66);
        }

        public bool SendFindSeatReq(byte request)
        {
            return SendMsg(new WP_WPServerFindSeat(request), 100);
        }

        public bool SendComeinRoom(ushort roomId, byte station)
        {
            return SendMsg(new WP_WPServer_ComeInRoom(roomId, station), 100);
        }

        public bool SendIAmReady(byte request = 0)
        {
            return SendMsg(new WPServer_Room_IamReady(request), 100);
        }

        public bool SendRoomLeft(byte request = 0)
        {
            return SendMsg(new WPServer_RoomLeft(request), 100);
        }
    }
}
