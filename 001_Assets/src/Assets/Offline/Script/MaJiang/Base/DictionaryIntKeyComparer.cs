/*
 * Provides singleton equality comparers for dictionaries keyed by int, uint, char, byte,
 * MaJiangPaiTypes and MjBaseDef. Each comparer checks equality by value and hashes by the key's
 * own numeric value, so a lookup needs no general-purpose comparer. Each class keeps one shared
 * instance, which is created the first time its Instance property is read and reused for every
 * later read.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 在字典中，为了速度，凡是键为预定义类型时，比如 int , long   键存储是按值来存储的，
    /// 减少查找时候的 Equals 和 Hashcode 的循环。
    /// 所有的参考类型则不做优化
    /// </summary>
    public class DictionaryIntKeyComparer : IEqualityComparer<int>
    {
        /// <summary>
        /// Null until Instance is first read, then holds the one comparer that every caller shares.
        /// </summary>
        private static DictionaryIntKeyComparer s_Instance = null;

        public static DictionaryIntKeyComparer Instance
        {
            get
            {
                // The comparer is created on the first read only, and every later read returns
                // that same object.
                if (s_Instance == null)
                {
                    s_Instance = new DictionaryIntKeyComparer();
                }
                return s_Instance;
            }
        }

        #region IEqualityComparer<int> 成员

        public bool Equals(int x, int y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(int obj)
        {
            // The key is its own hash, so key 42 hashes to 42, and distinct ints never collide
            // before bucketing.
            return obj;
        }

        #endregion
    }

    public class DictionaryUIntKeyComparer : IEqualityComparer<uint>
    {
        private static DictionaryUIntKeyComparer s_Instance = null;

        public static DictionaryUIntKeyComparer Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new DictionaryUIntKeyComparer();
                }
                return s_Instance;
            }
        }

        #region IEqualityComparer<uint> 成员

        public bool Equals(uint x, uint y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(uint obj)
        {
            // In the default unchecked context the cast reinterprets the bits, so values above
            // int.MaxValue become negative, for example 4294967295 hashes to -1.
            return (int)obj;
        }

        #endregion
    }

    public class DictionaryCharKeyComparer : IEqualityComparer<char>
    {
        private static DictionaryCharKeyComparer s_Instance = null;

        public static DictionaryCharKeyComparer Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new DictionaryCharKeyComparer();
                }
                return s_Instance;
            }
        }

        #region IEqualityComparer<char> 成员

        public bool Equals(char x, char y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(char obj)
        {
            // Convert.ToInt32 on a char returns its UTF-16 code unit, so 'A' hashes to 65.
            return Convert.ToInt32(obj);
        }

        #endregion
    }

    public class DictionaryByteKeyComparer : IEqualityComparer<byte>
    {
        private static DictionaryByteKeyComparer s_Instance = null;

        public static DictionaryByteKeyComparer Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new DictionaryByteKeyComparer();
                }
                return s_Instance;
            }
        }

        #region IEqualityComparer<byte> 成员

        public bool Equals(byte x, byte y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(byte obj)
        {
            // A byte widens to the range 0 to 255, so each of the 256 keys gets its own hash.
            return obj;
        }

        #endregion
    }

    public class DictionaryMaJiangPaiTypesKeyComparer : IEqualityComparer<MaJiangPaiTypes>
    {
        private static DictionaryMaJiangPaiTypesKeyComparer s_Instance = null;

        public static DictionaryMaJiangPaiTypesKeyComparer Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new DictionaryMaJiangPaiTypesKeyComparer();
                }
                return s_Instance;
            }
        }

        #region IEqualityComparer<MaJiangPaiTypes> 成员

        public bool Equals(MaJiangPaiTypes x, MaJiangPaiTypes y)
        {
            // Uses the type's own == operator, which keeps equality consistent with the hash below
            // for equal values.
            return x == y;
        }

        public int GetHashCode(MaJiangPaiTypes obj)
        {
            // The hash is the value converted to byte, so equal values always produce equal
            // hashes, as Dictionary requires.
            return ((byte)obj);
        }

        #endregion
    }

    public class DictionaryMjBaseDefKeyComparer : IEqualityComparer<MjBaseDef>
    {
        private static DictionaryMjBaseDefKeyComparer s_Instance = null;

        public static DictionaryMjBaseDefKeyComparer Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new DictionaryMjBaseDefKeyComparer();
                }
                return s_Instance;
            }
        }

        #region IEqualityComparer<MjBaseDef> 成员

        public bool Equals(MjBaseDef x, MjBaseDef y)
        {
            return x == y;
        }

        public int GetHashCode(MjBaseDef obj)
        {
            // The hash is the value converted to int, and it pairs with the == comparison above.
            return ((int)obj);
        }

        #endregion
    }
}
