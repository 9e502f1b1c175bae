/*
 * Declares fixed-layout message bodies for server traffic covering tasks and rewards, picture and
 * icon URLs, activities, online counts and rankings, plus a holder of Rijndael constants. Request
 * classes take their values in a constructor and write them out in packMsgBody. Response classes
 * read their fields in unpackMsgBody and expose the raw byte arrays as decoded UTF-8 text through
 * properties. List responses derive from HeadBodyTail<T>, and their element types implement
 * ISelfSize so each element reports its own fixed _SIZE. Where a _SIZE is a literal, it is meant
 * to match the sum of the field widths, for example 220 for WPServer_Task_Reward_Resp.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Common
{ //命名空间
    /// <summary>
    /// Holds Rijndael (AES family) settings as static ints: three cipher-mode selectors and size
    /// and round limits.
    /// </summary>
    internal class CRijndaelDefine
    {
        /// <summary>
        /// The modes are plain ints 0, 1 and 2 rather than an enum, so these three fields are the
        /// whole set of defined modes.
        /// </summary>
        public static int ECB = 0; //ECB模式
        public static int CBC = 1; //CBC模式
        public static int CFB = 2; //CFB模式

        /// <summary>
        /// Sizes are in bytes: 16 bytes is a 128-bit block and 32 bytes is a 256-bit block.
        /// </summary>
        public static int DEFAULT_BLOCK_SIZE = 16; //缺省的块尺寸
        public static int MAX_BLOCK_SIZE = 32; //最大块尺寸
        /// <summary>
        /// Fourteen rounds is what Rijndael runs with a 256-bit key, the largest it supports.
        /// </summary>
        public static int MAX_ROUNDS = 14; //最大圈数
        /// <summary>
        /// A 256-bit key split into 32-bit words gives 8 words. MAX_BC applies the same division to
        /// the block columns.
        /// </summary>
        public static int MAX_KC = (256 / 32); //非空的最大的无符号整数
        public static int MAX_BC = (256 / 32); //使用最大加密等级加密
    }


    //---====================================================================---
    //
    //                          任务、奖励、与奖励相关
    //
    //---====================================================================---
    public class WPServer_Task_Reward_Resp : BasePacker // 任务、奖励
    {
        /// <summary>
        /// 220 = 11 ints (44) + 4 prize IDs (16) + 2 user-data ints (8) + 24 title bytes + 128 info
        /// bytes.
        /// </summary>
        public const int _SIZE = 220;
        public int iUserID; // 用户ID
        public int iTaskID; //任务ID
        public int iTaskState; // 任务状态
        public int iTaskDifficulty; // 任务难度
        public int iTaskIcon; // 任务图标
        public int iGoalNum; // 目标数
        public int iAchieveNum; // 完成数
        public int iRewardNum; // 领取次数
        public int iRewardNumMax; // 最大领取次数
        public int iNextNoticeTime; // 下次提示时间
        public int iCircle; // 循环周期
        /// <summary>
        /// The array length decides how many prize IDs are read, so changing it shifts every later
        /// field and _SIZE must change with it.
        /// </summary>
        private const int MAX_REWARDPRISE = 4;
        public int[] iPriseID = new int[MAX_REWARDPRISE];//奖励列表
        public int iUserData0; // 保留: 任务窗口上的图ID(主页的物品图片ID)
        public int iUserData1; // 保留: 任务类型 正常-0 活动-1 跨天-2

        /// <summary>
        /// Raw bytes are kept private; callers read the text through TaskTitle and TaskInfo, which
        /// decode them on each access.
        /// </summary>
        private byte[] strTaskTitle = new byte[/*USER_NAME_LEN*/24]; // 任务标题
        private byte[] strTaskInfo = new byte[128]; // 任务描述

        /// <summary>
        /// No offsets are passed, so the order of these calls alone ties each field to its place in
        /// the body. It must follow the declaration order that _SIZE adds up.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iTaskID);
            unpackField(ref iTaskState);
            unpackField(ref iTaskDifficulty);
            unpackField(ref iTaskIcon);
            unpackField(ref iGoalNum);
            unpackField(ref iAchieveNum);
            unpackField(ref iRewardNum);
            unpackField(ref iRewardNumMax);
            unpackField(ref iNextNoticeTime);
            unpackField(ref iCircle);
            // The array overload fills the existing four-element array in place instead of
            // assigning through ref.
            unpackField(iPriseID);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(strTaskTitle);
            unpackField(strTaskInfo);
        }

        public String TaskTitle
        {
            get { return Utils.Utf8BytesToUtf8String(strTaskTitle); }
        }

        public String TaskInfo
        {
            get { return Utils.Utf8BytesToUtf8String(strTaskInfo); }
        }

        public override String ToString()
        {
            // Prize IDs are joined by Utils.AryToString, and the title and info are shown already
            // decoded.
            return string.Format("{0}: userId={1}, task(id={2}, state={3}, diffi={4}, icon={5}), num(goal={6}, achieve={7}, reward={8}/{9}), " +
                "nextNoticeTime={10}, circle={11}, priseId={12}, data={13}/{14}, title={15}, info={16}",
                base.ToString(), iUserID, iTaskID, iTaskState, iTaskDifficulty, iTaskIcon, iGoalNum, iAchieveNum, iRewardNum, iRewardNumMax,
                iNextNoticeTime, iCircle, Utils.AryToString(iPriseID, false), iUserData0, iUserData1, TaskTitle, TaskInfo);
        }
    } // end of struct WPServer_Task_Reward_Resp


    //---===================================================================---
    // 获取任务奖励
    //---===================================================================---
    public class TaskRewardPriseInfoUTF : BasePacker, ISelfSize // 要和HTTP通讯协议中的值一致
    {
        /// <summary>
        /// 60 = three ints (12) + a 48-byte description. GetSize returns this same value for every
        /// element, whatever its content.
        /// </summary>
        public const int _SIZE = 60;
        public int iPriseID; // 奖励ID
        public int iPriseIcon; // 奖励道具ID
        public int iUserData; // 保留: 奖励种类 拟制0 实物1 冰爪2 财富3 奖卷4 任务5 其他6 盛宴7
        private byte[] strPriseDesc = new byte[48]; // 物品描述

        protected override void unpackMsgBody()
        {
            unpackField(ref iPriseID);
            unpackField(ref iPriseIcon);
            unpackField(ref iUserData);
            unpackField(strPriseDesc);
        }

        public string PriseDesc
        {
            get { return Utils.Utf8BytesToUtf8String(strPriseDesc); }
        }

        public override String ToString()
        {
            return string.Format("{0}: prise(id={1}, icon={2}, data={3}), desc={4}",
                base.ToString(), iPriseID, iPriseIcon, iUserData, PriseDesc);
        }

        public int GetSize()
        {
            return _SIZE;
        }
    }

    /// <summary>
    /// Reward-prize list reply: the flag, element count and element buffer live in the HeadBodyTail
    /// base, typed to TaskRewardPriseInfoUTF.
    /// </summary>
    public class WPServer_Task_RewardPrise_Resp : HeadBodyTail<TaskRewardPriseInfoUTF>
    {
        public const int _SIZE = 1024;

        /// <summary>
        /// This body starts directly with the base list fields, in the order flag, count, buffer.
        /// The rank replies below put paging fields first.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref flag);
            unpackField(ref bNum); // 数量
            unpackField(buff); // 信息列表
        }
    }


    //---===================================================================---
    // 任务状态更新
    //---===================================================================---
    public class WPServer_Task_Reward_Update : BasePacker
    {
        /// <summary>
        /// 20 = five 4-byte ints, read in declaration order.
        /// </summary>
        public const int _SIZE = 20;
        public int iUserID; // 用户ID
        public int iTaskID; // 任务ID
        public int iAchieveNum; // 任务实际完成数
        public int iStateID; // 新的状态 接取-1 未达-2 已达-3 过期-4
        public int iUserData; // 保留

        protected override void unpackMsgBody()
        {
            unpackField(ref iUserID);
            unpackField(ref iTaskID);
            unpackField(ref iAchieveNum);
            unpackField(ref iStateID);
            unpackField(ref iUserData);
        }

        public override String ToString()
        {
            return string.Format("{0}: userId={1}, taskId={2}, achieveNum={3}, stateId={4}, data={5}",
                base.ToString(), iUserID, iTaskID, iAchieveNum, iStateID, iUserData);
        }
    }

    // 任务 Url
    public class WPServer_Task_ICONURL : BasePacker
    {
        /// <summary>
        /// 512 = two 256-byte URL fields with no numeric header before them.
        /// </summary>
        public const int _SIZE = 512;
        private const int URL_LEN = 256;
        private byte[] strRewardURL = new byte[URL_LEN];
        private byte[] strIconURL = new byte[URL_LEN];

        protected override void unpackMsgBody()
        {
            // The reward URL comes first on the wire, then the icon URL.
            unpackField(strRewardURL);
            unpackField(strIconURL);
        }

        public string RewardURL
        {
            get { return Utils.Utf8BytesToUtf8String(strRewardURL); }
        }

        public string IconURL
        {
            get { return Utils.Utf8BytesToUtf8String(strIconURL); }
        }

        public override String ToString()
        {
            return string.Format("{0}: reward={1}, icon={2}",
                base.ToString(), RewardURL, IconURL);
        }
    }


    //---===================================================================---
    // 通知图片下载url
    //---===================================================================---
    public class WPServer_Picture_Req : BasePacker // C->All 获取指定图标URL
    {
        /// <summary>
        /// 12 = three ints. This class only packs; it has no unpack step.
        /// </summary>
        public const int _SIZE = 12;
        public int iPicID; // 图标ID
        public int iUserID; // 用户ID
        public int iUserData; // 保留

        /// <summary>
        /// Every packed field is set here, so a request is complete as soon as it is constructed.
        /// </summary>
        public WPServer_Picture_Req(int picId, int userId, int userData)
        {
            iPicID = picId;
            iUserID = userId;
            iUserData = userData;
        }

        /// <summary>
        /// Writes the fields in the same order as the response reads its matching picId and userId.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iPicID);
            packField(iUserID);
            packField(iUserData);
        }

        public override String ToString()
        {
            return string.Format("{0}: picId={1}, userId={2}, userData={3}",
                base.ToString(), iPicID, iUserID, iUserData);
        }
    }

    public class WPServer_Picture_Resp : BasePacker // C<-All
    {
        /// <summary>
        /// 524 = three ints (12) + a 512-byte URL.
        /// </summary>
        public const int _SIZE = 524;
        private const int PIC_LEN = 512; // 最大接受URL长度
        public int iRes; // 0-成功, !0-失败
        public int iPicID; // 图片ID
        public int iUserID; // 用户ID
        private byte[] strUrl = new byte[PIC_LEN]; // 获取的标题URL

        protected override void unpackMsgBody()
        {
            // The result code is read first, so it is known before the picture ID and URL.
            unpackField(ref iRes);
            unpackField(ref iPicID);
            unpackField(ref iUserID);
            unpackField(strUrl);
        }

        public String StrUrl
        {
            get { return Utils.Utf8BytesToUtf8String(strUrl); }
        }

        /// <summary>
        /// Only zero counts as success; any other value, negative or positive, means failure.
        /// </summary>
        public bool Success
        {
            get { return iRes == 0; }
        }

        public override String ToString()
        {
            return string.Format("{0}: Success={1}({2}), picId={3}, userId={4}, picUrl={5}",
                base.ToString(), Success, iRes, iPicID, iUserID, StrUrl);
        }
    }

    //---===========================================================================---
    //
    //                                活动广告
    //
    //---===========================================================================---
    public class WPServer_GSUser_Req : BasePacker // 2014-08-19
    {
        /// <summary>
        /// 12 = one uint and two ints, four bytes each.
        /// </summary>
        public const int _SIZE = 12;
        /// <summary>
        /// Declared uint, unlike the int user IDs elsewhere in this file, and the constructor takes
        /// a uint to match.
        /// </summary>
        public uint iUserID; // 用户ID,游戏大厅内的用户ID
        public int iGameID; // 游戏ID
        public int iUserData; // 备用

        public WPServer_GSUser_Req(uint userId, int gameId, int userData)
        {
            iUserID = userId;
            iGameID = gameId;
            iUserData = userData;
        }

        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iUserData);
        }

        public override String ToString()
        {
            return string.Format("{0}: userId={1}, GameId={2}, userData={3}", base.ToString(), iUserID, iGameID, iUserData);
        }
    }

    /// <summary>
    /// One 8-byte entry holding a server ID followed by its user count. It is the element type that
    /// WPServer_GSUser_Resp.Items builds.
    /// </summary>
    public class GS_NUM_NODE : BasePacker, ISelfSize
    {
        public const int _SIZE = 8;

        public int iServerID; // 对应的游戏ID
        public int iUserNum; // 该游戏对应的在线总人数

        protected override void unpackMsgBody()
        {
            unpackField(ref iServerID);
            unpackField(ref iUserNum);
        }

        public override String ToString()
        {
            return string.Format("{0}: serverId={1}, userNum={2}", base.ToString(), iServerID, iUserNum);
        }

        public int GetSize()
        {
            return _SIZE;
        }
    }

    public class WPServer_GSUser_Resp : BasePacker // 2014-08-19
    {
        /// <summary>
        /// GS_LEN can be used before its declaration because both are compile-time constants: 4 + 4
        /// + 512 = 520.
        /// </summary>
        public const int _SIZE = sizeof(int) * 2 + GS_LEN;
        public const int GS_LEN = 512;
        public int iGameID; // 游戏ID ,冗余
        public int iNodeNum; // GS_NUM_NODE节点数
        /// <summary>
        /// At 8 bytes per node, 512 bytes leaves room for 64 nodes. iNodeNum says how many of them
        /// are filled.
        /// </summary>
        public byte[] listInfo = new byte[GS_LEN]; // 每个GS对应的游戏人数信息，每个节点8字节

        public System.Collections.Generic.List<GS_NUM_NODE> Items
        {
            // ItemsHelper builds the list from the count and the raw buffer, so the byte array has
            // no per-node parsing of its own here.
            get { return ItemsHelper.GetItemsWithCntVar<GS_NUM_NODE>(iNodeNum, listInfo, GS_LEN); }
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref iGameID);
            unpackField(ref iNodeNum);
            unpackField(listInfo);
        }

        public override String ToString()
        {
            // Shows the game ID, then the node list formatted by FmtHelper.
            return FmtHelper.ToString(string.Format("{0}: gameId={1}", base.ToString(), iGameID), Items, true);
        }

    }


    public class WPServer_ActivityEx_Req : BasePacker // 2014-08-14
    {
        public const int _SIZE = 8;
        private const int CHANNEL_LEN = 32;
        public int dwUserID; // 用户ID,游戏大厅内的用户ID
        public UInt16 wGameID; // 游戏ID
        public UInt16 wVersion; // 充当跨天、不跨天的表示>0：WPSERVER_ACTIVITY_VERSION， =0：WPSERVER_ACTIVITY_NOVERSION
        /// <summary>
        /// Filled only through the private Channel setter, which runs once, in the constructor.
        /// </summary>
        private byte[] strChannel = new byte[CHANNEL_LEN]; //string类型的表示游戏渠道
        public WPServer_ActivityEx_Req(int userId, UInt16 gameId, UInt16 version, string channel)
        {
            dwUserID = userId;
            wGameID = gameId;
            wVersion = version;
            Channel = channel;
        }

        /// <summary>
        /// Writes the int, the two UInt16 fields and then all 32 channel bytes, in declaration
        /// order.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(wGameID);
            packField(wVersion);
            packField(strChannel);
        }

        private string Channel
        {
            get { return Utils.Utf8BytesToUtf8String(strChannel); }
            // Array.CopyTo throws ArgumentException if the encoded channel is longer than 32
            // bytes. Shorter text leaves the remaining bytes zero, because the array is new when
            // this runs.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strChannel, 0); }
        }

        public override String ToString()
        {
            return string.Format("{0}: userId={1}, GameId={2}, wVersion={3}, channel={4}",
                     base.ToString(), dwUserID, wGameID, wVersion, Channel);
        }
    }

    public class WPServer_Activity_Req : BasePacker // 2014-08-14
    {
        /// <summary>
        /// 8 = one int (4) + two UInt16 (2 each).
        /// </summary>
        public const int _SIZE = 8;
        public int dwUserID; // 用户ID,游戏大厅内的用户ID
        public UInt16 wGameID; // 游戏ID
        public UInt16 wVersion; // 充当跨天、不跨天的表示
        //      >0：WPSERVER_ACTIVITY_VERSION， =0：WPSERVER_ACTIVITY_NOVERSION
        public WPServer_Activity_Req(int userId, UInt16 gameId, UInt16 version)
        {
            dwUserID = userId;
            wGameID = gameId;
            wVersion = version;
        }

        /// <summary>
        /// Same layout as the start of WPServer_ActivityEx_Req, without the trailing channel bytes.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(wGameID);
            packField(wVersion);
        }

        public override String ToString()
        {
            return string.Format("{0}: userId={1}, GameId={2}, wVersion={3}", base.ToString(), dwUserID, wGameID, wVersion);
        }
    }

    /// <summary>
    /// Activity list reply whose elements are TaskActivity. Its body order is flag, count, buffer.
    /// </summary>
    public class WPServer_Activity_Resp : HeadBodyTail<TaskActivity>
    {
        public const int _SIZE = 1024;
        private const int LOCAL_ARR_LEN = 1000;
        protected override void unpackMsgBody()
        {
            unpackField(ref flag);
            unpackField(ref bNum); // 数量
            unpackField(buff); // 信息列表
        }
        /// <summary>
        /// Prints the runtime type instead of base.ToString and lists the items through
        /// ItemsSorted.
        /// </summary>
        public override String ToString()
        {
            return string.Format("{0}: {1}", this.GetType(), FmtHelper.ToString("ItemsSorted: ", ItemsSorted, true));
        }

        /// <summary>
        /// Sorts with NodeComparer, so higher activity IDs come first. List.Sort is not stable, so
        /// entries with equal IDs may come back in any order.
        /// </summary>
        public List<TaskActivity> ItemsSorted
        {
            get
            {
                NodeComparer cmp = new NodeComparer();
                Items.Sort(cmp);
                return Items;
            }
        }
        /// <summary>
        /// Orders by descending iActivityID. For IDs 3 and 7, Compare(3, 7) returns 1, which puts 3
        /// after 7 and gives [7, 3]. Equal IDs return 0.
        /// </summary>
        private class NodeComparer : IComparer<TaskActivity>
        {
            public int Compare(TaskActivity x, TaskActivity y)
            {
                if (x.iActivityID != y.iActivityID)
                {
                    if (x.iActivityID < y.iActivityID) return 1;
                    else return -1;
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// One activity entry of fixed size. GetSize returns the computed _SIZE so the list reply can
    /// step through the packed buffer.
    /// </summary>
    public class TaskActivity : BasePacker, ISelfSize // TASK_ACTIVITY
    {
        /// <summary>
        /// TASK_LEN counts ints; every other length counts bytes.
        /// </summary>
        public enum eLen
        {
            JUMP_LEN = /* USER_NAME_LEN */24, TASK_LEN = (3), USER_DATA_LEN = 16,
            TITLE_LEN = 48, TIME_LEN = (8 * 12), REWARD_LEN = (8 * 18), RULE_LEN = (8 * 48),
        }
        /// <summary>
        /// The 5 covers iActivityID, iIconSmallID, iIconBigID, iTaskID and iShowType, and the 3
        /// covers iTaskIDEX. That gives 4 × 8 = 32, plus 16 + 24 + 48 + 96 + 144 + 384 bytes, for
        /// 744 in all.
        /// </summary>
        public const int _SIZE = sizeof(Int32) * (5 + (int)eLen.TASK_LEN) + (int)eLen.USER_DATA_LEN + (int)eLen.JUMP_LEN
                            + (int)eLen.TITLE_LEN + (int)eLen.TIME_LEN + (int)eLen.REWARD_LEN + (int)eLen.RULE_LEN;
        public int iActivityID; // 活动ID
        public int iIconSmallID; // 图标小ID
        public int iIconBigID; // 图标大ID
        public int iTaskID; // 任务ID
        /// <summary>
        /// Three ints, 12 bytes, counted in the 5 + 3 ints of _SIZE.
        /// </summary>
        public int[] iTaskIDEX = new int[(int)eLen.TASK_LEN]; // 任务ID扩展 备用***
        public byte[] strUserData = new byte[(int)eLen.USER_DATA_LEN]; // 用户数据 备用***
        public byte[] strJump = new byte[(int)eLen.JUMP_LEN]; // 跳转 备用***
        /// <summary>
        /// Read after strJump, so this int sits in the middle of the byte fields rather than with
        /// the other ints.
        /// </summary>
        public int iShowType; // 显示类型 与EM_ACTIVITY_SHOWTYPE
        public byte[] strTitle = new byte[(int)eLen.TITLE_LEN]; // 活动标题 对应 max_title_length
        public byte[] strTimeDes = new byte[(int)eLen.TIME_LEN]; // 时间描述信息
        public byte[] strRewardDes = new byte[(int)eLen.REWARD_LEN]; // 领取奖励描述信息
        public byte[] strRuleDes = new byte[(int)eLen.RULE_LEN]; // 规则描述信息
        
        public string Jump { get { return Utils.Utf8BytesToUtf8String(strJump); } }
        public string Title { get { return Utils.Utf8BytesToUtf8String(strTitle); } }
        public string TimeDes { get { return Utils.Utf8BytesToUtf8String(strTimeDes); } }
        public string RewardDes { get { return Utils.Utf8BytesToUtf8String(strRewardDes); } }
        public string RuleDes { get { return Utils.Utf8BytesToUtf8String(strRuleDes); } }
        /// <summary>
        /// The cast does not check that the value is a defined member; an unknown number stays as a
        /// bare enum value.
        /// </summary>
        public EM_ACTIVITY_SHOWTYPE ShowType { get { return (EM_ACTIVITY_SHOWTYPE)iShowType; } }

        /// <summary>
        /// Reads in declaration order: four ints, the task-ID array, two byte blocks, the show
        /// type, then the four text blocks.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iActivityID);
            unpackField(ref iIconSmallID);
            unpackField(ref iIconBigID);
            unpackField(ref iTaskID);
            unpackField(iTaskIDEX);
            unpackField(strUserData);
            unpackField(strJump);
            unpackField(ref iShowType);
            unpackField(strTitle);
            unpackField(strTimeDes);
            unpackField(strRewardDes);
            unpackField(strRuleDes);
        }
        public override String ToString()
        {
            // iTaskIDEX is printed under the label iTaskIndex, and strUserData goes through
            // BytesToString rather than UTF-8 decoding.
            return string.Format("{0}: iActivityID={1}, iIconSmallID={2}, iIconBigID={3}, iTaskID={4}, showType={5}({6}), iTaskIndex={7}, " +
                "strJump={8}, strTitle={9}, strTimeDes={10}, strRewardDes={11}, strRuleDes={12}, data={13}",
                base.ToString(), iActivityID, iIconSmallID, iIconBigID, iTaskID, iShowType, ShowType, Utils.AryToString(iTaskIDEX, false),
                Jump, Title, TimeDes, RewardDes, RuleDes, Utils.BytesToString(strUserData));
        }

        public int GetSize() { return _SIZE; }
    }


    //---===========================================================================---
    //
    //                              排行
    //
    //---===========================================================================---
    public class WPServer_Rank_Req : BasePacker // 排行榜
    {
        /// <summary>
        /// 45 = four ints (16) + 1 byte + one int + an 8-byte long + four ints (16). userLogo
        /// counts as a single byte with no padding.
        /// </summary>
        public const int _SIZE = 4 * 4 + 1 + 4 + 8 + 4 + 4 + 4 + 4;
        public int type;// 1:月财富排行,2:月积分排行,3:月经验排行,4:年财富排行,5:年积分排行,6:年经验排行
        public int page;// 请求第几页（1-100）
        public int showListNum;// 返回的whServerRankInfo数组的大小,10,20,50,100
        public int lastRefTime;// 排行榜更新时间戳；客户端第一次调用设置为0，以后调用使用返回的WPServer_Rank_Resp结构中的更新时间戳
        public byte userLogo;
        public int score;
        public long honorValue;
        public int goldPoint;
        public int money;
        public int victoryInnings;
        public int totalInnings;

        /// <summary>
        /// Every packed field is set here, in the same order the parameters are listed.
        /// </summary>
        public WPServer_Rank_Req(int _type, int _page, int _showListNum, int _lastRefTime, byte _userLogo, int _score, long _honorValue, int _goldPoint, int _money, int _victoryInnings, int _totalInnings)
        {
            type = _type;
            page = _page;
            showListNum = _showListNum;
            lastRefTime = _lastRefTime;
            userLogo = _userLogo;
            score = _score;
            honorValue = _honorValue;
            goldPoint = _goldPoint;
            money = _money;
            victoryInnings = _victoryInnings;
            totalInnings = _totalInnings;
        }

        protected override void packMsgBody()
        {
            packField(type);
            packField(page);
            packField(showListNum);
            packField(lastRefTime);
            // The single logo byte goes between lastRefTime and score, so every later field starts
            // at an odd offset.
            packField(userLogo);
            packField(score);
            packField(honorValue);
            packField(goldPoint);
            packField(money);
            packField(victoryInnings);
            packField(totalInnings);
        }

        public override String ToString()
        {
            return string.Format("{0}: type={1}, page={2}, showListNum={3}, lastRefTime={4},_userLogo={5},_score={6},_honorValue={7},_goldPoint={8},_money={9},_victoryInnings={10},_totalInnings={11}",
                base.ToString(), type, page, showListNum, lastRefTime, userLogo, score, honorValue, goldPoint, money, victoryInnings, totalInnings);
        }
    }

    public class WPServer_Treasure_Rank : BasePacker, ISelfSize // 财富榜
    {
        /// <summary>
        /// 78 = five ints (20) + 1 logo byte + 49 name bytes + an 8-byte honorValue.
        /// </summary>
        public const int _SIZE = 4 * 5 + 1 + 49 + 8;
        public Int32 rank;
        public byte userLogo;
        /// <summary>
        /// 49 bytes, not the 24 used for names and titles elsewhere in this file. It is private and
        /// is decoded through nickName.
        /// </summary>
        byte[] _nickName = new byte[/*USER_NAME_LEN*/49];
        public Int32 score;
        public Int64 honorValue;
        public Int32 goldPoint;
        public Int32 money;
        public Int32 isVip;
        // 特殊字符
        public string nickName { get { return Utils.Utf8BytesToUtf8String(_nickName); } }
        /// <summary>
        /// Order on the wire: rank, logo byte, 49 name bytes, score, the 8-byte honor value, gold,
        /// money, VIP flag.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref rank);
            unpackField(ref userLogo);
            unpackField(_nickName);
            unpackField(ref score);
            unpackField(ref honorValue);
            unpackField(ref goldPoint);
            unpackField(ref money);
            unpackField(ref isVip);
        }

        public int GetSize()
        {
            return _SIZE;
        }
    }

    /// <summary>
    /// Wealth-rank page reply: paging data first, then the base list of WPServer_Treasure_Rank
    /// elements.
    /// </summary>
    public class WPServer_Treasure_Rank_Resp : HeadBodyTail<WPServer_Treasure_Rank> // 财富榜
    {
        /// <summary>
        /// The values are distinct powers of two, so they can be combined as bit flags.
        /// </summary>
        public enum eRankInfo { HEADINFO = 2, MIDDLEINFO = 4, ENDINFO = 8 };
        public const int _SIZE = 1038;
        public const int LOCAL_ARR_LEN = 1000;
        public int page;// 页数；请求第几页（1-100）
        public int totalPage;//总页数
        public int newRefTime;// 榜更新时间戳;客户端第一次调用设置为0，以后调用使用返回的WPServer_Rank_Resp结构中的更新时间戳
        /// <summary>
        /// The three paging ints are read before the base list fields, so the list starts 12 bytes
        /// into the body.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref page);// 页数；请求第几页（1-100）
            unpackField(ref totalPage);//总页数
            unpackField(ref newRefTime);// 榜更新时间戳;客户端第一次调用设置为0，以后调用使用返回的WPServer_Rank_Resp结构中的更新时间戳

            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(buff);
        }
        public override String ToString()
        {
            // Only the header and count are printed; the rank entries themselves are not listed.
            return string.Format("{0}: num={1}, flag={2}, page={3}, totalPage={4},newRefTime={5}", base.ToString(), bNum, flag, page, totalPage, newRefTime);
        }
    }

    public class WPServer_Grade_Rank : BasePacker, ISelfSize// 级别榜
    {
        /// <summary>
        /// 66 = four ints (16) + 1 logo byte + 49 name bytes.
        /// </summary>
        public const int _SIZE = 4 * 4 + 1 + 49;
        public Int32 rank;
        public byte userLogo;
        byte[] _nickName = new byte[/*USER_NAME_LEN*/49]; // 2012-11-13
        public Int32 victoryInnings;
        public Int32 totalInnings;
        public Int32 isVip;

        /// <summary>
        /// NickName and nickName both return the same decoded name.
        /// </summary>
        public string NickName { get { return Utils.Utf8BytesToUtf8String(_nickName); } }
        public string nickName { get { return NickName; } }

        protected override void unpackMsgBody()
        {
            unpackField(ref rank);
            unpackField(ref userLogo);
            unpackField(_nickName);
            unpackField(ref victoryInnings);
            unpackField(ref totalInnings);
            unpackField(ref isVip);
        }
        public int GetSize()
        {
            return _SIZE;
        }

        public override String ToString()
        {
            return string.Format("{0}: rank={1}, userLogo={2}, NickName={3}, victoryInnings={4}, totalInnings={5}, isVip={6}",
                base.ToString(), rank, userLogo, NickName, victoryInnings, totalInnings, isVip);
        }
    }

    /// <summary>
    /// Level-rank reply with the same paging header and read order as WPServer_Treasure_Rank_Resp,
    /// but its elements are WPServer_Grade_Rank.
    /// </summary>
    public class WPServer_Grade_Rank_Resp : HeadBodyTail<WPServer_Grade_Rank> // 级别榜
    {
        public const int _SIZE = 1038;
        private const int LOCAL_ARR_LEN = 1000;
        public int page;// 页数；请求第几页（1-100）
        public int totalPage;//总页数
        public int newRefTime;// 榜更新时间戳;客户端第一次调用设置为0，以后调用使用返回的WPServer_Rank_Resp结构中的更新时间戳

        /// <summary>
        /// Paging ints first, then flag, count and buffer; reordering these calls would misplace
        /// the list.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref page);// 页数；请求第几页（1-100）
            unpackField(ref totalPage);//总页数
            unpackField(ref newRefTime);// 榜更新时间戳;客户端第一次调用设置为0，以后调用使用返回的WPServer_Rank_Resp结构中的更新时间戳

            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(buff);
        }
        public override String ToString()
        {
            return string.Format("{0}: num={1}, flag={2}, page={3}, totalPage={4},newRefTime={5}", base.ToString(), bNum, flag, page, totalPage, newRefTime);
        }
    }

}
