/*
 * Handles the configuration version check and the prop configuration download.
 * WPServer_ConfigVersionReq packs a config type and a client version, and
 * WPServer_ConfigVersionResp reads those two values back along with a server version.
 * WPServer_PropConfigReq packs two parameters, and the prop data arrives as
 * WPServer_PropConfigInfo, a list of PropConfigUnit entries. Each entry is a fixed header of ints
 * followed by a PropConfigUnitData block of three length-prefixed UTF-8 strings. ShopUnitData also
 * derives from PropConfigUnitData, so a change to that layout affects shop parsing as well.
 */
using System;
using System.Runtime.InteropServices;          // StructLayout, Marshal, Ptr   // for mono

namespace Eldeto.Common
{
    /// <summary>
    /// UDP 发送请求获取配置的版本号，CMD_WP_CONFIG_VERSION = 27
    /// </summary>
    public class WPServer_ConfigVersionReq : BasePacker
    {
        /// <summary>
        /// Two 4-byte ints: config type, then client version.
        /// </summary>
        public const int _SIZE = 8;      

        public int iConfigType;
        public int iClientVer;
        
        protected override void packMsgBody()
        {
            packField(iConfigType);
            packField(iClientVer);
        }

        public WPServer_ConfigVersionReq(ENUM_VERSION_CONFIG verType, int clientVer)
        {
            iConfigType = (int)verType;
            iClientVer = clientVer;
        }

        public ENUM_VERSION_CONFIG ConfigType { get { return (ENUM_VERSION_CONFIG)iConfigType; } }

        public override string ToString()
        {
            return string.Format("{0}: {1}({2}), {3}",
                base.ToString(), iConfigType, ConfigType, iClientVer);
        }
    }

    /// <summary>
    /// UDP 发送请求获取配置的版本号应答，CMD_WP_CONFIG_RESPVERSION = 28
    /// </summary>
    public class WPServer_ConfigVersionResp : BasePacker
    {
        /// <summary>
        /// 4 × 3 = 12 bytes: config type, client version, server version.
        /// </summary>
        public const int _SIZE = 4 * 3;      
     
        public int iConfigType;
        public int iClientVer;
        public int iServerVer;

        /// <summary>
        /// The read order is config type, client version, server version; it must match the reply
        /// layout.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out iConfigType);
            unpackField(out iClientVer);
            unpackField(out iServerVer);

        }

        public ENUM_VERSION_CONFIG ConfigVerType { get { return (ENUM_VERSION_CONFIG)iConfigType; } }

