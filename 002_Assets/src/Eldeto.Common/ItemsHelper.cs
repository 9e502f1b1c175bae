/*
 * Parses a buffer into a list of packer objects with BasePacker.CreateObject, each item starting
 * where the previous one ended. GetItems steps by the packer's Offset after unpacking. The
 * GetItemsWithCntVar overloads prefer ISelfSize.GetSize(), can first read a one-byte count, and
 * hand the running offset back by ref.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Common
{
    /// <summary>
    /// 从缓冲中读出条目列表.
    /// </summary>
    public static class ItemsHelper
    {
        /// <summary> 定长条目: 逐个解包, 按实际读取的字节前进, 数据用完即止. </summary>
        public static List<T> GetItems<T>(byte[] buf, int count)
        {
            var list = new List<T>();
            for (int i = 0, offset = 0; i < count && offset < buf.Length; i++)
            {
                T item = (T)BasePacker.CreateObject(typeof(T), buf, offset, buf.Length - offset);
                list.Add(item);
                // Offset is taken as an absolute position in buf, so T must be a BasePacker or
                // this cast throws.
                offset = ((BasePacker)(object)item).Offset;
            }
            return list;
        }

        /// <summary> 变长条目: 按 GetSize() (ISelfSize) 或实际读取的字节前进. </summary>
        public static List<T> GetItemsWithCntVar<T>(int cnt, byte[] buf, int bufLen)
        {
            int offset = 0;
            return GetItemsWithCntVar<T>(cnt, buf, bufLen, ref offset);
        }

        /// <summary> data[offset] 是1字节的条目个数, 其后是条目. </summary>
        public static List<T> GetItemsWithCntVar<T>(byte[] data, int dataLen, ref int offset)
        {
            // Example: data {2, ...} at offset 0 gives cnt 2 and offset 1. If offset is past the
            // data, cnt is 0 but offset still moves by one.
            int cnt = offset < Math.Min(dataLen, data.Length) ? data[offset] : 0;
            offset++;
            return GetItemsWithCntVar<T>(cnt, data, dataLen, ref offset);
        }

        public static List<T> GetItemsWithCntVar<T>(int cnt, byte[] data, int dataLen, ref int offset)
        {
            var list = new List<T>();
            dataLen = Math.Min(dataLen, data.Length);
            for (int i = 0; i < cnt && offset < dataLen; i++)
            {
                T item = (T)BasePacker.CreateObject(typeof(T), data, offset, dataLen - offset);
                list.Add(item);
                var s = item as ISelfSize;
                int size = s != null ? s.GetSize() : ((BasePacker)(object)item).Offset - offset;
                // A zero or negative step ends the loop rather than parsing the same bytes again.
                if (size <= 0) break;
                offset += size;
            }
            return list;
        }
    }
}
