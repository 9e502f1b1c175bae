/*
 * Holds one game server's listing: ID, name, occupancy, money type, address, score limits, rule
 * and field type. It also keeps two static values for the rule and field type of the last room
 * entered, and every instance reads the same pair. The score, jetton and match room checks are
 * answered by a ServerNodeFlag built from the 16-bit flag ID. That flag object is created on first
 * read and rebuilt whenever the flag value changes. CopyFrom overwrites an existing room and
 * CreateFrom builds a new one. Both copy the listing, address, limits, rule, field type and flag,
 * but neither copies PrepareTimeOut, IsPopMatchMsg, GameFee, roomType, boxNumber or boxSn.
 */
namespace Eldeto.Common
{
    #region 服务器包

    /// <summary>
    /// 服务器信息
    /// </summary>
    public class ServerRoom
    {
        public int server_id;
        public string server_name;
        public int users;
        public int max_users;
        public int money_type;

        /// <summary>
        /// Lower and upper score limits. ToString prints them as a half-open range, so 1000 and
        /// 5000 show as [1000,5000). Only code in this assembly can set them.
        /// </summary>
        private int _iLowLimit;
        private int _iHighLimit;
        public uint dwIP;
        public uint dwPort;

        public int iLowLimit
        {
            get { return this._iLowLimit; }
            internal set { this._iLowLimit = value; }
        }
        public int iHighLimit
        {
            get { return this._iHighLimit; }
            internal set { this._iHighLimit = value; }
        }
        public int PrepareTimeOut { get; internal set; }    //所在房间准备超时时间
        public bool IsPopMatchMsg { get; internal set; }    //玩家在本房间被淘汰后是否弹出提示信息
        public int GameFee { get; internal set; }   //所在房间游戏费[任务团报名费]

        /// <summary>
        /// Cached decoder for _wFlagID. It must always match the current flag, and the SNF getter
        /// and the wFlagID setter keep it that way.
        /// </summary>
        private ServerNodeFlag _SNF;
        private ushort _wFlagID;
        private EM_FIELD_TYPE _fieldType;
        private EM_NNRuleID _nnRuleID;
        private ServerNodeFlag SNF
        {
            // Builds the decoder on first use, so a room whose flag was never assigned still gets
            // one for the default flag 0.
            get { if (this._SNF == null) { this._SNF = new ServerNodeFlag(_wFlagID); } return this._SNF; }
        }

        public ushort wFlagID
        {
            get { return _wFlagID; }
            internal set
            {
                // Rebuilds only when the value differs, so assigning the same flag again keeps the
                // cached decoder already built from that value.
                if (this._wFlagID != value)
                {
                    _wFlagID = value;
                    this._SNF = new ServerNodeFlag(this._wFlagID);
                }
            }
        }

        public bool isScoreRoom
        {
            get { return SNF.isScoreRoom; }
        }

        public bool isJettonRoom
        {
            get { return SNF.isJettonRoom; }
        }

        //联赛场
        public bool isMatchRoom
        {
            get { return SNF.isMatchRoom; }
        }

        public EM_ROOM_TYPE roomType;

        //宝箱类型,1：普通，2：宝箱
        public int boxNumber;
        public int boxSn;


        /// <summary>
        /// 最后一次成功进入房间ID（与EM_NNRuleID同步）
        /// </summary>
        static EM_NNRuleID _LastRoom_RuleID = EM_NNRuleID.NONE;

        /// <summary>
        /// 玩法对应的场次类型[新手场、淘金场、财富场]
        /// </summary>
        static EM_FIELD_TYPE _LastRoom_FieldType = EM_FIELD_TYPE.NONE;

        /// <summary>
        /// ruleId
        /// </summary>
        public EM_NNRuleID nnRuleID
        {
            get
            {
                return this._nnRuleID;
            }
            internal set
            {
                this._nnRuleID = value;
            }

        }

        /// <summary>
        /// Static, so the value is shared across every ServerRoom and stays NONE until something in
        /// this assembly sets it.
        /// </summary>
        public static EM_NNRuleID LastRoom_RuleID
        {
            get { return ServerRoom._LastRoom_RuleID; }
            internal set
            {
                ServerRoom._LastRoom_RuleID = value;
            }
        }

        /// <summary>
        /// 场次类型[新手场、淘金场、财富场]
        /// </summary>
        public EM_FIELD_TYPE FieldType
        {
            get
            {
                return this._fieldType;
            }
            internal set
            {
                this._fieldType = value;
            }
        }

