/*
 * Ties the broadcast operation to the bugle prop ID, so both always have the same value.
 */
using Eldeto.Common;

// 带文字的道具使用: 喇叭喊话用的道具号
public enum EmPropsOpType
{
    EM_BroadcastEX = (int)ENUM_PROPS_ID.BUGLE,
}
