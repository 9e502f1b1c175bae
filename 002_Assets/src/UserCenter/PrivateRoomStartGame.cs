/*
 * Carries the start-game check for a private room. The client sends four reserved integers, and
 * the server replies with a result code, a 64-byte UTF-8 text and two reserved integers. Success
 * means a result of zero and nothing else, and Info decodes the text from its raw buffer each time
 * it is read.
 */
using System;

namespace Eldeto.Common
{
    /// <summary> 奇趣挑战验证请求（28） </summary>
    public class WPServer2_PrivateRoomInfo_StartGame_Req : BasePacker
    {
        /// <summary>
        /// _SIZE 16 is the four reserved integers, each defaulting to 0.
        /// </summary>
        public const int _SIZE = 16;

        public int iReserved1;

        public int iReserved2;

        public int iReserved3;

        public int iReserved4;

        /// <summary> 默认构造函数 </summary>
        public WPServer2_PrivateRoomInfo_StartGame_Req(int res1 = 0, int res2 = 0, int res3 = 0, int res4 = 0)
        {
            iReserved1 = res1;
            iReserved2 = res2;
            iReserved3 = res3;
            iReserved4 = res4;
        }

        protected override void packMsgBody()
        {
            packField(iReserved1);
            packField(iReserved2);
            packField(iReserved3);
            packField(iReserved4);
        }

        public override string ToString()
        {
            return String.Format("{0}: iReserved1={1}, iReserved2={2}, iReserved3={3}, iReserved4={4}",
                base.ToString(), iReserved1, iReserved2, iReserved3, iReserved4);
        }
    }

    /// <summary> 开始游戏询问回应（29） </summary>
    public class WPServer2_PrivateRoomInfo_StartGame_Resp : BasePacker
    {
        /// <summary>
        /// _SIZE 76 = 4 (iRet) + 64 (text buffer) + 4 + 4.
        /// </summary>
        public const int _SIZE = 76;

        /// <summary> 操作结果（0, 允许进入，开始游戏；1, 资格不符，游戏终止; 2，身份不符，游戏终止） </summary>
        public int iRet;

        /// <summary> 相关描述（utf-8，最大64字节） </summary>
        private byte[] strInfo = new byte[64];

        public int iReserved1;

        public int iReserved2;


        public bool Success { get { return iRet == 0; } }

        public string Info { get { return Utils.Utf8BytesToUtf8String(strInfo); } }

        protected override void unpackMsgBody()
        {
            unpackField(ref iRet);
            // The array is passed without ref, so it is filled in place, and its 64-byte length
            // sits between iRet and the reserved fields.
            unpackField(strInfo);
            unpackField(ref iReserved1);
            unpackField(ref iReserved2);
        }


        public override string ToString()
        {
            return String.Format("{0}: iRet={1}, Info={2}, iReserved1={3}, iReserved2={4}",
                base.ToString(), iRet, Info, iReserved1, iReserved2);
        }

        public override string GetBuryingPointResult()
        {
            // The result code is reported as its decimal string, so 2 becomes "2", with no mapping
            // to text.
            return iRet.ToString();
        }
    }
}
