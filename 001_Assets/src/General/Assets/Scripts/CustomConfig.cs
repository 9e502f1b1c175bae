// 渠道定制开关, 取自平台的字符串配置 ("1" 为开)
public class CustomConfig
{
    static CustomConfig instance = new CustomConfig();

    public static CustomConfig getInstance() { return instance; }

    /// <summary>
    /// Only the exact string "1" turns a switch on; null or any other value means off, and the
    /// value is read anew on each call.
    /// </summary>
    bool On(string key) { return "1".Equals(PlatformHelper.getAndroidStringConfig(key)); }

    public bool isCustomYDJD() { return On("isCustomYDJD"); }
    public bool isHideJyAccount() { return On("hideJyAccount"); }
    public bool hideMoreButton() { return On("hideMoreButton"); }
}
