/*
 * Defines the fixed-layout request and response messages a client exchanges with servers for
 * statistics reporting, share gifts, a prize wheel, anti-abuse queueing, shop purchases and ads.
 * It also holds match-signup message IDs and a small custom header. Each request class fills
 * public fields or string properties, then its packMsgBody override hands those fields to
 * packField in a fixed order. Each response class reads its fields back through unpackField in its
 * own order. Text fields live in fixed-size byte arrays that the Utils UTF-8 helpers convert on
 * every get and set, and the _SIZE constants record each body's byte length.
 */
using System;
using System.Collections.Generic;


namespace Eldeto.Common
{
    #region 统计
    /// <summary>
    /// Statistics upload request made of a user id, a 50-byte version text, four ints and four
    /// 100-byte text slots. That adds up to 4 + 50 + 4*4 + 4*100 = 470 bytes, which is the value of
    /// _SIZE.
    /// </summary>
    public class WPServer2_Record_UserInfo_3rdParty_Req: BasePacker
    {
        public const int _SIZE = 470;

        public uint userId;
        /// <summary>
        /// This buffer's 50-byte length is part of _SIZE, so resizing it changes the packed body.
        /// </summary>
        private byte[] strVersion = new byte[50];
        //统计接口必要参数
        public int userData0, userData1, userData2, userData3;
        //统计额外参数
        private byte[] strExtInfo0 = new byte[100], strExtInfo1 = new byte[100], strExtInfo2 = new byte[100], strExtInfo3 = new byte[100];

        /// <summary>
        /// Sets every field that packMsgBody writes: it zeroes the four ints and passes an empty
        /// string to each text setter, so a new request can be packed with no further setup.
        /// </summary>
        public WPServer2_Record_UserInfo_3rdParty_Req(uint uid, string version)
        {
            userId = uid;
            Version = version;
            userData0 = 0;
            userData1 = 0;
            userData2 = 0;
            userData3 = 0;

            ExtInfo0 = "";
            ExtInfo1 = "";
            ExtInfo2 = "";
            ExtInfo3 = "";
        }    