        /// <summary>
        /// Shared like LastRoom_RuleID, with the same NONE starting value.
        /// </summary>
        public static EM_FIELD_TYPE LastRoom_FieldType
        {
            get { return ServerRoom._LastRoom_FieldType; }
            internal set
            {
                ServerRoom._LastRoom_FieldType = value;
            }
        }

        public override string ToString()
        {
            // Fixed column widths in the format string keep log lines aligned when many rooms are
            // printed one after another.
            var ip = Utils.IpStringFormated(this.dwIP);
            return string.Format("  {0}: {1,6}({2}:{3,-5}), user=[{4,5}/{5,5}], scoreLimit=[{6,8},{7,9}), rule={8,-19}, ft={9}, {10}",
                                    base.ToString(), this.server_id, ip, this.dwPort, this.users, this.max_users, this.iLowLimit, this.iHighLimit, this.nnRuleID, this.FieldType, this.server_name);
        }

        /// <summary>
        /// 拷贝数据
        /// </summary>
        /// <param name="other"></param>
        public void CopyFrom(ServerRoom other)
        {
            // other must not be null, because its fields are read without a check. The flag is
            // assigned last through wFlagID, so the decoder is rebuilt only if the copied flag
            // differs from the current one.
            this.server_id = other.server_id;
            this.server_name = other.server_name;
            this.users = other.users;
            this.max_users = other.max_users;
            this.money_type = other.money_type;
            this.dwIP = other.dwIP;
            this.dwPort = other.dwPort;
            this.iLowLimit = other.iLowLimit;
            this.iHighLimit = other.iHighLimit;
            this._nnRuleID = other._nnRuleID;
            this._fieldType = other._fieldType;
            this.wFlagID = other.wFlagID;
        }

        /// <summary>
        /// Ends with rule DEFAULT_or_TongBi, field type NOVICE, flag 0, and all counts, address and
        /// limits at zero.
        /// </summary>
        public ServerRoom()
        {
            this.server_id = 0;
            this.server_name = "";
            this.users = 0;
            this.max_users = 0;
            this.money_type = 0;
            this._fieldType = EM_FIELD_TYPE.NOVICE;
            this._nnRuleID = EM_NNRuleID.QiangZhuang;
            this.dwIP = 0;
            this.dwPort = 0;
            this.nnRuleID = EM_NNRuleID.DEFAULT_or_TongBi;
            this.iLowLimit = 0;
            this.iHighLimit = 0;
        }

        public ServerRoom(int serverId)
            : this()
        {
            this.server_id = serverId;
        }

        /// <summary>
        /// Does not chain to the default constructor, so the limits stay at their zero field
        /// defaults and server_name keeps whatever is passed.
        /// </summary>
        public ServerRoom(int server_id, string server_name, int users, int max_users, int money_type,
            uint ip, uint port, ushort flag,
            EM_NNRuleID ruleId = EM_NNRuleID.QiangZhuang,
            EM_FIELD_TYPE fieldType = EM_FIELD_TYPE.NOVICE,
            bool isMatchRoom = false)
        {
            this.server_id = server_id;
            this.server_name = server_name;
            this.users = users;
            this.max_users = max_users;
            this.money_type = money_type;
            this.dwIP = ip;
            this.dwPort = port;
            this.nnRuleID = ruleId;
            this._fieldType = fieldType;
            // _wFlagID starts at 0, so passing flag 0 leaves SNF unset until the first read, when
            // the lazy getter builds it.
            this.wFlagID = flag;
        }

        public static ServerRoom CreateFrom(ServerRoom other)
        {
            // A null source yields a room with default-constructor values rather than an
            // exception.
            var ret = new ServerRoom();
            if (other != null)
            {
                ret.server_id = other.server_id;
                ret.server_name = other.server_name;
                ret.users = other.users;
                ret.max_users = other.max_users;
                ret.money_type = other.money_type;
                ret.dwIP = other.dwIP;
                ret.dwPort = other.dwPort;
                ret.nnRuleID = other.nnRuleID;
                ret.FieldType = other.FieldType;
                ret.iLowLimit = other.iLowLimit;
                ret.iHighLimit = other.iHighLimit;
                ret.wFlagID = other.wFlagID;
            }
            return ret;
        }

    }


    #endregion
}
