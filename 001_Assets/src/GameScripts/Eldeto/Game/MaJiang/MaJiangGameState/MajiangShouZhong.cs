/*
 * Holds a hand and one selection flag per tile. The list constructor adds one false flag per tile,
 * so index i in both lists refers to the same tile.
 */
using System.Collections.Generic;

namespace Eldeto.Game.MaJiang.Base
{
    public class MajiangShouZhong 
    {
        public List<MaJiangPai> MjList = new List<MaJiangPai>();
        public List<bool> MjSelectedList = new List<bool>();
        public MajiangShouZhong()
        {
        }
        public MajiangShouZhong(List<MaJiangPai> MjList)
        {
            this.MjList = MjList;
            for (int i = 0; i < MjList.Count; i++)
            {
                MjSelectedList.Add(false);
            }
        }
    }
}
