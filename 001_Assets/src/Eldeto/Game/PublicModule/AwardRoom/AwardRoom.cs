/*
 * Defines scene-name constants for the award room screens and the data for one award entry,
 * including a display label for how the award is obtained.
 */
namespace Eldeto.Game.PublicModule.AwardRoom
{
    public class AwardRoomConst
    {
        public const string SCENE_AWARD = "AwardRoom";
        public const string SCENE_GOODS = "AwardGetGoods";
        public const string SCENE_CHARGE = "AwardCharge";
    }

    public class AwardItem
    {
        public long id;
        public string name;
        public string info;
        public GetWayType getWay;
        public bool receive;
        public string url;

        public string getWayName
        {
            get
            {
                string result = string.Empty;
                // Maps each of the three handled GetWayType values to its label; any other value
                // yields an empty string.
                switch (getWay)
                {
                    case GetWayType.COIN:
                        result = "在线领取";
                        break;
                    case GetWayType.GOODS:
                        result = "实物领取";
                        break;
                    case GetWayType.VIRTUAL:
                        result = "虚拟物品";
                        break;
                }
                return result;
            }
        }

        public override string ToString()
        {
            // Debug text built from the entry's id, name, url, receive flag and way label; info is
            // left out.
            return string.Format("Id={0},Name={1},Url={2},Receive={3},GetWayName={4}",
                id, name, url, receive, getWayName);
        }
    }
}
