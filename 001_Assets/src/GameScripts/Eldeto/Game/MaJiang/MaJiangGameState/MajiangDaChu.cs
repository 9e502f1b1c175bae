/*
 * Holds one player's discarded tiles and the isShowGuangQuan display flag. The list-taking
 * constructor keeps the caller's list rather than copying it.
 */
using System.Collections.Generic;

namespace Eldeto.Game.MaJiang.Base
{
    public class MajiangDaChu
    {
        public List<MaJiangPai> MjList = new List<MaJiangPai>();
        public bool isShowGuangQuan = false;
        public MajiangDaChu()
        {
        }
        public MajiangDaChu(List<MaJiangPai> MjList)
        {
            this.MjList = MjList;
        }
    }
}