        /// <summary>
        /// The text is converted on each access and never cached. The setter copies the UTF-8 bytes
        /// into the start of the fixed buffer with Array.CopyTo, which throws if the encoded text
        /// is longer than 50 bytes and leaves bytes past the new text's length unchanged.
        /// </summary>
        public string Version
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strVersion);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strVersion, 0);
            }
        }

        /// <summary>
        /// This slot and ExtInfo1 to ExtInfo3 convert text the same way as Version, each over its
        /// own 100-byte array. Text whose UTF-8 form exceeds 100 bytes makes CopyTo throw.
        /// </summary>
        public string ExtInfo0
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtInfo0);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtInfo0, 0);
            }
        }

        public string ExtInfo1
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtInfo1);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtInfo1, 0);
            }
        }
      
        public string ExtInfo2
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtInfo2);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtInfo2, 0);
            }
        }

        public string ExtInfo3
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtInfo3);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtInfo3, 0);
            }
        }


        /// <summary>
        /// The body follows this call order: the id, the version buffer, the four ints, then the
        /// four text buffers. Reordering these calls or resizing an array changes the layout the
        /// other side reads.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(userId);
            packField(strVersion);
            packField(userData0);
            packField(userData1);
            packField(userData2);
            packField(userData3);
            packField(strExtInfo0);
            packField(strExtInfo1);
            packField(strExtInfo2);
            packField(strExtInfo3);
        }

        /// <summary>
        /// Logs the text fields through their properties, so the output shows decoded strings
        /// rather than raw bytes.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: userId={1}, Version={2}, userData0={3}, userData1={4}, userData2={5}, userData3={6}, ExtendInfo0={7}, ExtendInfo1={8}, ExtendInfo2={9}, ExtendInfo3={10}",
                base.ToString(), userId, Version, userData0, userData1, userData2, userData3,  ExtInfo0, ExtInfo1, ExtInfo2, ExtInfo3);
        }
    }

    /// <summary>
    /// Statistics response. It reuses the request's four ints and four text slots but starts with a
    /// result code and a 128-byte failure text in place of the user id and version.
    /// </summary>
    public class WPServer2_Record_UserInfo_3rdParty_Resp: BasePacker
    {
        public const int _SIZE = 552;
        public int ret;
        /// <summary>
        /// Failure text that is decoded only when ret is nonzero (see FailInfo).
        /// </summary>
        private byte[] strFailInfo = new byte[128];
        //统计接口必要参数
        public int userData0, userData1, userData2, userData3;
        //统计额外参数
        private byte[] strExtInfo0 = new byte[100], strExtInfo1 = new byte[100], strExtInfo2 = new byte[100], strExtInfo3 = new byte[100];
     
        public bool Success
        {
            // Only ret == 0 counts as success; every other value, including negative ones, is a
            // failure.
            get { return ret == 0; }
        }

        public string FailInfo
        {
            // Returns an empty string whenever Success is true, even if the server filled
            // strFailInfo, so callers see text only on failure.
            get { return Success ? "" : Utils.Utf8BytesToUtf8String(strFailInfo); }
        }

        /// <summary>
        /// The response's text slots have getters only, because this class only unpacks them.
        /// </summary>
        public string ExtInfo0
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtInfo0);
            }
        }

        public string ExtInfo1
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtInfo1);
            }
        }

        public string ExtInfo2
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtInfo2);
            }
        }

        public string ExtInfo3
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtInfo3);
            }
        }

        /// <summary>
        /// Reads ret and the failure buffer first, then the same ints and text slots in the same
        /// order the request packs them.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref ret);
            unpackField(strFailInfo);
            unpackField(ref userData0);
            unpackField(ref userData1);
            unpackField(ref userData2);
            unpackField(ref userData3);
            unpackField(strExtInfo0);
            unpackField(strExtInfo1);
            unpackField(strExtInfo2);
            unpackField(strExtInfo3);
        }

        /// <summary>
        /// Reports the raw ret code as text, for example 0 gives "0" and -3 gives "-3".
        /// </summary>
        public override string GetBuryingPointResult()
        {
            return ret.ToString();
        }

        public override string ToString()
        {
            return string.Format("{0}: ret={1}, userData0={2}, userData1={3}, userData2={4}, userData3={5}, FailInfo={6}, ExtendInfo0={7}, ExtendInfo1={8}, ExtendInfo2={9}, ExtendInfo3={10}",
                base.ToString(), ret, userData0, userData1, userData2, userData3, FailInfo, ExtInfo0, ExtInfo1, ExtInfo2, ExtInfo3);
        }
    }
    #endregion

    #region 分享营销服务器协议

    #region 分享领取礼包

    /// <summary>
    /// 分享领取礼包请求
    /// </summary>
    public class WPServer2_GiftReq : BasePacker
    {
        /// <summary>
        /// Game id, user id, the 16-byte token, the 32-byte channel and two ints: 4 + 4 + 16 + 32 +
        /// 4 + 4 = 64 bytes.
        /// </summary>
        public const int _SIZE = 64;

        private const int TOKEN_LEN = 16;
        private const int CHANNEL_LEN = 32;

        public int iGameID;
        public uint iUserID;
        /// <summary>
        /// The token and channel arrays are created zero-filled, so a request built with the empty
        /// constructor packs all-zero text.
        /// </summary>
        private byte[] strToken = new byte[TOKEN_LEN]; 
        private byte[] strChannel = new byte[CHANNEL_LEN]; 
        public int iUserData0, iUserData1;

        protected override void packMsgBody()
        {
            packField(iGameID);
            packField(iUserID);
            packField(strToken);
            packField(strChannel);
            packField(iUserData0);
            packField(iUserData1);
        }

        public WPServer2_GiftReq() { }

        /// <summary>
        /// Token and channel go through their setters, so a token that encodes to more than 16
        /// bytes or a channel over 32 bytes makes CopyTo throw here.
        /// </summary>
        public WPServer2_GiftReq(int gameId, uint userId, string token, string channel, int userData0 = 0, int userData1 = 0)
        {
            this.iGameID = gameId;
            this.iUserID = userId;
            this.Token = token;
            this.Channel = channel;
            this.iUserData0 = userData0;
            this.iUserData1 = userData1;
        }

        /// <summary>
        /// Token text is copied over the front of the 16-byte array; a shorter value keeps whatever
        /// bytes were already past its end.
        /// </summary>
        public string Token
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strToken);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strToken, 0);
            }
        }

        public string Channel
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strChannel);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strChannel, 0);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: iGameID={1}, iUserID={2}, Token={3}, Channel={4}, iUserData0={5}, iUserData1={6}", base.ToString(), iGameID, iUserID, Token, Channel, iUserData0, iUserData1);
        }
    }

    /// <summary>
    /// 分享领取礼包响应
    /// </summary>
    public class WPServer2_GiftResp : BasePacker
    {
        /// <summary>
        /// Five 4-byte fields, in the order unpackMsgBody reads them.
        /// </summary>
        public const int _SIZE = 4 * 5;
        public int iGameID;
        public uint iUserID;
        public int iRes;
        public int iUserData0, iUserData1;

        protected override void unpackMsgBody()
        {
            unpackField(ref iGameID);
            unpackField(ref iUserID);
            unpackField(ref iRes);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
        }

        /// <summary>
        /// Casts iRes straight to the enum with no range check. A code the enum does not name still
        /// casts, and ToString then prints it as a plain number.
        /// </summary>
        public EM_GIFT_RESP GiftResp
        {
            get { return (EM_GIFT_RESP)iRes; }
        }

        public override string ToString()
        {
            return string.Format("{0}: iGameID={1}, iUserID={2}, iRes={3}({4}), iUserData0={5}, iUserData1={6}", base.ToString(), iGameID, iUserID, iRes, GiftResp, iUserData0, iUserData1);
        }
    }

    #endregion

    #region 大转盘

    /// <summary>
    /// 摇奖请求
    /// </summary>
    public class WPServer2_TurnTableUser_Req : BasePacker
    {
        /// <summary>
        /// Six 4-byte ints, 24 bytes, packed in field order.
        /// </summary>
        public const int _SIZE = 4 * 6;
        public int iGameID;
        public int iUserID;
        public int iAskID;
        public int iOP;
        public int iUserData0, iUserData1;

        protected override void packMsgBody()
        {
            packField(iGameID);
            packField(iUserID);
            packField(iAskID);
            packField(iOP);
            packField(iUserData0);
            packField(iUserData1);
        }

        public WPServer2_TurnTableUser_Req() { }

        /// <summary>
        /// The operation enum is stored through OP, so only its int value reaches the packed body.
        /// </summary>
        public WPServer2_TurnTableUser_Req(int gameID, int userID, int askID, EM_OP_TURNTABLE op, int userData0 = 0, int userData1 = 0)
        {
            iGameID = gameID;
            iUserID = userID;
            iAskID = askID;
            OP = op;
            iUserData0 = userData0;
            iUserData1 = userData1;
        }

        /// <summary>
        /// Lets callers work with the enum while the field that is packed stays an int.
        /// </summary>
        public EM_OP_TURNTABLE OP
        {
            get { return (EM_OP_TURNTABLE)iOP; }
            set { iOP = (int)value; }
        }


        public override string ToString()
        {
            return string.Format("{0}: iGameID={1}, iUserID={2}, iAskID={3}, iOP={4}({5}), iUserData0={6}, iUserData1={7}", base.ToString(), iGameID, iUserID, iAskID, iOP, OP, iUserData0, iUserData1);
        }
    }


    /// <summary>
    /// 摇奖响应
    /// </summary>
    public class WPServer2_TurnTableUser_Resp : BasePacker
    {
        /// <summary>
        /// Eleven 4-byte ints, 44 bytes. The response repeats the request's game, user, ask and
        /// operation ids ahead of the result data.
        /// </summary>
        public const int _SIZE = 4 * 11;
        public int iGameID;
        public int iUserID;
        public int iAskID;
        public int iOP;
        public int iRes;
        public int iResultCellID;
        public int iLuckyCoinDelta;
        public int iLuckyCoinNum;
        //下次免费小于2说明免费
        public int iFreeNum;
        public int iUserData0, iUserData1;

        /// <summary>
        /// The first four reads mirror the request's fields, followed by the result code, the cell
        /// hit, the coin change and total, the free count and the two echoed ints.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iGameID);
            unpackField(ref iUserID);
            unpackField(ref iAskID);
            unpackField(ref iOP);
            unpackField(ref iRes);
            unpackField(ref iResultCellID);
            unpackField(ref iLuckyCoinDelta);
            unpackField(ref iLuckyCoinNum);
            unpackField(ref iFreeNum);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
        }

        /// <summary>
        /// Same enum view as the request's OP; assigning it changes only the local copy, not
        /// anything sent.
        /// </summary>
        public EM_OP_TURNTABLE OP
        {
            get { return (EM_OP_TURNTABLE)iOP; }
            set { iOP = (int)value; }
        }

        public override string ToString()
        {
            return string.Format("{0}: iGameID={1}, iUserID={2}, iAskID={3}, iOP={4}({5}), iRes={6}, iResultCellID={7}, iLuckyCoinDelta={8}, iLuckyCoinNum={9}, iFreeNum={10}, iUserData0={11}, iUserData1={12}",
                base.ToString(), iGameID, iUserID, iAskID, iOP, OP, iRes, iResultCellID, iLuckyCoinDelta, iLuckyCoinNum, iFreeNum, iUserData0, iUserData1);
        }
    }


    /// <summary>
    /// 转盘信息请求
    /// </summary>
    public class WPServer2_TurnTableDesc_Req : BasePacker
    {
        /// <summary>
        /// Four 4-byte ints, 16 bytes.
        /// </summary>
        public const int _SIZE = 4 * 4;
        public int iGameID;
        public int iUserID;
        public int iUserData0, iUserData1;

        protected override void packMsgBody()
        {
            packField(iGameID);
            packField(iUserID);
            packField(iUserData0);
            packField(iUserData1);
        }

        public WPServer2_TurnTableDesc_Req() { }

        public WPServer2_TurnTableDesc_Req(int gameId, int userId, int userData0 = 0, int userData1 = 0)
        {
            iGameID = gameId;
            iUserID = userId;
            iUserData0 = userData0;
            iUserData1 = userData1;
        }

        public override string ToString()
        {
            return string.Format("{0}: iGameID={1}, iUserID={2}, iUserData0={3}, iUserData1={4}", base.ToString(), iGameID, iUserID, iUserData0, iUserData1);
        }
    }

    /// <summary>
    /// 转盘单元格信息
    /// </summary>
    public class TurnTableNode : BasePacker, ISelfSize
    {
        /// <summary>
        /// The 49-byte description buffer is counted in _SIZE below, so changing this length needs
        /// _SIZE changed too.
        /// </summary>
        const int PRISE_LEN = 49;
        public int iCellID, iIconID, iFlagID, iPriseType, iPriseSubType, iPriseNum, iUserData;

        private byte[] strPriseDes = new byte[PRISE_LEN];  

        /// <summary>
        /// Returns the constant, so every cell reports 77 bytes whatever its description holds.
        /// </summary>
        public int GetSize()
        {
            return _SIZE;
        }

        /// <summary>
        /// Seven ints are read first, then the 49-byte description: 7*4 + 49 = 77, which is the
        /// value of _SIZE.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iCellID);
            unpackField(ref iIconID);
            unpackField(ref iFlagID);
            unpackField(ref iPriseType);
            unpackField(ref iPriseSubType);
            unpackField(ref iPriseNum);
            unpackField(ref iUserData);
            unpackField(strPriseDes);
        }

        public string PriseDes
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strPriseDes);
            }
            // Encoded text longer than 49 bytes makes CopyTo throw; shorter text keeps earlier
            // bytes past its end.
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strPriseDes, 0);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: iCellID={1}, iIconID={2}, iFlagID={3}, iPriseType={4}, iPriseSubType={5}, iPriseNum={6}, iUserData={7}, PriseDes={8}",
                base.ToString(), iCellID, iIconID, iFlagID, iPriseType, iPriseSubType, iPriseNum, iUserData, PriseDes);
        }

        public const int _SIZE = 77;
    }

    /// <summary>
    ///每天免费次数bit 0 - 6
    ///@see EM_FREE_DAY
    /// </summary>
    public class TurnTableFreeDays
    {   
        /// <summary>
        /// Bit set for days; each bit is tested independently.
        /// </summary>
        private int mValues;

        public TurnTableFreeDays(int values)
        {
            mValues = values;
        }

        /// <summary>
        /// Tests bit number day_num. For example, with mValues = 5 (binary 101), day_num 2 gives 1
        /// &lt;&lt; 2 = 4 and 5 &amp; 4 = 4, so the result is true, while day_num 1 gives 5 &amp; 2
        /// = 0, so it is false. C# masks an int shift count to its low five bits, so day_num 32
        /// tests the same bit as 0.
        /// </summary>
        public bool Contains(byte day_num)
        {
            return (mValues & (1 << day_num)) != 0;
        }

        /// <summary>
        /// Unlike the byte overload, this uses the enum's value itself as a mask rather than as a
        /// bit index, after narrowing it to a byte. It returns true when any of those mask bits is
        /// set in mValues.
        /// </summary>
        public bool Contains(EM_FREE_DAY day)
        {
            return (mValues & (byte)day) > 0;
        }
    }

    /// <summary>
    ///  每dim位含义：可用（为0）不可用（非0）
    ///   第0位：周日
    ///   第1位：周1
    ///   第2位：周2
    ///   第3位：周3
    ///   第4位：周4
    ///   第5位：周5
    ///   第6位：周6
    ///   此位不同游戏定义可能不同 
    ///   
    ///   具体含义如果与wpgame_msg_result_cell显示的错位，只需改此处枚举的解析值及wpgame_msg_result_cell的关联
    /// </summary>
    public class WPServer2_TurnTableDesc_Resp : HeadBodyTail<TurnTableNode>
    {
        const int INFO_LEN = 960;

        public int iUserID, iGameID, iFreeDay, iFetchCost, iTurnTableOn;
        public int iUserData0, iUserData1;

        private TurnTableFreeDays mFreeDays;

        /// <summary>
        /// Reads the inherited flag and item count first, then this message's seven ints, and
        /// finally the raw cell buffer that holds the TurnTableNode data.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(ref iUserID);
            unpackField(ref iGameID);
            unpackField(ref iFreeDay);
            unpackField(ref iFetchCost);
            unpackField(ref iTurnTableOn);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(buff);

            Debugger.LogBuff(buff, 0, 16);
        }

        /// @see EM_FREE_DAY
        public TurnTableFreeDays FreeDays
        {
            // Returns mFreeDays when it is set; otherwise it wraps the current iFreeDay in a new
            // object on each call, so the result reflects the value from the last unpack.
            get
            {
                if (mFreeDays != null) return mFreeDays;
                return new TurnTableFreeDays(iFreeDay);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iGameID={2}, iFreeDay={3}, iFetchCost={4}, iTurnTableOn={5} iUserData0={6}, iUserData1={7}", 
                base.ToString(), iUserID, iGameID, iFreeDay, iFetchCost, iTurnTableOn ,iUserData0, iUserData1);
        }

        public const int _SIZE = 990;
    }



    /// <summary>
    /// 防刷控制请求
    /// </summary>
    public class WPServer2_Moblie_UserQueue : BasePacker
    {
        /// <summary>
        /// One byte for the queue flag plus two 4-byte ints, as the 1 + 8 sum shows.
        /// </summary>
        public const int _SIZE = 1 + 8;
        public bool bIsQueue;
        /// <summary>
        /// 标识此请求的来源, EM_FIGH_LAND_FROM 
        /// </summary>
        public int iUserData0;
        public int iUserData1;

        /// <summary>
        /// The flag is packed before the ints; the order here sets the body layout.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(bIsQueue);
            packField(iUserData0);
            packField(iUserData1);
        }

        public WPServer2_Moblie_UserQueue() { }

        public WPServer2_Moblie_UserQueue(bool isQueue, int userData0 = 0, int userData1 = 0)
        {
            this.bIsQueue = isQueue;
            this.iUserData0 = userData0;
            this.iUserData1 = userData1;
        }

        public override string ToString()
        {
            return string.Format("{0}: bIsQueue={1}, iUserData0={2}, iUserData1={3}", base.ToString(), bIsQueue, iUserData0, iUserData1);
        }
    }

    /// <summary>
    /// 防刷操作响应
    /// </summary>
    public class WPServer2_Moblie_UserQueue_Resp : BasePacker
    {
        /// <summary>
        /// Three 4-byte ints, 12 bytes.
        /// </summary>
        public const int _SIZE = 4 * 3;
        public int iResult;
        public int iUserData0;
        public int iUserData1;

        protected override void unpackMsgBody()
        {
            unpackField(ref iResult);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
        }

        /// <summary>
        /// Only iResult == 0 counts as success. ToString prints the raw code next to this flag.
        /// </summary>
        public bool Success
        {
            get { return iResult == 0; }
        }

        public override string ToString()
        {
            return string.Format("{0}: iResult={1}({2}), iUserData0={3}, iUserData1={4}", base.ToString(), iResult, Success, iUserData0, iUserData1);
        }
    }
    #endregion

    #endregion
    //分享领取礼包

    #region 商城协议
    /// <summary>
    /// 开始购买的请求
    /// </summary>
    public class WPServer2_ShopBuyYingYongBaoReq : BasePacker
    {
        /// <summary>
        /// The id, carrier, version, user buffer, four ints and extension text add up to 4 + 32 +
        /// 32 + 768 + 16 + 128 = 980 bytes.
        /// </summary>
        public const int _SIZE = 4 + 32 + 32 + 768 + 4 * 4 + 128;

        private const int BUFF_LEN = 768;
        private const int EXTEND_LEN = 128;

        //购买物品id 
        public int id;
        //购买物品运营商信息
        private byte[] strCarrier = new byte[32]; 
        //购买物品版本信息 
        private byte[] strVersion = new byte[32];   
        //用户自定义数据 
        private byte[] strBuf = new byte[BUFF_LEN]; 
        //自定义数据大小 
        public int iUserData0;
        public int iUserData1;
        public int iUserData2;
        public int iUserData3;
        private byte[] strExtendInfo = new byte[EXTEND_LEN];

        public WPServer2_ShopBuyYingYongBaoReq(){ }

        /// <summary>
        /// 购买物品的请求
        /// </summary>
        /// <param name="shopUnitId">购买物品id</param>
        /// <param name="carrier">购买物品运营商信息</param>
        /// <param name="version">购买物品版本信息 </param>
        /// <param name="buf">用户自定义数据 </param>
        public WPServer2_ShopBuyYingYongBaoReq(int shopUnitId, string carrier, string version, string buf, int userdata0 = 0, int userdata1 = 0, int userdata2 = 0, int userdata3 = 0, string extendInfo = "")
        {
            // Every text argument goes through its setter. Carrier and version must each encode to
            // at most 32 bytes, buf to at most 768 and extendInfo to at most 128, or CopyTo
            // throws.
            id = shopUnitId;
            this.Carrier = carrier;
            this.Version = version;
            this.Buf = buf;
            iUserData0 = userdata0;
            iUserData1 = userdata1;
            iUserData2 = userdata2;
            iUserData3 = userdata3;
            this.ExtendInfo = extendInfo;
        }
       
        /// <summary>
        /// Packs the id, three text buffers, four ints and then the extension buffer. The ints sit
        /// between the buffers, so the body is not grouped by type.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(id);
            packField(strCarrier);
            packField(strVersion);
            packField(strBuf);
            packField(iUserData0);
            packField(iUserData1);
            packField(iUserData2);
            packField(iUserData3);
            packField(strExtendInfo);
        }

        public string Carrier
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strCarrier);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strCarrier, 0);
            }
        }

        public string Version
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strVersion);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strVersion, 0);
            }
        }

        /// <summary>
        /// Encoded text over 768 bytes makes CopyTo throw; shorter text leaves earlier bytes after
        /// its end in place.
        /// </summary>
        public string Buf
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strBuf);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strBuf, 0);
            }
        }

        public string ExtendInfo
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strExtendInfo);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strExtendInfo, 0);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: id={1}, Carrier={2}, Version={3}, Buf={4}, iUserData0={5}, iUserData1={6}, iUserData2={7}, iUserData3={8}, ExtendInfo={9}",
                base.ToString(), id, Carrier, Version, Buf, iUserData0, iUserData1, iUserData2, iUserData3, ExtendInfo);
        }
    }
    //商城协议结束
    #endregion

    #region 广告射出
    public class WPServer_Notice_AD_Req : BasePacker
    {
        //4*4+50 == 66
        public const int _SIZE = 66;

        //玩家id
        public int iUserID;
        //游戏id
        public int iGameID;
        //版本号 
        public int iVersion;
        //透传数据 
        public int iUserData;
        //tgid 
        private byte[] strTGID = new byte[50]; 

        /// <summary>
        /// Four ints come first, then the 50-byte TGID buffer, for 4*4 + 50 = 66 bytes.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iVersion);
            packField(iUserData);
            packField(strTGID);
        }

        /// <summary>
        /// Encoded text over 50 bytes makes CopyTo throw.
        /// </summary>
        public string TGID
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strTGID);
            }
            set
            {
                Utils.Utf8StringToUtf8Bytes(value).CopyTo(strTGID, 0);
            }
        }
       
        /// <summary>
        /// The argument order differs from the packing order: tgid is the first argument but is
        /// packed last.
        /// </summary>
        public WPServer_Notice_AD_Req(string tgid, int userId, int gameId, int version, int data = 0)
        {
            iUserID = userId;
            iGameID = gameId;
            iVersion = version;
            iUserData = data;
            TGID = tgid;
        }

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iGameID={2}, iVersion={3}, iUserData={4}, TGID={5}", base.ToString(), iUserID, iGameID, iVersion, iUserData, TGID);
        }
    }

    /// <summary>
    /// 广告单元
    /// </summary>
    public class ADUnit : BasePacker, ISelfSize
    {
        /// <summary>
        /// 448 equals the 32 * 14 term in _SIZE; the two need to change together.
        /// </summary>
        const int AD_LEN = 448;
        public int adID, picID, iUserData1;

        private byte[] strUrl = new byte[AD_LEN];

        /// <summary>
        /// Returns the constant 460 (4*3 + 448) for every ad unit.
        /// </summary>
        public int GetSize()
        {
            return _SIZE;
        }

        /// <summary>
        /// Three ints are read before the 448-byte URL buffer.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref adID);
            unpackField(ref picID);
            unpackField(ref iUserData1);
            unpackField(strUrl);
        }

        /// <summary>
        /// 跳转url
        /// </summary>
        public string Url
        {
            // There is no setter because ad units are only unpacked.
            get
            {
                return Utils.Utf8BytesToUtf8String(strUrl);
            }
        }


        public override string ToString()
        {
            return string.Format("{0}: adID={1}, picID={2}, iUserData1={3}, Url={4}", base.ToString(), adID, picID, iUserData1, Url);
        }

        public const int _SIZE = 4 * 3 + 32 * 14;
    } 
    /// <summary>
    /// 广告响应
    /// </summary>
    public class WPServer_AdResp : HeadBodyTail<ADUnit>
    {
        /// <summary>
        /// Reads only the inherited flag, item count and raw item buffer. Unlike the turntable
        /// description response, there are no header fields in between.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(buff);
        }

        public const int _SIZE = 1026;

        
        /// <summary>
        /// Adds nothing to the base text except a trailing space.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ", base.ToString());
        }
    }


    public class WPServer_NoticeADClick : BasePacker
    {
        public const int _SIZE = 3 * 4;//iUserID(4) + iGameID(4) + iAdID(4)

        public int iUserID;
        public int iGameID;
        public int iAdID;


        /// <summary>
        /// Three 4-byte ints are packed in the order that _SIZE lists them.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iUserID);
            packField(iGameID);
            packField(iAdID);
        }

        //和使用默认构造
        public WPServer_NoticeADClick() { }

        /// <summary>
        /// Sets all three packed fields. The empty constructor leaves them at zero.
        /// </summary>
        public WPServer_NoticeADClick(int userId, int gameId, int adId)
        {
            iUserID = userId;
            iGameID = gameId;
            iAdID = adId;
        }

        public override string ToString()
        {
            return string.Format("{0}: iUserID={1}, iGameID={2}, iAdID={3}", base.ToString(), iUserID, iGameID, iAdID);
        }
    }

    #endregion
    //广告射出

    #region 比赛报名 通用消息

    public class WmMsgs
    {
        /// <summary>
        /// The message IDs below are byte constants, so each must stay within 0 to 255. They are
        /// not contiguous: no constant takes 51 or 61, and the 80s entries are listed after 88.
        /// </summary>
        public const byte WMATCH_SERVER_MSG = 7;  //报名业务通用消息

        //消息ID定义
        public const byte MATCH_MSG_MATCHENTRY_REQ  = 32; //请求比赛报名 MatchEntryReq  - 消息定义
        public const byte MATCH_MSG_MATCHENTRY_LIST_RESP = 33; //比赛报名列表响应 MatchEntryListResp - 消息定义
        public const byte MATCH_MSG_MATCHENTRY_DETAIL_REQ = 34; //请求比赛报名详情 MatchDetailReq - 消息定义

        public const byte MATCH_MSG_MATCHENTRY_DETAIL_RESP = 35;  //比赛报名详情响应 MatchDetailResp - 消息定义
        public const byte MATCH_MSG_MATCHENTRY_ACT_REQ = 36;  //请求比赛报名操作 MatchEntryAct - 消息定义
        public const byte MATCH_MSG_MATCHENTRY_ACT_RESP = 37;  //比赛报名NTF MatchEntryNtf - 消息定义
        public const byte MATCH_MSG_PUSHUIMSG = 38;  //请求PushUIMsg MatchPushUIMsgList - 消息定义
        public const byte MATCH_MSG_PUSHUIMSG_UPDATE = 39;  //请求PushUIMsg MatchPushUIMsgList - 消息定义
        public const byte MATCH_MSG_RANK_REQ = 40;  //排行榜列表请求 MatchRankListReq - 消息定义
        public const byte MATCH_MSG_RANK_RESP = 41;  //排行榜列表NTF MatchRankListResp - 消息定义
        public const byte MATCH_MSG_REQ_CLIENT_LOGIN_GS = 42;  //请求gs进行登录 MatchReqClientLoginGS - 消息定义
        public const byte MATCH_MSG_AWARDROOM_REQ = 43;  //请求荣誉室(排行榜奖章)数据 MatchRankListReq - 消息定义
        public const byte MATCH_MSG_AWARDROOM_LIST_RESP = 44;  //荣誉室列表响应 RankRoomListResp - 消息定义

        public const byte MATCH_MSG_AWARDROOM_PICKUP = 45;  //请求领取荣誉室(排行榜奖章)数据 MatchAwardRoomPickUp - 消息定义
        public const byte MATCH_MSG_AWARDROOM_PICKUP_BAG = 46;  //请求领取荣誉室(背包)的奖章 MatchAwardRoomPickUpBag - 消息定义
        public const byte MATCH_MSG_AWARDROOM_PICKUP_RESP = 47;  //领取荣誉室奖章请求响应 MatchAwardRoomPickUpResp - 消息定义

        public const byte MATCH_MSG_RANK_UPDATE = 48;  //排行榜实时列表数据 MatchRankListUpdate - 消息定义
        public const byte MATCH_MSG_MATCH_CUTRETURN = 49;  //切磋返回信息 (仅用于复赛之后的切磋 预赛切磋不会收到此消息) MatchCutReturn - 消息定义

        public const byte MATCH_MSG_MATCHENTRY_RULE_RESP = 50;  //比赛规则 MatchRuleResp - 消息定义

        public const byte MATCH_MSG_MATCHENTRY_SUB_REQ  = 52; //预赛报名列表 SubMatchReq - 消息定义
        public const byte MATCH_MSG_MATCHENTRY_SUB_RESP = 53; //预赛报名列表 SubMatchResp - 消息定义

        public const byte MATCH_MSG_AWARDROOM_REQ2 = 54;  //请求荣誉室(支持年月版) AwardRoomReq - 消息定义
        public const byte MATCH_MSG_AWARDROOM_LIST_RESP2 = 55;  //荣誉室列表响应(支持年月版) RankRoomListResp - 消息定义

        public const byte MATCH_MSG_PICPASS_LIST = 56;  //通行证图片地址 MatchPicPassResp - 消息定义

        public const byte MATCH_MSG_MATCHENTRYTOP_REQ = 57;  //置顶赛事列表 MatchEntryTopReq - 消息定义
        
        public const byte MATCH_MSG_MATCHENTRYTOP_LIST_RESP = 58;  //置顶赛事列表 MatchEntryTopResp - 消息定义

        public const byte MATCH_MSG_MATCHENTRYSUB_LIST_RESP2 = 59;  //预赛赛事列表 MatchEntryReqSub2 - 消息定义
        public const byte MATCH_MSG_MATCHENTRY_DETAIL_REQ2 = 60;  //比赛详情请求 MatchEntryReq2 - 消息定义

        public const byte MATCH_MSG_MATCHENTRY_RULE_RESP2 = 62;  //比赛规则(MATCH_MSG_MATCHENTRY_RULE_RESP后服务器返回)

        public const byte MATCH_MSG_MATCHENTRYSTATS_QUERY = 63;  //请求gs查询比赛详情的完整数据 MatchEntryStatsReq - 消息定义
        public const byte MATCH_MSG_MATCHENTRYSTATS_LIST_RESP = 64;  //比赛单个用户报名人数列表 MatchEntryStatsRes - 消息定义

        public const byte MATCH_MSG_USERSIGNUP_INFOEX = 88;  //用户报名信息N.T.F MatchUserSignUpInfoNTF - 消息定义

        public const byte MATCH_MSG_MATCHCITYCONFIG_LIST = 80;  //服务器返回各城市配置信息 MatchCityConfigListResp - 消息定义
        
        public const byte MATCH_MSG_USERSIGNUP_INFO = 81;  //(野赛)用户报名状态N.T.F - 消息定义
        public const byte MATCH_MSG_USERSIGNUP_INFO_UPDATE_RET = 82;  //(野赛)报名信息更新N.T.F - 消息定义
        public const byte MATCH_MSG_HONNORROOM_REQ = 83; //请求荣誉室N.T.F MatchHonnorRoomReq - 消息定义
        public const byte MATCH_MSG_HONNORROOM_LIST_RESP = 84; //荣誉室列表响应N.T.F MatchHonnorRoomListResp - 消息定义

        #region 长度定义
        /// <summary>
        /// Shared buffer lengths for match message text fields.
        /// </summary>
        public const int ID_MATCH_LEN_16 = 16;
        public const int ID_MATCH_LEN_32 = 32;
        public const int ID_MATCH_LEN_64 = 64;
        //特殊
        public const int ID_MATCH_LEN_49 = 49;
        public const int ID_MATCH_LEN_128 = 128;
        public const int ID_MATCH_LEN_256 = 256;
        public const int ID_MATCH_LEN_512 = 512;
        public const int ID_MATCH_LEN_768 = 768;
        public const int ID_MATCH_LEN_1000 = 1000;
        #endregion
    }
    #endregion

    #region 城牛自定义消息

    #region GameConfig
    public class PythonMsg
    {   
        /// <summary>
        /// A uint ID, the same width as PythonMsgHead.MsgID.
        /// </summary>
        public const uint ID_GAME_CONFIG = 5439489U; //上报游戏配置信息
    }

    public class PythonMsgHead : BasePacker
    {
        /// <summary>
        /// Two 4-byte uint fields, msg_size then MsgID.
        /// </summary>
        public const int _SIZE = 8;
        public uint msg_size;//包括自定义消息的长度
        public uint MsgID;

        /// <summary>
        /// The setter stores the given total minus size_offset, so setting 100 stores 96. The
        /// getter returns the stored value without adding the offset back, so reading after setting
        /// 100 gives 96. A value below 4 goes negative before the uint cast and wraps to a large
        /// number.
        /// </summary>
        public int MsgSize
        {
            get { return (int)msg_size; }
            set
            {
                msg_size = (uint)(value - size_offset);
            }
        }

        /// <summary>
        /// This is 4, the width of msg_size, which the setter leaves out of the stored size.
        /// </summary>
        static int size_offset = sizeof(UInt32);//msg_size本身的长度

        /// <summary>
        /// Pack and unpack use the same two-field order, so a header packed here reads back the
        /// same way.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(msg_size);
            packField(MsgID);
        }
        protected override void unpackMsgBody()
        {
            unpackField(ref msg_size);
            unpackField(ref MsgID);
        }

        public override string ToString()
        {
            // Shows the size both in decimal and as eight hex digits; the ID is shown in hex only.
            return string.Format("{0}: MsgSize={1}(0x{2:X8}), MsgId=0x{3:X8}", base.ToString(), MsgSize, MsgSize, MsgID);
        }
    }
    #endregion GameConfig


    #endregion 城牛自定义消息
    #region 通行证开门
    /// <summary>
    /// Adds nothing to MsgUnknownPacker. Both constructors only forward; the second passes the main
    /// and sub IDs, the custom flag and idRes through unchanged.
    /// </summary>
    public class MsgTemplateGame : MsgUnknownPacker
    {
        public MsgTemplateGame() { }
        public MsgTemplateGame(byte idMain, byte idSub, bool isCustomed, uint idRes) : base(idMain, idSub, isCustomed, idRes) { }
    }
    #endregion 通行证开门
}
