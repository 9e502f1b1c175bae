/*
 * Keeps a registry that maps message class names to (main id, sub id) pairs, and maps each pair
 * back to a resolved Type bundled with a handler and a list of related id pairs. There is also a
 * separate table keyed by uint. One instance is built through the static Singleton. Its
 * constructor runs FillDefaultDict, which pushes the large built-in table through AddDictData and
 * then AddItem. AddItem resolves each name with Type.GetType and writes to both dictionaries only
 * when the type exists and neither the name nor the id pair is taken, so the two maps stay in
 * step. Lookups go by name through GetMsgIds or by id pair through the GetTypeFromIds overloads,
 * while AddMsgs fills the uint table on its own.
 */
namespace Eldeto.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The shown code creates only the Singleton instance, so every caller reads and changes the
    /// same dictionaries. None of the methods here take a lock around those Dictionary objects.
    /// Calling AddItem or AddMsgs while another thread performs a lookup therefore depends entirely
    /// on how the callers order their calls.
    /// </summary>
    public class Dicts
    {
        //=========================================================================================

        // ===============
        // Initialization
        // ===============
        public static readonly Dicts Singleton = new Dicts();
        /// <summary>
        /// Instance field initializers run before a constructor body, so m_dict_name, m_dict_type
        /// (with its comparer) and m_msgNameIdsAry already exist when FillDefaultDict reads them
        /// here. The static Singleton initializer runs this constructor once, the first time Dicts
        /// is used. Because the constructor is private, code outside the class cannot build a
        /// second registry with its own copy of the defaults.
        /// </summary>
        private Dicts() { FillDefaultDict(); }

        // ==============
        // Public Methods
        // ==============
        public bool AddItem(string name, Pub.TMsgIds ids, AckMsgHandler handler = null, params Pub.TMsgIds[] ackMsgIdsAry)
        {
            // Type.GetType with a namespace-qualified name but no assembly name searches only the
            // calling assembly and the core library. A message class defined in some other
            // assembly therefore comes back null here and its entry is skipped. A null name makes
            // Type.GetType throw ArgumentNullException rather than return false, so callers must
            // not pass null.
            Type type = Type.GetType(name);
            // An unresolved name is rejected before either dictionary is touched, so a misspelt
            // entry in the table leaves nothing behind. Any later lookup for that entry's id pair
            // simply returns false. Nothing is logged and nothing is thrown, so the boolean
            // result, or the count returned by AddDictData, is the only sign that registration
            // failed.
            if (null == type) return false;
            // Both keys are checked before either Add runs, so a registration is never half
            // written. Dictionary.Add would throw on a duplicate key, and checking only one map
            // could leave a name with no type entry, or an id pair whose name lookup misses. The
            // first registration wins: if a second entry also used ids (3, 5), it would be refused
            // even under a different name. Id pairs are compared through the CMsgIdsComparer given
            // to m_dict_type, so that comparer decides what counts as the same pair.
            if (m_dict_name.ContainsKey(name) || m_dict_type.ContainsKey(ids)) return false;

            // The name-to-ids entry is written first. Both keys were proven absent above, so
            // neither Add can throw on a duplicate and the two writes always succeed together.
            m_dict_name.Add(name, ids);
            // The ids map to a new Pub.TMsgTypeDelegate that carries the resolved Type, the
            // handler (null when the caller leaves it out) and the related id pairs. When a direct
            // caller omits the trailing ids, C# passes an empty params array, not null, so the
            // stored array is empty in that case.
            m_dict_type.Add(ids, new Pub.TMsgTypeDelegate(type, handler, ackMsgIdsAry));
            // A true result means each of the two dictionaries gained exactly one entry and the
            // name and the ids now resolve to each other.
            return true;
        }

        /// <summary>
        /// Registers a batch and returns how many entries were accepted. Rejected entries (an
        /// unresolvable type, a name already present or an id pair already present) are skipped
        /// without an exception. A caller that needs every entry to register must compare the
        /// result with data.Length. For example, with three entries where one name does not
        /// resolve, the result is 2. An empty array returns 0, and a null array makes the foreach
        /// throw NullReferenceException.
        /// </summary>
        public int AddDictData(Pub.TMsgNameIds[] data)
        {
            // Counts only the AddItem calls that return true, so earlier successes stay registered
            // even when later entries fail; the batch is not all-or-nothing.
            int iSuccess = 0;
            // Entries are processed in array order, which is what makes an earlier entry win over
            // a later one that repeats its name or id pair.
            foreach (Pub.TMsgNameIds item in data)
            {
                // item.m_ackMsgIdsAry is an array passed to a params parameter, so C# hands it
                // over as-is instead of wrapping it in a new array. Whatever that field holds,
                // including null if it was never set, reaches TMsgTypeDelegate unchanged.
                if (AddItem(item.name, item.ids, item.handler, item.m_ackMsgIdsAry)) iSuccess++;
            }
             
            // Callers such as FillDefaultDict may ignore this count, in which case a failed entry
            // goes unnoticed until a lookup for it misses.
            return iSuccess;
        }

        /// <summary>
        /// Turns a full class name into its registered id pair. The key must be exactly the string
        /// given to AddItem, for example "Eldeto.Common.WPServer_Login" gives (3, 5). The
        /// dictionary uses the default string comparer, which is ordinal and case-sensitive, so a
        /// short name or different casing misses.
        /// </summary>
        public bool GetMsgIds(string structName, out Pub.TMsgIds ids)
        {
            // On a miss TryGetValue sets ids to the default value of Pub.TMsgIds and the method
            // returns false, so callers must check the result before using ids. A null structName
            // makes TryGetValue throw ArgumentNullException.
            return m_dict_name.TryGetValue(structName, out ids);
        }

        /// <summary>
        /// Looks up the registered type bundle for an id pair that the caller already holds as a
        /// Pub.TMsgIds. Equality and hashing go through CMsgIdsComparer, the same comparer that was
        /// used when the entry was registered.
        /// </summary>
        public bool GetTypeFromIds(Pub.TMsgIds ids, out Pub.TMsgTypeDelegate mtd)
        {
            // Unlike the byte overload below, this path applies no check on main id 18. A caller
            // holding a TMsgIds can therefore still reach main-id-18 entries while
            // Pub.PACK_GAME_MSGS is false. On a miss mtd is null and the result is false.
            return m_dict_type.TryGetValue(ids, out mtd);
        }

        /// <summary>
        /// 获取某个命令对应的类型
        /// </summary>
        /// <param name="idMain">主命令码</param>
        /// <param name="idSub">子命令码</param>
        /// <param name="mtd">输出参数，返回类型</param>
        /// <returns>是否查找成功</returns>
        public bool GetTypeFromIds(Byte idMain, Byte idSub, out Pub.TMsgTypeDelegate mtd)
        {
            //如果是E107协议，则当没有编译时该协议时，不允许出现重复的MsgFull
            if (18 == idMain && !Pub.PACK_GAME_MSGS)
            {
                // An out parameter must be assigned on every return path, so mtd is cleared before
                // the early exit. The main-id-18 entries in the table (the Eldeto.gd.* group) are
                // still registered at construction, as long as their types resolve; only this byte
                // lookup hides them while Pub.PACK_GAME_MSGS is false.
                mtd = null;
                // Returning false here looks to a caller exactly like an unregistered pair, so a
                // message with main id 18 is treated as unknown rather than as an error.
                return false;
            }

            // Builds a key from the two bytes so the lookup uses the same comparer as
            // registration. For example, idMain 3 and idSub 6 find the bundle registered for
            // "Eldeto.Common.WPServer_Login_Ret", provided that type resolved when the table was
            // loaded.
            Pub.TMsgIds ids = new Pub.TMsgIds(idMain, idSub);
            // On a miss mtd comes back null and the result is false; no exception is raised for an
            // unknown pair.
            return m_dict_type.TryGetValue(ids, out mtd);
        }


        // ==============
        // Private Methods
        // ==============
        private void FillDefaultDict()
        {
            // Clearing first means this method rebuilds both maps from the table alone. Any entry
            // added earlier through AddItem or AddDictData would be dropped if this ran again. Its
            // only shown caller is the constructor, where the maps start out empty anyway.
            m_dict_name.Clear();
            // m_dict_type is cleared alongside m_dict_name so the two stay in step, while
            // m_dict_ui is left untouched because it is filled only by AddMsgs.
            m_dict_type.Clear();
            // The accepted count is discarded, so a table entry whose class does not resolve is
            // skipped without any trace. The first sign of it is a false result from a lookup by
            // that name or id pair.
            AddDictData(m_msgNameIdsAry);
        }

        // User Interface Messages 透传协议
        internal Dictionary<uint, Type> m_dict_ui = new Dictionary<uint, Type>();

        /// <summary>
        /// Maps a full class name to its id pair. AddItem refuses duplicate names and duplicate ids
        /// alike, so every name here has exactly one pair and every pair has exactly one name. The
        /// values of this map are the same set as the keys of m_dict_type.
        /// </summary>
        private Dictionary<string, Pub.TMsgIds> m_dict_name = new Dictionary<string, Pub.TMsgIds>();
        /// <summary>
        /// The CMsgIdsComparer passed here decides when two Pub.TMsgIds keys are equal and how they
        /// hash, both in AddItem's duplicate check and in both GetTypeFromIds overloads. Replacing
        /// or removing it would change which pairs are seen as duplicates and which lookups hit.
        /// </summary>
        private Dictionary<Pub.TMsgIds, Pub.TMsgTypeDelegate> m_dict_type = 
            new Dictionary<Pub.TMsgIds, Pub.TMsgTypeDelegate>(new Pub.CMsgIdsComparer());
        /// <summary>
        /// The built-in registrations loaded once by FillDefaultDict. Each entry gives a full class
        /// name and a main and sub id. Some entries add trailing Pub.TMsgIds values; for example
        /// "Eldeto.Common.WPServer_Login" at (3, 5) lists (3, 33) and (3, 6), which the table also
        /// registers as WPServer_ServerListRet and WPServer_Login_Ret. Entries are grouped by main
        /// id (1, 2, 3, 5, 7, 8 and 18), but that order is not required. Only the order among
        /// entries that repeat a name or an id pair matters, since the earlier one wins. readonly
        /// fixes the array reference, not its elements.
        /// </summary>
        private readonly Pub.TMsgNameIds[] m_msgNameIdsAry = new Pub.TMsgNameIds[]
        {
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CONNECT_MS", 3, 1, 
                false, null, new Pub.TMsgIds(3, 2)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ProxyReg_Ret", 3, 2, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CheckHallVer", 3, 3, 
                false, null, new Pub.TMsgIds(3, 4)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CheckHallVer_Ret", 3, 4, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ClientVer", 3, 24, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Login", 3, 5, 
                false, null, new Pub.TMsgIds(3, 33), new Pub.TMsgIds(3, 6)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Login_MD5", 3, 15, 
                false, null, new Pub.TMsgIds(3, 33), new Pub.TMsgIds(3, 6)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Login_Ret", 3, 6, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Login_UserData", 3, 7, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Login_3rdParty", 3, 10, 
                false, null, new Pub.TMsgIds(3, 33), new Pub.TMsgIds(3, 6)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_3rdPartyData_Common", 3, 11, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_3rdPartyData_Special", 3, 12, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_3rdPartyData_Proxy", 3, 13, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Bind_Mobile_Req", 3, 16, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Bind_Mobile_Resp", 3, 17, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Bind_Mac_Req", 3, 18, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Bind_Mac_Resp", 3, 19, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Bind_Mac_GetCode", 3, 20, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Bind_Mac_GetCode_Res", 3, 21, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ServerListRet", 3, 33, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CONNECT_GS", 3, 34, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CONNECT_GS_Ret", 3, 35, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CONNECT_GS_SIMPLE", 3, 30, 
                false, null, new Pub.TMsgIds(3, 31)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CONNECT_GS_Simple_Ret", 3, 31, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HallLogin", 3, 36, 
                false, null, new Pub.TMsgIds(3, 40), new Pub.TMsgIds(3, 37)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HallLogin_Ret", 3, 37, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HallLock", 3, 38, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_YourGameData22", 3, 39, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hal_PlayingRoomList", 3, 41, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hall_ServerInfo21", 3, 42, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hall_LockRoom", 3, 43, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hal_ServerInfoEX", 3, 44, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_User_CutGameServer", 3, 46, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_User_CutGameServer_Ret", 3, 47, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hal_RespondType", 3, 49, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_CutUser_Return", 3, 51, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_UserComeInRoom", 3, 52, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_UserComeInRoomEX", 3, 94, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_UserLeftRoom", 3, 54, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_UserLeft", 3, 55, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_ComeInRoom", 3, 56, 
                false, null, new Pub.TMsgIds(3, 94)),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_ComeInRoom_PSW", 3, 57, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_RoomMaster", 3, 60, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ComeInRoomFail", 3, 61, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_RoomLeft", 3, 62, 
                false, null, new Pub.TMsgIds(3, 63)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_YouLeftRoom", 3, 63, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_YouLeftRoom_Score", 3, 64, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Config29", 3, 65, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ServerListEXRet", 3, 79, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerUpdateScoreMoney", 3, 80, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_UpdateExperience", 3, 81, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Room_IamReady", 3, 82, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HALL_UserReady", 3, 83, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HALL_GameBegin", 3, 84, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HALL_GameEnd", 3, 85, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HALL_UserChat", 3, 86, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_MSG_ID_Private_Chat", 3, 87, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_MSG_ID_Request_UserMoney", 3, 88, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_MSG_ID_Resp_UserMoney", 3, 89, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_MSG_ID_TableUSer", 3, 90, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_MSG_ID_TableUser_EX", 3, 93, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerFindSeat", 3, 91, 
                false, null, new Pub.TMsgIds(3, 92)),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerFindSeatEx", 3, 120, 
                false, null, new Pub.TMsgIds(3, 92)),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerFindSeatRes", 3, 92, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_Hint_Msg", 3, 66, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_Hint_Msg_Ex", 3, 50, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ComeInRoomFail21", 3, 67, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserCut", 3, 68, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CutUserLogin", 3, 69, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hall_Invite", 3, 70, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hall_KickUser", 3, 71, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_Bank_Draw_Money", 3, 96, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_Bank_Draw_Money_Res", 3, 97, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_Bank_Save_Money", 3, 98, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_Bank_SaveMoney_Result", 3, 99, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_Bank_ChgPsw", 3, 100, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_Bank_ChgPsw_Result", 3, 101, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_Bank_Server_Cut", 3, 144, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_RoomInfo_Req", 3, 73, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserInfo_Resp", 3, 74, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Table_Resp", 3, 75, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Heart_Rate", 3, 145, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Heart_RateEx", 3, 158, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Special_LeftRoom", 3, 78, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ClientRoomIndex", 3, 146, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UpdateRoomState", 3, 147, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hall_UserData22", 3, 40, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_WatchUserComeInRoom", 3, 53, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_WatchUserComeInRoomEX", 3, 95, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_SelfComeInRoom", 3, 72, false, null),


            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServe_UserComeInRoomPsw", 3, 45, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hal_RequestType", 3, 48, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Modify_Info", 3, 112, 
                false, null, new Pub.TMsgIds(3, 113)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Modify_Info_Res", 3, 113, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Get_JettonMoney", 3, 8, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Res_JettonMoney", 3, 9, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ScoreLimit", 3, 130, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Room_GameFee", 3, 128, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Room_OnlineFee", 3, 129, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Req_GameUser_Num", 3, 131, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Resp_GameUser_Num", 3, 132, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Message", 3, 114, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Hall_PropertyEX", 3, 119, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ReqLoginPriseInfo", 3, 160, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_RespLoginPriseInfo", 3, 161, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GameBegin_Resp", 3, 162, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ClickWealthBox", 3, 163, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_WealthBoxResp", 3, 164, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_FetchPrise", 3, 165, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_FetchPriseResp", 3, 166, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_FetchPriseAck", 3, 167, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_RecoverCury", 3, 168, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ItembagUpdate", 3, 176, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ItemConfigInfo", 3, 177, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ItemEffectConfigInfo", 3, 178, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserItemReq", 3, 179, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserItemResp", 3, 180, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserEffectList", 3, 181, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UseItemReq", 3, 182, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UseItemResp", 3, 183, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_SayIconReq", 3, 184, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_SayIconResp", 3, 185, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_SayIcon", 3, 186, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ItemKickUserReq", 3, 187, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ItemKickUserResp", 3, 188, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ItemActionResp", 3, 189, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_UserLeftRoomEx", 3, 190, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_ServerTime", 3, 191, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_ServerTimeResp", 3, 192, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Single_Req", 3, 206, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Single_Resp", 3, 207, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Antetype_Req", 3, 208, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Antetype_Resp", 3, 209, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_InfoEX_Resp", 3, 219, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_PriseInfo_Req", 3, 210, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_PriseInfo_Resp", 3, 211, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Userinfo_Req", 3, 212, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Userinfo_Resp", 3, 213, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_NoticeState", 3, 214, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_FetchPrise_Req", 3, 215, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_FetchPrise_Resp", 3, 216, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Reward_Req", 3, 217, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Reward_Resp", 3, 218, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_RewardPrise_Resp", 3, 220, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Reward_Update", 3, 221, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_ICONURL", 3, 223, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_PerfectAwardInfo_Req", 3, 155, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_PerfectAwardInfo_Resp", 3, 156, false, null),
            /*新比赛系统*/new Pub.TMsgNameIds("Eldeto.Common.WPServer_MatchServerList_Req", 3, 157, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserEffectList_Req", 3, 193, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GetCheckCode", 3, 115, 
                false, null, new Pub.TMsgIds(3, 116)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GetCheckCode_Res", 3, 116, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GetNewPassword", 3, 117, 
                false, null, new Pub.TMsgIds(3, 118)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GetNewPassword_Res", 3, 118, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Get_CommonInfo", 3, 102, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_CommonInfo_Res", 3, 103, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserData_Req", 3, 151, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserData_Resp", 3, 152, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ChangeLogo", 3, 153, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ChangeLogo_Resp", 3, 154, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Get_GameCustomerInfo", 3, 104, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GameCustomerInfo_Resp", 3, 105, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Broadcast_Msg", 3, 106, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_BroadcastExtra_Msg", 3, 159, false, null),

            // 语言聊天室
            new Pub.TMsgNameIds("Eldeto.Common.WCServer_Client_Request_Proxy", 2, 4, 
                false, null, new Pub.TMsgIds(2, 5)),
            new Pub.TMsgNameIds("Eldeto.Common.WCServer_Client_Request_Proxy_Ex", 2, 8, 
                false, null, new Pub.TMsgIds(2, 5)),
            
            new Pub.TMsgNameIds("Eldeto.Common.WCServer_Client_Request_Proxy_Ret", 2, 5, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WCServer_IspQueryCmd", 2, 9, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WCServer_CenterIPList", 2, 11, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register", 5, 1, 
                false, null, new Pub.TMsgIds(5, 2)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register_Res", 5, 2, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register_Fast", 5, 3, 
                false, null, new Pub.TMsgIds(5, 4)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register_Fast_Res", 5, 4, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register_Quickly", 5, 9, 
                false, null, new Pub.TMsgIds(5, 10)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_RegisterQuickly_Res", 5, 10, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register_TGIDFast", 5, 7, 
                false, null, new Pub.TMsgIds(5, 8)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register_TGIDFast_Res", 5, 8, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register_Custom", 5, 5, 
                false, null, new Pub.TMsgIds(5, 6)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Register_Custom_Res", 5, 6, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_GetCheckCode_Common", 5, 16, 
                false, null, new Pub.TMsgIds(5, 17)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_CheckCode_Common_Res", 5, 17, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_GetNewPassWord_Common", 5, 18, 
                false, null, new Pub.TMsgIds(5, 19)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_NewPassWord_Common_Res", 5, 19, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_NewGameReg_Req", 5, 20, 
                false, null, new Pub.TMsgIds(5, 21)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_NewGameReg_Resp", 5, 21, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_GetRegInfo_Req", 5, 38, 
                false, null, new Pub.TMsgIds(5, 39)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_GetRegInfo_Resp", 5, 39, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Mobile_Reset_Psw_Req", 5, 40, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Mobile_Reset_Psw_Resp", 5, 41, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Mobile_CheckCode_Req", 5, 44, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Mobile_CheckCode_Resp", 5, 45, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Verification_Account_Req", 5, 46, 
                false, null, new Pub.TMsgIds(5, 47)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Verification_Account_Resp", 5, 47, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_PSWChange_Req", 3, 110, 
                false, null, new Pub.TMsgIds(3, 111)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_PSWChange_Resp", 3, 111, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ChangePSW", 3, 135, 
                false, null, new Pub.TMsgIds(3, 136)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ChangePSW_Res", 3, 136, false, null),

            //客户端/网支通讯协议
            new Pub.TMsgNameIds("Eldeto.Common.CmdConnect", 1, 0, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.SCMDisconnectOrHeartMissed", 1, 255, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.CmdDebug", 1, 254, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.CmdNull", 1, 253, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.SCMFastRegResult", 1, 4, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.SCMLoginResult", 1, 2, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.SCMRegisterResult", 1, 3, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.SCMTaskResult", 1, 252, false, null),

            new Pub.TMsgNameIds("Eldeto.gd.MsgGameBegin", 18, 1, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgPlayCard", 18, 3, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgSetTrust", 18, 2, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgTribute", 18, 17, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgGameEnd", 18, 7, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgGameData", 18, 6, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgNextDo", 18, 9, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgNewPile", 18, 18, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgGameDataEx", 18, 19, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgFriendPile", 18, 8, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.MsgTidyCard", 18, 22, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.sTrustPunish", 18, 29, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.sConfigGameGD", 18, 26, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.sSetTimerGD", 18, 27, false, null),
            new Pub.TMsgNameIds("Eldeto.gd.sPlayResult", 18, 28, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HallQueueJoin", 3, 224, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HallQueueJoinResult", 3, 225, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HallQueueInfo", 3, 226, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HallQueue_ConfirmReq", 3, 227, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_HallQueue_Confirm", 3, 228, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GSLoginMsg", 3, 150, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_EnterFinalMatch", 3, 229, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_MatchRankReq", 3, 133, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_MatchRankList", 3, 134, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Get_BindInfo", 3, 121, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Get_BindInfo_Res_2", 3, 122, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Mobile_Bind_UserID", 3, 123, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Notice_Req", 3, 108, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Notice_Resp", 3, 109, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_BroadcastEX_Msg", 3, 107, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UseItemReqWithStr", 3, 194, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_UpdateSpecial", 3, 124, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_GetExtraInfo", 3, 125, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_RespExtraInfo", 3, 126, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Mail_Req", 3, 137, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Mail_Resp", 3, 138, false, null),

            //新比赛
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntryReq", 7, 32, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntryListResp", 7, 33, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchDetailReq", 7, 34, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchDetailResp", 7, 35, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchDetailRuleResp", 7, 50, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchActReq", 7, 36, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchActResp", 7, 37, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchPushUIMsg", 7, 38, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchPushUI_Update", 7, 39, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchRank_Req", 7, 40, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchRank_Resp", 7, 41, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_ReqClientLogin_GS", 7, 42, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_AwardRoom_Req", 7, 43, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_AwardRoom_List_Resp", 7, 44, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_AwardRoom_PickUp", 7, 45, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_AwardRoom_PickUp_bag", 7, 46, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_AwardRoom_PickUp_Resp", 7, 47, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchRankUpdate", 7, 48, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_Match_CutReturn", 7, 49, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntrySubReq", 7, 52, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntrySubListResp", 7, 53, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_AwardRoom_Req2", 7, 54, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_AwardRoom_List_Resp2", 7, 55, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_List_Picpass", 7, 56, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntryTopReq", 7, 57, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntryTopListResp", 7, 58, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntrySubListResp2", 7, 59, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchDetailReq2", 7, 60, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchDetailRuleResp2", 7, 62, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntryStatusQuery", 7, 63, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.MatchSvr_MatchEntryStatsListResp", 7, 64, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ConfigVersionReq", 3, 230, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ConfigVersionResp", 3, 231, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_PropConfigReq", 3, 232, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_PropConfigInfo", 3, 233, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopConfigReq", 3, 234, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopConfigInfo", 3, 235, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_VIPConfigReq", 3, 236, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ConfigVIPClassRightInfo", 3, 237, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ConfigVIPRightInfo", 3, 238, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ConfigVIPCardInfo", 3, 239, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopBuyReq", 3, 240, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopBuyResult", 3, 241, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_SayAction", 3, 242, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_SayActionResult", 3, 243, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserVipUpdate", 3, 244, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ReqVIPPrise", 3, 169, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_VIPPriseResp", 3, 170, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserGoldIngotsReq", 3, 245, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserGoldIngotsResp", 3, 246, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserGoldIngotsBackStatReq", 3, 247, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserGoldIngotsBackStatResp", 3, 248, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserPickUpGoldIngotsBackReq", 3, 249, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_UserPickUpGoldIngotsBackResp", 3, 250, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_VipModify_NickNameReq", 3, 251, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_VipModify_NickNameResp", 3, 252, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Picture_Req", 3, 139, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Picture_Resp", 3, 140, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ActivityEx_Req", 3, 203, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Activity_Req", 3, 204, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Activity_Resp", 3, 205, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GSUser_Req", 3, 141, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GSUser_Resp", 3, 142, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopStockReq", 3, 171, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopStockListResp", 3, 172, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopBuyWithStrReq", 3, 254, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Dashifeng_Update", 3, 253, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Task_Client_Trigger", 3, 202, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Rank_Req", 8, 1, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Treasure_Rank_Resp", 8, 2, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Grade_Rank_Resp", 8, 3, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Rank_Daily_Resp", 8, 4, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Rank_Weekly_Resp", 8, 5, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Rank_LianLei_Resp", 8, 6, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ResetPSW_Req", 8, 32, 
                false, null, new Pub.TMsgIds(8, 33)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ResetPSW_Resp", 8, 33, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GetLoginInfo_Req", 8, 35, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GetLoginInfo_Resp", 8, 36, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Mac_Bind_Uid_Req", 8, 37, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Mac_Bind_Uid_Resp", 8, 38, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Modify_Info_Req", 8, 39, 
                false, null, new Pub.TMsgIds(8, 40)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Modify_Info_Resp", 8, 40, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Modify_Vip_NickName_Req", 8, 43, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Modify_Vip_NickName_Resp", 8, 44, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Update_Tally", 8, 64, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Recover", 8, 69, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RecoverReq", 8, 71, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Recover_RoomPlayer", 8, 75, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_GiftReq", 8, 76, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_GiftResp", 8, 77, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_ShopBuyYingYongBaoReq", 8, 78, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Dally_Req", 8, 65, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Dally_Resp", 8, 66, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Sum_Req", 8, 67, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Sum_Resp", 8, 68, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_SuppleMentResp", 8, 70, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_SuppleMentEXReq", 8, 72, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Newbie_Req", 8, 73, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Newbie_Resp", 8, 74, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_RandomDesc_Req", 8, 22, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_RandomDesc_Resp", 8, 23, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Random_Result", 8, 24, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_ActivityState", 8, 25, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RedPacketFetchReq", 8, 26, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RedPacketFetchResp", 8, 27, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RedPacketRankListReq", 8, 28, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RedPacketRankListResp", 8, 29, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_AdResp", 8, 30, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_NoticeADClick", 8, 31, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Notice_AD_Req", 8, 47, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Reg_Req", 5, 32, 
                false, null, new Pub.TMsgIds(5, 33)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Reg_Resp", 5, 33, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Bind_Mobile_Req", 5, 42, 
                false, null, new Pub.TMsgIds(5, 43)),
            new Pub.TMsgNameIds("Eldeto.Common.WRServer_Bind_Mobile_Resp", 5, 43, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Reg_3rdParty", 8, 41, 
                false, null, new Pub.TMsgIds(3, 33), new Pub.TMsgIds(3, 6)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_New_Bind_Mobile_Req", 8, 45, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_New_Bind_Mobile_Resp", 8, 46, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Mobile_Reset_Psw_Req", 8, 80, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Mobile_Reset_Psw_Resp", 8, 81, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GamePeripheral_Info_Req", 8, 82, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_GamePeripheral_Info_Resp", 8, 83, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Game_Check_Common_Version_Info_Req", 8, 84, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Game_Check_Common_Version_Info_Resp", 8, 85, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Game_Effect_Req", 8, 86, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Game_Effect_Resp", 8, 87, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Get_Game_Effect_Config_Req", 8, 88, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_Get_Game_Effect_Config_Resp", 8, 89, false, null),

            new Pub.TMsgNameIds("Eldeto.Common.WPServer_EnterRoomReq", 8, 96, 
                false, null, new Pub.TMsgIds(8, 97)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_EnterRoomResp", 8, 97, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_PrivateRoomInfo_Update", 8, 98, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_PrivateRoomInfo_StartGame_Req", 8, 99, 
                false, null, new Pub.TMsgIds(8, 100)),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_PrivateRoomInfo_StartGame_Resp", 8, 100, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerFindAndHoldingSeat", 8, 48, 
                false, null, new Pub.TMsgIds(3, 92)),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerRoomUserStatsChanged", 8, 49, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerWatcherSitDownReq", 8, 50, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerWatcherSitDownResp", 8, 51, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerFastChareHint", 8, 52, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerGetWebSnReq", 8, 53, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerGetWebSnResp", 8, 54, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_MailQueryReq", 8, 55, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_MailQueryResp", 8, 56, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_MailPickupReq", 8, 57, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_MailPickupResp", 8, 58, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_NewMailNotify", 8, 59, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_MailRead", 8, 60, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopBatchBuyReq", 8, 61, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer_ShopBatchBuyResp", 8, 62, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Verification_Account_Req", 8, 90, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Verification_Account_Resp", 8, 91, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RealName_Req", 8, 92, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RealName_Resp", 8, 93, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Record_UserInfo_Req", 8, 94, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Record_UserInfo_Resp", 8, 95, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Safebox_ResetPsw_Req", 8, 8, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Safebox_ResetPsw_Resp", 8, 9, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_SafeboxState_Req", 8, 10, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_SafeboxState_Resp", 8, 11, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_SafeBox_Psw_Req", 8, 12, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Safebox_Psw_Resp", 8, 13, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_SafeboxMoney_Req", 8, 14, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_SafeboxMoney_Resp", 8, 15, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_VipPosition_Req", 8, 101, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_VipPosition_Resp", 8, 102, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RoomUserList_Req", 8, 103, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_RoomUserList_Resp", 8, 104, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_GameDirect_Req", 8, 105, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_GameDirect_Resp", 8, 106, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServer_UpdateMoneyPool", 8, 107, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WP_WPServerUpdateScoreMoneyEx", 8, 108, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Record_UserInfo_3rdParty_Req", 8, 112, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Record_UserInfo_3rdParty_Resp", 8, 113, false, null),
            
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_TurnTableUser_Req", 8, 114, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_TurnTableUser_Resp", 8, 115, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_TurnTableDesc_Req", 8, 116, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_TurnTableDesc_Resp", 8, 117, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Moblie_UserQueue", 8, 118, false, null),
            new Pub.TMsgNameIds("Eldeto.Common.WPServer2_Moblie_UserQueue_Resp", 8, 119, false, null)
        };

        //添加要注册的协议，供自动注册器调用
        public void AddMsgs(Dictionary<uint, Type> dict)
        {
            // Fills the uint-keyed table, separate from the name and id-pair maps. Each call
            // appends to what earlier calls added, and nothing shown clears m_dict_ui, so entries
            // stay for the life of the Singleton. A null dict makes the foreach throw
            // NullReferenceException after the first log line.
            Debugger.Log("AddMsgs ====");
            // Keys inside one dict are already unique, so the only collisions this loop can meet
            // are with keys added by earlier calls.
            foreach (KeyValuePair<uint, Type> kvp in dict)
            {
                // The first registration for a key wins and a later one is skipped, which mirrors
                // how AddItem treats duplicate names and id pairs. Unlike AddItem, no Type.GetType
                // step runs here: the Type values are stored exactly as given.
                if (m_dict_ui.ContainsKey(kvp.Key)) 
                {
                    // {0:X} prints the key in uppercase hexadecimal after the literal "0x" prefix,
                    // so key 4660 logs as "0x1234". The Type is printed through its ToString, so
                    // the log line shows both which key collided and the type that was dropped.
                    Debugger.Log("AddMsgs ==== 0x{0:X}:{1}, CANCELED! (KEY_EXISTS)", kvp.Key, kvp.Value);
                    // Moves on to the next pair instead of throwing, so one colliding key does not
                    // stop the rest of the dictionary from being registered.
                    continue;
                }

                // The key was checked just above, so this Add cannot throw on a duplicate.
                m_dict_ui.Add(kvp.Key, kvp.Value);
                // Logs every pair that was accepted with the same hex format as the rejection
                // line, so the log lists every key this call added as well as every key it
                // skipped.
                Debugger.Log("AddMsgs ==== 0x{0:X}:{1}", kvp.Key, kvp.Value);
            }
        }
    }
}
