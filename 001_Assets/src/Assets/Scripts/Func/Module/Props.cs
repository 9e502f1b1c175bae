/*
 * Static hub for the item system: it holds the item and effect config tables, the player's own
 * items, per-user timed effects and the UI callbacks. init stores the dialog callback and calls
 * PropsMsgHandle.recive; setData loads cached config, compares its version with the server through
 * ConfigVersionHelper and requests fresh config and the user's items. use turns a request object
 * into a message for PropsMsgSend, and CallUi hands each parsed response to every registered UI
 * callback. check decides whether an effect is still active by comparing its stored expiry with a
 * server time estimated from Timelag. PropsConfigDataCache copies the config to and from protobuf
 * cache types, and PropConfigUnitSub adds name, description, picture and enum id to
 * PropConfigUnit.
 */
using System;
using System.Collections.Generic;
using CSslCliNetWork;
using Eldeto.Common;
using PB.Cache;
using PB.Hall;
using PB;
using PB.Union;
using System.Net.Sockets;



    public class Props
    {
        /// <summary>
        /// Assigned at the end of setData.
        /// </summary>
        public static uint uid;
        public static PropsDialog dialog;

        public static Dictionary<int, PropConfigUnitSub> ItemList = new Dictionary<int, PropConfigUnitSub>();
        public static Dictionary<int, ItemEffect> EffectList = new Dictionary<int, ItemEffect>();
        /// <summary>
        /// The inner value is an expiry time in seconds on the server clock, compared in check
        /// against Timelag[1] plus elapsed local seconds.
        /// </summary>
        public static Dictionary<uint, Dictionary<int, int>> UserEffect = new Dictionary<uint, Dictionary<int, int>>();//<uid,<effectid,time>>
        public static List<ItemData> MyProps = new List<ItemData>(); 

        private static List<PropsHandleProxy> mCallBackList = new List<PropsHandleProxy>();
        /// <summary>
        /// Server time now is estimated as Timelag[1] + (DateTime.Now.Ticks - Timelag[0]) /
        /// 10000000, since a tick is 100 ns; e.g. {T, 1000} read 30 s after T gives 1030.
        /// </summary>
        public static long[] Timelag = new long[2]{DateTime.Now.Ticks,0};//本地开始计时时间和服务器时间,0开始时间，1为服务器时间

        public const string CACHE_PROP_CONFIG = "props_config";
        public const string CACHE_PROP_CONFIG_LIST = "props_config_list";
        public const string CACHE_PROP_EFFECT = "props_effect";

        public static void init()
        {
            // This local shadows the static field and reaches it through init(dialog). Confirm
            // dialogs pass the user's choice to call, while BuySuccess and ShowMsg show a single
            // button and never invoke call.
            PropsDialog dialog=new PropsDialog((type, msg, call) =>
            {
                switch (type)
                {
                    case PropsDialogType.BuyConfirm:
                    case PropsDialogType.UseConfirm:
                        Dialog.Show(msg, isOk => { call(isOk); }, "确 定", "取 消");
                        break;
                    case PropsDialogType.BuySuccess:
                    case PropsDialogType.ShowMsg:
                        Dialog.Show(msg, isOk => { }, true);
                        break;
                }
            });
            init(dialog);
        }

        public static void init(PropsDialog dialog)
        {
            Log("---------$$$$$$$$$$$------------", "init");
            Props.dialog = dialog;
            PropsMsgHandle.recive();
        }
 
        public static void setData(uint uid)
        {
            var dataCache = DataCache.Get<PropsConfigDataCache>(Props.CACHE_PROP_CONFIG);
            // A missing cache, or one with either list empty, is treated as version -1, so a
            // server version above -1 leads to a full config request.
            int iVer = dataCache == null ? -1 : dataCache.iVer;
            if (dataCache != null)
            {
                if (dataCache.EffectConfig.Count == 0 || dataCache.PropConfig.Count == 0)
                    iVer = -1;
                else
                {
                    UpdateEffectList(dataCache.EffectConfig);
                    UpdatePropsConfigList(dataCache.PropConfig);
                }

            }
            // In the callback the config request is sent only when the server version is newer,
            // but the user's item request is sent in both cases.
            ConfigVersionHelper.Check(ENUM_VERSION_CONFIG.PropsConfig, iVer, (client, server) =>
            {
                if (server > client)
                    PropsMsgSend.SEND_MSG_PROPCONFIGREQ();
                PropsMsgSend.SEND_MSG_USER_ITEM_REQ();
            });

            Props.uid = uid;
        }

        public static void use(PropsReqData data)
        {
            PropsMsgSend.Send(data.ObjToMsg());
        }

        /// <summary>
        /// iCanOpt is a bit mask where 0 allows every operation; e.g. iCanOpt 5 (bits 1 and 4)
        /// allows an opt of value 4 but not 2, and an unknown item id is always refused.
        /// </summary>
        public static bool CheckOpt(int id, PropOpt opt)
        {
            if (!ItemList.ContainsKey(id))
                return false;
            if (ItemList[id].iCanOpt == 0)//0可执行所有操作
                return true;
            if ((ItemList[id].iCanOpt & (int)opt) > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Runs the callbacks in registration order and skips null entries.
        /// </summary>
        public static void CallUi(PropsRepData data)
        {
            foreach (var item in mCallBackList)
                if (item != null)
                    item(data);
        }

        /// <summary>
        /// Duplicate registrations are ignored, and nothing here removes a callback, so registered
        /// handlers stay for the life of the process.
        /// </summary>
        public static void RegistUiCallBack(PropsHandleProxy func)
        {
            if (!mCallBackList.Contains(func))
                mCallBackList.Add(func);
        }

        /// <summary>
        /// Maps the operation to item id 1, 2, 4 or 6 and returns the count of the first matching
        /// entry in MyProps; other operations and items the player lacks give 0.
        /// </summary>
        public static int GetMyPropsNum(PropsOpType op)
        {
            int id = 0;
            switch (op)
            {
                case PropsOpType.FacePackReq:
                    id = 1;
                    break;
                case PropsOpType.PaiSpark:
                    id = 2;
                    break;
                case PropsOpType.KickuserReq:
                    id = 4;
                    break;
                case PropsOpType.Trumpet:
                    id = 6;
                    break;
                default:
                    return 0;
            }
            foreach (var item in MyProps)
            {
                if (item.iItemID == id)
                   return item.iItemNum;
            }
            return 0;
        }

        /// <summary>
        /// Face packs are always allowed for VIPs; otherwise the operation maps to effect id 1, 2,
        /// 4, 6 or 7, and the user must hold that effect with an expiry strictly after the
        /// estimated server time, e.g. expiry 1050 with Timelag {T, 1000} is active 30 s after T
        /// (1030) but not 60 s after (1060).
        /// </summary>
        public static bool check(uint uid, PropsOpType op)
        {
            int effid = 0;
            switch (op)
            {
                case PropsOpType.FacePackReq:
                    if (HallLogic.IsVip)
                        return true;
                    effid = 1;
                    break;
                case PropsOpType.PaiSpark:
                    effid = 2;
                    break;
                case PropsOpType.KickuserReq:
                    effid = 4;
                    break;
                case PropsOpType.Trumpet:
                    effid = 6;
                    break;
                case PropsOpType.SayActionReq:
                    effid = 7;
                    break;
                default:
                    return false;
            }
            if (!UserEffect.ContainsKey(uid))
                return false;
            if (!(UserEffect[uid].ContainsKey(effid)))
                return false;

            return UserEffect[uid][effid] > Timelag[1] + (DateTime.Now.Ticks - Timelag[0]) / 10000000;
        }

        /// <summary>
        /// Placeholders are replaced literally with string.Replace rather than string.Format, so
        /// other braces in the text are left alone, and a null element in replace throws on
        /// ToString.
        /// </summary>
        public static string GetText(string key, params object[] replace)
        {
            string str = TextManager.GetLanguageText("Text/Props", key);
            for (int i = 0; i < replace.Length; i++)
            {
                str = str.Replace("{" + i + "}", replace[i].ToString());
            }
            return str;
        }
        /// <summary>
        /// debug信息
        /// </summary>
        public static void Log(string tag, string msg)
        {
            FileLog.Log("PropsModule", FileLog.Level.I, tag, msg);
        }

        

        /// <summary>
        /// 更新道具效果,ID重复则保留原有
        /// </summary>
        public static Dictionary<int, ItemEffect> UpdateEffectList(List<ItemEffect> Items)
        {

            foreach (ItemEffect data in Items)
                if (!EffectList.ContainsKey(data.iEffectID))
                    EffectList.Add(data.iEffectID, data);

            return EffectList;
        }

        /// <summary>
        /// 更新所有道具信息
        /// </summary>
        public static Dictionary<int, PropConfigUnitSub> UpdatePropsConfigList(List<PropConfigUnitSub> Items)
        {
            // Unlike the effect table this one is rebuilt from scratch; within the incoming list
            // the first entry for a duplicate iPropID wins.
            ItemList.Clear();
            foreach (PropConfigUnitSub ceo in Items)
                if (!ItemList.ContainsKey(ceo.iPropID))
                    ItemList.Add(ceo.iPropID, ceo);

            return ItemList;
        }
    }

    /// <summary>
    /// Mirror of the item config for the data cache: GetBytes copies every field into protobuf
    /// cache types and serializes them, and SetBytes reads them back field by field.
    /// </summary>
    public class PropsConfigDataCache : DataCacheSerialize
    {
        public int iVer;
        public List<ItemEffect> EffectConfig = new List<ItemEffect>();
        public List<PropConfigUnitSub> PropConfig = new List<PropConfigUnitSub>();
        public override byte[] GetBytes()
        {
            var cache = new PropsConfigCache();
            cache.iVer = iVer;
            foreach (var item in EffectConfig)
            {
                var m = new ItemEffectCache();
                m.iEffectID = item.iEffectID;
                m.iEffectTarget = item.iEffectTarget;
                m.iEffectTime = item.iEffectTime;
                m.iEffectValue = item.iEffectValue;
                cache.EffectConfig.Add(m);
            }
            foreach (var item in PropConfig)
            {
                var m = new PropConfigItem();
                m.bySize = item.bySize;
                m.Desc = item.Desc;
                m.iCanOpt = item.iCanOpt;
                foreach (var i in item.iEffectID)
                    m.iEffectID.Add(i);
                m.iParam1 = item.iParam1;
                m.iParam2 = item.iParam2;
                m.iParam3 = item.iParam3;
                m.iParam4 = item.iParam4;
                m.iParam5 = item.iParam5;
                m.iParam6 = item.iParam6;
                m.iParam7 = item.iParam7;
                m.iParam8 = item.iParam8;
                m.iPropID = item.iPropID;
                m.iPropKind = item.iPropKind;
                m.iUseCnt = item.iUseCnt;
                m.iUseType = item.iUseType;
                m.iValidTime = item.iValidTime;
                m.Name = item.Name;
                // The enum id is stored as int in the cache and cast back to ENUM_PROPS_ID in
                // SetBytes.
                m.PropId = (int)item.PropId;
                m.UrlPic = item.UrlPic;
                cache.PropConfig.Add(m);
            }

            return ProtobufHelper.Serialize(cache);
        }

        public override bool SetBytes(byte[] bytes)
        {
            var cache = ProtobufHelper.Deserialize<PropsConfigCache>(bytes);
            // When deserialization returns null the method reports false and leaves all fields as
            // they were.
            if (cache != null)
            {
                iVer = cache.iVer;
                EffectConfig = new List<ItemEffect>();
                foreach (var item in cache.EffectConfig)
                {
                    var m = new ItemEffect();
                    m.iEffectID = item.iEffectID;
                    m.iEffectTarget = item.iEffectTarget;
                    m.iEffectTime = item.iEffectTime;
                    m.iEffectValue = item.iEffectValue;
                    EffectConfig.Add(m);
                }
                foreach (var item in cache.PropConfig)
                {
                    var m = new PropConfigUnitSub();
                    // bySize is narrowed to ushort when read back.
                    m.bySize = (ushort)item.bySize;
                    m.Desc = item.Desc;
                    m.iCanOpt = item.iCanOpt;
                    m.iEffectID  = item.iEffectID.ToArray();
                    m.iParam1 = item.iParam1;
                    m.iParam2 = item.iParam2;
                    m.iParam3 = item.iParam3;
                    m.iParam4 = item.iParam4;
                    m.iParam5 = item.iParam5;
                    m.iParam6 = item.iParam6;
                    m.iParam7 = item.iParam7;
                    m.iParam8 = item.iParam8;
                    m.iPropID = item.iPropID;
                    m.iPropKind = item.iPropKind;
                    m.iUseCnt = item.iUseCnt;
                    m.iUseType = item.iUseType;
                    m.iValidTime = item.iValidTime;
                    m.Name = item.Name;
                    m.PropId = (ENUM_PROPS_ID)item.PropId;
                    m.UrlPic = item.UrlPic;
                    PropConfig.Add(m);
                }
                return true;
            }

            return false;
        }
    }


    public class PropConfigUnitSub:PropConfigUnit
    {
        public string Desc;				// 道具简介
        public string Name;				// 道具名称
        public ENUM_PROPS_ID PropId;           // 道具ID
        public string UrlPic;				// 道具URL图片名称

        public PropConfigUnitSub(){}
        /// <summary>
        /// Field-by-field copy; the iEffectID array is assigned by reference, so the copy and the
        /// source share the same array.
        /// </summary>
        public PropConfigUnitSub(PropConfigUnit v)
        {
            bySize = v.bySize;
            Desc = v.Desc;
            iCanOpt = v.iCanOpt;
            iEffectID = v.iEffectID;
            iParam1 = v.iParam1;
            iParam2 = v.iParam2;
            iParam3 = v.iParam3;
            iParam4 = v.iParam4;
            iParam5 = v.iParam5;
            iParam6 = v.iParam6;
            iParam7 = v.iParam7;
            iParam8= v.iParam8;
            iPropID = v.iPropID;
            iPropKind = v.iPropKind;
            iUseCnt = v.iUseCnt;
            iUseType = v.iUseType;
            iValidTime = v.iValidTime;
            Name = v.Name;
            PropId = v.PropId;
            UrlPic = v.UrlPic;
        }
    }
