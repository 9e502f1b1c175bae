/*
 * Decides whether a sign-up condition's cID is a numeric minimum: every unit type except NONE,
 * PROP, PRODUCT and CARD counts as one.
 */
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public partial class MatchDetailPanel
    {
        // 条件的 cID 是数值下限(钱、积分、VIP 等)而不是道具/物品 id
        static bool CheckIdIsMin(MatchSignUpUnit unit)
        {
            eGameUnitType t = unit.GameUnitType;
            return t != eGameUnitType.NONE && t != eGameUnitType.PROP && t != eGameUnitType.PRODUCT && t != eGameUnitType.CARD;
        }
    }
}
