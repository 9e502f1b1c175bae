/*
 * Pairs each discard that leaves a ready hand with the list of tiles it can then win on; the two
 * lists stay aligned by index, and add is their only writer.
 */
using System.Collections;
using System.Collections.Generic;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 打出哪张牌可听, 以及听后能胡的牌 (TingMaJiangPai 列表) </summary>
    public class AllTingMjPai
    {
        private List<MaJiangPai> m_PlayCards = new List<MaJiangPai>();
        private List<ArrayList> m_HuLists = new List<ArrayList>();

        public void add(MaJiangPai canPlayCard, ArrayList huList)
        {
            m_PlayCards.Add(canPlayCard);
            m_HuLists.Add(huList);
        }

        /// <summary> 打出 discard 后能胡的牌, 无则空列表 </summary>
        public ArrayList getHuCardList(MaJiangPai discard)
        {
            // Matches by MaJiangPaiDefaultComparer, not by reference; if the same discard was
            // added twice, the first entry wins. An unknown discard gets a fresh empty list, never
            // null.
            int i = m_PlayCards.FindIndex(p => MaJiangPaiDefaultComparer.CompareTo(p, discard) == 0);
            return i < 0 ? new ArrayList() : m_HuLists[i];
        }

        /// <summary> 可打出听牌的牌 </summary>
        public MaJiangPai[] getHuCardArray()
        {
            return m_PlayCards.ToArray();
        }
    }
}
