// Stand-in for the native iOS billing bridge (in-app purchase): every purchase answered unpaid.
using System;

public static class MallIOSHelper
{
    public static string GetPayType() { return "iap"; }
    public static bool isIAP() { return true; }

    public static void buy(GoodsInfo info)
    {
        Console.WriteLine("[billing] iOS buy " + info + ": unpaid");
        MallAndroidHelper.Bought.Add(info);
        MallAndroidHelper.CallBack(MallAndroidHelper.Unpaid);
    }
}
