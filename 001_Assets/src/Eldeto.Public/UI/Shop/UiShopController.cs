/*
 * Declares a callback type: a method that takes one UiShopListConfig and returns nothing.
 */
using Eldeto.UI.Core;
using Eldeto.Public;
using Eldeto.Public.Pay;
using Eldeto.Public.ApiProxy;
using Eldeto.Public.SparrowLib.DownladManager;
using Eldeto.Public.SparrowLib.Utils;

namespace Eldeto.Public.UiShop
{
    public delegate void ShopDataHandle(UiShopListConfig data);
}
