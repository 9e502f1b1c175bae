/*
 * Reads two fixed-size server messages, unpacking their fields in wire order. The first is a
 * 1000-byte hall property block with prepare timeout, elimination-popup switch and game fee. The
 * second is a 16-byte game-start notice with game, room, server and user IDs plus a deal
 * countdown.
 */
using System;

namespace Eldeto.Common
{
    #region 服务器下行包

    /// <summary>
    /// 属性包(扩展版)
    /// 长度：1000 字节
    /// </summary>
    public class WPServer_Hall_PropertyEX : BasePacker
    {
        public const int _SIZE = 1000;

        protected override void unpackMsgBody()
        {
            // The order of these calls is the byte order of the message, and swapping any two
            // would misread every field after them.
            unpackField(out this.iPrepareTimeOut);
            unpackField(out this.bPopMatchMsg);
            unpackField(out this.iGameFee);
            //为了兼容老版本，如果string中不包含编码，将无法正确转换编码
            unpackField(this.strProperty);	//固定长度
        }

        public int PrepareTimeOut
        {
            get { return this.iPrepareTimeOut; }
        }

        public bool IsPopMatchMsg
        {
            get { return this.bPopMatchMsg; }
        }

        public int GameFee
        {
            get { return this.iGameFee; }
        }

        public override string ToString()
        {
            return String.Format("{0}: PrepareTimeout={1}, IsPopMatchMsg={2}, GameFee={3}",
                                 base.ToString(), this.PrepareTimeOut, this.IsPopMatchMsg, this.GameFee);
        }

        const int LEN_FIXED = 4 + 1 + 4;
        int iPrepareTimeOut;    //准备计时器的超时时间
        bool bPopMatchMsg;	//被淘汰后是否弹框提示等信息
        int iGameFee;		//报名费
        /// <summary>
        /// 991 bytes, which is 1000 minus the 4+1+4 bytes of the leading fields, so the whole
        /// message fills exactly _SIZE.
        /// </summary>
        byte[] strProperty = new byte[_SIZE - WPServer_Hall_PropertyEX.LEN_FIXED];
    }

    /// <summary>
    /// 游戏正式开始包(扩展版)
    /// 长度：16 字节
    /// </summary>
    public class WPServer_GameBegin_Resp : BasePacker
    {
        /// <summary>
        /// 2+2+4+4+4 = 16 bytes, in the same order unpackMsgBody reads them.
        /// </summary>
        public const int _SIZE = 16;
        // GameID
        public ushort wGameID;
        // RoomID
        public ushort wRoomID;
        public uint dwServerID;
        public uint dwUserID;
        // 发牌倒计时：单位毫秒
        public int iTimeLeft;

        protected override void unpackMsgBody()
        {
            unpackField(out this.wGameID);
            unpackField(out this.wRoomID);
            unpackField(out this.dwServerID);
            unpackField(out this.dwUserID);
            unpackField(out this.iTimeLeft);
        }

        public override string ToString()
        {
            return string.Format("{0}: gameId={1}, roomId={2}, serverId={3}, userId={4}, timeLeft={5}",
                                 base.ToString(), this.wGameID, this.wRoomID, this.dwServerID, this.dwUserID, this.iTimeLeft);
        }
    }
    #endregion
}
