/*
 * Heartbeat and server-time messages. Each heartbeat packet packs and unpacks the same fields in
 * the same order, so one class serves both directions. The time response stores the server clock
 * and its offset from the local clock in static fields, which tmSvrNow reads later.
 */
using System;
namespace Eldeto.Common
{
    public class WPServer_Heart_Rate : BasePacker
    {
        /// <summary>
        /// One byte, used both for sending and for reading back.
        /// </summary>
        public const int _SIZE = 1;
        public byte byRequest;	//区分普通心跳和匹配时延迟时间
        public WPServer_Heart_Rate()
        {
        }

        public WPServer_Heart_Rate(byte request)
        {
            this.byRequest = request;
        }

        protected override void packMsgBody()
        {
            packField(this.byRequest);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out byRequest);
        }
    }

    public class WPServer_Heart_RateEx : BasePacker
    {

        /// <summary>
        /// A 4-byte user ID followed by a 4-byte sequence number.
        /// </summary>
        public const int _SIZE = 8;
        public uint dwUserId;
        public int iSn;

        public WPServer_Heart_RateEx()
        {
        }

        public WPServer_Heart_RateEx(uint userId,int sn)
            :this()
        {
            this.dwUserId = userId;
            this.iSn = sn;
        }

        protected override void packMsgBody()
        {
            packField(this.dwUserId);
            packField(this.iSn);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out this.dwUserId);
            unpackField(out this.iSn);
        }

        public override string ToString()
        {
            return String.Format("{0}: {1}, {2}", base.ToString(), this.dwUserId, this.iSn);
        }
    }
 
    public class WP_WPServer_ServerTime : BasePacker
    {
        /// <summary>
        /// A 4-byte request int that is only ever packed.
        /// </summary>
        public const int _SIZE = 4;
        // 请求  
        public int request;

        public WP_WPServer_ServerTime()
        {
        }
        public WP_WPServer_ServerTime(int req)
        {
            request = req;
        }
        protected override void packMsgBody()
        {
            this.packField(this.request);
        }


    }
    public class WP_WPServer_ServerTimeResp : BasePacker
    {
        public const int _SIZE = 4;

        public int timesec;

        public static long tmSvr = 0;  // 服务器时间
        public static long tmDiff = 0; // 本地时间与服务器的差值

        /// <summary>
        /// Local seconds minus the stored offset. For example, if local time was 1000 when server
        /// time 990 arrived, the offset is 10 and a later local 1005 reports 995. Before any
        /// response arrives the offset is 0 and local time is returned.
        /// </summary>
        public static long tmSvrNow
        {
            get
            {
                return Utils.NowSeconds - tmDiff;
            }
        }

        public override string ToString()
        {
            return FmtHelper.ToString(base.ToString(), this.timesec);
        }
        protected override void unpackMsgBody()
        {
            unpackField(out this.timesec);          
            tmSvr = timesec;
            // Recomputed on every response, so the most recent one decides the offset for all
            // readers.
            tmDiff = Utils.NowSeconds - tmSvr;
        }
    }
}
