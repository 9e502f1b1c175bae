/*
 * Packets for mobile binding. They cover a 4-byte info request, a reply with a result byte, a user
 * ID, a count and a 1024-byte list of BindItem records, and a reply listing the user IDs bound to
 * one mobile number. The list replies keep the raw bytes and turn them into item objects through
 * ItemsHelper.GetItems only when Items is read, using the count that the packet carries. BindItem
 * and ITEM are the record layouts for those lists.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    /// <summary>
    /// 获取绑定信息请求
    /// </summary>
    public class WPServer_Get_BindInfo : BasePacker
    {
        /// <summary>
        /// One reserved uint, written and read the same way.
        /// </summary>
        public const int _SIZE = 4;

        public uint dwReserved1;    // 预留

        protected override void packMsgBody()
        {
            base.packField(dwReserved1);
        }
        protected override void unpackMsgBody()
        {
            base.unpackField(out dwReserved1);
        }
    }

    /// <summary>
    /// 绑定信息
    /// </summary>
    public class BindItem : BasePacker
    {
        /// <summary>
        /// 16 + 4 + 4 + 33 = 57 bytes per record in the list.
        /// </summary>
        public const int _SIZE = 57;

        public byte[] _strBindCode = new byte[16];  // 绑定码
        public int dTime;            // 绑定时ip时间, 以1970年0时0分开始的秒数
        public uint dwIP;            // 绑定IP
        public byte[] _strArea = new byte[33];      // 地域信息	

        public string strBindCode { get { return Utils.Utf8BytesToUtf8String(_strBindCode); } }
        public string strArea { get { return Utils.Utf8BytesToUtf8String(_strArea); } }

        /// <summary>
        /// The wire order is time, bind code, IP, area, which is not the declaration order.
        /// </summary>
        protected override void unpackMsgBody()
        {
            base.unpackField(out dTime);
            base.unpackField(_strBindCode);
            base.unpackField(out dwIP);
            base.unpackField(_strArea);
        }
    }

    /// <summary>
    /// 获取绑定信息请求回复
    /// </summary>
    public class WPServer_Get_BindInfo_Res_2 : BasePacker
    {
        public const int _SIZE = 10;

        /// <summary>
        /// The values are 0, 2 and 4, so any other res byte matches no member.
        /// </summary>
        public enum RES
        {
            enSuccess = 0x00,
            enLoginFail = 0x02,
            enDBFail = 0x04,
        }

        public byte res;        // 结果, 见 RES
        public uint userId;     // 绑定玩家的id -- wWarnFlag
        public int iNum;	    // 数据包里多少绑定信息结构体

        /*byte[]*/
        public byte[] _list = new byte[1024];

        /// <summary>
        /// Parses iNum BindItem records from _list again on each read.
        /// </summary>
        public List<BindItem> Items { get { 
                return ItemsHelper.GetItems<BindItem>(_list, iNum); } }

        protected override void unpackMsgBody()
        {
            base.unpackField(out res);
            base.unpackField(out userId);
            base.unpackField(out iNum);
            base.unpackField(_list);
        }
    }

    /// <summary>
    /// A 4-byte user ID record, used for the entries of WPServer_Mobile_Bind_UserID.
    /// </summary>
    public class ITEM : BasePacker
    {
        public const int _SIZE = 4;

        public uint userID;

        protected override void unpackMsgBody()
        {
            base.unpackField(out userID);
        }
    }

    /// <summary>
    /// 获取绑定信息请求回复2
    /// </summary>
    public class WPServer_Mobile_Bind_UserID : BasePacker
    {
        /// <summary>
        /// 4 + 16 + 4 + 1024 bytes: the player's own ID, the mobile text, the count, then the ID
        /// list.
        /// </summary>
        public const int _SIZE = 4 + 16 + 4 + 1024;

        /*uint*/
        public uint myUserID;		// 本玩家 ID

        /*byte[]*/
        private byte[] _strMobile = new byte[16];	// 玩家绑定的手机
        /*int*/
        public int iNum;		// 数据包里多少玩家 ID
        /*byte[]*/
        private byte[] _list = new byte[1024];

        public string strMobile { get { return Utils.Utf8BytesToUtf8String(_strMobile); } }

        public List<ITEM> Items { get { return ItemsHelper.GetItems<ITEM>(_list, iNum); } }

        protected override void unpackMsgBody()
        {
            base.unpackField(out myUserID);
            base.unpackField(_strMobile);
            base.unpackField(out iNum);
            base.unpackField(_list);
        }

        public override string ToString()
        {
            // Formats Items, so each call parses the list again.
            return string.Format("{0}: myUserID={1}, _strMobile={2}, iNum={3}, _list={4}",
                base.ToString(), myUserID, strMobile, iNum, FmtHelper.ToString(Items, true));
        }
    }
}
