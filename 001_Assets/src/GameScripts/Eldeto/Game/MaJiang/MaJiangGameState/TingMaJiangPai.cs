/*
 * A record of a waiting tile with its fan and zhang counts, set once by the constructor.
 */
namespace Eldeto.Game.MaJiang.Base
{
    public class TingMaJiangPai
    {
        public MaJiangPai maJiangPai;
        public int fan;
        public int zhang;
        public TingMaJiangPai(MaJiangPai maJiangPai, int fan, int zhang)
        {
            this.maJiangPai = maJiangPai;
            this.fan = fan;
            this.zhang = zhang;
        }
    }
}
