/// <summary> 包头各字段的字节数 </summary>
public static class WPConstMsg
{
    public const int SIZE_INT = 4;
}
