/*
 * Orders tiles by type first and then by value, comparing both as bytes, for sorting lists of
 * MaJiangPai.
 */
using System.Collections.Generic;

namespace Eldeto.Game.MaJiang.Base
{
    public class MaJiangPaiDefaultComparer : IComparer<MaJiangPai>
    {
        public static MaJiangPaiDefaultComparer Instance = new MaJiangPaiDefaultComparer();

        public MaJiangPaiDefaultComparer()
        {
        }

        public int Compare(MaJiangPai x, MaJiangPai y)
        {
            return CompareTo(x, y);
        }

        public static int CompareTo(MaJiangPai x, MaJiangPai y)
        {
            // A null x always compares lower, even when y is also null, so two nulls give -1
            // rather than 0.
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            // For example, types 1 and 2 give -1 without looking at the values, while the same
            // type with values 3 and 3 gives 0.
            if (x.MjType != y.MjType)
                return (byte)x.MjType > (byte)y.MjType ? 1 : -1;
            if (x.MjValue == y.MjValue)
                return 0;
            return (byte)x.MjValue > (byte)y.MjValue ? 1 : -1;
        }
    }
}
