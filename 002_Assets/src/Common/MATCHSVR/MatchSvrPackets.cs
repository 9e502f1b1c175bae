/*
 * Defines the byte layouts of the messages exchanged with the match server. Request classes take
 * their values in a constructor and write them in packMsgBody. Response and push classes read raw
 * bytes into fixed-size fields in unpackMsgBody, in the exact order the server lays them out. Text
 * is kept as fixed byte arrays and decoded as UTF-8 each time a string property is read.
 * Variable-length tails such as buff or data are kept raw and parsed into helper objects the first
 * time a property needs them. List responses inherit flag, bNum and buff from HeadBodyTail, and
 * their units implement GetSize so each can report how many bytes it really uses.
 */
using System;
using System.Collections.Generic;

using Eldeto.MsgData;

namespace Eldeto.Common
{
    #region 比赛服通讯

    /// <summary>
    /// 比赛详细信息返回
    /// </summary>
    public class MatchSvr_MatchDetailResp : BasePacker
    {
        /// <summary>
        /// 1015 = 4 + 4 + 1 + 2 + 2 + 64 + 2 + 936, the sum of the fields read in unpackMsgBody.
        /// </summary>
        public const int _SIZE = 1015;

        public uint dwUserID;
        public uint entryID;
        public byte isSelfSign;
        public ushort signUpNum;
        public ushort startNum;
        /// <summary>
        /// Fixed 64-byte field filled by unpackField; EntryName decodes it again on every read
        /// instead of caching the string.
        /// </summary>
        byte[] entryName = new byte[64];    // _MIN_NICKLEN_
        public string EntryName
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(entryName);
            }
        }

        /// <summary>
        /// Tells the detail parser how many of buff's 936 bytes carry data; the whole array is
        /// handed over together with this length.
        /// </summary>
        public ushort buffLen;  // buff的实际大小
        byte[] buff = new byte[936];    // _MAX_RULE_DESCLEN_ -2

        /// <summary>
        /// Each call reads the next field from the stream, so this order must match the server's
        /// byte layout; swapping two calls shifts every field after them.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref entryID);
            unpackField(ref isSelfSign);
            unpackField(ref signUpNum);
            unpackField(ref startNum);
            unpackField(entryName);
            unpackField(ref buffLen);
            unpackField(buff);
        }

        /// <summary>
        /// Parsed view of buff, built at most once; nothing resets it afterwards.
        /// </summary>
        MatchSvr_MatchDetailRespData mMatchDetailRespData;
        /// <summary>
        /// Built on first access from buff and buffLen and then reused, so the first read must come
        /// after unpackMsgBody; otherwise the parse of the still-zeroed buffer is the one that
        /// stays.
        /// </summary>
        public MatchSvr_MatchDetailRespData MatchDetailRespData
        {
            get
            {
                if (mMatchDetailRespData == null)
                {
                    mMatchDetailRespData = new MatchSvr_MatchDetailRespData(buff, buffLen);
                }
                return mMatchDetailRespData;
            }
        }

        public override string ToString()
        {
            // Formatting MatchDetailRespData here triggers the lazy parse, so logging this packet
            // also builds its detail object, which is printed on its own line.
            return string.Format("{0}: userId={1}, entryId={2}, isSelfSign={3}, num={4}/{5}, EntryName={6}, buffLen={7}, buff=>{8}",
                base.ToString(),
                dwUserID, entryID, isSelfSign, signUpNum, startNum, EntryName,
                buffLen, System.Environment.NewLine + MatchDetailRespData);
        }
    }

    /// <summary>
    /// 请求某个比赛的规则信息
    /// </summary>
    public class MatchSvr_MatchDetailRuleResp : BasePacker
    {
        /// <summary>
        /// 1010 = 4 + 4 + 2 + 1000.
        /// </summary>
        public const int _SIZE = 1010;

        public uint dwUserID;
        public uint entryID;

        /// <summary>
        /// Read from the stream and shown by ToString; RuleDetail decodes the whole 1000-byte array
        /// rather than slicing by this length.
        /// </summary>
        ushort m_ruleLen;

        byte[] m_rule = new byte[1000];     // _MAX_RULE_DESCLEN_
        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref entryID);
            unpackField(ref m_ruleLen);
            unpackField(m_rule);
        }
        public string RuleDetail  
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(m_rule);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, entryId={2}, rule=[{3}]\"{4}\"",
                base.ToString(),
                dwUserID, entryID, m_ruleLen, this.RuleDetail);
        }
    }

    /// <summary>
    /// 导航器发送至比赛服：比赛活动请求，比赛分为两类：比赛报名，撤消比赛报名
    /// </summary>
	public class MatchSvr_MatchActReq : BasePacker
    {
        /// <summary>
        /// 10 bytes: two 4-byte ids, then one byte each for reqType and isNextMatch.
        /// </summary>
        public const int _SIZE = 10;

        public uint dwUserID;
        public uint entryID;
        public byte reqType;
        public bool isNextMatch;  // 是否是以后的比赛 0 - 第一升级的比赛，1 - 以后的比赛

        /// <summary>
        /// The eMatchRequest value is cast to a byte for the wire, so only its low 8 bits are
        /// stored; RequestType casts it back for display.
        /// </summary>
        public MatchSvr_MatchActReq(uint userId, uint entryId, eMatchRequest reqType, bool isNextMatch)
        {
            this.dwUserID = userId;
            this.entryID = entryId;
            this.reqType = (byte)reqType;
            this.isNextMatch = isNextMatch;
        }

        public eMatchRequest RequestType { get { return (eMatchRequest)reqType; } }

        /// <summary>
        /// Written in the order the server reads them: user id, entry id, request type, then the
        /// next-match flag.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(entryID);
            packField(reqType);
            packField(isNextMatch);
        }
        public override string ToString()
        {
            return string.Format("{0}: userId={1}, entryId={2}, reqType={3}({4}), isNextMatch={5}",
                base.ToString(),
                dwUserID, entryID, reqType, this.RequestType, isNextMatch);
        }
    }

    /// <summary>
    /// 比赛服发给请求者：比赛活动响应，比赛分为两类：比赛报名，撤消比赛报名
    /// </summary>
	public class MatchSvr_MatchActResp : BasePacker
    {
        /// <summary>
        /// 74 = 1 + 4 + 4 + 1 + 64; unlike the request, reqType comes first here.
        /// </summary>
        public const int _SIZE = 74;

        /// <summary>
        /// The server sends result as one byte; Result and Success interpret it through these
        /// values, where zero means success.
        /// </summary>
        public enum eResult
        {
            ME_ServerBusy = -2,
            ME_UnkonwError = -1,

            ME_Success = 0,
            ME_NotFind = 1,
            ME_SignUp_Already = 2,
            ME_SignUp_Close = 3,
            ME_Cancel_NotFind = 4,
            ME_Matching = 5,
            HasParticiped = ME_SignUp_Already, WithdrawHaveTimeOut = ME_Cancel_NotFind,
        }
        /// <summary>
        /// Older names kept as aliases of the same numeric results.
        /// </summary>
        public const eResult MSA_RESULT_ALREADY_APPLY = eResult.ME_SignUp_Already, MSA_RESULT_NOT_APPLY = eResult.ME_Cancel_NotFind;

        public byte reqType;
        public uint dwUserID;
        public uint entryID;
        public byte result;

        /// <summary>
        /// Carries failure text on error, but on success FeeReturned reads its first byte as a
        /// refund flag.
        /// </summary>
        byte[] strfail = new byte[64];
        protected override void unpackMsgBody()
        {
            unpackField(ref reqType);
            unpackField(ref dwUserID);
            unpackField(ref entryID);
            unpackField(ref result);
            unpackField(strfail);
        }

        public eMatchRequest RequestType { get { return (eMatchRequest)reqType; } }
        /// <summary>
        /// Compares the raw byte with ME_Success (0), so any nonzero result counts as failure.
        /// </summary>
        public bool Success { get { return this.result == (byte)MatchSvr_MatchActResp.eResult.ME_Success; } }
        public MatchSvr_MatchActResp.eResult Result { get { return (MatchSvr_MatchActResp.eResult)result; } }

        public string FailInfo
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strfail);
            }
        }

        /// <summary>
        /// Only meaningful after a successful request; for example result 0 with strfail starting
        /// with the character '1' yields true, while result 2 yields false whatever strfail holds.
        /// </summary>
        public bool FeeReturned
        {
            get
            {
                // A failed request never reports a refund, so the first byte of strfail is ignored
                // in that case.
                if (!Success)
                {
                    return false;
                }

                // "0" - 未返费，"1" - 已返费
                return this.strfail[0] == '1';
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: reqType={1}({2}), userId={3}, entryId={4}, result={5}({6}), Info={7}",
                base.ToString(),
                reqType, RequestType, dwUserID, entryID, result, this.Result, this.FailInfo);
        }
    }

    #endregion

    #region 比赛服发给工作台的推送消息

    /// <summary>
    /// Parses the variable part of a push message: a 1-byte string length, that many string bytes,
    /// a 1-byte award count, then the award items.
    /// </summary>
    class MatchPushUIMsgData
    {
        /// <summary>
        /// One-byte length prefix, so the string part is at most 255 bytes.
        /// </summary>
        byte strLen;
        byte[] strParam;

        byte awardNum;
        public List<MatchAwardUnit> AwardList;

        public string StrParam
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strParam);
            }
        }

        public MatchPushUIMsgData(byte[] data, int dataLen)
        {
            // oi is the running read offset. Example: data starting 3, 'a', 'b', 'c', 2 gives
            // strLen 3 and StrParam "abc", awardNum 2 read from index 4, and award items starting
            // at index 5.
            int oi = 0;
            // With strLen 0 the string array is empty and the award count is read from index 1.
            this.strLen = data[oi++];
            this.strParam = new byte[this.strLen];
            // Copies exactly strLen bytes, so strParam holds no padding and decodes to just the
            // sent text.
            Utils.ArrayCopy(data, oi, this.strParam, 0, this.strLen);
            oi += this.strLen;

            this.awardNum = data[oi++];
            // oi is passed by ref so the helper starts right after the count byte; dataLen is
            // handed along as the buffer's size.
            this.AwardList = ItemsHelper.GetItemsWithCntVar<MatchAwardUnit>(this.awardNum, data, dataLen, ref oi);
        }
    }

    /// <summary>
    /// 比赛中的消息推送给工作台
    /// </summary>
    public class MatchSvr_MatchPushUIMsg : BasePacker
    {
        /// <summary>
        /// 605 = 4 + 4 + 1 + 5 × 4 + 64 + 512.
        /// </summary>
        public const int _SIZE = 605;

        public uint dwUserID;
        public uint dwEntryID;
        public byte hintType;
        public int param1;
        public int param2;
        public int param3;
        public int param4;
        public int param5;

        byte[] entryName = new byte[64];    // _MIN_NICKLEN_
        /// <summary>
        /// Raw bytes only; MsgData parses them on demand.
        /// </summary>
        byte[] buff = new byte[512];  // _EWM_MAX_BUFF_LEN_
        
        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref dwEntryID);
            unpackField(ref hintType);
            unpackField(ref param1);
            unpackField(ref param2);
            unpackField(ref param3);
            unpackField(ref param4);
            unpackField(ref param5);
            unpackField(entryName);
            unpackField(buff);
        }

        public eUiHintPush HintType { get { return (eUiHintPush)hintType; } }
        public string EntryName
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(entryName);
            }
        }

        /// <summary>
        /// Parsed form of buff, shared by StrParam and AwardList.
        /// </summary>
        MatchPushUIMsgData mMsgData;

        /// <summary>
        /// StrParam and AwardList both go through MsgData, so whichever is read first triggers the
        /// single parse and both see the same object.
        /// </summary>
        public string StrParam
        {
            get
            {
                return MsgData.StrParam;
            }
        }
        public List<MatchAwardUnit> AwardList
        {
            get
            {
                return MsgData.AwardList;
            }
        }

        /// <summary>
        /// Lazily parses buff once and caches it; the fixed length 512 is passed because this
        /// message carries no length for buff. Reading it before unpackMsgBody would cache a parse
        /// of zeros.
        /// </summary>
        MatchPushUIMsgData MsgData
        {
            get
            {
                if (mMsgData == null)
                {
                    mMsgData = new MatchPushUIMsgData(buff, 512);
                }
                return mMsgData;
            }
        }

        public override string ToString()
        {
            // Reads StrParam and AwardList, so logging this packet also parses buff; the award
            // list is passed separately to FmtHelper.
            return FmtHelper.ToString(
            string.Format("{0}: userId={1}, entryId={2}, {3}, p1={4}, p2={5}, p3={6}, p4={7}, p5={8}, {9}, {10}",
                base.ToString(),
                dwUserID, dwEntryID, HintType, param1, param2, param3, param4, param5, EntryName, StrParam
                ),
                this.AwardList, true
                );
        }
    }

    /// <summary>
    /// 比赛中的消息推送给工作台 - 更新
    /// </summary>
    public class MatchSvr_MatchPushUI_Update : BasePacker
    {
        /// <summary>
        /// 13 = 4 + 1 + 4 + 4.
        /// </summary>
        public const int _SIZE = 13;

        public uint dwUserID;
        public byte hintType;
        public int param1;
        public int param2;

        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref hintType);
            unpackField(ref param1);
            unpackField(ref param2);
        }
        /// <summary>
        /// hintType is read as a byte and cast to eUiHintUpdate; its meaning decides how param1 and
        /// param2 are used.
        /// </summary>
        public eUiHintUpdate UiHintUpdate { get { return (eUiHintUpdate)this.hintType; } }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}({3}), {4}, {5}",
                base.ToString(),
                dwUserID, hintType, UiHintUpdate, param1, param2);
        }
    }

    #endregion

    #region 排行榜

    /// <summary>
    /// 请求排行榜2
    /// </summary>
    public class MatchSvr_MatchRank_Req : BasePacker
    {
        /// <summary>
        /// 11 = 4 + 4 + 1 + 2.
        /// </summary>
        public const int _SIZE = 11;

        public uint dwUserID;
        public uint dwEntryID;
        /// <summary>
        /// Taken as a raw byte in the constructor; callers convert eRankListType themselves.
        /// </summary>
        public byte rankType;   // eRankListType
        /// <summary>
        /// Number of rank entries asked for, sent as a 2-byte value.
        /// </summary>
        public ushort reqNum;

        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(dwEntryID);
            packField(rankType);
            packField(reqNum);
        }

        public MatchSvr_MatchRank_Req(uint userId, uint entryId, byte rankType, ushort reqNum)
        {
            this.dwUserID = userId;
            this.dwEntryID = entryId;
            this.rankType = rankType;
            this.reqNum = reqNum;
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, entryId={2}, rankType={3}, reqNum={4}",
                base.ToString(),
                dwUserID, dwEntryID, rankType, reqNum);
        }
    }

    /// <summary>
    /// 返回排行榜数据结构
    /// </summary>
    public class MatchRank_Unit : BasePacker, ISelfSize
    {
        /// <summary>
        /// 60 = 4 + 2 + 4 + 1 + 49; every rank entry has this fixed length.
        /// </summary>
        public const int _SIZE = 60;

        public uint dwUserID;           //用户ID
        public ushort wRank;			//排名
        public int matchPoint;			//玩家分数(好友个数或个人分数)
        public byte outIndex;			//出线情况返回://0:未晋级，1:晋级， 2:晋级并前三强

        /// <summary>
        /// 49 bytes, an odd width that is still counted in _SIZE.
        /// </summary>
        byte[] nickName = new byte[49]; // 玩家昵称

        public string NickName
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(nickName);
            }
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref wRank);
            unpackField(ref matchPoint);
            unpackField(ref outIndex);
            unpackField(nickName);
        }

        /// <summary>
        /// Rank units are all the same length, so this returns the constant, unlike the award units
        /// whose size depends on their strings.
        /// </summary>
        public int GetSize()
        {
            return _SIZE;
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, wRank={2}, matchPoint={3}, outIndex={4}, nickName={5}",
                base.ToString(), dwUserID, wRank, matchPoint, outIndex, NickName);
        }
    }

    /// <summary>
    /// 服务端返回排行榜2
    /// </summary>
    public class MatchSvr_MatchRank_Resp : HeadBodyTail<MatchRank_Unit>
    {
        /// <summary>
        /// Fixed body size of the list message; the units themselves live in buff.
        /// </summary>
        public const int _SIZE = 1024;

        public uint dwUserID;           // 用户ID

        public uint dwEntryID;			// 任务ID
        public byte rankType;   // eRankListType
        public byte[] entryName = new byte[64];    // _MIN_NICKLEN_

        /// <summary>
        /// flag and bNum come from HeadBodyTail; here flag sits between the entry id and the rank
        /// type, an order that differs from the award list responses.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref dwEntryID);
            unpackField(ref flag);
            unpackField(ref rankType);
            unpackField(entryName);
            unpackField(ref bNum);
            // buff holds bNum rank units back to back, each 60 bytes long.
            unpackField(buff);
        }

        public eRankListType RankListType
        {
            get
            {
                return (eRankListType)this.rankType;
            }
        }

        public string EntryName
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(entryName);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, entryID={2}, rankType={3}({4}), EntryName={5}",
                base.ToString(), dwUserID, dwEntryID, rankType, this.RankListType, EntryName);
        }
    }

    #endregion

    #region 切换比赛服

    /// <summary>
    /// 请求切换到游戏服，导航器发出
    /// </summary>
    public class MatchSvr_ReqClientLogin_GS : BasePacker
    {
        /// <summary>
        /// 18 = 4 + 4 + 2 + 4 + 4; the port is read as a 4-byte uint despite its w prefix.
        /// </summary>
        public const int _SIZE = 18;

        public uint dwUserID;
        public uint dwEntryID;
        public ushort wServerid;

        /// <summary>
        /// Kept as a number; ToString turns it into text only for display through
        /// Utils.IpStringFormated.
        /// </summary>
        public uint dwIP;
        public uint wPort;

        /// <summary>
        /// Although named as a request, this class is only unpacked here and never packed.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref dwEntryID);
            unpackField(ref wServerid);

            unpackField(ref dwIP);
            unpackField(ref wPort);
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, entryId={2}, svrId={3}, svr={4}:{5}",
                base.ToString(), dwUserID, dwEntryID, wServerid, Utils.IpStringFormated(this.dwIP), this.wPort);
        }
    }

    #endregion

    #region 奖励房间

    /// <summary>
    /// 导航器 -> 比赛服：请求奖品列表 - 附带游戏ID组件
    /// </summary>
	public class MatchSvr_AwardRoom_Req : BasePacker
    {
        /// <summary>
        /// Declared body size of the request.
        /// </summary>
        public const int _SIZE = 4;

        public uint dwUserID;
        public int gameID;

        public MatchSvr_AwardRoom_Req(uint userId, int gameId)
        {
            this.dwUserID = userId;
            this.gameID = gameId;
        }

        /// <summary>
        /// Writes the user id, then the game id.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(gameID);
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, gameId={2}",
                base.ToString(), dwUserID, gameID);
        }
    }

    /// <summary>
    /// 导航器 -> 比赛服：请求奖品列表 - 2（带有保留字段iReserved1，可进行扩展使用（参考2013年3月28日的人气奖品需求）
    /// </summary>
    public class MatchSvr_AwardRoom_Req2 : BasePacker
    {
        /// <summary>
        /// 12 = three 4-byte fields.
        /// </summary>
        public const int _SIZE = 12;

        public uint dwUserID;   // 用户id
        public int gameID;
        /// <summary>
        /// Passed through unchanged from the constructor.
        /// </summary>
        public int iReserved1;  // 保留字段

        public MatchSvr_AwardRoom_Req2(uint userId, int gameId, int reserved)
        {
            this.dwUserID = userId;
            this.gameID = gameId;
            this.iReserved1 = reserved;
        }

        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(gameID);
            packField(iReserved1);
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, gameId={2}, reserved={3}",
                base.ToString(), dwUserID, gameID, iReserved1);
        }
    }    

    /// <summary>
    /// 奖品列表中的每一个元素
    /// </summary>
	class AwardRoom_UnitData : BasePacker, ISelfSize
    {
        /// <summary>
        /// Lengths are single bytes here, so name and description are each at most 255 bytes.
        /// </summary>
        byte nameLen;
        byte[] sName;
        byte descLen;
        byte[] sDesc;
        
        /// <summary>
        /// Both strings are read from offset 0 of the unit's data in turn, sharing oi so the
        /// description starts right after the name.
        /// </summary>
        public AwardRoom_UnitData(byte[] data, int dataLen)
        {
            int oi = 0;
            UnpackLenAndData(data, ref oi, ref this.nameLen, ref this.sName);
            UnpackLenAndData(data, ref oi, ref this.descLen, ref this.sDesc);
        }

        public string AwardName
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(sName);
            }
        }

        public string AwardDesc
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(sDesc);
            }
        }

        /// <summary>
        /// One length byte plus text for each string; a 5-byte name and a 10-byte description give
        /// 1 + 5 + 1 + 10 = 17.
        /// </summary>
        public int GetSize()
        {
            return 1 + this.nameLen + 1 + this.descLen;
        }

        public override string ToString()
        {
            return string.Format("{0}: [{1}]{2}, [{3}]{4}",
                base.ToString(),
                nameLen, AwardName, descLen, AwardDesc);
        }
    }

    /// <summary>
    /// 奖品单元：可变长度
    /// </summary>
    public class AwardRoom_Unit : BasePacker, ISelfSize
    {
        /// <summary>
        /// 278 = SIZE_FIXED + MAX_SIZE_DATA, where 20 = 8 + 1 + 2 + 4 + 1 + 4 covers the fields
        /// before data.
        /// </summary>
        public const int _SIZE = 278;
        const int SIZE_FIXED = 20;
        const int MAX_SIZE_DATA = 258;

        public long id;
        public byte aType;
        public ushort aID;
        public int aNum;
        public byte status;
        public int expiredTime;
        
        /// <summary>
        /// The full 258 bytes are always unpacked, even when the strings use fewer; GetSize reports
        /// the bytes actually used.
        /// </summary>
        byte[] data = new byte[MAX_SIZE_DATA];      // 最大变长字段
        /// <summary>
        /// Cached parse of data.
        /// </summary>
        AwardRoom_UnitData mUnitData;
                
        public override string ToString()
        {
            return string.Format("{0}: id={1}, aType={2}({3}), aID={4}, aNum={5}, status={6}, expiredTime={7}s, AwardName={8}, AwardDesc={9}",
                base.ToString(),
                id, aType, GameUnitType, aID, aNum, status, expiredTime, AwardName, AwardDesc);
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref id);
            unpackField(ref aType);
            unpackField(ref aID);
            unpackField(ref aNum);
            unpackField(ref status);
            unpackField(ref expiredTime);


            unpackField(data);
        }

        /// <summary>
        /// Parses data on first access and keeps the result, so it must not be read before
        /// unpackMsgBody has filled data.
        /// </summary>
        AwardRoom_UnitData UnitData
        {
            get
            {
                if (mUnitData == null)
                {
                    mUnitData = new AwardRoom_UnitData(data, MAX_SIZE_DATA);
                }
                return mUnitData;
            }
        }

        public eGameUnitType GameUnitType { get { return (eGameUnitType)aType; } }
        public string AwardName { get { return this.UnitData.AwardName; } }
        public string AwardDesc { get { return this.UnitData.AwardDesc; } }

        /// <summary>
        /// The fixed 20 bytes plus the strings; with the 17-byte example above the unit reports 37,
        /// although 278 bytes were read.
        /// </summary>
        public int GetSize()
        {
            return SIZE_FIXED + this.UnitData.GetSize();
        }
    }

    /// <summary>
    /// 比赛服 -> 导航器：奖品列表
    /// </summary>
	public class MatchSvr_AwardRoom_List_Resp : HeadBodyTail<AwardRoom_Unit>
    {
        /// <summary>
        /// Fixed body size; the award units are carried in buff.
        /// </summary>
        public const int _SIZE = 1024;

        public uint dwUserID;   // 用户id
        
        /// <summary>
        /// Order here is user id, flag, count, then the packed units.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(buff);
        }
        public override string ToString()
        {
            return string.Format("{0}: userId={1}", base.ToString(), this.dwUserID);
        }
    }

    /// <summary>
    /// 可变长部分
    /// </summary>
    public class AwardRoom_Unit2Data : ISelfSize
    {
        /// <summary>
        /// Lengths here are 2-byte ushorts, unlike the single-byte lengths in AwardRoom_UnitData;
        /// the ushort refs pick the matching UnpackLenAndData.
        /// </summary>
        ushort nameLen;
        byte[] sName;
        ushort descLen;
        byte[] sDesc;
        ushort picLen;
        byte[] sPic;
        
        public int GetSize()
        {
            // Two length bytes before each of the three strings; a 4-byte name, an empty
            // description and a 20-byte picture URL give 2 + 4 + 2 + 0 + 2 + 20 = 30.
            return 2 + nameLen + 2 + descLen + 2 + picLen;
        }

        public string Name { get { return Utils.Utf8BytesToUtf8String(sName); } }
        public string Desc { get { return Utils.Utf8BytesToUtf8String(sDesc); } }
        public string UrlPic { get { return Utils.Utf8BytesToUtf8String(sPic); } }

        /// <summary>
        /// Name, description and picture URL are read one after another from offset 0, each
        /// starting where the previous ended.
        /// </summary>
        public AwardRoom_Unit2Data(byte[] data, int dataLen)
        {
            int oi = 0;
            BasePacker.UnpackLenAndData(data, ref oi, ref this.nameLen, ref this.sName);
            BasePacker.UnpackLenAndData(data, ref oi, ref this.descLen, ref this.sDesc);
            BasePacker.UnpackLenAndData(data, ref oi, ref this.picLen, ref this.sPic);
        }

        public override string ToString()
        {
            return string.Format("{0}: [{1}]{2}, [{3}]{4}, [{5}]{6}",
                base.ToString(),
                this.nameLen, this.Name, this.descLen, this.Desc, this.picLen, this.UrlPic);
        }
    }

    /// <summary>
    /// 奖品单元：可变长度
    /// </summary>
    public class AwardRoom_Unit2 : VarUnitDataContainer<AwardRoom_Unit2Data>, ISelfSize
    {
        /// <summary>
        /// Declared maximum size of one unit, including the raw variable part.
        /// </summary>
        public const int _SIZE = 790;
        /// <summary>
        /// 22 = 8 + 1 + 2 + 4 + 1 + 1 + 1 + 4, the fixed fields read before buff.
        /// </summary>
        const int HEAD_SIZE = 22;

        public long id;
        public byte aType;
        public ushort aID;
        public int aNum;

        public byte pickupval1; // 领取条件1
        public byte pickupval2;	// 领取条件2：1 - 需要物流地址， 0 - 不需要物流地址

        public byte status;
        public int expiredTime;

        /// <summary>
        /// Fixed head plus the variable part; with the 30-byte example above this returns 52.
        /// </summary>
        public override int GetSize()
        {
            return HEAD_SIZE + this.UnitData.GetSize();
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref id);
            unpackField(ref aType);
            unpackField(ref aID);
            unpackField(ref aNum);

            unpackField(ref pickupval1);
            unpackField(ref pickupval2);

            unpackField(ref status);
            unpackField(ref expiredTime);


            // buff belongs to the VarUnitDataContainer base and holds the raw variable part that
            // UnitData reads.
            unpackField(buff);
        }

        public eGameUnitType GameUnitType { get { return (eGameUnitType)aType; } }

        public string Name { get { return this.UnitData.Name; } }
        public string Desc { get { return this.UnitData.Desc; } }
        public string UrlPic { get { return this.UnitData.UrlPic; } }

        public override string ToString()
        {
            // Includes UnitData, so its own ToString with lengths and strings is embedded in the
            // output.
            return string.Format("{0}: id={1}, award={2}({3})/{4}/{5}, pickup={6}/{7}, status={8}, expiredTime={9}, {10}",
                base.ToString(),
                id, aType, GameUnitType, aID, aNum, pickupval1, pickupval2, status, expiredTime, this.UnitData);
        }
    }

    /// <summary>
    /// 比赛服 -> 导航器：奖品列表 - 2（增加图片的URL地址）
    /// </summary>
	public class MatchSvr_AwardRoom_List_Resp2 : HeadBodyTail<AwardRoom_Unit2>
    {
        /// <summary>
        /// Fixed body size; units are packed in buff.
        /// </summary>
        public const int _SIZE = 1024;

        public uint dwUserID;   // 用户id
        
        /// <summary>
        /// Same order as the first award list response: user id, flag, count, units.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(buff);
        }
        public override string ToString()
        {
            return string.Format("{0}: {1}", base.ToString(), dwUserID);
        }
    }

    #endregion

    #region 领取奖品

    /// <summary>
    /// 导航器 -> 比赛服：处理背包奖励
    /// </summary>
    public class MatchSvr_AwardRoom_PickUp_bag : BasePacker
    {
        /// <summary>
        /// Declared body size of the request.
        /// </summary>
        public const int _SIZE = 300;

        public uint dwUserID;       // 用户id
        public long awardID;
        public int gameID;

        /// <summary>
        /// Fixed widths of 16, 32 and 256 bytes; the strings are copied in from position 0 and the
        /// rest stays zero.
        /// </summary>
        byte[] phoneNum = new byte[16];
        byte[] name = new byte[32];
        byte[] address = new byte[256];

        /// <summary>
        /// The properties copy the encoded text into the arrays, so packMsgBody sends whatever was
        /// set here.
        /// </summary>
        public MatchSvr_AwardRoom_PickUp_bag(uint userId, long awardId, int gameId,
            string phoneNum, string name, string address)
        {
            this.dwUserID = userId;
            this.awardID = awardId;
            this.gameID = gameId;
            this.PhoneNum = phoneNum;
            this.Name = name;
            this.Address = address;
        }

        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(awardID);
            packField(gameID);
            packField(phoneNum);
            packField(name);
            packField(address);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}, {4}, {5}, {6}",
                base.ToString(), dwUserID, awardID, gameID, PhoneNum, Name, Address);
        }

        public string PhoneNum
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(phoneNum);
            }
            set
            {
                // Array.CopyTo throws ArgumentException if the encoded text exceeds 16 bytes;
                // shorter text leaves the array's trailing bytes as they were.
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(phoneNum, 0);
            }
        }
        public string Name
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(name);
            }
            set
            {
                // Same copy rule as PhoneNum, with a 32-byte limit.
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(name, 0);
            }
        }
        public string Address
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(address);
            }
            set
            {
                // Same copy rule, with a 256-byte limit.
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(address, 0);
            }
        }
    }

    /// <summary>
    /// 导航器 -> 比赛服：处理非背包奖励
    /// </summary>
    public class MatchSvr_AwardRoom_PickUp : BasePacker
    {
        /// <summary>
        /// 20 = 4 + 8 + 4 + 4.
        /// </summary>
        public const int _SIZE = 20;

        public uint dwUserID;       // 用户id
        public long awardID;
        public int gameID;
        public int param1;

        public MatchSvr_AwardRoom_PickUp(uint userId, long awardId, int gameId, int param1)
        {
            this.dwUserID = userId;
            this.awardID = awardId;
            this.gameID = gameId;
            this.param1 = param1;
        }

        protected override void packMsgBody()
        {
            packField(dwUserID);
            packField(awardID);
            packField(gameID);
            packField(param1);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}, {4}",
                base.ToString(), dwUserID, awardID, gameID, param1);
        }
    }

    /// <summary>
    /// 奖品领取结果返回
    /// </summary>
    public class MatchSvr_AwardRoom_PickUp_Resp : BasePacker
    {
        /// <summary>
        /// 77 = 4 + 8 + 1 + 32 + 32.
        /// </summary>
        public const int _SIZE = 77;

        /// <summary>
        /// Zero means success and has no member here, so Result shows a plain 0 for a successful
        /// pickup.
        /// </summary>
        public enum eResult
        {
            eAwardRoom_NotExit = 1,	// 请求的奖品ID不存在
            eAwardRoom_HasPicked = 2,	// 该奖品已经领取过
            eAwardRoom_Expired = 3,	// 该奖品已过期
            eAwardRoom_TypeError = 4,	// 玩家身份类型与奖品领取条件不符合
            eAwardRoom_TimeOut = 5,	// 时间不够领取才艺点卡
            eAwardRoom_StockOut = 6,	// 奖品已经被领取光啦 
        }
        
        public uint dwUserID;       // 用户id
        public long id;			// 奖品唯一ID（递增）
        public byte result;		// 返回值(0为成功，以下为失败) eResult

        /// <summary>
        /// Both strings are only meaningful when result is 0; on failure CardNum and Password
        /// decode whatever the server left there.
        /// </summary>
        byte[] str1 = new byte[32];     // 领取如果成功，返回卡号或URL
        byte[] str2 = new byte[32];     // 领取如果成功，返回密码

        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref id);
            unpackField(ref result);
            unpackField(str1);
            unpackField(str2);
        }
        public eResult Result { get { return (eResult)result; } }
        public string CardNum { get { return Utils.Utf8BytesToUtf8String(str1); } }
        public string Password { get { return Utils.Utf8BytesToUtf8String(str2); } }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}({4}), {5}, {6}",
                base.ToString(),
                dwUserID, id, result, Result, CardNum, Password);
        }
    }

    #endregion

    #region 比赛推送的通知

    /// <summary>
    /// 定制: 比赛名次信息变更推送
    /// </summary>
    public class MatchSvr_MatchRankUpdate : BasePacker
    {
        /// <summary>
        /// 20 = four 4-byte fields plus two 2-byte relive counters.
        /// </summary>
        public const int _SIZE = 20;

        public uint dwSelfUserID;               // 自己的user id
        public uint dwTargetUserID;             // 目标user id
        public uint dwTargetRank;               // 目标的名次

        public uint rankTotal;                  // 排名榜总人数(别处是用标记1，标记2...来控制，这儿方便，直接给)
        public ushort curRelive;                // 当前复活次数
        public ushort reliveTotal;              // 总复活次数

        protected override void unpackMsgBody()
        {
            unpackField(ref dwSelfUserID);
            unpackField(ref dwTargetUserID);
            unpackField(ref dwTargetRank);

            unpackField(ref rankTotal);
            unpackField(ref curRelive);
            unpackField(ref reliveTotal);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}, {4}, {5}, {6}",
                base.ToString(),
                dwSelfUserID, dwTargetUserID, dwTargetRank, rankTotal, curRelive, reliveTotal);
        }
    }

    /// <summary>
    /// 定制: 参赛者淘汰通报 - 流程如下：
    /// 1. 推送该消息至客户端
    /// 2. 5秒后，发送离开比赛消息
    /// 3. 弹出框提示，退出返费比赛
    /// </summary>
    public class MatchSvr_Match_CutReturn : BasePacker
    {
        /// <summary>
        /// 14 = 4 + 4 + 2 + 2 + 2.
        /// </summary>
        public const int _SIZE = 14;

        public uint userID;         // 目标id
        public uint entryID;        // 任务ID
        public ushort entryType;      // 比赛类型

        public ushort rank;             // 当前“目标”的当前排名
        public ushort rankTotal;        // 总人数（理论上，每次淘汰返费比赛，打排名的总数不变才是）

        protected override void unpackMsgBody()
        {
            unpackField(ref userID);
            unpackField(ref entryID);
            unpackField(ref entryType);

            unpackField(ref rank);
            unpackField(ref rankTotal);
        }

        /// <summary>
        /// The 2-byte type is cut to its low byte before the enum cast, so 0x0103 becomes 3.
        /// </summary>
        public emMatchType MatchType { get { return (emMatchType)(byte)this.entryType; } }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}({4}), {5}, {6}",
                base.ToString(),
                userID, entryID, entryType, this.MatchType, rank, rankTotal);
        }
    }

    #endregion

    #region 比赛规则信息

    /// <summary>
    /// 请求玩家已报名的子比赛规则消息发送至比赛服
    /// </summary>
    public class MatchSvr_MatchEntrySubReq : BasePacker
    {
        /// <summary>
        /// 78 = 4 + 2 + 4 + 4 + 64.
        /// </summary>
        public const int _SIZE = 78;

        public uint wdUserID;
        public ushort wGameID;      // 从gameID改为wGameID，以便服务端统一。
        public uint wParentID;

        public int iVersionCode;    // 版本号，2013-08-09日开始使用
        byte[] strTGID = new byte[64];  // 64位推广ID、产品编码等

        /// <summary>
        /// versionCode defaults to 2; tgId goes through the TGID setter, which copies its UTF-8
        /// bytes into the 64-byte array.
        /// </summary>
        public MatchSvr_MatchEntrySubReq(uint userId, ushort gameId, uint parentId, string tgId, int versionCode = 2)
        {
            this.wdUserID = userId;
            this.wGameID = gameId;
            this.wParentID = parentId;
            this.iVersionCode = versionCode;
            this.TGID = tgId;
        }

        /// <summary>
        /// Field order is user id, game id, parent id, version, then the fixed 64-byte id text.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(wdUserID);
            packField(wGameID);
            packField(wParentID);
            packField(iVersionCode);
            packField(strTGID);
        }

        public string TGID
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strTGID);
            }
            set
            {
                // Array.CopyTo throws ArgumentException if the encoded text exceeds 64 bytes;
                // shorter text leaves zero padding in a fresh array.
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTGID, 0);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, gameId={2}, parentId={3}, versionCode={4}, tgId={5}",
                base.ToString(),
                wdUserID, wGameID, wParentID, iVersionCode, this.TGID);
        }
    }

    /// <summary>
    /// 比赛服发送至客户端的规则信息列表
    /// </summary>
    public class MatchSvr_MatchEntrySubListResp : HeadBodyTail<MatchEntry>
    {
        /// <summary>
        /// Fixed body size; buff holds the MatchEntry items.
        /// </summary>
        public const int _SIZE = 1024;

        public uint wdUserID;       // 玩家id

        /// <summary>
        /// Same head order as the award lists: user id, flag, count, then the packed entries.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref wdUserID);
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}", base.ToString(), wdUserID);
        }
    }

    #endregion

    #region segData图片分享

    /// <summary>
    /// 单条图片文件名
    /// </summary>
    public class MPicPassUnit : BasePacker, ISelfSize
    {
        /// <summary>
        /// 520 = 4 + 4 + 2 + 510.
        /// </summary>
        public const int _SIZE = 520;

        public int p1;
        public int p2;

        public ushort picLen;
        byte[] picName = new byte[510];  // _MAX_URL_LEN_ - 2; 假设UTF-8转换之后仍然<512

        /// <summary>
        /// Reports only the bytes in use, 10 plus picLen; a 30-byte file name gives 40 rather than
        /// 520.
        /// </summary>
        public int GetSize()
        {
            return 4 + 4 + 2 + this.picLen;
        }

        /// <summary>
        /// Decodes the whole 510-byte array; picLen is used only by GetSize and ToString.
        /// </summary>
        public string PicName
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(picName);
            }
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref p1);
            unpackField(ref p2);
            unpackField(ref picLen);
            unpackField(picName);
        }

        public override string ToString()
        {
            return string.Format("{0}: p1={1}, p2={2}, [{3}]{4}",
                base.ToString(), p1, p2, picLen, this.PicName);
        }
    }

    /// <summary>
    /// 收到来自比赛服的图片文件名
    /// </summary>
    public class MatchSvr_List_Picpass : HeadBodyTail<MPicPassUnit>
    {
        /// <summary>
        /// Fixed body size; buff holds the picture name units.
        /// </summary>
        public const int _SIZE = 1024;

        public uint dwUserID;       // 玩家ID
        public int iPicType;        // 分享的图片类型(后续可扩展), EM_PIC_TYPE

        /// <summary>
        /// iPicType arrives as a 4-byte int and PicType casts it to these values.
        /// </summary>
        public enum EM_PIC_TYPE
        {
            NextRound_Failed = 0,       // 未能晋级时的图片
            EndRound_Rank = 1,          // 总冠军获取时的图片
            MatchSubEntry_Rank = 2,     // 分站赛排名
            MatchTopEntry_Rank = 3,     // 总决赛排名
        }

        /// <summary>
        /// iPicType sits between the user id and flag, so this head is 4 bytes longer than the
        /// other list responses.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref dwUserID);
            unpackField(ref iPicType);
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(buff);
        }
        public EM_PIC_TYPE PicType { get { return (EM_PIC_TYPE)iPicType; } }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, type={2}({3})", base.ToString(), dwUserID, iPicType, this.PicType);
        }
    }

    #endregion

    #region 游戏额外信息

    /// <summary>
    /// 导航器 -> 游戏服：请求某游戏的额外信息，例如QQ昵称
    /// </summary>
	public class WP_WPServer_GetExtraInfo : BasePacker
    {
        /// <summary>
        /// 14 = 2 + 4 + 4 + 4.
        /// </summary>
        public const int _SIZE = 14;

        public ushort wGameID;		// 游戏ID - 第一个元素应该为0表示导航服
        public uint userID;			// 玩家ID
        public int iUserData0;		// 用户自定义数据0，导航器接口不用该参数
        public int iUserData1;		// 用户自定义数据1，导航器接口不用该参数

        /// <summary>
        /// The two user data values are sent as given; nothing here checks or changes them.
        /// </summary>
        public WP_WPServer_GetExtraInfo(ushort gameId, uint userId, int userData0, int userData1)
        {
            this.wGameID = gameId;
            this.userID = userId;
            this.iUserData0 = userData0;
            this.iUserData1 = userData1;
        }

        protected override void packMsgBody()
        {
            // Unlike most packets here, the game id comes first and the user id second.
            packField(wGameID);
            packField(userID);
            packField(iUserData0);
            packField(iUserData1);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}, {4}",
                base.ToString(),
                wGameID, userID, iUserData0, iUserData1);
        }
    }
    #endregion
}
