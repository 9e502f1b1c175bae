/*
 * Holds one tile as a suit and a point and converts it both ways: to a card number (suit*10 +
 * point - 1) and to an atlas sprite name (suit + "_" + point). Anything outside the three suits
 * becomes the tile back.
 */
namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 一张麻将牌: 花色 + 点数 </summary>
    public class MaJiangPai
    {
        private static readonly string[] TYPE_NAMES = { "wan", "tiao", "tong" };

        public MaJiangPai(MaJiangPaiTypes type, MaJiangPaiValues value)
        {
            MjType = type;
            MjValue = value;
        }

        public MaJiangPaiTypes MjType { get; private set; }
        public MaJiangPaiValues MjValue { get; private set; }

        /// <summary> 牌号 → 牌; 非万条筒的牌号(牌背, 无牌)为牌背 </summary>
        public static MaJiangPai Convert(MjUICardType card)
        {
            int id = (byte)card;
            // Card numbers ending in 9, such as 19 or 29, hold no tile, so they map to the back
            // just as numbers above TONG_9 do.
            if (id > (byte)MjUICardType.TONG_9 || id % 10 == 9)
            {
                return new MaJiangPai(MaJiangPaiTypes.Back, MaJiangPaiValues.BACK);
            }
            // For 12, 12/10 = 1 gives Tiao and 12%10 + 1 = 3 gives V3.
            return new MaJiangPai((MaJiangPaiTypes)(id / 10), (MaJiangPaiValues)(id % 10 + 1));
        }

        public static MjUICardType Convert(MaJiangPai pai)
        {
            if (pai.MjType == MaJiangPaiTypes.Back || pai.MjValue == MaJiangPaiValues.BACK)
            {
                return MjUICardType.BACK;
            }
            // The inverse mapping: Tiao V3 gives 1*10 + 3 - 1 = 12.
            return (MjUICardType)((byte)pai.MjType * 10 + (byte)pai.MjValue - 1);
        }

        public MjUICardType Convert()
        {
            return Convert(this);
        }

        /// <summary> 图集中的图片名, 如 "wan_3"; 牌背为 "back" </summary>
        public string getSpriteName()
        {
            if (Convert() == MjUICardType.BACK)
            {
                return "back";
            }
            // The point is cast to its number, so Wan V3 gives "wan_3"; ToString gives the enum
            // names instead, "Wan_V3".
            return TYPE_NAMES[(byte)MjType] + "_" + (byte)MjValue;
        }

        public static MaJiangPai getMJByName(string spriteName)
        {
            string[] parts = spriteName.Split('_');
            int type = System.Array.IndexOf(TYPE_NAMES, parts[0]);
            byte value;
            // Any name that is not suit_1 to suit_9, such as "wan_10" or "back", gives the back
            // tile.
            if (type < 0 || parts.Length != 2 || !byte.TryParse(parts[1], out value) || value < 1 || value > 9)
            {
                return new MaJiangPai(MaJiangPaiTypes.Back, MaJiangPaiValues.BACK);
            }
            return new MaJiangPai((MaJiangPaiTypes)type, (MaJiangPaiValues)value);
        }

        public override string ToString()
        {
            return MjType + "_" + MjValue;
        }
    }
}
