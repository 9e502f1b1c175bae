/*
 * Keeps the client's hall state in static fields: the player's own data, the room lists, the
 * current table, chair and station, and the mobile binding flags. DictNormalRoom holds one
 * ServerRoom per server id. AllNormalRooms groups rooms by rule (6 rows) and field type (4
 * columns), and AllPrivateRooms groups them by rule only. SetScoreLimits writes low and high
 * limits into DictNormalRoom and creates placeholder rooms when needed. SafeAddRoom later merges
 * room data into those entries without losing the limits. ClearUserData resets per-user values,
 * while ClearLevelSvrLst empties every room collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;
using Data;

namespace Eldeto.Common
{
    /// <summary>
    /// 多等级
    /// </summary>
    public static class HallLogic
    {
        #region 数据（个人数据，房间列表，机器名/绑定手机号）

        public static int PswChanged = 0;              // 银行密码是否发生过改变，改变时为1，未改变为0   

        #region 个人数据

        /// <summary>
        /// Exposed read-only through SelfGoldIngots and set back to 0 by ClearUserData.
        /// </summary>
        public static int _iGoldIngots = 0;
        private static bool _OnLine = false;
        public static bool ChangedAccount = false;         // 是否允许修改账号
        public static bool ChangedNickName = false;        // 是否允许修改昵称
        public static bool ChangedPassword = false;        // 是否允许修改密码
        public static bool ChangedSex = false;             // 是否允许修改性别

        /// <summary>
        /// SelfHonor and SelfDaShiFen read from this object. ClearUserData never replaces it, so
        /// its values survive a user reset.
        /// </summary>
        public static SSelfInfo m_selfinfo = new SSelfInfo();   //个人信息

        /// <summary>
        /// ClearUserData replaces CommonInfo and userData with new instances and sets XmlInfo to
        /// empty. References taken before a reset therefore still point to the discarded objects.
        /// </summary>
        public static class UserDataEx
        {
            /// <summary>
            /// 托管、修改账号、昵称、密码、性别、银行密码
            /// </summary>
            public static string XmlInfo;

            /// <summary>
            /// 查询金币/查询个人信息
            /// </summary>
            public static WPServer_CommonInfo_Res CommonInfo = new WPServer_CommonInfo_Res();

            /// <summary>
            /// SelfGoldPoint, IsVip, VipId and VipExpiredSeconds all read from this instance.
            /// </summary>
            public static Plugin_UserData userData = new Plugin_UserData();
        }
        #endregion

        #region 房间列表

        /// <summary>
        /// 私有房间列表 serverId为键的字典
        /// </summary>
        public static Dictionary<int, ServerRoom> DictPrivateRoom = new Dictionary<int, ServerRoom>();

        /// <summary>
        /// 会员、大师房、免费场、积分场共用 serverId为键的字典
        /// </summary>
		public static Dictionary<int, ServerRoom> DictNormalRoom = new Dictionary<int, ServerRoom>();

        /// <summary>
        /// 文客
        /// </summary>
        public static ArrayList raceserverlist = new ArrayList();

        /// <summary>
        /// 私有房
        /// </summary>
        public static ArrayList[] AllPrivateRooms = { new ArrayList(), new ArrayList(), new ArrayList(),
            new ArrayList(), new ArrayList() ,new ArrayList()};

        /// <summary>
        /// 会员，大师，免费，积分
        /// </summary>
		public static ArrayList[][] AllNormalRooms = { 
			new ArrayList[] { new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList() }, 
			new ArrayList[] { new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList() }, 
			new ArrayList[] { new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList() },
			new ArrayList[] { new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList() },
			new ArrayList[] { new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList() },
			new ArrayList[] { new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList() },
		};

		/// <summary>
		/// 会员，大师，免费，积分
		/// </summary>
		[Obsolete("仅为兼容老版本而存在, 请替换为: AllNormalRooms ")]
		public static ArrayList[][] AllServerRooms = AllNormalRooms;

		/// <summary> Min Score Limit => 最低开局积分 </summary>
		private static int _MinScoreLimit = int.MaxValue;

        #endregion  //end_of_region

        #region 机器名/绑定手机号

        /// <summary>
        /// Separate from mMobileNumber: the MobileNumber property neither reads nor writes this
        /// field.
        /// </summary>
        public static string m_mobile_number;

        /// <summary>
        /// 用户座位号
        /// </summary>
        public static byte curr_table = 0;

        /// <summary>
        /// 该用户在当前桌子的位置
        /// </summary>
        public static byte curr_chair = 0;

        /// <summary>
        /// 玩家游戏状态默认状态:不在房间,-1:重新连上进入房间,0:没有准备,1:准备,2:玩游戏
        /// </summary>
        private static byte _curr_station = 0;

        /// <summary>
        /// 自己在房间的初始消息
        /// </summary>
        public static WP_WPServe_UserComeInRoomEX MsgSelfComeInRoomEX = null;

        //对应WPServer_EnterRoomResp
        public static WPServer_EnterRoomResp MsgSelfEnterRoomResp = null;
        
        #endregion

        #endregion  //end_of_region 

        #region 当前使用的机器名/手机号字段

        /// <summary>
        /// 判断在前一次登录之后，是否新注册帐号。
        /// 用作判断启动的帮助图片的显示。
        /// </summary>
        public static bool OnLine { get { return _OnLine; } internal set { _OnLine = value; } }

        /// <summary>
        /// 用作判断启动的帮助图片的显示
        /// </summary>
        public static bool MachineNumberIsNewbie { get; internal set; }

        /// <summary>
        /// 用作判断启动的帮助图片的显示
        /// </summary>
        private static bool mIsBoundMachineNumber = false;

        /// <summary> 荣誉积分 </summary>
        public static long SelfHonor { get{ return m_selfinfo.mHonor; }}

        /// <summary> 金鹏点 </summary>
        public static long SelfGoldPoint { get { return UserDataEx.userData.iGoldPoint; }}

        /// <summary> 金豆 </summary>
        public static int SelfGoldIngots { get { return _iGoldIngots; }}

        /// <summary> 积分 </summary>
        public static int SelfScore { get { return UserDataEx.CommonInfo.iScore; }}

        /// <summary> 大师分 </summary>
        public static int SelfDaShiFen { get { return m_selfinfo.mDaShiFen; }}

        //会员与VIP，只能存在一个类型，且两者只要有一个存在，表示当前处于会员期。当两者都不存在时，表示处于非会员期
        /// <summary> 当前是否会员（VIP） </summary>
        public static bool IsVip { get { return UserDataEx.userData.IsVip;}}
        /// <summary> 当前VIP类别的编号 </summary>
        public static int VipId { get { return IsVip? UserDataEx.userData.iVip : 0; }}

        /// <summary> 当前VIP(非会员时为0)剩余秒数 </summary>
        public static int VipExpiredSeconds { get { return UserDataEx.userData.SecondsExpired; }}

        /// <summary>
        /// 打印服务端返回的配置在xml中的级别/房间信息
        /// </summary>
        internal static void PrintRoomsAvailable()
        {
            // Iterates only DictNormalRoom, so private rooms are not printed.
            Debugger.Log(">>> SERVER_ROOMs_AVAILABLE:");
			foreach(ServerRoom svr in DictNormalRoom.Values)
            {
                Debugger.Log("    {0}", svr);
            }
            Debugger.Log(".");
        }

        /// <summary>
        /// A null room is logged and ignored. An unknown id adds the passed instance itself. A
        /// known id keeps the existing object and copies the new data into it.
        /// </summary>
        internal static void SafeAddRoom(ServerRoom room)
        {
            if(room==null)
            {
                Debugger.LogTimeErr("ServerRoom is <NULL> !");
                return;
            }
			if (DictNormalRoom.ContainsKey(room.server_id))
			{
                ServerRoom old = DictNormalRoom[room.server_id];
                // The limits are saved before CopyFrom and written back after it, so limits set
                // through UpdateRoomScoreLimit survive a refresh. Example: an existing room at
                // 100/500 refreshed with a room carrying 0/0 still ends at 100/500.
                int backupLow = old.iLowLimit, backupHigh = old.iHighLimit;
                DictNormalRoom[room.server_id].CopyFrom(room);
                old.iLowLimit = backupLow;
                old.iHighLimit = backupHigh;
                return;
            }
			DictNormalRoom.Add(room.server_id, room);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate id. UpdateRoomScoreLimit calls
        /// this only after ContainsKey returns false.
        /// </summary>
        internal static ServerRoom AddNewRoom(int serverId)
        {
            ServerRoom room = new ServerRoom(serverId);
			DictNormalRoom.Add(serverId, room);
            return room;
        }

        /// <summary>
        /// If the id is not known yet, a placeholder room is created so the limits are not lost.
        /// SafeAddRoom later fills in that placeholder and keeps these limits.
        /// </summary>
        internal static void UpdateRoomScoreLimit(int serverId, int iLow, int iHigh)
        {
            ServerRoom room = DictNormalRoom.ContainsKey(serverId) ? DictNormalRoom[serverId] : AddNewRoom(serverId);
            room.iLowLimit = iLow;
            room.iHighLimit = iHigh;
        }

        /// <summary>
        /// Reads only the first room of the group. After SortLevelSvrLst, that is a proxy-IP room
        /// if the group has one, otherwise the room with the most users. An empty group or a null
        /// entry gives 0. The indexes are not range-checked, so a rule above 5 or a field type
        /// above 3 throws IndexOutOfRangeException.
        /// </summary>
        public static int GetUsersCount(EM_NNRuleID rule, EM_FIELD_TYPE ft)
        {
            Debugger.LogTime("GetUsersCount({0}, {1})", rule, ft);
            if(AllNormalRooms[(int)rule]==null || AllNormalRooms[(int)rule][(int)ft]==null || AllNormalRooms[(int)rule][(int)ft].Count<=0)
            {
                return 0;
            }
            ServerRoom svr = (ServerRoom)AllNormalRooms[(int)rule][(int)ft][0];
            return svr==null ? 0 : svr.users;
        }

        public static bool IsRoomExists(EM_NNRuleID rule, EM_FIELD_TYPE ft)
        {
            // Unlike GetUsersCount, this has no null checks on the nested arrays.
            return AllNormalRooms[(int)rule][(int)ft].Count>0;
        }

        /// <summary> 打印各种场次，各种人数，各种服务器 </summary>
        internal static void PrintAllRooms()
        {
            Debugger.Log(">>> ALL_SERVER_ROOMs:");
            // The bounds 6 and 4 match the dimensions of AllNormalRooms.
            for(int rule=0; rule<6; rule++)
            {
                Debugger.Log("{0}", (EM_NNRuleID)rule);
                for(int ft=0; ft<4; ft++)
                {
                    Debugger.Log("    {0}", (EM_FIELD_TYPE)ft);
                    foreach(ServerRoom svr in AllNormalRooms[rule][ft])
                    {
                        Debugger.Log("        {0,6}({1}): [{2,5}/{3,5}] [{4,5},{5,5}) {6}", svr.server_id, Utils.IpStringFormated(svr.dwIP), svr.users, svr.max_users, svr.iLowLimit, svr.iHighLimit, svr.server_name);
                    }
                }
                Debugger.Log();
            }
            Debugger.Log();
        }

		/// <summary>
		/// int.MaxValue marks that no positive low limit has been seen, and the getter reports that
		/// case as 0. Neither ClearUserData nor ClearLevelSvrLst resets it.
		/// </summary>
		public static int MinScoreLimit { get {return (_MinScoreLimit==int.MaxValue) ? 0 : _MinScoreLimit;} internal set {_MinScoreLimit=value;} }

        /// <summary>
        /// 玩家游戏状态默认状态: 不在房间，-1: 重新连上进入房间, 0: 没有准备, 1: 准备, 2: 玩游戏
        /// </summary>
        public static byte curr_station 
        {
            get { return _curr_station; }
            set 
            { 
                // Every assignment logs a full stack trace, including the reset inside
                // ClearUserData.
                Debugger.Log("!!!curr_station={0}, {1}", value, new System.Diagnostics.StackTrace());
                _curr_station=value; 
            }
        }

        /// <summary>
        /// 游戏中0是没有准备 1是准备 2是玩游戏 对外取值：+1后的值为1是没有准备 2是准备 3是玩游戏
        /// 代替老系统中的obj.szBJZFlag 将原系统中数值域偏移了1
        /// </summary> 注意：curr_station的命名是错误的
        public static byte curr_station_from1 
        { 
            // Shifts the stored state up by one: 0→1, 1→2, 2→3. Byte arithmetic wraps, so a stored
            // 255 gives 0.
            get { return (byte)(curr_station+1); } 
        }

        public static byte CurrTable_1 { get; internal set; }

        public static byte CurrChair_1 { get; internal set; }

        #endregion

        /// <summary>
        /// 当前所在/将要进入的房间
        /// </summary>
        private static ServerRoom _CurrentRoom = null;
        public static ServerRoom CurrentRoom { get { return _CurrentRoom; } internal set { _CurrentRoom = value; } }
        /// <summary> 当前房间ID，无房间时为0 </summary>
        public static int CurrentRoomId { get { return _CurrentRoom!=null ? _CurrentRoom.server_id : 0; } }

        /// <summary>
        /// On a failed lookup, CurrentRoom is left null, so the previous room is cleared. Unlike
        /// the other overload, this one does not update ServerRoom.LastRoom_RuleID or
        /// LastRoom_FieldType.
        /// </summary>
        internal static void SetCurrentRoom(int roomId, short prepareTimeOut, bool isPopMatchMsg, int gameFee,bool isMatchRoom=false)
        {
            CurrentRoom = GetRoomById(roomId);
            if (CurrentRoom==null)
            {
                Debugger.LogTimeErr("ROOM[{0}] NOT FOUND !!!", roomId);
                return;
            }
            CurrentRoom.PrepareTimeOut = prepareTimeOut;
            CurrentRoom.IsPopMatchMsg = isPopMatchMsg;
            CurrentRoom.GameFee = gameFee;
        }

        /// <summary>
        /// Also stores the room type and box number, and records the room's rule and field type as
        /// the last room. A null room clears CurrentRoom and returns before anything is recorded.
        /// </summary>
        internal static void SetCurrentRoom(ServerRoom room, short prepareTimeOut, bool isPopMatchMsg, int gameFee, EM_ROOM_TYPE roomType, int boxNumber)
        {
            CurrentRoom = room;
            if (CurrentRoom == null)
            {
                Debugger.LogTimeErr("ROOM[{0}] NOT FOUND !!! {1}", "null", new System.Diagnostics.StackTrace());
                return;
            }
            CurrentRoom.PrepareTimeOut = prepareTimeOut;
            CurrentRoom.IsPopMatchMsg = isPopMatchMsg;
            CurrentRoom.GameFee = gameFee;
            CurrentRoom.roomType = roomType;
            CurrentRoom.boxNumber = boxNumber;

            ServerRoom.LastRoom_RuleID = CurrentRoom.nnRuleID;
            ServerRoom.LastRoom_FieldType = CurrentRoom.FieldType;
        }

        /// <summary>
        /// Normal rooms are checked first, so an id present in both dictionaries resolves to the
        /// normal room. The private lookup runs only after a miss and leaves null when it also
        /// misses.
        /// </summary>
        public static ServerRoom GetRoomById(int roomId)
        {
            ServerRoom svr = null;
            DictNormalRoom.TryGetValue(roomId, out svr);
            if (svr == null && DictPrivateRoom.TryGetValue(roomId, out svr))
            {
                ;// 什么都不用做，找到就用，找不到就不用
            }
            return svr;
        }

       //对应WPServer_EnterTableResp
        internal static ArrayList _table_users = new ArrayList();

        #region 同桌玩家
        /// <summary>
        /// The setter swaps the list instance and logs it. ClearUserData instead clears the current
        /// list in place.
        /// </summary>
        public static ArrayList table_users
        {
            get { return _table_users; }
            internal set { Debugger.LogTime("HallLogic.table_users_set: {0}", value); _table_users = value; }
        }

        #region nothandle
        /// <summary>
        /// 同桌玩家
        /// </summary>
        public static ArrayList score_limit_list = new ArrayList();
        #endregion
        #endregion

        #region 机器名 / 手机号

        /// <summary>
        /// "180xxxxxxxx"
        /// </summary>
        private static string mMobileNumber = "";

        /// <summary>
        /// 带GUEST_PREFIX前缀时值为空
        /// </summary>
		public static string MobileNumber
		{
            get { return mMobileNumber; }
            set 
            {
                // Assigning null or an empty string makes IsBoundMobile false, and any other value
                // makes it true.
                Debugger.Log("Bind MobileNumber: {0}.", value);
                mMobileNumber = value;
                IsBoundMobile = !string.IsNullOrEmpty(MobileNumber);
            }
        }

        public static int HallPropertyEx_PrepareTimeOut { get; internal set; }

        public static bool HallPropertyEx_IsPopMatchMsg { get; internal set; }

        public static int HallPropertyEx_GameFee { get; internal set; }

        static private bool mIsBoundMobile = false;
        private static bool mIsCutUserReturn = false;
        public static bool IsBoundMobile { get { return mIsBoundMobile; } internal set { mIsBoundMobile = value; } }
        public static bool IsCutUserReturn { get { return mIsCutUserReturn; } set { mIsCutUserReturn = value; } }
        public static bool IsBoundMachineNumber { get { return mIsBoundMachineNumber; } set { mIsBoundMachineNumber = value; } }

		public static bool login_with_mobile = false;
        #endregion

        #region Other Members
        /// <summary>
        /// 清空所有全局数据(变量/全局玩家数据)
        /// </summary>
        public static void ClearUserData()
        {
            // Does not touch the room collections, MobileNumber, the binding flags, m_selfinfo or
            // MinScoreLimit.
            Debugger.LogTime("ClearUserData...");
            UserDataEx.CommonInfo = new WPServer_CommonInfo_Res();
            UserDataEx.userData = new Plugin_UserData();
            UserDataEx.XmlInfo = "";
            _OnLine = false;
            PswChanged = 0;
            mIsCutUserReturn = false;

            curr_table = 0;
            curr_chair = 0;
            // Goes through the property, so this reset is also logged with a stack trace.
            curr_station = 0;
 
            _iGoldIngots = 0;
            CurrentRoom = null;

            table_users.Clear();
            score_limit_list.Clear();
            Debugger.LogTime("ClearUserData!!!");
        }

        public static void ClearLevelSvrLst()
        {
            // One loop of 6 covers both the AllNormalRooms rows and the six AllPrivateRooms lists.
            for (int idx = 0; idx < 6; ++idx )
            {
                for(int idx2=0; idx2 < 4; ++idx2)
                {
                    AllNormalRooms[idx][idx2].Clear();
                }
                AllPrivateRooms[idx].Clear();
            }
			// score_limit_list and the minimum score limit are left as they are, so the limits
			// remain until ClearUserData or SetScoreLimits.
			DictNormalRoom.Clear();
			DictPrivateRoom.Clear();
        }

        public static void SetScoreLimits(List<ST_GameScoreLimit> scoreLimitList)
        {
            // The new limits are appended and then the whole list is applied. Entries from earlier
            // calls are applied again and can override newer ones for the same server id. Example:
            // low limits 0, 300 and 100 leave MinScoreLimit at 100, because zero limits are
            // skipped.
            score_limit_list.AddRange(scoreLimitList);
            foreach(ST_GameScoreLimit limit in score_limit_list)
            {
                UpdateRoomScoreLimit(limit.serverID, limit.iLowLimit, limit.iHighLimit);
                if(limit.iLowLimit > 0)
                {
                    // Compares against the raw field, not the property. The getter maps the
                    // int.MaxValue marker to 0, and comparing against 0 would block every update.
                    if(limit.iLowLimit < _MinScoreLimit)
                        MinScoreLimit = limit.iLowLimit;
                }
            }
        }
        /// <summary>
        /// Each group is sorted by user count in descending order, then rooms on the proxy IP are
        /// moved to the front in their sorted order. Example: users 5, 20 and 10, with the 10-user
        /// room on the proxy, end as 10, 20, 5. ArrayList.Sort is unstable, so rooms with equal
        /// counts may change places.
        /// </summary>
        public static void SortLevelSvrLst()
        {
            RoomUserCntComparer comparer = new RoomUserCntComparer();
            for (int idx = 0; idx < 6; ++idx)
            {
                for (int idx2 = 0; idx2 < 4; idx2++)
                {
                    AllNormalRooms[idx][idx2].Sort(comparer);
                }
                ArrayList moveList = new ArrayList();
                for (int idx3 = 0; idx3 < 4; idx3++)
                {
                    moveList.Clear();
                    foreach(object obj in AllNormalRooms[idx][idx3])
                    {
                        ServerRoom svr = (ServerRoom)obj;
                        if(svr.dwIP == Pub.PROXY_SERVER_IP_DW)
                        {
                            moveList.Add(svr);
                        }
                    }
                    foreach(object obj in moveList)
                    {
                        // Removal happens in a separate pass because changing the ArrayList inside
                        // its own foreach would throw InvalidOperationException.
                        AllNormalRooms[idx][idx3].Remove(obj);
                    }
                    AllNormalRooms[idx][idx3].InsertRange(0, moveList);                    
                }                 
            }
        }
        /// <summary>
        /// Applies the same descending sort and proxy-first move to each of the six private room
        /// lists.
        /// </summary>
        public static void SortPrivateRoomLst()
        {
            RoomUserCntComparer comparer = new RoomUserCntComparer();
            for (int idx = 0; idx < 6; ++idx)
            {
                AllPrivateRooms[idx].Sort(comparer);
                ArrayList moveList = new ArrayList();
                moveList.Clear();
                foreach (object obj in AllPrivateRooms[idx])
                {
                    ServerRoom svr = (ServerRoom)obj;
                    if (svr.dwIP == Pub.PROXY_SERVER_IP_DW)
                    {
                        moveList.Add(svr);
                    }
                }
                foreach (object obj in moveList)
                {
                    AllPrivateRooms[idx].Remove(obj);
                }
                AllPrivateRooms[idx].InsertRange(0, moveList);
                
            }
        }
        #endregion

        
   
        /// <summary>
        /// Returns 1 when a has fewer users, so an ascending Sort gives descending user counts. A
        /// null or non-ServerRoom element fails at the users access with NullReferenceException.
        /// </summary>
        private class RoomUserCntComparer : System.Collections.IComparer 
        {
            public int Compare( object a, object b )
            {
                ServerRoom roomA = a as ServerRoom;
                ServerRoom roomB = b as ServerRoom;
                return (roomA.users<roomB.users) ? 1 : ((roomA.users==roomB.users) ? 0 : -1);
            }
        }
    }
}
