/*
 * Turns colour names into Unity colours by reading hex text from the configured colour file.
 */
using UnityEngine;

// 配色表: BaseConfig.GetColorSetingPath() 文本里 "组/名 = RRGGBB"
public class SetColor
{
    public static string GetColor16(string key)
    {
        return TextManager.GetLanguageText(BaseConfig.Instance().GetColorSetingPath(), key);
    }

    public static Color GetColor(string key)
    {
        int rgb;
        // Unparseable text gives white; since a key with no entry comes back as the key text
        // itself, a non-hex key also ends up white.
        if (!int.TryParse(GetColor16(key), System.Globalization.NumberStyles.HexNumber, null, out rgb)) return Color.white;
        // For "FF8000", rgb 0xFF8000 gives red 1, green 128/255 ≈ 0.50 and blue 0, with alpha 1.
        return new Color((rgb >> 16 & 0xff) / 255f, (rgb >> 8 & 0xff) / 255f, (rgb & 0xff) / 255f);
    }
}
