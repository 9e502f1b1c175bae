namespace Eldeto.Common
{
    // 主消息 3 的子消息号
    public enum WPSubMessage { SUB_WPServer_ADJUSTMONEY = 80, MALL_GOODS_SHOPCONGIGSTOCK = 172, MALL_GOODS_SHOPSTOCK = 235, MALL_GOODS_SHOPSTATUS = 241 }
}
