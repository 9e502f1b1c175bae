using Eldeto.Public.Http;
using Eldeto.Public.Http.Object;
using Eldeto.Public;
using Eldeto.Public.ApiProxy;
using Eldeto.Public.SparrowLib.Utils;
using Eldeto.UI.Core;


namespace Eldeto.Game.PublicModule.AwardRoom
{
    public delegate void AwardDelegate();


    /// <summary>
    /// 获取奖品途径
    /// </summary>
    public enum GetWayType
    {
        /// <summary>
        /// 兑换金币
        /// </summary>
        COIN = 1,
        /// <summary>
        /// 实物
        /// </summary>
        GOODS = 2,
        /// <summary>
        /// 虚拟物品
        /// </summary>
        VIRTUAL = 3
    }
}
