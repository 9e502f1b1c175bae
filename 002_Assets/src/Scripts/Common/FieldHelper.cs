namespace Eldeto.Common
{

    /// <summary>
    /// 所有对返回字段的字符描述
    /// </summary>
    public class FieldHelper
    {
        //对返回字段的解析
        /// <summary>
        /// 0(v), -3(x)
        /// </summary>
        public static string Result(int iRes)
        {
            return $"{iRes}({(iRes == 0 ? "v" : "x")})";
        }
    }
}
