/*
 * Defines the request and response packets for the sub-game query. The request packs two integer
 * parameters into the body. The response unpacks one byte followed by four integers. The order of
 * the calls in packMsgBody and unpackMsgBody is the wire layout, so each _SIZE constant has to
 * match it.
 */
using System;

namespace Eldeto.Common
{
    /// <summary> 向游戏服务器请求子游戏相关信息（19) </summary>
    public class WPServer2_GameDirect_Req : BasePacker
    {
        /// <summary>
        /// _SIZE 8 is the two 4-byte parameters, in the order packMsgBody writes them.
        /// </summary>
        public const int _SIZE = 8;

        public int iParam1;

        public int iParam2;


        public WPServer2_GameDirect_Req(int param1 = 0, int param2 = 0)
        {
            this.iParam1 = param1;
            this.iParam2 = param2;
        }


        protected override void packMsgBody()
        {
            packField(iParam1);
            packField(iParam2);
        }

        public override string ToString()
        {
            return String.Format("{0}: iParam1={1}, iParam2={2}",
                base.ToString(), iParam1, iParam2);
        }
    }

    /// <summary> 应答游戏服务器子游戏相关信息（19, sub 2) </summary>
    public class WPServer2_GameDirect_Resp : BasePacker
    {
        /// <summary>
        /// _SIZE 17 is the 1-byte bNum plus four 4-byte integers, read in that order.
        /// </summary>
        public const int _SIZE = 17;

        /// <summary> 中按下标顺序为天地玄黄（天地玄黄对应福禄寿喜 {Fu=Tian, Lu=Di, Shou=Xuan, Xi=Huang}) </summary>
        public byte bNum;

        public int iTian;
        public int iDi;
        public int iXuan;
        public int iHuang;


        protected override void unpackMsgBody()
        {
            unpackField(ref bNum);
            unpackField(ref iTian);
            unpackField(ref iDi);
            unpackField(ref iXuan);
            unpackField(ref iHuang);
        }

        /// <summary>
        /// These four getters only expose the same fields under the alternate names and hold no
        /// state of their own.
        /// </summary>
        public int iFU { get { return iTian; } }

        public int iLU { get { return iDi; } }

        public int iSHOU { get { return iXuan; } }

        public int iXI { get { return iHuang; } }

        public override string ToString()
        {
            // The four values are formatted with Utils.IntToBitString rather than as decimals,
            // while bNum is printed as a plain number.
            return String.Format("{0}: bNum={1}, iTian(FU)={2}, iDi(LU)={3}, iXuan(SHOU)={4}, iHuang(XI)={5}",
                base.ToString(), bNum, Utils.IntToBitString(iTian), Utils.IntToBitString(iDi), Utils.IntToBitString(iXuan), Utils.IntToBitString(iHuang));
        }
    }
}
