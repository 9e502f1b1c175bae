// Stand-in for the native Android billing bridge (pay SDK): the device's pay types, and every purchase answered unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MallAndroidHelper
{
    public const string Unpaid = "1|支付未完成";

    // the pay apps of the device: alipay installed, weixin not
    public static List<PayTypeInfo> PayTypes = new List<PayTypeInfo> { new PayTypeInfo("alipay", "支付宝", true), new PayTypeInfo("weixin", "微信", false) };
    public static readonly List<GoodsInfo> Bought = new List<GoodsInfo>();
    static string current = "alipay";

    public static string getAndroidPayType() { return current; }
    public static void SetCurrentPayType(string type) { current = type; }
    public static List<PayTypeInfo> GetAppPayTypes() { return PayTypes; }

    // the SDK's pay screen: nothing is charged, the result comes back to the caller's AndroidCallBack as unpaid
    public static void buy(GameObject callback, GoodsInfo info)
    {
        Console.WriteLine("[billing] buy " + info + " via " + current + ": unpaid");
        Bought.Add(info);
        callback.SendMessage("AndroidCallBack", Unpaid, SendMessageOptions.DontRequireReceiver);
    }

    // the pay result "code|text" (0 = paid) shown as the SDK's toast
    public static void CallBack(string result)
    {
        string[] parts = result.Split('|');
        string text = parts[0] == "0" ? "支付成功" : "支付失败: " + (parts.Length > 1 ? parts[1] : result);
        Console.WriteLine("[billing] " + text);
        GameObject go = new GameObject("PayResult");
        go.AddComponent<UILabel>().text = text;
        UnityEngine.Object.Destroy(go, 2f);
    }
}
