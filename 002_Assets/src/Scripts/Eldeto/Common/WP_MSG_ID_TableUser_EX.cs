/*
 * Receive-only packet: a ushort user count followed by a raw 1022-byte block that Items parses
 * into user entries.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    /// <summary>
    /// 当前牌桌的用户 (3/93), 玩家上下线时发送; 条目同 WP_WPServe_UserComeInRoomEX
    /// </summary>
    public class WP_MSG_ID_TableUser_EX : BasePacker
    {
        public new const int _SIZE = 1024;

        public ushort wUserNum;
        /// <summary>
        /// 1024 minus the 2 bytes of wUserNum.
        /// </summary>
        public byte[] listInfo = new byte[_SIZE - 2];

        protected override void unpackMsgBody()
        {
            unpackField(out wUserNum);
            unpackField(listInfo);
        }

        public List<WP_WPServe_UserComeInRoomEX> Items
        {
            // Parsed anew on each read, stopping after wUserNum items or at the end of the block.
            get { return ItemsHelper.GetItems<WP_WPServe_UserComeInRoomEX>(listInfo, wUserNum); }
        }

        public override string ToString()
        {
            return FmtHelper.ToString(base.ToString(), Items, true);
        }
    }
}
