/// <summary>
/// 自己手牌的操作状态 (MJPUIOp)
/// UNKNOW: 不响应; CANNOT: 只能选中一张, 不能出牌; OUTCARD: 选中, 再点或上拖出牌;
/// RADIO: 单选, 可滑动选择; MULTI: 多选 (换三张); UNSELECT: 只能放下已选中的牌
/// </summary>
public enum MJPUIOPState
{
    /// <summary>
    /// UNKNOW is value 0, the default of an unset field.
    /// </summary>
    UNKNOW,
    CANNOT,
    OUTCARD,
    RADIO,
    MULTI,
    UNSELECT,
}
