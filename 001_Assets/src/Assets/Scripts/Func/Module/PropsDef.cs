/*
 * Routes item-module server messages to handlers and sends item requests to the server. recive
 * builds a table from sub-id to handler once and registers reciveMsg with CommModule. reciveMsg
 * drops anything outside the item main id, then calls the mapped handler. Handlers refresh shared
 * static state on Props (item and effect config lists, the player's bag, per-user effect expiry,
 * the server time pair) and the config cache, and forward UI updates through Props.CallUi.
 * PropsMsgSend wraps outgoing requests, and asking for the bag or receiving an effect list also
 * requests server time.
 */
using System;
using System.Collections.Generic;
using CSslCliNetWork;
using Eldeto.Common;
using System.Net.Sockets;


    internal class PropsMsgHandle
    {
        private const String TAG = "-------$$$$$$$$$---PropsMsgHandle----$$$$$$$$$------";
        /// <summary>
        /// Only messages whose idMain equals this value reach the handler table.
        /// </summary>
        private const byte mainId = (byte)WP_Main_MsgID_EN.Main_ID_Item;

        private delegate bool msgHandleProxy(Object obj);
        /// <summary>
        /// Stays null until init runs from recive; fakeMsg and reciveMsg both read it, so recive
        /// has to be called before either.
        /// </summary>
        private static Dictionary<byte, msgHandleProxy> _map = null;

        private static void init()
        {
            _map = new Dictionary<byte, msgHandleProxy>();
            //---------------recive-----------------
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_ItembagUpdate, HANDLE_MSG_ITEMBAG_UPDATE);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_PropConfigInfo, HANDLE_MSG_PROP_CONFIG_INFO);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_ItemEffectConfigInfo, HANDLE_MSG_ITEMEFFECT_CONFIG_INFO);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_UserItemResp, HANDLE_MSG_USER_ITEM_RESP);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_UserEffectList, HANDLE_MSG_USER_EFFECT_LEST);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_UseItemResp, HANDLE_MSG_USE_ITEM_RESP);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_SayIconResp, HANDLE_MSG_SAY_ICON_RESP);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_SayIcon, HANDLE_MSG_SAY_ICON);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_ItemKickUserResp, HANDLE_MSG_ITEM_KICK_USER_RESP);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_ItemActionResp, HANDLE_MSG_ITEM_ACTION_RESP);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_UserLeftRoomEx, HANDLE_MSG_HALL_USERLEFTROOM_EX);
            _map.Add((byte)SUB_WPServer_EN.SUB_WPServer_ServerTimeResp, HANDLE_MSG_SERVER_TIME_RESP);
        }

        /// <summary>
        /// Calls the handler for idSub directly with obj, skipping the main id check; an unknown
        /// idSub does nothing.
        /// </summary>
        public static void fakeMsg(byte idSub, object obj)//for test
        {
            if (_map.ContainsKey(idSub))
                _map[idSub](obj);
            return;
        }


        public static void recive()
        {
            // The null check builds the table only on the first call, so later calls reuse it.
            if (_map == null)
                init();
            CommModule.AddStaticUiMsgHandler(reciveMsg);
            return;
        }

        private static bool reciveMsg(MsgItem msg)
        {
            // A foreign main id or an unmapped sub-id returns false, so the message is reported as
            // not handled here.
            if (msg.idMain != mainId || !_map.ContainsKey(msg.idSub))
                return false;
            Props.Log(TAG, "recive msg name = " + msg.msg);
            return _map[msg.idSub](msg.msg);
        }

        #region 接受解析
        private static bool HANDLE_MSG_PROP_CONFIG_INFO(Object obj)
        {
            WPServer_PropConfigInfo cf = (WPServer_PropConfigInfo)obj;
            // ItemList is rebuilt from scratch. For a duplicated iPropID only the first entry goes
            // into ItemList, but every entry goes into items, so the cache keeps duplicates that
            // the lookup drops.
            Props.ItemList.Clear();
            var items = new List<PropConfigUnitSub>();
            foreach (var ceo in cf.Items)
            {
                var newitem = new PropConfigUnitSub(ceo);
                if (!Props.ItemList.ContainsKey(ceo.iPropID))
                    Props.ItemList.Add(ceo.iPropID, newitem);
                items.Add(newitem);
            }

            // An existing cache object is reused so EffectConfig, written by the effect config
            // handler, survives; only iVer and PropConfig are replaced here.
            var dataCache = DataCache.Get<PropsConfigDataCache>(Props.CACHE_PROP_CONFIG);
            if (dataCache == null)
                dataCache = new PropsConfigDataCache();
            dataCache.iVer = cf.iVer;
            dataCache.PropConfig = items;
            DataCache.Set(Props.CACHE_PROP_CONFIG, dataCache);
            return true;
        }

        private static bool HANDLE_MSG_ITEMEFFECT_CONFIG_INFO(Object obj)
        {
            WPServer_ItemEffectConfigInfo cf = (WPServer_ItemEffectConfigInfo)obj;
            // Same reuse as the prop config handler, so this keeps iVer and PropConfig and
            // replaces only EffectConfig.
            var dataCache = DataCache.Get<PropsConfigDataCache>(Props.CACHE_PROP_CONFIG);
            if (dataCache == null)
                dataCache = new PropsConfigDataCache();
            dataCache.EffectConfig = cf.Items;
            DataCache.Set(Props.CACHE_PROP_CONFIG, dataCache);

            Props.EffectList.Clear();
            // For a duplicated iEffectID the first entry is kept.
            foreach (var item in cf.Items)
                if (!Props.EffectList.ContainsKey(item.iEffectID))
                    Props.EffectList.Add(item.iEffectID, item);
            
            return true;

        }

        private static bool HANDLE_MSG_USER_ITEM_RESP(Object obj)
        {
            var cf = (WPServer_UserItemResp)obj;
            // Replaces the whole bag with the server's list; later bag updates edit this list in
            // place.
            Props.MyProps = cf.Items;
            Props.CallUi(new PropsRepBagUPdate());
            return true;
        }

        private static bool HANDLE_MSG_USER_EFFECT_LEST(Object obj)
        {
            var cf = (WPServer_UserEffectList)obj;
            UpdateUserEffect(cf.dwUserID, cf.Items);
            // After the effects are stored, a server time request is sent, and its reply refreshes
            // Props.Timelag.
            PropsMsgSend.SEND_MSG_SERVER_TIME();
            return true;
        }


        /// <summary>
        /// Builds a map from effect id to the latest expiry time among the user's items. Example:
        /// item A (iSta 1, expiry 100, effects 3 and 0) and item B (iSta 1, expiry 250, effects 3
        /// and 5) give {3: 250, 5: 250}.
        /// </summary>
        private static void UpdateUserEffect(uint uid, List<ItemData> Items)
        {
            var ue = new Dictionary<int, int>();
            foreach (var item in Items)
            {
                // Entries with iSta 0 add no effects.
                if (item.iSta == 0)
                    continue;
                if (Props.ItemList.ContainsKey(item.iItemID))
                {
                    var effids = Props.ItemList[item.iItemID].iEffectID;
                    foreach (var effid in effids)
                        if (effid != 0)
                            if (!ue.ContainsKey(effid) || ue[effid] < item.iExpireTime) ue[effid] = item.iExpireTime;
                }
                else
                    Props.Log("UpdateUserEffect", "Error:Props.ItemList Can not find key " + item.iItemID);
            }
            // The user's whole map is replaced, so effects missing from the new list disappear.
            if (Props.UserEffect.ContainsKey(uid))
                Props.UserEffect[uid] = ue;
            else
                Props.UserEffect.Add(uid, ue);
        }

        private static bool HANDLE_MSG_ITEM_ACTION_RESP(Object obj)
        {
            return true;
        }

        private static bool HANDLE_MSG_ITEMBAG_UPDATE(Object obj)
        {
            var cf = (WPServer_ItembagUpdate)obj;
            foreach (var item in cf.Items)
            {
                // byOpt 0 replaces a match or appends, 1 deletes, 2 replaces only if a match
                // exists, and other values are ignored. A match needs both iItemID and iSta equal,
                // so one item in two iSta states is two entries.
                switch (item.byOpt)
                {
                    case 0://更新或增加
                        bool exist = false;
                        foreach (var d in Props.MyProps)
                        {
                            if (d.iItemID == item.cItemData.iItemID && d.iSta == item.cItemData.iSta)
                            {
                                // Assigning through the indexer changes the list's version, so the
                                // break right after is needed or the next foreach step would throw
                                // InvalidOperationException.
                                Props.MyProps[Props.MyProps.IndexOf(d)] = item.cItemData;
                                exist = true;
                                break;
                            }
                        }
                        if (!exist)
                            Props.MyProps.Add(item.cItemData);
                        break;

                    case 1://删除
                        // The loop has no break, so the last matching index wins. Removal happens
                        // after the loop so the list is not changed during enumeration, and only
                        // one entry is removed per update.
                        int index = -1;
                        foreach (var d in Props.MyProps)
                        {
                            if (d.iItemID == item.cItemData.iItemID && d.iSta == item.cItemData.iSta)
                            {
                                index = Props.MyProps.IndexOf(d);
                            }
                        }
                        if (index != -1)
                        {
                            Props.MyProps.RemoveAt(index);
                        }
                        break;

                    case 2://修改
                        foreach (var d in Props.MyProps)
                        {
                            if (d.iItemID == item.cItemData.iItemID && d.iSta == item.cItemData.iSta)
                            {
                                Props.MyProps[Props.MyProps.IndexOf(d)] = item.cItemData;
                                break;
                            }
                        }
                        break;
                }
            }
            // Effects for the local user are recomputed from the whole bag once all operations in
            // this message are applied.
            UpdateUserEffect(Props.uid, Props.MyProps);
            Props.CallUi(new PropsRepBagUPdate().MsgToObj(cf));
            return true;
        }

        private static bool HANDLE_MSG_USE_ITEM_RESP(Object obj)
        {
            Props.CallUi(new PropsRepUseResult().MsgToObj(obj));
            return true;
        }
        private static bool HANDLE_MSG_ITEM_KICK_USER_RESP(Object obj)
        {
            Props.CallUi(new PropsRepKick().MsgToObj(obj));
            return true;
        }
        private static bool HANDLE_MSG_HALL_USERLEFTROOM_EX(Object obj)
        {
            Props.CallUi(new PropsRepLeftRoom().MsgToObj(obj));
            return true;
        }
        private static bool HANDLE_MSG_SAY_ICON(Object obj)
        {
            Props.CallUi(new PropsRepFace().MsgToObj(obj));
            return true;
        }

        private static bool HANDLE_MSG_SAY_ICON_RESP(Object obj)
        {
            return true;
        }
        private static bool HANDLE_MSG_SERVER_TIME_RESP(Object obj)
        {
            WP_WPServer_ServerTimeResp cf = (WP_WPServer_ServerTimeResp)obj;
            // Pairs the local tick count at reply time with the server's seconds value.
            Props.Timelag[0] = DateTime.Now.Ticks;
            Props.Timelag[1] = cf.timesec;
            // reciveMsg passes this false back to CommModule.
            return false;
        }


        #endregion

    }

    internal class PropsMsgSend
    {
        private const String TAG = "-------$$$$$$$$$---PropsMsgSend----$$$$$$$$$------";

        public static void Send(object obj)
        {
            // Every outgoing request goes through the HallModule singleton with the same second
            // argument.
            HallModule.Singleton.SendMsg(obj, 100);
            Props.Log(TAG, "send msg name = " + obj);
        }

        public static void SEND_MSG_USER_ITEM_REQ()
        {
            // The server time request is sent before the bag request.
            SEND_MSG_SERVER_TIME();
            var msg = new WPServer_UserItemReq();
            Send(msg);
        }

        public static void SEND_MSG_USE_ITEM_REQ(int itemid, int param1, int param2)
        {
            Send(new WPServer_UseItemReq { iItemID = itemid, iParam1 = param1, iParam2 = param2 });
        }
        public static void SEND_MSG_SERVER_TIME()
        {
            var msg = new WP_WPServer_ServerTime();
            Send(msg);
        }
        public static void SEND_MSG_PROPCONFIGREQ()
        {
           
            
            // The request always carries the same constructor arguments and iParam1 value.
            Send(new WPServer_PropConfigReq(0,0){iParam1=2});
        }
    }
