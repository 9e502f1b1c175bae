// Stand-in for the game's servers: one user's shop side state (gems, 金券, VIP card, items in the bag).
using System.Collections.Generic;

namespace GameServerStandIn
{
    public class Wallet
    {
        public int Gems = 50;
        public int GoldPoint = 100;
        public int Vip;                 // VIP card id, 0 = none
        public int VipExpired;
        public readonly Dictionary<int, int> Items = new Dictionary<int, int> { { 1, 1 }, { 7, 2 } };    // item id -> count
        public readonly Dictionary<int, int> Expire = new Dictionary<int, int>();                         // item id -> effect end (unix s)
    }
}
