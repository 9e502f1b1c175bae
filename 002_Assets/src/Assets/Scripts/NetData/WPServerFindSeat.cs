/*
 * Seat-finding requests and their reply. The basic request is one byte; the extended request is
 * three bytes and also names the last room and station. The reply is two bytes giving the assigned
 * room and station. Each request class has a constructor that takes its own OP enum and casts it
 * to the request byte.
 */
using System;
namespace Eldeto.Common
{
    public class WP_WPServerFindSeat : BasePacker
    {
        public const int _SIZE = 1;
        public byte byRequest;	//区分请求类型

        protected override void packMsgBody()
        {
            packField(this.byRequest);
        }

        public WP_WPServerFindSeat(byte request)
        {
            this.byRequest = request;
        }

        public WP_WPServerFindSeat(OP request)
        {
            this.byRequest = (byte)request;
        }


        /// <summary>
        /// Only two values, which fit the single request byte.
        /// </summary>
        public enum OP
        {
            EM_FINDSEAT_NORMAL = 0,
            EM_FINDSEAT_ALL = 1
        }
    }

    public class WP_WPServerFindSeatRes : BasePacker
    {
        public const int _SIZE = 2;

        public byte byRoomID;
        public byte byRoomStation;

        protected override void unpackMsgBody()
        {
            unpackField(out byRoomID);
            unpackField(out byRoomStation);
        }

        public override string ToString()
        {
            return String.Format("{0}: {1}, {2}", base.ToString(), this.byRoomID, this.byRoomStation);
        }
    }
   
    public class WP_WPServerFindSeatEx : BasePacker
    {
        public const int _SIZE = 3;
        public byte byRequest;	//区分普通换房、连续换房
        public byte byLastRoomID;
        public byte byLastRoomStationID;

        protected override void packMsgBody()
        {
            packField(this.byRequest);
            packField(this.byLastRoomID);
            packField(this.byLastRoomStationID);
        }

        /// <summary>
        /// The last room and station default to 0 when they are not given.
        /// </summary>
        public WP_WPServerFindSeatEx(byte request, byte lastRoomId = 0, byte lastRoomStationId = 0)
        {
            this.byRequest = request;
            this.byLastRoomID = lastRoomId;
            this.byLastRoomStationID = lastRoomStationId;
        }

        public WP_WPServerFindSeatEx(OP request, byte lastRoomId = 0, byte lastRoomStationId = 0)
            : this((byte)request,lastRoomId,lastRoomStationId)
        {
        }

        /// <summary>
        /// Values after EM_FINDSEAT_ALL continue implicitly: EM_CHANGE_SEAT is 2,
        /// EM_FINDSEAT_CIRCLE is 3 and EM_CHANGE_SEAT_EX is 4. Reordering them would change the
        /// bytes sent.
        /// </summary>
        public enum OP
        {
            EM_FINDSEAT_NORMAL = 0,
            EM_FINDSEAT_ALL = 1,
            EM_CHANGE_SEAT,
            EM_FINDSEAT_CIRCLE,
            EM_CHANGE_SEAT_EX
        }
    }
}
