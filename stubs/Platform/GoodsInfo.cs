// Stand-in for the native billing bridge's goods record: what the shop hands to the pay SDK for one purchase.
public class GoodsInfo
{
    public static int codepayid;    // the pay channel's code (chargeinfo.aspx's codepayid)
    public int gameid;
    public long uid;
    public int itemid;
    public string name;
    public int price;
    public string rate;
    public int count;
    public string subinfo;

    public override string ToString()
    {
        return string.Format("GoodsInfo: game={0}, uid={1}, item={2}, name={3}, price={4}, rate={5}, count={6}, sub={7}", gameid, uid, itemid, name, price, rate, count, subinfo);
    }
}
