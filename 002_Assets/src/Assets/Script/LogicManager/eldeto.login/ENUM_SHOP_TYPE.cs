namespace Eldeto.Common
{
    // 商城类型
    public enum ENUM_SHOP_TYPE
    {
        PROP = 0 ,  // 道  具
        JETTON,     // 筹  码
        VIP,          //vip
        GOLDPOINT,  // 金  豆
        COIN = JETTON, PROPS = PROP, ENTITY = GOLDPOINT, // 商店页的叫法
    }
}
