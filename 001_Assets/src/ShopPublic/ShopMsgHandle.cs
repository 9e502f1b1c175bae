/*
 * Sends shop requests and routes three shop replies through a table keyed by sub-message id. Init
 * builds the table once and hooks it into CommModule's static handler chain. Config replies are
 * cached under DShop.CacheKey plus the shop type and drawn by the matching list UI. ShopListLoad
 * draws any cached copy at once and requests a new config only when the version check reports a
 * newer one. Stock requests queue callbacks that the next stock reply calls and clears.
 */
using System;
using System.Collections.Generic;
using Eldeto.Public.UiShop;
using PB.Cache;
using Eldeto.Common;

public class ShopMsgHandle
{
    static System.Action<List<ShopStockUnit>> StockCallBack = null;

    public static void Init()
    {
        // The null check on mMap makes Init register the dispatcher only once however often it is
        // called.
        if (mMap == null)
        {
            mMap = new Dictionary<byte, MsgHandleProxy>();
            mMap.Add((byte)(WPSubMessage.MALL_GOODS_SHOPSTOCK), HMSG_ShopConfigInfo);
            mMap.Add((byte)(WPSubMessage.MALL_GOODS_SHOPSTATUS), HMSG_ShopBuyResult);
            mMap.Add((byte)(WPSubMessage.MALL_GOODS_SHOPCONGIGSTOCK), HMSG_ShopStockListResp);
            CommModule.AddStaticUiMsgHandler((msg) =>
            {
                // Other categories and unknown sub ids return false, so they are not consumed
                // here.
                if (msg.idMain != (int) MessageCategory.COMM || !mMap.ContainsKey(msg.idSub)) return false;
                UIShop.Log("Receive Msg:" + msg.ToString());
                return mMap[msg.idSub](msg.msg);
            });
        }
    }

    public static void SendMsg(object msg)
    {
        CommModule.SendMsg(msg);
        UIShop.Log("SendMsg:" + msg.ToString());
    }

    public static void SMSG_ShopConfigReq(ENUM_SHOP_TYPE type, string channel)
    {
        WPServer_ShopConfigReq msg = new WPServer_ShopConfigReq(type, 0, channel);
        SendMsg(msg);
    }

    /// <summary>
    /// Every callback joins one multicast delegate and each call sends a new request; the first
    /// reply calls all queued callbacks and clears them, so later replies find none.
    /// </summary>
    public static void SMSG_ShopStockReq(System.Action<List<ShopStockUnit>> callback)
    {
        if (StockCallBack == null)
            StockCallBack = callback;
        else
            StockCallBack += callback;
        WPServer_ShopStockReq msg = new WPServer_ShopStockReq(3, string.Empty, 0);
        SendMsg(msg);
    }

    public static void SMSG_ShopBuyReq(int id)
    {
        WPServer_ShopBuyReq msg = new WPServer_ShopBuyReq(id, conn.TGID, string.Empty);
        SendMsg(msg);
    }

    public static void SMSG_ShopBuyWithStrReq(int id, string info )
    {
        WPServer_ShopBuyWithStrReq msg = new WPServer_ShopBuyWithStrReq(id, info, string.Empty);
        SendMsg(msg);
    }

    #region Msg Handles
    public static bool HMSG_ShopConfigInfo(object msg)
    {
        var data = new UiShopListConfig((WPServer_ShopConfigInfo)msg);
        // Caching before drawing means a later ShopListLoad finds this version; ShopType COIN
        // gives the key shop_list_COIN.
        DataCache.Set(DShop.CacheKey + data.ShopType, data);
        UIShop.CallUseHandle(data.ShopType, data);
        DrawListUI(data);
        return true;
    }

    public static bool HMSG_ShopBuyResult(object msg)
    {
        var info = (WPServer_ShopBuyResult)msg;
        string text = info.Success ? UIShop.GetText("buy_success") : UIShop.GetText("buy_fail", info.FailInfo);
        if (info.Success)
        {
            if (UnityEngine.Application.loadedLevelName == "Entity") text = "兑换成功";
            // ORs 15 into the flags, setting the low four bits and keeping any bits already set.
            RoomChoose.UserValuesToUpdate = (UserValueTypes)(ushort)((ushort)RoomChoose.UserValuesToUpdate | (ushort)15);
            PopMessageUtil.showPopMessage(text, PopMessageUtil.PopMessageType.TIP);
            CommModule.ReqGoldIngots(0, 0);
            UIShopEntity.SetItemStock(info.id, info.param1);
        }
        else
        {
            Dialog.Show(text, (isOk) => { });
        }
        return true;
    }

    public static bool HMSG_ShopStockListResp(object msg)
    {
        var info = (WPServer_ShopStockListResp)msg;
        if (StockCallBack != null)
            StockCallBack(info.Items);
        StockCallBack = null;
        return true;
    }
    #endregion

    #region Functions

    public static void ShopListLoad(ENUM_SHOP_TYPE type)
    {
        UiShopListConfig data = DataCache.Get<UiShopListConfig>(DShop.CacheKey + type);
        if (data != null)
        {
            UIShop.CallUseHandle(type, data);
            DrawListUI(data);
        }

        // With no cache the version is -1, so any server version of 0 or more triggers a request;
        // cached 3 against server 4 requests, against server 3 does not.
        int ver = data == null ? -1 : data.iVer;
        ConfigVersionHelper.Check(ENUM_VERSION_CONFIG.SHOP_LIST, ver, (client, server) =>
            {
                if (server > client) SMSG_ShopConfigReq(type, conn.TGID);
            });
    }

    public static void DrawListUI(UiShopListConfig data)
    {
        // Shop types other than these three are cached but not drawn.
        switch (data.ShopType)
        {
            case ENUM_SHOP_TYPE.COIN:
                UIShopCoin.InitUI(data.Items); break;
            case ENUM_SHOP_TYPE.PROPS:
                UIShopProps.InitUI(data.Items); break;
            case ENUM_SHOP_TYPE.ENTITY:
                UIShopEntity.InitUI(data.Items); break;
        }
    }
    #endregion
    delegate bool MsgHandleProxy(object obj);
    static Dictionary<byte, MsgHandleProxy> mMap;
}
