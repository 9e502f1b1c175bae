/*
 * Static helpers that treat a list of mahjong tiles as a hand, using MaJiangPaiDefaultComparer
 * equality to remove tiles and to look for four-of-a-kind patterns. The methods share no state and
 * need no call order.
 */
using System;
using System.Collections.Generic;
using Eldeto.Game.MaJiang.Base;

public class MaJiangPaiListUtil
{
    /// <summary>
    /// Removes up to count tiles equal to pai; any shortfall is taken from the front, so count 3
    /// with one match removes that match plus the first two remaining tiles.
    /// </summary>
    public static void removeFromList(List<MaJiangPai> list, MaJiangPai pai, int count)
    {
        DebugManager.Log(" removeFromList start  list.Count " + list.Count + " need delete count " + count);
        int deleteCount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (MaJiangPaiDefaultComparer.CompareTo(list[i], pai) == 0)
            {
                list.RemoveAt(i);
                deleteCount++;
                // Stepping back rechecks the index that the removal shifted the next tile into.
                i--;
            }
            if (deleteCount == count)
                break;
        }
        if (deleteCount < count)
        {
            int removeHandPai = count - deleteCount;
            for (int i = 0; i < removeHandPai; i++)
            {
                list.RemoveAt(0);
            }
        }
        DebugManager.Log(" removeFromList end " + " list.Count " + list.Count + " deleteCount " + deleteCount);
    }
    /// <summary>
    /// Finds four equal tiles only where they sit next to each other, as in a sorted list.
    /// </summary>
    public static MaJiangPai hasAnGang(List<MaJiangPai> list)
    {
        for (int i = 0; i < list.Count - 3; i++)
        {
            if (MaJiangPaiDefaultComparer.CompareTo(list[i], list[i + 1]) == 0 && MaJiangPaiDefaultComparer.CompareTo(list[i], list[i + 2]) == 0 && MaJiangPaiDefaultComparer.CompareTo(list[i], list[i + 3]) == 0)
            {
                return list[i];
            }
        }
        return null;
    }
    public static bool isMingGang(List<MaJiangPai> list, MaJiangPai pai)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (MaJiangPaiDefaultComparer.CompareTo(list[i], pai) == 0)
                return true;
        }
        return false;
    }
    public static bool isAnGang(List<MaJiangPai> list, MaJiangPai pai)
    {
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (MaJiangPaiDefaultComparer.CompareTo(list[i], pai) == 0)
                count++;
            // Three matching tiles in the list, plus pai itself, make four.
            if (count > 2)
                return true;
        }
        return false;
    }
}
