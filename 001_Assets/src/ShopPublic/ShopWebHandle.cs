/*
 * Fetches a pay-item XML list for a game, product type and pay type, caching the raw text in
 * PlayerPrefs under a key built from the channel name and pay type. Load runs the download as a
 * coroutine on a hidden ShopWebLoadXml object. Get hands any cached list to the caller at once.
 * The download passes its list on only when nothing was cached; otherwise it just refreshes the
 * cache. Parsing keeps each child element's attributes as a Hashtable and stores the root's
 * codepayid per pay type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using Eldeto.Common;
using UnityEngine;


public class ShopWebHandle
{
    private static string _ChannelName = string.Empty;

    const string BASE_URL = "https://pay.example/pay/";

    /// <summary>
    /// Static, yet overwritten by every constructor, so each URL uses the values of the latest
    /// instance.
    /// </summary>
    static int mGameId = 214;
    static int mTypeId = 0;
    static ShopWebLoadXml mObj;

    public static string IOSSubChannelID = "solravan.1";


    public ShopWebHandle(int game, int type, string payType)
    {
        mGameId = game;
        mTypeId = type;
        mPayType = payType;
    }

    /// <summary>
    /// The channel name is read once into a static field; channel ch and pay type alipay give
    /// Shop_xml_ch_alipay.
    /// </summary>
    string TAG_SAVE
    {
        get
        {
            if (string.IsNullOrEmpty(_ChannelName))
            {
                _ChannelName = PlatformHelper.GetChannelName();
            }
            return string.Format("Shop_xml_{0}_{1}", _ChannelName, mPayType);
        }
    }

    static IEnumerator _DO(int game, int type, string paytype, Handle h)
    {
        ShopWebHandle load = new ShopWebHandle(game, type, paytype);
        // Get runs before LoadXml so mIsFirstLoad and mDataHandle are set when the download
        // finishes.
        load.Get(h);
        return load.LoadXml();
    }

    public static void Load(int game, int type, string payType, Handle h)
    {
        if (mObj == null)
        {
            mObj = new GameObject("ShopWebLoadXml").AddComponent<ShopWebLoadXml>();
            // HideAndDontSave keeps the host out of the hierarchy and alive across scene loads, so
            // a running download is not stopped by one.
            mObj.gameObject.hideFlags = HideFlags.HideAndDontSave;
        }
        mObj.StartCoroutine(_DO(game, type, payType, h));
    }

    public static void AppStartLoad(int game, int type)
    {
        foreach (PayTypeInfo ptype in DShop.Singleton.GetAppPayTypes())
        {
            // Copied to a local so each lambda captures its own pay type.
            PayTypeInfo info = ptype;
            ShopWebHandle shopLoad = new ShopWebHandle(mGameId, mTypeId, info.type);
            Log(string.Format("AppStartLoad game={0},type={1},name={2}", game, type, info.type));
            // Downloads only when nothing is cached for this pay type or codepayid is below 1; the
            // handler passed only logs.
            if (string.IsNullOrEmpty(shopLoad.XML) || GoodsInfo.codepayid < 1)
            {
                ShopWebHandle.Load(game, type, info.type, (data) => Log(string.Format("AppStartLoad {0} xml = {1}", info.type, shopLoad.XML)));
            }
            Log(string.Format("AppStartLoad Exist {0} Xml {1}", info.type, shopLoad.XML));
        }
    }

    public void Get(Handle h)
    {
        mDataHandle = h;
        // An empty cache defers the handler to the download; a cached list is parsed and delivered
        // immediately.
        if (string.IsNullOrEmpty(XML))
        {
            mIsFirstLoad = true;
        }
        else
        {
            h(ParseXml(XML));
        }
    }

    private static void Log(string log)
    {

        FileLog.Log(log);
        DebugManager.Log(log);
    }

    string BuildUrl()
    {
        string url = BASE_URL + "chargeinfo.aspx?&protype=" + mTypeId +"&gameid="+mGameId;
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android and unrecognized platforms send this instance's pay type; iOS asks
            // MallIOSHelper and adds the sub-channel only for IAP.
            url += "&systype=android&paytype="+ mPayType;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url += "&systype=ios&paytype=" + MallIOSHelper.GetPayType();
            if (MallIOSHelper.isIAP())
            {
                url += "&subchannel=" + IOSSubChannelID;
            }
        }
        else
        {
            url += "&systype=android&paytype=" + mPayType;
        }
        return url;
    }

    string XML
    {
        get
        {
            // Stored URL-escaped and unescaped on read; nothing stored reads as an empty string.
            return WWW.UnEscapeURL(PlayerPrefs.GetString(TAG_SAVE, string.Empty));
        }
        set { PlayerPrefs.SetString(TAG_SAVE, WWW.EscapeURL(value)); }
    }

    IEnumerator LoadXml()
    {
        string url = BuildUrl();
        Log("Begin load www form url=" + url);
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            Log(string.Format("from {0} xml= {1}", url, www.text));
            var data = ParseXml(www.text);
            // Only a successful download yielding at least one item replaces the cache, so errors
            // and empty replies keep the previous XML.
            if (data.Count > 0)
            {
                XML = www.text;
                if (mIsFirstLoad)
                {
                    Log("first load xml:" + url);
                    mDataHandle(data);
                }
                Log("save xml:" + url);
            }
        }
        else
        {
            Log(url  +" load xml error:" + www.error);
        }
    }

    List<Hashtable> ParseXml(string xml)
    {
        var list = new List<Hashtable>();
        // Text without itemid returns an empty list unparsed; a parse error is logged and the
        // items added so far are returned.
        if (!xml.Contains("itemid"))
        {
            Log("xml not find itemid ，not parse！");
            return list;
        }
        try
        {
            var sec = new Mono.Xml.SecurityParser();
            sec.LoadXml(xml);
            SecurityElement res = sec.ToXml();
            int codepayid = 0;
            // A missing or non-numeric codepayid is saved as 0.
            int.TryParse((string)res.Attributes["codepayid"], out codepayid);
            PlayerPrefs.SetInt("codepayid_" + mPayType, codepayid);
            for (int i = 0, length = res.Children.Count; i < length; i++)
            {
                var item = (SecurityElement)res.Children[i];
                list.Add(item.Attributes);
            }
        }
        catch (Exception e)
        {

            Log("xml parse error:" + e.Message);
        }
        return list;
    }

    /// <summary> 用于产生假物品列表的测试XML </summary>
    string TestXML()
    {
        return @"<charge>
                    <item itemid='1'  name='50000游戏币'   price='12' props='1' count='1'/>
                    <item itemid='2'  name='108000游戏币'  price='10' props='2' count='1'/>
                    <item itemid='3'  name='220000游戏币'  price='20' props='3' count='1'/>
                    <item itemid='4'  name='570000游戏币'  price='50' props='4' count='1'/>

                    <item itemid='6'  name='570000游戏币'  price='50' props='6' count='5'/>
                    <item itemid='7'  name='570000游戏币'  price='60' props='6' count='10'/>
                    <item itemid='8'  name='570000游戏币'  price='70' props='6' count='20'/>

                    <item itemid='7'  name='570000游戏币'  price='50' props='7' count='10'/>
                    <item itemid='8'  name='570000游戏币'  price='60' props='8' count='10'/>
                    <item itemid='8'  name='570000游戏币'  price='70' props='9' count='10'/>
                    <item itemid='8'  name='570000游戏币'  price='70' props='10' count='10'/>
              </charge>";
    }
    #region handle

    string mPayType = "alipay";
    bool mIsFirstLoad;
    /// <summary>
    /// Caller's handler, set by Get and called by LoadXml only after a first load.
    /// </summary>
    Handle mDataHandle;

    public delegate void Handle(List<Hashtable> data);

    #endregion
}