        public override string ToString()
        {
            return string.Format("{0}: {1}({2}), clientVer={3}, serverVer={4}",
                base.ToString(), iConfigType, ConfigVerType,
                iClientVer, iServerVer);
        }
    }


    /// <summary>
    /// UDP 发送请求获取配置的数据，CMD_WPSERVER_PROPINFO = 29
    /// </summary>
    public class WPServer_PropConfigReq : BasePacker
    {
        public const int _SIZE = 8;      

        public int iParam1;
        public int iParam2;

        protected override void packMsgBody()
        {
            packField(iParam1);
            packField(iParam2);
        }

        /// <summary>
        /// Both parameters default to 0, so new WPServer_PropConfigReq() packs two zero ints.
        /// </summary>
        public WPServer_PropConfigReq(int param1 = 0, int param2 = 0)
        {
            iParam1 = param1;
            iParam2 = param2;
        }

        public override string ToString()
        {
            return string.Format("{0}: param1={1}, param2={2}",
                base.ToString(), iParam1, iParam2);
        }
    }

    /// <summary>
    /// 道具变长协议中的UNIT
    /// </summary>
    public class PropConfigUnitData : BasePacker, ISelfSize
    {
        /// <summary>
        /// Used as the size of the variable block in both PropConfigUnit and ShopUnit; their totals
        /// of 966 and 942 are their fixed headers plus this value.
        /// </summary>
        public const int _SIZE = 896;

        /// <summary>
        /// Each string travels as a UInt16 length followed by that many bytes. The lengths are kept
        /// so that GetSize can report how much was consumed.
        /// </summary>
        private UInt16 nameLen;
        private byte[] sName;          // 配置名称

        private UInt16 descLen;
        private byte[] sDesc;          // 配置描述

        private UInt16 picLen;
        private byte[] sPic;            // 商城图片

        /// <summary>
        /// Sums three 2-byte length prefixes and the three string lengths; for lengths 5, 10 and 20
        /// it returns 2 + 5 + 2 + 10 + 2 + 20 = 41.
        /// </summary>
        public int GetSize()
        {
            return 2 + nameLen + 2 + descLen + 2 + picLen;
        }
        
        public string Name { get { return Utils.Utf8BytesToUtf8String(sName); } }
        public string Desc { get { return Utils.Utf8BytesToUtf8String(sDesc); } }
        public string UrlPic { get { return Utils.Utf8BytesToUtf8String(sPic); } }
        
        public PropConfigUnitData()
        {
        }

        /// <summary>
        /// index is passed by ref to each UnpackLenAndData call so that each read continues where
        /// the previous one stopped. The order name, description, picture must match the wire.
        /// </summary>
        public PropConfigUnitData(byte[] data, int dataLen)
        {
            int index = 0;
            UnpackLenAndData(data, ref index, ref nameLen, ref sName);
            UnpackLenAndData(data, ref index, ref descLen, ref sDesc);
            UnpackLenAndData(data, ref index, ref picLen, ref sPic);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}, {3}",
                base.ToString(), Name, Desc, UrlPic);
        }
    }

    /// <summary>
    /// 道具变长结构数据包 PropConfigUnitData
    /// </summary>
    public class PropConfigUnit : VarUnitDataContainer<PropConfigUnitData>, ISelfSize
    {
        /// <summary>
        /// A UInt16 size, fourteen ints and three effect IDs make 2 + 14 × 4 + 3 × 4 = 70 bytes of
        /// header; adding PropConfigUnitData._SIZE (896) gives 966.
        /// </summary>
        public const int _SIZE = 966;

        public UInt16 bySize;                // 当前单元的大小，包含size
        public int iPropID;                  // 道具类型ID
        public int iPropKind;                // 道具种类ID
        public int iCanOpt;                  // 道具可操作性，ENUM_PROPS_PTY
        public int iUseType;                 // ENUM_PROPS_USETYPE
        public int iValidTime;               // 道具有效时间，短期，永久性道具都设置为-1
        public int iUseCnt;                 // 道具使用、时间的个数限制，取值为-1时表示不限个数
        public int iParam1;
        public int iParam2;
        public int iParam3;
        public int iParam4;
        public int iParam5;
        public int iParam6;
        public int iParam7;
        public int iParam8;

        /// <summary>
        /// Preallocated with three entries and passed to unpackField without out, so the effect IDs
        /// are read into this existing array.
        /// </summary>
        public int[] iEffectID = new int[3];        // 该道具可以触发的效果，如无默认为0

        /// <summary>
        /// The fourteen ints must stay in this order between the size and the effect IDs, and buff
        /// is read last, after the 70-byte header.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out bySize);
            unpackField(out iPropID);
            unpackField(out iPropKind);
            unpackField(out iCanOpt);
            unpackField(out iUseType);
            unpackField(out iValidTime);
            unpackField(out iUseCnt);
            unpackField(out iParam1);
            unpackField(out iParam2);
            unpackField(out iParam3);
            unpackField(out iParam4);
            unpackField(out iParam5);
            unpackField(out iParam6);
            unpackField(out iParam7);
            unpackField(out iParam8);
            unpackField(iEffectID);
            unpackField(buff);
        }

        public ENUM_PROPS_ID PropId { get { return (ENUM_PROPS_ID)iPropID; } }

        public string Name { get { return UnitData.Name; } }

        public string Desc { get { return UnitData.Desc; } }

        public string UrlPic { get { return UnitData.UrlPic; } }

        /// <summary>
        /// Reports the wire-supplied unit size rather than _SIZE, so units of different lengths
        /// each report their own size.
        /// </summary>
        public override int GetSize()
        {
            return bySize;
        }

        public override string ToString()
        {
            return string.Format("{0}: size={1}, propId={2}({3}), propKind={4}, canOpt={5}, useType={6}, validTime={7}s, useCnt={8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, name={18}, desc={19}, url={20} ",
                base.ToString(), bySize, iPropID, PropId,
                iPropKind, iCanOpt, iUseType, iValidTime, iUseCnt,
                iParam1, iParam2, iParam3, iParam4, iParam5, iParam6, iParam7, iParam8,
                Utils.AryToString(iEffectID, false), 
                Name, Desc, UrlPic
                );
        }
    }

    /// <summary>
    /// 道具配置信息应答包 WPServer_GetPropConfigResp
    /// </summary>
    public class WPServer_PropConfigInfo : HeadBodyTail<PropConfigUnit>
    {
        // 这里的大小写和实际包长不符，实际下发的拆分成多个包 
        // 参考UDP包的MTU，目前设定1024作为合理值，因为要减去其他头信息8、报文头16、安全校验16，所以真实包长992
        public const int _SIZE = 1024;

        public int iVer = 0;

        protected override void unpackMsgBody()
        {
            // Same bNum-then-flag order as the shop configuration reply, followed by the version.
            unpackField(out bNum);
            unpackField(out flag);
            unpackField(out iVer);
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: ver={1}",
                base.ToString(), iVer);
        }
    }
}
