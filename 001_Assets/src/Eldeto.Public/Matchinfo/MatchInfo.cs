namespace Eldeto.Game.PublicModule.Match
{
    /// <summary>
    /// 排名显示的类型
    /// </summary>
    public enum MatchRankType : byte
    {
        /// <summary>
        /// 赛前排名
        /// </summary>
        All = 0,
        /// <summary>
        /// 实时排名
        /// </summary>
        Active = 1,
    }
}
