/// <summary>
/// 麻将牌UI类型: 手牌, 摸牌, 打出的牌, 碰牌, 杠牌 (杠牌存放在碰牌列表中)
/// </summary>
public enum MJPUIType
{
    /// <summary>
    /// UNKNOW is value 0, the default of an unset field.
    /// </summary>
    UNKNOW,
    SHOU,
    MO,
    DA,
    PENG,
    GANG,
}
