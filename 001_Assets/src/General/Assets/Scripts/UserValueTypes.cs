// 需要向服务器刷新的用户数值 (可组合)
[System.Flags]
public enum UserValueTypes : ushort
{
    NULL = 0,
    USER_COMMON_INFO = 1,
    USER_DATA = 2,
    USER_HONOR = 4,
    USER_GOLD_INGOT = 8,
    /// <summary>
    /// ALL = 1|2|4|8 = 15.
    /// </summary>
    ALL = USER_COMMON_INFO | USER_DATA | USER_HONOR | USER_GOLD_INGOT,
    /// <summary>
    /// The names from here on are aliases sharing the values above, so they combine exactly like
    /// their targets.
    /// </summary>
    CropMoney = USER_GOLD_INGOT,
    UProp = USER_DATA,
    ELDETO_USER_VALUE_TYPE_GOLD_INGOTS = USER_GOLD_INGOT,
    ELDETO_USER_VALUE_TYPE_ALL = ALL,
}
