/*
 * Holds a text split into pages by index, plus its first and last page numbers.
 */
using System.Collections.Generic;

// 分页的长文字: 每页的内容和首末页号
internal class PageText
{
    public string Content;
    public int FirstPageIndex;
    public int LastPageIndex;
    public Dictionary<int, string> PageContentDic = new Dictionary<int, string>();
}
