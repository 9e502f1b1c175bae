/*
 * Defines fixed-layout request and reply messages for a game server: room entry, seat finding and
 * changes, player status notices, top-up hints, mail listing and pickup, and shop purchases. Each
 * class extends BasePacker. Requests override packMsgBody and write fields with packField, and
 * replies override unpackMsgBody and read them with unpackField. In both, the order of calls is
 * the wire order, and the _SIZE constants match the summed field widths. Text travels as
 * fixed-size UTF-8 byte arrays that properties convert through Utils, and integer codes are
 * exposed as enums by plain casts. Mail data nests: WPMailUnit keeps a raw buffer that UnitData
 * parses lazily into WPMailUnitData, which then reads variable-length text and a run of
 * WPAttachmentUnit records.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Eldeto.Common
{
    /// <summary>
    /// WPServer_GetWebSnReq 请求序列号
    /// </summary>
    public class WP_WPServerGetWebSnReq : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 4;
        /// 当前为0
        public int iReserved;
        /// <summary>
        /// Writes only the reserved int. That single 4-byte field is the whole body that _SIZE of 4
        /// describes.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iReserved);
        }

        public override string ToString()
        {
            // Appends the reserved value to the base text for logging.
            return string.Format("{0}: iReserved={1}", base.ToString(), iReserved);
        }
    }

    /// <summary>
    /// WPServer_GetWebSnResp 请求序列号响应
    /// </summary>
    public class WP_WPServerGetWebSnResp : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 37;

        /// <summary>
        /// 返回状态类型
        /// </summary>
        public enum RES_TYPE
	    {
            Success,        // 无错误，操作成功
            Error_NoMc,		// Memcache数据读取错误
            Error_McWrite,	// Memcache数据写入错误
	    }

        /// <summary>
        /// Raw result code from the wire. ResType casts it, so 0, 1 and 2 map to Success,
        /// Error_NoMc and Error_McWrite in declaration order, and any other value becomes an
        /// unnamed enum value without error.
        /// </summary>
        private int iRes;
        /// <summary>
        /// Thirty-three bytes of UTF-8 text. Together with the 4-byte iRes, this makes the 37 of
        /// _SIZE.
        /// </summary>
        private byte[] strWebSN = new byte[33];            // 废弃不用

        /// <summary>
        /// 响应结果
        /// </summary>
        public RES_TYPE ResType
        {
            get { return (RES_TYPE)iRes; }
        }

        /// <summary>
        /// 当前会话序列号
        /// </summary>
        public string WebSN
        {
            // Decodes the whole 33-byte buffer through Utils.Utf8BytesToUtf8String, which decides
            // how trailing zero bytes are treated.
            get { return Utils.Utf8BytesToUtf8String(strWebSN); }
        }

        /// <summary>
        /// The text buffer is read before the result code because that is the wire layout. Even
        /// though the text is marked unused, dropping this read would make iRes take the first four
        /// bytes of the text instead.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(strWebSN);
            unpackField(ref iRes);
        }

        public override string ToString()
        {
            return string.Format("{0}: iRes={1}({2}), webSN={3}", base.ToString(), iRes, ResType, WebSN);
        }

        /// <summary>
        /// Reports the raw result code as decimal text; for example, a reply with iRes 1 gives "1".
        /// </summary>
        public override string GetBuryingPointResult()
        {
            return iRes.ToString();
        }        
    }
    
    /// <summary>
    /// WPServerEnterRoomReq 进游戏大厅请求
    /// </summary>
    public class WPServer_EnterRoomReq : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 144;
        /// <summary>
        /// 玩家登陆地址 消息头，消息标志，当前为0
        /// </summary>
        public uint m_dwIP;
        /// <summary>
        /// 玩家登陆地址 消息头，消息标志，当前为0
        /// </summary>
        public uint m_dwPort;
        /// <summary>
        /// 消息头，游戏通用网关号 SUNSYSTEM_KERNEL
        /// </summary> 
        public ushort m_wGameID;
        /// <summary>
        /// 玩家ID，玩家流水号，MC共享资源可以统一标识每一个玩家
        /// </summary>
        public uint userID;
        /// <summary>
        /// 游戏ServerID，通过分组服务器或IP调度分开的同类游戏的ID号
        /// </summary>
        public uint serverID;
        /// <summary>
        /// 设备独立ID
        /// </summary>
        public uint userID_dynamic;
        /// <summary>
        /// 玩家名
        /// </summary>
        private byte[] name = new byte[49];
        /// <summary>
        /// 玩家密码
        /// </summary>
        private byte[] psw = new byte[33];
        /// <summary>
        /// 玩家头像ID
        /// </summary>
        public byte userLogo;
        /// <summary>
        /// 玩家序列号
        /// </summary>
        private byte[] bySerialNumberJY = new byte[16];
        /// <summary>
        /// 客户端版本 必须为V6
        /// </summary>
        public byte byClientVer;
        /// <summary>
        /// 游戏类别
        /// </summary>
        public ushort wSort;
        /// <summary>
        /// 玩家游戏权限，CLUB权限在此字段中体现
        /// </summary>
        public uint dwRight;
        /// <summary>
        /// 1为进入比赛房间，使用MatchAPP组件加入游戏
        /// </summary>
        public byte bRes1;
        /// <summary>
        /// 当前为0
        /// </summary>
        public byte bRes2;
        /// <summary>
        /// 当前为0
        /// </summary>
        public byte bRes3;
        /// <summary>
        /// 进入需要授权码的房间
        /// </summary>
        public byte bRes4;
        /// <summary>
        /// 当前为0
        /// </summary>
        public int iReserved2;
        /// <summary>
        /// 当前为0
        /// </summary>
        public int iReserved3;
        /// <summary>
        /// 当前为0
        /// </summary>
        public int iReserved4;

        private string PasswordInput;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WPServer_EnterRoomReq()
        {
            // Zeroes every numeric field and routes Name and Password through their setters. As a
            // result, psw ends up holding whatever MD5Helper.GetMD5Str produces for an empty
            // string, not the plain empty text.
            this.m_dwIP = 0;
            this.m_dwPort = 0;
            this.m_wGameID = 0;
            this.userID = 0;
            this.serverID = 0;
            this.userID_dynamic = 0;
            Name = "";
            Password = "";
            this.userLogo = 0;
            // Goes through the SerialNumberJY setter, which copies 16 zero bytes into the existing
            // array rather than replacing it, so the packed width stays 16.
            this.SerialNumberJY = new byte[16];
            this.byClientVer = 0;
            this.wSort = 0;
            this.dwRight = 0;
            this.bRes1 = 0;
            this.bRes2 = 0;
            this.bRes3 = 0;
            this.bRes4 = 0;
            this.iReserved2 = 0;
            this.iReserved3 = 0;
            this.iReserved4 = 0;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ip">玩家登陆地址 消息头，消息标志，当前为0</param>
        /// <param name="port">玩家登陆地址 消息头，消息标志，当前为0</param>
        /// <param name="gameId">游戏类型 消息头，游戏通用网关号 SUNSYSTEM_KERNEL</param>
        /// <param name="serverId">游戏ServerID，通过分组服务器或IP调度分开的同类游戏的ID号</param>
        /// <param name="userId">玩家ID，玩家流水号，MC共享资源可以统一标识每一个玩家</param>
        /// <param name="userId_dynamic">手机上获取本机的唯一设备识别码</param>
        /// <param name="name">玩家名</param>
        /// <param name="password">玩家密码</param>
        /// <param name="logoIndex">玩家头像ID</param>
        /// <param name="serialNum">玩家序列号</param>
        /// <param name="clientVer">客户端版本 必须为V6</param>
        /// <param name="sort">游戏类别</param>
        /// <param name="right">玩家游戏权限，CLUB权限在此字段中体现</param>
        public WPServer_EnterRoomReq(uint ip, uint port, ushort gameId, uint serverId, uint userId, 
           uint userId_dynamic, string name, string password, byte logoIndex, byte[] serialNum, 
            ushort sort, uint right, byte clientVer = 6)
        {
            // The constructor takes serverId before userId but assigns each to its matching field,
            // so callers must follow the parameter order, not the packing order.
            this.m_dwIP = ip;
            this.m_dwPort = port;
            this.m_wGameID = gameId;
            this.userID = userId;
            this.serverID = serverId;
            this.userID_dynamic = userId_dynamic;
            // Name must encode to at most 49 UTF-8 bytes. Password must be non-null because its
            // setter calls ToLower, and it stores the hash text rather than the plain password.
            Name = name;
            Password = password;
            this.userLogo = logoIndex;
            // serialNum must be non-null and at most 16 bytes, because the setter uses
            // Array.CopyTo into the fixed 16-byte field and CopyTo throws on longer input. A
            // shorter array leaves the remaining bytes of a new instance at zero.
            this.SerialNumberJY = serialNum;
            // clientVer is the last parameter and defaults to 6 when omitted.
            this.byClientVer = clientVer;
            this.wSort = sort;
            this.dwRight = right;
            this.bRes1 = 0;
            this.bRes2 = 0;
            this.bRes3 = 0;
            this.bRes4 = 0;
            this.iReserved2 = 0;
            this.iReserved3 = 0;
            this.iReserved4 = 0;
        }

        /// <summary>
        /// Writes fields in wire order. The widths are 4+4+2+4+4+4 bytes of ids, the 49-byte name,
        /// the 33-byte hash, 1 logo byte, 16 serial bytes, 1 version byte, 2 sort bytes, 4 right
        /// bytes, four single reserve bytes and three ints, for a total of 144 bytes, matching
        /// _SIZE. Changing any width or order shifts every later field.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(this.m_dwIP);
            packField(this.m_dwPort);
            packField(this.m_wGameID);
            packField(this.userID);
            packField(this.serverID);
            packField(this.userID_dynamic);
            packField(this.name);
            packField(this.psw);
            packField(this.userLogo);
            // The array width is fixed at 16 by its initializer, and the setter only copies into
            // it, so this field always packs as 16 bytes.
            packField(this.bySerialNumberJY);      // 注意这里只打包了16字节
            packField(this.byClientVer);
            packField(this.wSort);
            packField(this.dwRight);
            packField(this.bRes1);
            packField(this.bRes2);
            packField(this.bRes3);
            packField(this.bRes4);
            packField(this.iReserved2);
            packField(this.iReserved3);
            packField(this.iReserved4);
        }

        /// <summary>
        /// 玩家名称
        /// </summary>
        public string PasswordBox
        {
            set
            {
                // Encodes the value to UTF-8 and copies it into the 49-byte name buffer from index
                // 0, so it shares storage with Name.
                byte[] pswBuf = Utils.Utf8StringToUtf8Bytes(value);
                pswBuf.CopyTo(name, 0);
            }
            get
            {
                return Utils.Utf8BytesToUtf8String(name);
            }
        }
        /// <summary>
        /// 玩家名称
        /// </summary>
        public string Name
        {
            set
            {
                // Copies the UTF-8 form into the 49-byte buffer from index 0. Array.CopyTo throws
                // if the encoding is longer than 49 bytes, and a multibyte character can reach
                // that limit with fewer than 49 characters.
                byte[] pswBuf = Utils.Utf8StringToUtf8Bytes(value);
                pswBuf.CopyTo(name, 0);
            }
            get
            {
                // Decodes the full 49-byte buffer back to text through Utils.
                return Utils.Utf8BytesToUtf8String(name);
            }
        }

        /// <summary>
        /// 玩家密码，未加密的玩家密码，设置时内部自动转为MD5
        /// </summary>
        public string Password
        {
            set
            {
                // The plain text is kept only in this field; what gets packed is the hash text
                // copied into psw.
                PasswordInput = value;
                // Lowercases before hashing, so "Abc" and "abc" produce the same stored value. A
                // null value throws at ToLower. The resulting hash string is UTF-8 encoded and
                // copied into the 33-byte psw, and CopyTo throws if that encoding is longer than
                // 33 bytes.
                byte[] pswBuf = Utils.Utf8StringToUtf8Bytes(MD5Helper.GetMD5Str(value.ToLower()));
                pswBuf.CopyTo(psw, 0);
            }
            get
            {
                // Returns the stored hash text, not the password the setter received.
                return Utils.Utf8BytesToUtf8String(psw);
            }
        }

        /// <summary>
        /// 玩家MD5后密码
        /// </summary>
        public string PasswordMd5
        {
            set
            {
                // Stores an already hashed string as given, with no lowercasing or second hash, in
                // the same psw buffer that Password writes. Whichever of the two setters runs last
                // decides what is packed.
                byte[] pswBuf = Utils.Utf8StringToUtf8Bytes(value);
                pswBuf.CopyTo(psw, 0);
            }
            get
            {
                return Utils.Utf8BytesToUtf8String(psw);
            }
        }

        /// <summary>
        /// 设备序列号
        /// </summary>
        public byte[] SerialNumberJY
        {
            set
            {
                // Copies into the existing 16-byte array; a longer value makes CopyTo throw, and a
                // null value fails before any copy.
                value.CopyTo(bySerialNumberJY, 0);
            }
        }

        /// <summary>
        /// 进入房间时流程
        /// </summary>
        public EM_EnterRoomType EnterRoomType
        {
            set
            {
                // Stores the enum in bRes1, the byte the field note links to match-room entry. The
                // cast to byte keeps only the low 8 bits of the enum value.
                bRes1 = (byte)value;
            }
            get
            {
                return (EM_EnterRoomType)bRes1;
            }
        }

        /// <summary>
        /// 金钱数目（使用iReserved2）
        /// </summary>
        public int Money
        {
            // Money and BoxNumber both read and write iReserved2, so setting one changes the
            // other; ToString labels that slot Money(BoxNumber).
            set { iReserved2 = value; }
            get { return iReserved2; }
        }

        public int BoxNumber
        {
            set { iReserved2 = value; }
            get { return iReserved2; }
        }

        /// <summary>
        /// Prints "***" in place of both psw values so the hash text does not appear in logs, while
        /// Name is decoded and shown in full.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: " +
                "m_dwIP={1}, m_dwPort={2}, m_wGameID={3}, userID={4}, serverID={5}, userID_dynamic={6}, name={7}, " +
                "psw={8}({9}), userLogo={10}, bySerialNumberJY={11}, byClientVer={12}, wSort={13}, dwRight={14}, " +
                "EnterRoomType={15}, bRes2~4={16}/{17}/{18}, Money(BoxNumber)={19}, iReserved3={20}, iReserved4={21}",
                base.ToString(), m_dwIP, m_dwPort, m_wGameID, userID, serverID, userID_dynamic, Name,
                "***", "***", userLogo, Utils.BytesToString(bySerialNumberJY), byClientVer, wSort, dwRight, 
                EnterRoomType, bRes2, bRes3, bRes4, iReserved2, iReserved3, iReserved4);
        }    
    }

    /// <summary>
    /// WPServer_EnterRoomResp  进游戏大厅返回
    /// </summary>
    public class WPServer_EnterRoomResp : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 328;

        /// <summary>
        /// 服务器错误代码，0表示正常
        /// </summary>
        public int iRet;
        
        /// <summary>
        /// Eleven bytes of UTF-8 currency name. It is unpacked right after userID even though it is
        /// declared before it, so unpackMsgBody, not declaration order, defines the layout.
        /// </summary>
        private byte[] strMoneyName = new byte[11];
        /// <summary>
        /// 玩家流水
        /// </summary>
        public uint userID; 
        /// <summary>
        /// 房间内好象不需要，表示离开房间后是否返回大厅所需要的时间
        /// </summary>
        public short sReadyTimeOut;
        /// <summary>
        /// 当前房间系统消息中拥有比赛类消息
        /// </summary>
        public bool bPopMatchMsg;
        /// <summary>
        /// 每一局的台费，不用再也不用
        /// </summary>
        public int iTableGameFee;
        /// <summary>
        /// 精英分配置1
        /// </summary>
        public int iconfig1;   
        /// <summary>
        /// 精英分配置2
        /// </summary>
        public int iconfig2;
        /// <summary>
        /// 精英分配置3
        /// </summary>
        public int iconfig3;
        /// <summary>
        /// 精英分配置4
        /// </summary>
        public int iconfig4;
        /// <summary>
        /// 精英分配置5
        /// </summary>
        public int iconfig5;
        /// <summary>
        /// 精英分配置6
        /// </summary>
        public int iconfig6;
        /// <summary>
        /// 精英分配置7
        /// </summary>
        public int iconfig7;
        /// <summary>
        /// 精英分配置8
        /// </summary>
        public int iconfig8;  
        /// <summary>
        /// 玩家精英分
        /// </summary>
        public int iScore;  
        /// <summary>
        /// 玩家金钱数目
        /// </summary>
        public int eMoney;   
        /// <summary>
        /// 玩家游戏权限，CLUB权限在此字段中体现
        /// </summary>
        public uint dwRight;    
        /// <summary>
        /// 玩家总局数
        /// </summary>
        public int iTotal;   
        /// <summary>
        /// 玩家胜利局数
        /// </summary>
        public int iWin;  
        /// <summary>
        /// 玩家失败局数
        /// </summary>
        public int iLose;   
        /// <summary>
        /// 玩家逃跑次数
        /// </summary>
        public byte bRunAway; 
        /// <summary>
        /// 玩家断线次数
        /// </summary>
        public byte Cut;    
        /// <summary>
        /// 当前房间最低分
        /// </summary>
        public int iMinScore;   
        /// <summary>
        /// 当前房间下一级分
        /// </summary>
        public ushort wDifScore;  
        /// <summary>
        /// 玩家是否设置银行密码 1表示设置 0表示没有设置
        /// </summary>
        public byte bHasBankPsw;    
        /// <summary>
        /// 系统识别异常玩家 最大断线次数
        /// </summary>
        public byte bMaxCut; 
        /// <summary>
        /// 系统识别异常玩家 最大强退次数
        /// </summary>
        public byte bMaxRunAway;
        /// <summary>
        /// 玩家流通银行金钱数目 - 保险柜中的钱数
        /// </summary>
        public int eBankValue;    
        /// <summary>
        /// 玩家荣誉值
        /// </summary>
        public long i64Honour;    
        /// <summary>
        /// 玩家状态，或角色,role
        /// </summary>
        public int iRoomRole; 
        /// <summary>
        /// 断线返回类型,如果CutReturn==5时，表示玩家处于观战状态，是房间里的玩家没有离开。
        /// </summary>
        public byte bCutReturn;
        /// <summary>
        /// 登陆房间使用 标记当前加入大厅的比赛房间还是练习房，1练习房0比赛房
        /// </summary>
        public byte bRoomType;
        /// <summary>
        /// 登陆房间使用 0正常状态 1处于逃跑中，重新登陆的唯一特征
        /// </summary>
        public byte bState;  
        /// <summary>
        /// 处于逃跑状态下，暂存当前所在房间号，其他时候此字段均为0 - 唯一标志是bRes[1]=1
        /// </summary>
        public byte roomID;   
        /// <summary>
        /// 处于逃跑状态下，登陆时返回的上一个座位号
        /// </summary>
        public byte roomStation;    
        /// <summary>
        /// 玩家性别
        /// </summary>
        public byte bSex;     
        /// <summary>
        /// 玩家姓名
        /// </summary>
        private byte[] strName = new byte[49];       
        /// <summary>
        /// 玩家错误角色的角色说明
        /// </summary>
        private byte[] strRetInfo = new byte[128]; 
        /// <summary>
        /// 同一账号，在不同代理商(多个NVGS之间)共享数值，如果玩家在其它不相同的(参考wsvrid/wrank/wsort)的房间中，返回另一个房间号。
        /// </summary>
        public int iSvrID_InOtherGS; 
        /// <summary>
        /// 对于比赛房，此字段有效，返回本滑动窗口中本桌的桌次，一般为最高属性，奖金多少，如果多个。
        /// 如果为1000以上的数值表示系统出错，找维护人员查找数据库mc及cfg数据
        /// </summary>
        public int eUD1;   
        /// <summary>
        /// 对于比赛房，此字段有效,相当于本滑动窗口的起始桌号，从0开始为第1桌
        /// </summary>
        public int eUD2; 
        /// <summary>
        /// 比赛房prize.cfg 中fileSerial,决定加载哪个配制文件
        /// </summary>
        public int eUD3;   
        /// <summary>
        /// 当前为0
        /// </summary>
        public int eUD4; 
        /// <summary>
        /// 当前为0
        /// </summary>
        public int eUD5; 
        /// <summary>
        /// 当前为0
        /// </summary>
        public int eUD6;  
        /// <summary>
        /// 当前为0
        /// </summary>
        public int eUD7;  
        /// <summary>
        /// 当前为0
        /// </summary>
        public int eUD8;

        /// <summary>
        /// Reads fields in wire order. The widths are 4 iRet, 4 userID, 11 money name, 2 timeout, 1
        /// bool, 4 fee, 32 for iconfig1–8, 6 ints of score data, 2 single bytes, 4, 2, three bytes,
        /// 4, 8 honour, 4 role, six bytes, 49 name, 128 info and nine ints. Together they reach the
        /// 328 of _SIZE only if the bool occupies one byte.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref this.iRet);
            unpackField(ref this.userID);
            unpackField(strMoneyName);
            unpackField(ref this.sReadyTimeOut);
            // The only bool in this reply. The 328-byte total assumes unpackField consumes one
            // byte for it.
            unpackField(ref this.bPopMatchMsg);
            unpackField(ref this.iTableGameFee);
            unpackField(ref this.iconfig1);
            unpackField(ref this.iconfig2);
            unpackField(ref this.iconfig3);
            unpackField(ref this.iconfig4);
            unpackField(ref this.iconfig5);
            unpackField(ref this.iconfig6);
            unpackField(ref this.iconfig7);
            unpackField(ref this.iconfig8);
            unpackField(ref this.iScore);
            unpackField(ref this.eMoney);
            unpackField(ref this.dwRight);
            unpackField(ref this.iTotal);
            unpackField(ref this.iWin);
            unpackField(ref this.iLose);
            unpackField(ref this.bRunAway);
            unpackField(ref this.Cut);
            unpackField(ref this.iMinScore);
            unpackField(ref this.wDifScore);
            unpackField(ref this.bHasBankPsw);
            unpackField(ref this.bMaxCut);
            unpackField(ref this.bMaxRunAway);
            unpackField(ref this.eBankValue);
            // The only 8-byte field here. Reading it as a narrower type would misalign iRoomRole
            // and everything after it.
            unpackField(ref this.i64Honour);
            unpackField(ref this.iRoomRole);
            unpackField(ref this.bCutReturn);
            unpackField(ref this.bRoomType);
            unpackField(ref this.bState);
            unpackField(ref this.roomID);
            unpackField(ref this.roomStation);
            unpackField(ref this.bSex);
            // Name and error-text buffers are read back to back (49 then 128 bytes), before the
            // nine trailing ints.
            unpackField(strName);
            unpackField(strRetInfo);
            unpackField(ref iSvrID_InOtherGS);
            unpackField(ref eUD1);
            unpackField(ref eUD2);
            unpackField(ref eUD3);
            unpackField(ref eUD4);
            unpackField(ref eUD5);
            unpackField(ref eUD6);
            unpackField(ref eUD7);
            unpackField(ref eUD8);
        }

        /// <summary>
        /// 错误代码
        /// </summary>
        public EM_ERR_ENTER_ROOM FlagError
        {
            // Casts iRet directly. Success compares that cast against EM_ERR_ENTER_ROOM.Success,
            // so a code with no named member still casts without error and simply is not Success.
            get { return (EM_ERR_ENTER_ROOM)this.iRet; }
        }

        /// <summary>
        /// 错误代码
        /// </summary>
        public bool Success
        {
            get { return this.FlagError == EM_ERR_ENTER_ROOM.Success; }
        }

        /// <summary>
        /// 房间类型
        /// </summary>
        public EM_ROOM_TYPE RoomType
        {
            // Casts the raw bRoomType byte. IsMatchRoom and IsBox each test one member, so a room
            // type that matches neither makes both false.
            get { return (EM_ROOM_TYPE)this.bRoomType; }
        }

        /// <summary>
        /// 是否比赛房
        /// </summary>
        public bool IsMatchRoom
        {
            get { return RoomType == EM_ROOM_TYPE.MATCH; }
        }

        /// <summary>
        /// 是否宝箱类联赛房间
        /// </summary>
        public bool IsBox
        {
            get { return RoomType == EM_ROOM_TYPE.BOX; }
        }

        /// <summary>
        /// 宝箱数量(仅宝箱类联赛又间有效)
        /// </summary>
        public int BoxNumber
        {
            // BoxNumber and MinMoney reuse eUD1 and eUD2. The getters make no room-type check, so
            // they return those ints for any room, and only their notes limit the meaning to box
            // rooms.
            get { return eUD1; }
        }

        /// <summary>
        /// 最低豆数(仅宫箱类联赛房间有效)
        /// </summary>
        public int MinMoney
        {
            get { return eUD2; }
        }

        /// <summary>
        /// 角色名称
        /// </summary>
        public string Name
        {
            // Decodes the 49-byte name buffer through Utils. RetInfo and MoneyName below do the
            // same for their 128-byte and 11-byte buffers.
            get { return Utils.Utf8BytesToUtf8String(strName); }
        }
        /// <summary>
        /// 角色错误说明
        /// </summary>
        public string RetInfo
        {
            get { return Utils.Utf8BytesToUtf8String(strRetInfo); }
        }
        /// <summary>
        /// 货币名称
        /// </summary>
        public string MoneyName
        {
            get { return Utils.Utf8BytesToUtf8String(strMoneyName); }
        }
        /// <summary>
        /// 玩发状态(角色名称)
        /// </summary>
        public EM_PlayerStatus PlayerStatus
        {
            // Casts the 4-byte iRoomRole to EM_PlayerStatus. CutReturnType below casts the single
            // byte bCutReturn, where the field note marks 5 as spectating.
            get { return (EM_PlayerStatus)this.iRoomRole; }
        }
        /// <summary>
        /// 断线处理返回值
        /// </summary>
        public EM_CUT_RETURN_TYPE CutReturnType
        {
            get { return (EM_CUT_RETURN_TYPE)this.bCutReturn; }
        }

        public override string ToString()
        {
            // Prints each raw code next to its enum name, so codes with no named member can still
            // be identified in logs.
            return string.Format("{0}: iRet={1}({2}), userID={3}, MoneyName={4}, sReadyTimeOut={5}, bPopMatchMsg={6}, " +
                "iTableGameFee={7}, iconfig1={8}, iconfig2={9}, iconfig3={10}, iconfig4={11}, iconfig5={12}, " +
                "iconfig6={13}, iconfig7={14}, iconfig8={15}, iScore={16}, eMoney={17}, dwRight={18}, " +
                "iTotal={19}, iWin={20}, iLose={21}, bRunAway={22}, Cut={23}, iMinScore={24}, wDifScore={25}, " +
                "bHasBankPsw={26}, bMaxCut={27}, bMaxRunAway={28}, eBankValue={29}, i64Honour={30}, iRoomRole={31}({32}), " +
                "bCutReturn={33}({34}), RoomType={35}, bState={36}, roomID={37}, roomStation={38}, bSex={39}, Name={40}, " +
                "RetInfo={41}, iSvrID_InOtherGS={42}, eUD1(BoxNumber)={43}, eUD2(MinMoney)={44}, eUD3={45}, eUD4={46}, " +
                "eUD5={47}, eUD6={48}, eUD7={49}, eUD8={50}",
                base.ToString(), iRet, FlagError, userID, MoneyName, sReadyTimeOut, bPopMatchMsg, 
                iTableGameFee, iconfig1, iconfig2, iconfig3, iconfig4, iconfig5,
                iconfig6, iconfig7, iconfig8, iScore, eMoney, dwRight,
                iTotal, iWin, iLose, bRunAway, Cut, iMinScore, wDifScore,
                bHasBankPsw, bMaxCut, bMaxRunAway, eBankValue, i64Honour, iRoomRole, PlayerStatus,
                bCutReturn, CutReturnType, RoomType, bState, roomID, roomStation, bSex, Name,
                RetInfo, iSvrID_InOtherGS, eUD1, eUD2, eUD3, eUD4,
                eUD5, eUD6, eUD7, eUD8);
        }

        /// <summary>
        /// Returns iRet as decimal text, the same raw code that FlagError casts.
        /// </summary>
        public override string GetBuryingPointResult()
        {
            return iRet.ToString();
        }     
    }

    /// <summary>
    /// WP_WPServerFindAndHoldingSeat 寻找并坐下请求
    /// </summary>
    public class WP_WPServerFindAndHoldingSeat : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 16;
        /// 请求类型
        public byte byRequest;
        /// 房间编号
        public ushort byRoomID;
        /// 配座号
        public byte byRoomStationID;
        /// 指定玩家UserID
        public uint targetUserid;
        /// 保留，填0
        public int iReserved1;
        /// 保留，填0
        public int iReserved2;

        /// <summary>
        /// Packs 1 request byte, 2 bytes for byRoomID (a ushort despite its prefix), 1 station byte
        /// and three 4-byte ints, 16 bytes in all.
        /// </summary>
        protected override void packMsgBody()
        {
            this.packField(byRequest);
            this.packField(byRoomID);
            this.packField(byRoomStationID);
            this.packField(targetUserid);
            this.packField(this.iReserved1);
            this.packField(this.iReserved2);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="findSeatType">请求类型</param>
        /// <param name="roomId">房间编号</param>
        /// <param name="stationId">配座号</param>
        /// <param name="targetUserId">指定玩家UserID</param>
        public WP_WPServerFindAndHoldingSeat(
            EM_FIND_SEAT findSeatType,
            ushort roomId = 0,
            byte stationId = 0,
            uint targetUserId = 0)
        {
            // Stores the enum as one byte. Room, station and target default to 0 when only the
            // request type is given.
            byRequest = (byte)findSeatType;
            byRoomID = roomId;
            byRoomStationID = stationId;
            targetUserid = targetUserId;
            iReserved1 = 0;
            iReserved2 = 0;
        }

        /// <summary>
        /// 找座位请求
        /// </summary>
        public EM_FIND_SEAT FindSeatRequest
        {
            // The getter and setter share byRequest with the constructor, so they convert the same
            // byte in both directions.
            set { byRequest = (byte)value; }
            get { return (EM_FIND_SEAT)byRequest; }
        }

        public override string ToString()
        {
            return string.Format("{0}: byRequest={1}, byRoomID={2}, byRoomStationID={3}, targetUserid={4}, iReserved1={5}, iReserved2={6}",
                base.ToString(), byRequest, byRoomID, byRoomStationID, targetUserid, iReserved1, iReserved2);
        }
    }

    /// <summary>
    /// WP_WPServerRoomUserStatsChanged 通知房间中某玩家的状态变化
    /// </summary>
    public class WP_WPServerRoomUserStatsChanged : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 20; 
        /// 状态变化类型
        public byte bType;
        /// 状态发生变化的玩家
        public uint dwUserid;
        /// 房间编号
        public ushort dRoom;
        /// 房间里配置号
        public byte byRoomStation;
        /// 当前为0
        public int iReadyTimer;
        /// 当前为0
        public int iReserved1;
        /// 当前为0
        public int iReserved2;

        /// <summary>
        /// Reads 1+4+2+1+4+4+4 bytes, which is the 20 of _SIZE.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref bType);
            unpackField(ref dwUserid);
            unpackField(ref dRoom);
            unpackField(ref byRoomStation);
            unpackField(ref iReadyTimer);
            unpackField(ref iReserved1);
            unpackField(ref iReserved2);
        }

        /// <summary>
        /// 用户状态变化（断线之类的内部参数已经私有化）
        /// </summary>
        public EM_STATUS_CHANGE StatusChange
        {
            // Casts bType, so an unknown type byte still yields an enum value.
            get { return (EM_STATUS_CHANGE)this.bType; }
        }

        /// <summary>
        /// 是否发生了位置变化的类型
        /// </summary>
        public bool IsChangedRoomStation
        {
            get
            {
                // True only for WATCHER_TO_HOLDER and WATCHER_TO_NORMAL. Every other change type,
                // including codes with no named member, gives false.
                return (EM_STATUS_CHANGE.WATCHER_TO_HOLDER == StatusChange ||
						EM_STATUS_CHANGE.WATCHER_TO_NORMAL == StatusChange);
			}
		}

        public override string ToString()
        {
            return string.Format("{0}: bType={1}({2}), dwUserid={3}, dRoom={4}, byRoomStation={5}, iReadyTimer={6}, iReserved1={7}, iReserved2={8}",
                base.ToString(), bType, StatusChange, dwUserid, dRoom, byRoomStation, iReadyTimer, iReserved1, iReserved2);
        }
    }

    /// <summary>
    /// WP_WPServerWatcherSitDownReq 观察者转玩家-玩家请求(换座位请求）
    /// </summary>
    public class WP_WPServerWatcherSitDownReq : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 11;
        /// 房间号
        public ushort dRoom;
        /// 房间里的座位，根据0-7(/11)
        public byte byRoomStation;
        /// 当前为0
        public int iReserved1;
        /// 当前为0
        public int iReserved2;

        /// <summary>
        /// Packs 2 room bytes, 1 station byte and two ints, 11 bytes in all.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(dRoom);
            packField(byRoomStation);
            packField(iReserved1);
            packField(iReserved2);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="stationId">房间里的座位，根据0-7(/11)</param>
        /// <param name="roomId">房间号</param>
        public WP_WPServerWatcherSitDownReq(
            byte stationId,
            ushort roomId = 0)
        {
            // stationId comes first and is required, while roomId defaults to 0.
            dRoom = roomId;
            byRoomStation = stationId;
            iReserved1 = 0;
            iReserved2 = 0;
        }

        public override string ToString()
        {
            return string.Format("{0}: dRoom={1}, byRoomStation={2}, iReserved1={3}, iReserved2={4}",
                base.ToString(), dRoom, byRoomStation, iReserved1, iReserved2);
        }
    }

    /// <summary>
    /// WP_WPServerWatcherSitDownResp 观察者转玩家-玩家返回(换座位返回)
    /// </summary>
    public class WP_WPServerWatcherSitDownResp : BasePacker
    {      
        /// 数据包尺寸
        public const int _SIZE = 137;       
        /// 返回结果(服务器错误代码，0表示正常)
        private int iRes;
        /// 在线玩家UserID
        public uint dwUserid;
        /// 各种失败信息，以0结束
        private byte[] strFailInfo = new byte[129];

        /// <summary>
        /// Reads 4+4 bytes of ints followed by the 129-byte text buffer, 137 bytes in all.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iRes);
            unpackField(ref dwUserid);
            unpackField(strFailInfo);
        }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool Success
        {
            // True only when iRes is exactly 0. FlagRet exposes the same value as EM_SITDOWN_RET.
            get { return iRes == 0; }
        }

        /// <summary>
        /// 失败原因
        /// </summary>
        public string FailInfo
        {
            get { return Utils.Utf8BytesToUtf8String(strFailInfo); }
        }

        /// <summary>
        /// 返回结果
        /// </summary>
        public EM_SITDOWN_RET FlagRet
        {
            get { return (EM_SITDOWN_RET)iRes; }
        }

        public override string ToString()
        {
            // Formats iRes through FieldHelper.Result and pairs it with the enum name.
            return string.Format("{0}: iRes={1}({2}), dwUserid={3}, failInfo={4}",
                base.ToString(), FieldHelper.Result(iRes), FlagRet, dwUserid, FailInfo);
        }

        public override string GetBuryingPointResult()
        {
            // Returns iRes as decimal text.
            return iRes.ToString(); ;
        }       
    }

    /// <summary>
    /// WP_WPServerFastChareHint 快捷充值提示
    /// </summary>
    public class WP_WPServerFastChareHint : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 213;

        /// 需要快速充值的类型
        public enum EM_NOT_ENOUGH_TYPE
        {
            /// <summary>
            /// Values follow declaration order: 0 is GameEnd and 1 is ShotPay.
            /// </summary>
            GameEnd,	//比赛结束时
            ShotPay,    //打款时
        }
        /// 需要快速充值的类型
        public int iType;
        /// 现有金币
        public int curMoney;
        /// 需要金币
        public int needMoney;
        /// 附加参数1
        public int param1;
        /// 附加参数2
        public int param2;
        /// 提示信息
        private byte[] strInfo = new byte[193];

        /// <summary>
        /// Reads five 4-byte ints, then the 193-byte hint text, 213 bytes in all.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iType);
            unpackField(ref curMoney);
            unpackField(ref needMoney);
            unpackField(ref param1);
            unpackField(ref param2);
            unpackField(strInfo);
        }

        /// <summary>
        /// 需要快速充值的类型
        /// </summary>
        public EM_NOT_ENOUGH_TYPE NotEnoughType
        {
            // Casts iType, so 0 gives GameEnd, 1 gives ShotPay and other values give unnamed
            // members.
            get { return (EM_NOT_ENOUGH_TYPE)iType; }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Info
        {
            get { return Utils.Utf8BytesToUtf8String(strInfo); }
        }

        public override string ToString()
        {
            return string.Format("{0}: iType={1}({2}), curMoney={3}, needMoney={4}, param1={5}, param2={6}, info={7}",
                base.ToString(), iType, NotEnoughType, curMoney, needMoney, param1, param2, Info);
        }

        public override string GetBuryingPointResult()
        {
            // Returns the hint type code as text, not the money figures.
            return iType.ToString();
        }      
    }

    /// <summary>
    /// WP_WPServerMailQuery 请求邮件列表
    /// </summary>
    public class WPServer_MailQueryReq : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 8;
        /// 当前排版，为0
        public int iReserved1;
        /// 当前排版，为0
        public int iReserved2;

        /// <summary>
        /// Packs the two reserved ints, 8 bytes in all.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(iReserved1);
            packField(iReserved2);
        }
        //-----------------------------------
        public WPServer_MailQueryReq(int data1 = 0, int data2 = 0)
        {
            // Both values default to 0 and are packed as given.
            iReserved1 = data1;
            iReserved2 = data2;
        }
        public override string ToString()
        {
            return string.Format("{0}, iReserved1={1}, iReserved2={2}",
                base.ToString(), iReserved1, iReserved2);
        }
    }



    /// <summary>
    /// WP_WPServerMailQuery_MailAttachment 请求邮件列表 邮件附件单元
    /// </summary>
    public class WPAttachmentUnit : BasePacker, ISelfSize
    {
        /// 数据包尺寸
        public const int _SIZE = 13;
        /// 邮件附件数据序列号，当前0代号
        public byte _index;
        /// 邮件附件实际物品种类
        public byte _aType;
        /// 邮件附件物品标识内容 (ID或货币指标)
        public ushort _aId;
        /// 邮件附件物品实际个数
        public int _aNum;
        /// 邮件附件的图示图标地址 (当前未使用)
        public int _picId;
        /// 邮件附件的实时状态 (当前未使用)
        public byte _status;

        /// <summary>
        /// Always returns 13 regardless of content, which matches 1+1+2+4+4+1 bytes of fields.
        /// Through ISelfSize, every unit reports that same size.
        /// </summary>
        public int GetSize()
        {
            return _SIZE;
        }

        /// <summary>
        /// Reads the six fields in this order. _aId is 2 bytes and _aNum and _picId are 4 bytes
        /// each.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref _index);
            unpackField(ref _aType);
            unpackField(ref _aId);
            unpackField(ref _aNum);
            unpackField(ref _picId);
            unpackField(ref _status);
        }

        /// <summary>
        /// 邮件附件实际物品种类
        /// </summary>
        public eGameUnitType UnityType
        {
            // Casts the type byte to eGameUnitType without a range check.
            get { return (eGameUnitType)_aType; }
        }
  
        public override string ToString()
        {
            // Logs the raw fields; _aType is shown as its number, not through UnityType.
            return string.Format("{0}: _index={1}, _aType={2}, _aId={3}, _aNum={4}, _picId={5}, _status={6},",
               base.ToString(), _index, _aType, _aId, _aNum, _picId, _status);
        }
    }

    /// <summary>
    /// WP_WPServerMailQuery_MailData 请求邮件列表的邮件实体数据
    /// </summary>
    public class WPMailUnitData : ISelfSize
    {
        /// 邮件实体数据大小
        private int offset;
        /// 邮件标题长度
        private ushort mailTitleLen;
        /// 邮件标题，UTF-8编码
        private byte[] mailTitle;
        /// 邮件内容长度
        private ushort mailTextLen;
        /// 邮件内容字符，UTF-8编码
        private byte[] mailText;
        /// 邮件描述长度
        private ushort awardDescLen;
        /// 邮件描述字符，UTF-8编码
        private byte[] awardDesc;
        /// 后续附件个数限制为应用层最大保持8个附件
        private byte attachmentNum;
        /// 名邮件附件单元展示序列
        public List<WPAttachmentUnit> ListOfAttachments = new List<WPAttachmentUnit>();

        /// <summary>
        /// 返回任意时刻邮件数据展开体长度
        /// </summary>
        /// <returns></returns>
        public int GetSize()
        {
            //邮件附件大小
            return offset;
        }
         
        /// <summary>
        /// 邮件标题内容，UTF-8 解析后字符
        /// </summary>
        public string MailTitle
        {
            // Decodes the byte array filled by the parsing constructor. MailText and AwardDesc
            // below do the same for their own arrays.
            get { return Utils.Utf8BytesToUtf8String(mailTitle); }
        }

        /// <summary>
        /// 邮件内容 UTF-8编码解析后字符
        /// </summary>
        public string MailText
        {
            get { return Utils.Utf8BytesToUtf8String(mailText); }
        }

        /// <summary>
        /// 邮件描述 UTF-8编码解析后字符
        /// </summary>
        public string AwardDesc
        {
            get { return Utils.Utf8BytesToUtf8String(awardDesc); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public WPMailUnitData()
        { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data">邮件数据缓冲区</param>
        /// <param name="dataLen">邮件数据长度</param>
        public WPMailUnitData(byte[] data, int dataLen)
        {
            // offset starts at zero and is passed by ref to every helper, so each read continues
            // from the current position. After the attachments it holds the number of bytes
            // parsed, which GetSize returns.
            offset = 0;
            
            // Title, text and award description are read in this order, each into a length field
            // and a byte array passed by ref, so swapping these calls would shift the data.
            BasePacker.UnpackLenAndData(data, ref offset, ref mailTitleLen, ref mailTitle);
            BasePacker.UnpackLenAndData(data, ref offset, ref mailTextLen, ref mailText);
            BasePacker.UnpackLenAndData(data, ref offset, ref awardDescLen, ref awardDesc);

            // Parses attachments from the same buffer starting at the current offset, with dataLen
            // passed as the limit. The helper's list replaces the empty list from the field
            // initializer.
            ListOfAttachments = ItemsHelper.GetItemsWithCntVar<WPAttachmentUnit>(data, dataLen, ref offset);
        }

        public override string ToString()
        {
            // Prints each text with its length prefix in brackets, then the attachment count
            // field.
            string str = string.Format("{0}: [{1}]{2}, [{3}]{4}, [{5}]{6}, cnt={7}, ",
                base.ToString(),
                mailTitleLen, this.MailTitle,
                mailTextLen, this.MailText,
                awardDescLen, this.AwardDesc,
                attachmentNum);

            // Passes the prefix and the attachment list to FmtHelper to add each attachment's
            // text.
            return FmtHelper.ToString<WPAttachmentUnit>(str, ListOfAttachments, true);
        }
    }

    /// <summary>
    /// 用定长字符串作为另一个定长主体结构内数据段的容器类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class VarUnitDataContainer<T> : BasePacker where T : ISelfSize
    {
        /// <summary>
        /// 定长容器尺寸
        /// </summary>
        public const int _SIZE = 1000;

        /// <summary>
        /// 定长容器尺寸
        /// </summary>
        public virtual int GetSize()
        {
            // Virtual and returns 1000. WPMailUnit hides it with its own GetSize, which reports
            // bySize.
            return _SIZE;
        }

        /// <summary>
        /// 原始缓存
        /// </summary>
        protected byte[] buff = new byte[_SIZE];

        /// <summary>
        /// 邮件数据
        /// </summary>
        private T mUnitData = default(T);
        
        /// <summary>
        /// 邮件展开体
        /// </summary>
        public T UnitData
        {
            get 
            {
                // Builds the parsed object only once. Every later read returns the cached
                // instance, so buff must already be filled by unpacking; otherwise the object
                // parsed from the initial zero bytes stays cached.
                if (null == mUnitData)
                {
                    // Parses from the start of buff using BasePacker.CreateObject.
                    mUnitData = CreateObject<T >(buff, 0);
                }

                // The same instance is returned each time, so changes a caller makes to it are
                // seen by later readers.
                return mUnitData; 
            }
        }
    }

    /// <summary>
    /// 邮件实体数据结构
    /// </summary>
    public class WPMailUnit : VarUnitDataContainer<WPMailUnitData>, ISelfSize
    {
        /// 邮件实体数据大小
        public new const int _SIZE = 1000;
        /// 邮件变长数据段总长度
        public ushort bySize;
        /// 邮件唯一标志符号
        public long mailID;
        /// 邮件类型
        public byte mailType;
        /// 邮件创建时间
        public int createTime;
        /// 邮件实时状态
        public ushort mailStatus;
        /// 保留字段
        public int iReserved;

        /// <summary>
        /// 返回任意时刻邮件数据展开体长度
        /// </summary>
        /// <returns></returns>
        public new int GetSize()
        {
            //邮件附件大小
            return bySize;
        }

        /// <summary>
        /// Reads a 21-byte header (2+8+1+4+2+4) and then the inherited 1000-byte buff. Because the
        /// class restates ISelfSize, interface callers get bySize from GetSize, while a call
        /// through a VarUnitDataContainer reference reaches the base version and gets 1000.
        /// </summary>
        protected override void unpackMsgBody()
        {
            // bySize comes first on the wire and is what GetSize returns for this mail.
            unpackField(ref bySize);
            unpackField(ref mailID);
            unpackField(ref mailType);
            unpackField(ref createTime);
            unpackField(ref mailStatus);
            unpackField(ref iReserved);
            // Fills the buffer that UnitData later parses. This read has to happen before any
            // UnitData access.
            unpackField(buff);
        }

        public override string ToString()
        {
            // Reading UnitData here triggers the parse on first use, so logging an unpacked mail
            // also builds its cached body.
            var str = string.Format("{0}: bySize={1}, mailID={2}, mailType={3}, createTime={4}, status={5}, iReserved={6}, data={7}",
               base.ToString(), bySize, mailID, mailType, createTime, mailStatus, iReserved, this.UnitData);

            return str;
        }
    }

    /// <summary>
    /// WPServer_MailQueryResp 请求邮件列表结果
    /// </summary>
    public class WPServer_MailQueryResp : HeadBodyTail<WPMailUnit>
    {
        /// 数据包尺寸
        public new const int _SIZE = 1027;
        /// 是否存在新邮件
        private byte hasNew;

        /// <summary>
        /// 是否存在新邮件
        /// </summary>
        public bool HasNewMail
        {
            // Any non-zero byte counts as new mail, not only 1.
            get { return hasNew > 0; }
        }

        protected override void unpackMsgBody()
        {
            // bNum and flag are fields inherited from HeadBodyTail, and hasNew sits between them
            // and buff, so this is the layout order.
            unpackField(ref bNum);
            unpackField(ref flag);
            unpackField(ref hasNew);
            unpackField(buff);
        }
    }

    /// <summary>
    /// WP_WPServerMailPickup 请求收取邮件附件
    /// </summary>
    public class WPServer_MailPickupReq : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 528;
        /// 此次所收取的邮件ID
        public long llMailID;
        /// 当前保留位，没有任何意义
        public int iReserve1;
        /// 当前保留位，没有任何意义
        public int iReserve2;
        /// 玩家客户端IP地址
        private byte[] sUserAddr = new byte[512];

        /// <summary>
        /// Packs 8+4+4 bytes of ids and the 512-byte address buffer, 528 bytes in all.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(llMailID);
            packField(iReserve1);
            packField(iReserve2);
            packField(sUserAddr);
        }

        public WPServer_MailPickupReq(long mailId, string userAddr, int data1 = 0, int data2 = 0)
        {
            // The mail id is packed as given. The reserve ints default to 0.
            llMailID = mailId;
            iReserve1 = data1;
            iReserve2 = data2;
            // Goes through UserAddr, which encodes the text to UTF-8 and hands it to
            // Utils.ArrayCopy with the 512-byte buffer.
            this.UserAddr = userAddr;
        }

        /// <summary>
        /// 玩家客户端IP地址，UTF-8编码
        /// </summary>
        public string UserAddr
        {
            // Decodes the full 512-byte buffer through Utils.
            get { return Utils.Utf8BytesToUtf8String(sUserAddr); }
            set { Utils.ArrayCopy(Utils.Utf8StringToUtf8Bytes(value), sUserAddr); }
        }

        public override string ToString()
        {
            return string.Format("{0}: llMailID={1}, iReserve1={2}, iReserve2={3}, sUserAddr={4}",
                base.ToString(), llMailID, iReserve1, iReserve2, this.UserAddr);
        }
    }

    /// <summary>
    /// WP_WPServerMailPickup 请求收取邮件返回
    /// </summary>
    public class WPServer_MailPickupResp : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 209;
        /// 所收取邮件的ID 当收取成功则为该邮件ID，否则为0
        public long llMailID;
        /// 服务器错误代码，0表示正常
        public int iRes;
        /// 当收取失败时附件的序位
        public int iFailAttachmentIdx;
        /// 各种失败信息，以0结束
        private byte[] sErrorInfo = new byte[193];

        /// <summary>
        /// Reads 8+4+4 bytes, then the 193-byte error text, 209 bytes in all.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref llMailID);
            unpackField(ref iRes);
            unpackField(ref iFailAttachmentIdx);
            unpackField(sErrorInfo);
        }

        public EM_MAIL_PICKUP_RET Result
        {
            // Casts iRes, so unknown codes still produce an enum value.
            get { return (EM_MAIL_PICKUP_RET)this.iRes; }
        }

        public bool Success
        {
            // True only when the cast equals EM_MAIL_PICKUP_RET.Success.
            get { return EM_MAIL_PICKUP_RET.Success == this.Result; }
        }

        public string ErrorInfo
        {
            // Decodes the 193-byte error buffer.
            get { return Utils.Utf8BytesToUtf8String(sErrorInfo); }
        }

        public override string ToString()
        {
            return string.Format("{0}: iRes={1}({2}), llMailID={3}, iFailAttachmentIdx={4}, ErrorInfo={5}",
                base.ToString(), iRes, Result, llMailID, iFailAttachmentIdx, ErrorInfo);
        }

        public override string GetBuryingPointResult()
        {
            // Returns iRes as decimal text.
            return iRes.ToString();
        }      
    }

    /// <summary>
    /// WP_WPServerNewMailNotify 通知客户端接受新的邮件
    /// </summary>
    public class WPServer_NewMailNotify : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 1028;
        /// 收到新邮件的数量
        public int iNum;
        /// 实际收导致新邮件的数量结构体
        private byte[] strBuff = new byte[WPServer_MailQueryResp._SIZE - 3];

        /// <summary>
        /// Reads a 4-byte count and then strBuff, which is WPServer_MailQueryResp._SIZE minus 3, so
        /// 1027 − 3 = 1024 bytes, making 1028 in all.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref iNum);
            unpackField(strBuff);
        }

        public List<WPMailUnit> Items
        {
            // _SIZE − 4 = 1024, the length of strBuff. The helper runs on every read of Items, so
            // callers that loop over the mails should keep the returned list.
            get { return ItemsHelper.GetItemsWithCntVar<WPMailUnit>(iNum, strBuff, _SIZE - 4); }
        }

        public override string ToString()
        {
            // Reads Items, so logging parses the whole mail buffer again.
            return FmtHelper.ToString<WPMailUnit>(base.ToString(), Items, true);
        }
    }

    /// <summary>
    /// WP_WPServerMailRead 通知客户端读邮件
    /// </summary>
    public class WPServer_MailRead : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 12;
        /// 参数1
        private long llParam1;
        /// 参数2
        private int iParam2;

        /// <summary>
        /// llParam1 and iParam2 are private and never assigned in this class, so a new instance
        /// packs 12 zero bytes (8 + 4).
        /// </summary>
        protected override void packMsgBody()
        {
            packField(llParam1);
            packField(iParam2);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public WPServer_MailRead()
        {
        }

        public override string ToString()
        {
            // Logs both parameters after the base text.
            return string.Format("{0}: llParam1={1}, iParam2={2} ", base.ToString(), llParam1, iParam2);
        }
 
    }

    /// <summary>
    /// WP_WPServerShopBatchBuy 请求购买道具
    /// </summary>
    public class WPServer_ShopBatchBuyReq : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 48;
        /// 道具编号
        public int id;
        /// 道具数量
        public int num;
        /// 当前为0 (指定批量购买倍数)
        public int param1;
        /// 当前为0 (客户端序列号)
        public int param2;
        /// MC写入产生货币流水后的APP接货地址，作为流程报警查询。0结束，填入最长31字符。当前未使用
        private byte[] strCarrier = new byte[32];

        /// <summary>
        /// Packs four ints (16 bytes) and the 32-byte carrier buffer, 48 bytes in all.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(id);
            packField(num);
            packField(param1);
            packField(param2);
            packField(strCarrier);
        }
        //--------------------------------
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">道具编号</param>
        /// <param name="num">道具数量</param>
        /// <param name="carrier">货币流水后的APP接货地址</param>
        public WPServer_ShopBatchBuyReq(int id, int num, string carrier)
        {
            // param1 and param2 are always 0 from this constructor. The carrier text goes through
            // its setter.
            this.id = id;
            this.num = num;
            this.param1 = 0;
            this.param2 = 0;
            this.Carrier = carrier;
        }

        /// <summary>
        /// 货币流水后的APP接货地址,要求utf8
        /// </summary>
        public string Carrier
        {
            get { return Utils.Utf8BytesToUtf8String(strCarrier); }
            // Copies the UTF-8 form into the 32-byte buffer from index 0. CopyTo throws if it is
            // longer than 32 bytes, and the field note limits the text to 31 characters followed
            // by a zero.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strCarrier, 0); }
        }

        public override string ToString()
        {
            // Passes the byte array itself, not the Carrier text, to the format string.
            return string.Format("{0}: id={1}, num={2}, param1={3}, param2={4}, strCarrier={5}",
                base.ToString(), id, num, param1, param2, strCarrier);
        }
    }

    /// <summary>
    /// WPServer_ShopBatchBuyResp 请求购买道具返回
    /// </summary>
    public class WPServer_ShopBatchBuyResp : BasePacker
    {
        /// 数据包尺寸
        public const int _SIZE = 144;
        /// 匹配请求ID
        public int id;
        /// 结果类型
        public int result;
        /// 参数1
        public int param1;
        /// 参数2
        public int param2;
        /// 购买失败的原因
        private byte[] strFailInfo = new byte[128];

        /// <summary>
        /// Reads four ints, then the 128-byte failure text, 144 bytes in all.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref id);
            unpackField(ref result);
            unpackField(ref param1);
            unpackField(ref param2);
            unpackField(strFailInfo);
        }

        public bool Success
        {
            // Only a result of exactly 0 counts as success. The raw value is formatted by
            // FieldHelper.Result in ToString.
            get { return result == 0; }
        }

        public string FailInfo
        {
            get { return Utils.Utf8BytesToUtf8String(strFailInfo); }
            // Writes into the local buffer only, with the same CopyTo length limit of 128 bytes.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strFailInfo, 0); }
        }

        public override string ToString()
        {
            return string.Format("{0}: id={1}, result={2}, param1={3}, param2={4}, strFailInfo={5}",
                base.ToString(), id, FieldHelper.Result(result), param1, param2, strFailInfo);
        }
        public override string GetBuryingPointResult()
        {
            // Returns the raw result code as decimal text.
            return result.ToString();
        }
    }

}
