/*
 * Describes one meld by its tile, its meld kind and the direction it came from, and can build one
 * from a wire-level MjPileInfo pile.
 */
using System;
using System.Text;

namespace Eldeto.Game.MaJiang.Base
{
    public class MajiangPengGang
    {
        public MaJiangPai Pai;
        public PengGangType Type;
        public Orientation PaiFromWhere;
        public MajiangPengGang(MaJiangPai pai, PengGangType Type, Orientation PaiFromWhere)
        {
            this.Pai = pai;
            this.Type = Type;
            this.PaiFromWhere = PaiFromWhere;
        }
        public static MajiangPengGang Convert(MjPileInfo pile)
        {
            // Uses only the first card. Cards must be non-empty, because an empty pile unpacks to
            // null Cards and indexing null throws.
            MaJiangPai maJiangPai = MaJiangPai.Convert(pile.Cards[0]);
            // GamingData.translateTheDir turns the pile's seat into an Orientation.
            MajiangPengGang majiangPengGang = new MajiangPengGang(maJiangPai, ToPengGangType(pile.Oper), GamingData.translateTheDir(pile.Turn));
            return majiangPengGang;
        }


        /// <summary>
        /// Maps an operation code to a meld kind and falls back to peng for any code not listed.
        /// </summary>
        public static PengGangType ToPengGangType(MjBaseDef op)
        {
            if (op == MjBaseDef.MJ_GRABTYPE_PENG)
                return PengGangType.peng;
            else if (op == MjBaseDef.MJ_GRABTYPE_GANG_AN)
                return PengGangType.anGang;
            else if (op == MjBaseDef.MJ_MAX_USER)
                return PengGangType.mingGang;
            else if (op == MjBaseDef.MJ_GRABTYPE_GANG_MX)
                return PengGangType.buGang;
            return PengGangType.peng;
        }
    }
}
