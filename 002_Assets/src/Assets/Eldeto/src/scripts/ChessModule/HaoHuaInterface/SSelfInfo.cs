//------------------------------------------------------------------------------
// SSelfInfo.cs
//
// 玩家数据
//------------------------------------------------------------------------------

namespace Eldeto.Common
{
    /// <summary>
    /// 当前玩家数据
    /// </summary>
    public class SSelfInfo
    {
        public const int _PSW_LEN = 17;		// 密码最大内存
        public uint dwUserID;					// ID 号码
        public byte byUserLogo;				// 头像 ID
        public byte byState;					// 游戏状态
        public byte byUserType;				// 玩家类型
		private string mNickname;
        public int iMoney;						// 玩家金币
        public int iScores;						// 玩家积分
        public ushort wRoomID;					// 桌子号
        public byte byStation;					// 位置
        public byte bySex;						// 性别
        public ushort wSort;					// 排名
        public uint dwBeginExperience;			// 初始经验
        public uint dwThisExperience;			// 本局经验
        public uint dwCurrExperience;			// 当前经验
        public uint dwDegreeID;				// 当前级别
        public byte bCut;						// 该用户是否已断线，已断线 = 1，未断线 = 0
        public byte byType;					// 发给大厅使用的类型： 0 = 玩家，1 = 观察；
        public uint dwDynamicUserID;			// 动态用户 ID 号码(用于游客动态ID修改)   
        public ushort wLoginType;				// 登录方式
        public uint lTotalTime;				// 银行金额
        public int iCharms;					// 释放魅力值
        public int iReliveTime;				// 重生时间
        public uint lTotal;					// 剩余总局数
        public uint lWin;						// 胜   利   数
        public uint lLose;						// 失   败   数
        public byte bRunAway;					// 跑  局  数
        public byte bLimitIP;		// 是否限定同一个IP地址能否进行游戏 1 表示限定  
        public uint lMinScore;		// 要求最低分数
        public ushort wDifScore;		// 旁观要求分数差注意负数，积 分 差
        public byte bHasBankPsw;		// 是否有银行密码 (1有 0没有)
        public byte bMaxCut;			// 最大断线率
        public byte[] bySerialNumberJY = new byte[16];
        public byte[] byBFSessionID = new byte[16];	// SessionID  
        public ushort wMinNetSpeed;	// 玩家要求的最低速度	1-4：1超低速优先，2低速优先，3中速优先，4不限速

        public byte bMaxRunAway;      //最大逃跑局数
        public bool bUpdateGamePSW; //是否可以修改游戏密码标识
        public char[] gamePSW = new char[_PSW_LEN];	//玩家游戏密码
        public byte bLimitIP_3; //限制相同IP前三位相同的玩家进入游戏(1表示限制)
        public bool bAllowInvite; //是否允许邀请
        public bool bAllowPrivateChat; //是否允许私聊
		public long mHonor;//荣誉积分
		public int mDaShiFen;//大师分
		public int iBankMoney;	//玩家银行金额,为了兼容原来的程序，和服务器派来的iMoney合到一起

        public string Nickname
        {
            get { return mNickname; }
            set { mNickname = value; }
        }

		public uint dwServerID
		{
			get{ return HallModule.Singleton.GameSvrId;}
		}
    }
}
