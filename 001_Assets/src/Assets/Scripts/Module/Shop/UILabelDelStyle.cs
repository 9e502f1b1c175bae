// 删除线样式 (原价): NGUI 的 [s]..[/s]
public class UILabelDelStyle
{
    public static void Set(UILabel label, bool strike)
    {
        string text = label.text.Replace("[s]", "").Replace("[/s]", "");
        label.text = strike ? "[s]" + text + "[/s]" : text;
    }
}
