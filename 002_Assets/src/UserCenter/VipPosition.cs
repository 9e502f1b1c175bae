/*
 * Defines the VIP seat request and its reply. The request stores its enum arguments as integers
 * through the ReqType and Pos setters and packs four integers. The reply unpacks a type, a
 * position, a result code and a 64-byte UTF-8 message, and casts the codes to enums when they are
 * read.
 */
using System;

namespace Eldeto.Common
{
    /// <summary> R请求 座位处理（31） </summary>
    public class WPServer2_VipPosition_Req : BasePacker
    {
        /// <summary>
        /// _SIZE 16 is four 4-byte integers: type, position and two reserved values.
        /// </summary>
        public const int _SIZE = 16;

        /// <summary> 请求类型 </summary>
        public int iType;

        /// <summary> 位置 </summary>
        public int iPos;

        public int iReserved1;

        public int iReserved2;


        protected override void packMsgBody() { packField(iType); packField(iPos); packField(iReserved1); packField(iReserved2);
        }


        public WPServer2_VipPosition_Req(EM_VIPPOS_REQTYPE reqType, EM_VIPPOS pos, int res1 = 0, int res2 = 0)
        {
            // Setting these through the properties turns the enums into the integers that
            // packMsgBody writes.
            ReqType = reqType;
            Pos = pos;
            iReserved1 = res1;
            iReserved2 = res2;
        }

        /// <summary> 请求类型 </summary>
        public EM_VIPPOS_REQTYPE ReqType { get { return (EM_VIPPOS_REQTYPE)iType; } set { iType = (int)value; } }

        /// <summary> 位置 </summary>
        public EM_VIPPOS Pos { get { return (EM_VIPPOS)iPos; } set { iPos = (int)value; } }


        public override string ToString()
        {
            return String.Format("{0}: iType={1}({2}), iPos={3}, iReserved1={4}, iReserved2={5}",
                base.ToString(), iType, ReqType, iPos, iReserved1, iReserved2);
        }
    }

    /// <summary> R应答 座位处理（31, SUB2） </summary>
    public class WPServer2_VipPosition_Resp : BasePacker
    {
        /// <summary>
        /// _SIZE 76 = three 4-byte integers + the 64-byte message.
        /// </summary>
        public const int _SIZE = 76;

        private const int SIZE_INFO = 64;

        /// <summary> 请求类型 </summary>
        public int iType;

        /// <summary> 位置 </summary>
        public int iPos;

        /// <summary> 处理结果 </summary>
        public int iRet;

        private byte[] sInfo = new byte[SIZE_INFO];


        protected override void unpackMsgBody()
        {
            unpackField(ref iType);
            unpackField(ref iPos);
            unpackField(ref iRet);
            // The message buffer is read last and counted at its full 64 bytes.
            unpackField(sInfo);
        }


        public EM_VIPPOS_REQTYPE ReqType { get { return (EM_VIPPOS_REQTYPE)iType; } }

        /// <summary>
        /// Result codes with no enum member still cast to EM_VIPPOS_RET without error.
        /// </summary>
        public EM_VIPPOS_RET Ret { get { return (EM_VIPPOS_RET)iRet; } }

        public string Info { get { return Utils.Utf8BytesToUtf8String(sInfo); } }

        public override string GetBuryingPointResult()
        {
            // Reports the raw iRet as a decimal string.
            return iRet.ToString();
        }

        public override string ToString()
        {
            // iPos prints only as its number, while iType and iRet also show their enum names.
            return String.Format("{0}: iType={1}({2}), iPos={3}, iRet={4}({5}), Info={6}",
                base.ToString(), iType, ReqType, iPos, iRet, Ret, Info);
        }
    }
}
