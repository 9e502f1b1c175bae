/*
 * Singleton pass-through that gets and sets the current pay type and lists the app's pay types
 * through MallAndroidHelper; CacheKey prefixes shop-list cache entries.
 */
using System.Collections.Generic;

public class DShop
{
    public const string CacheKey = "shop_list_";

    private DShop()
    {
    }
    public static readonly DShop Singleton = new DShop();

    public string GetCurrentPayType()
    {
        return MallAndroidHelper.getAndroidPayType();
    }

    public void SetCurrentPayType(string type)
    {
        MallAndroidHelper.SetCurrentPayType(type);
    }

    public List<PayTypeInfo> GetAppPayTypes()
    {
        return MallAndroidHelper.GetAppPayTypes();
    }

}
