/*
 * Byte-backed seat search modes numbered 0 to 3.
 */
namespace Eldeto.Common
{
    public enum EM_FIND_SEAT:byte
    {
        NORMAL = 0 , // 普通查找
        UNKNOWN1 = 1 ,
        TRACE = 2 , // 快速开始模式查找座位
        CHENGE = 3 , // 换位查找
    };
}
