/*
 * Builds readable debug text for lists, ArrayLists and loose argument sets. Each collection
 * formatter writes a header with a kind tag, the given name and the element count. It then adds
 * one indented line per element, using the element's ToString, and ends with a newline. The
 * argument formatter instead joins the values on a single line after the name. The unnamed generic
 * overload labels the list with its element type and forwards to the named generic overload.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace Eldeto.Common
{
    /// <summary>
    /// 所有的ToString, NameString函数，用于格式化输出内容
    /// </summary>
    public class FmtHelper
    {
        /// <summary>
        /// 格式化列表个性输出.
        /// </summary>
        /// <returns>格式化列表格式化字符串.</returns>
        public static string ToString(string name, List<object> items)
        {
            StringBuilder buff = new StringBuilder(string.Format(
                    "LST=> {0}, cnt = {1}", name, items.Count));
            foreach (var x in items) {
                buff.AppendFormat("{0}    {1}", Environment.NewLine, x);
            }

            return buff.ToString() + Environment.NewLine;
        }

        /// <summary>
        /// 格式化列表个性输出.
        /// </summary>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        /// <returns>格式化列表格式化字符串.</returns>
        public static string ToString<T>(
            string name, 
            List<T> items, 
            bool prtItems = true)
        {
            StringBuilder buff = new StringBuilder(string.Format(
                    "LST=> {0}, cnt = {1}", name, items.Count));
            // With prtItems false, only the header plus "..." is returned, with no trailing
            // newline, e.g. "LST=> <Int32>, cnt = 3...".
            if (!prtItems) { 
                return buff.Append("...").ToString(); 
            }

            // The loop walks a copy of items, so an element's ToString that changes items does not
            // break the enumeration.
            List<T> lstSafe = new List<T>(items);
            foreach (var x in lstSafe) {
                buff.AppendFormat("{0}    {1}", Environment.NewLine, x);
            }

            return buff.ToString() + Environment.NewLine;
        }

        public static string ToString<T>(List<T> items, bool prtItems = true)
        {
            // For a List<int> the label becomes "<Int32>".
            string name = string.Format("<{0}>", typeof(T).Name);
            return ToString<T>(name, items, prtItems);
        }

        public static string ToString(string name, ArrayList items)
        {
            StringBuilder buff = new StringBuilder(string.Format(
                    "ARYLST=> {0}, cnt = {1}", name, items.Count));

            foreach (var x in items)
            {
                buff.AppendFormat("{0}    {1}", Environment.NewLine, x);
            }

            return buff.ToString() + Environment.NewLine;
        }

        public static string ToString(string name, params object[] list)
        {
            // No count is written, and no trailing newline is added, e.g. ToString("p", 1, "a")
            // gives "OBJ=> p, 1, a".
            StringBuilder buff = new StringBuilder("OBJ=> " + name);
            foreach (var x in list)
            {
                buff.AppendFormat(", {0}", x);
            }

            return buff.ToString();
        }
    }
}
