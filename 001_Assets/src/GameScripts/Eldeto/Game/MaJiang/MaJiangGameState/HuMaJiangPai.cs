/*
 * A plain record tying a tile to a player's orientation and a fan count, filled once through the
 * constructor.
 */
namespace Eldeto.Game.MaJiang.Base
{
    public class HuMaJiangPai
    {
        public MaJiangPai maJiangPai;
        public Orientation userOrientation;
        public int fan;
        public HuMaJiangPai(MaJiangPai maJiangPai,Orientation userOrientation, int fan)
        {
            this.maJiangPai = maJiangPai;
            this.userOrientation = userOrientation;
            this.fan = fan;
        }
    }
}
