using Eldeto.Common;

// 实物商品的种类 (商店项 goodsType): 话费卡要手机号, 实物要收货地址
public enum ENUM_GOODS_TYPE
{
    ENUM_GOODS_TYPE_ENTITY_GOODS = (int)eGameUnitType.PRODUCT,
    ENUM_GOODS_TYPE_CELLPHONE = (int)eGameUnitType.CARD,
}
