/*
 * Groups one player's tiles: melds, hand, discards and the drawn tile. The default constructor
 * fills every part with empty objects, while the full constructor stores whatever it is given,
 * nulls included.
 */
using System.Collections.Generic;

namespace Eldeto.Game.MaJiang.Base
{
    public class MajiangFu
    {
        public List<MajiangPengGang> pengGangList = new List<MajiangPengGang>();
        public MajiangShouZhong shouzhong = new MajiangShouZhong();
        public MajiangDaChu dachu = new MajiangDaChu();
        public MaJiangPai mopai = null;
        public bool isLastPaiFrom = false;
        /// <summary>
        /// Returns false when the hand object or its list is missing or empty, so callers can test
        /// for tiles without their own null checks.
        /// </summary>
        public bool IsHasShouPai
        {
            get
            {
                if (shouzhong == null)
                    return false;
                else
                {
                    if (shouzhong.MjList == null)
                        return false;
                    else
                    {
                        if (shouzhong.MjList.Count == 0)
                            return false;
                    }
                }
                return true;
            }
        }
        public MajiangFu()
        {
        }
        public MajiangFu(List<MajiangPengGang> pengGangList, MajiangShouZhong shouzhong, MajiangDaChu dachu, MaJiangPai mopai, bool isLastPaiFrom)
        {
            this.pengGangList = pengGangList;
            this.shouzhong = shouzhong;
            this.dachu = dachu;
            this.mopai = mopai;
            this.isLastPaiFrom = isLastPaiFrom;
        }
    }
}
