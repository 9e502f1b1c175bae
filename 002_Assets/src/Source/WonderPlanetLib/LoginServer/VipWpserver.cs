/*
 * Requests and decodes VIP configuration: privilege classes, rights and cards.
 * WPServer_VIPConfigReq packs two optional ints. Three list replies each read bNum, flag and a
 * version, then hand the remaining bytes to HeadBodyTail as VIPClassRight, VIPRight or VIPCard
 * entries. VIPClassRight is a flat record with a fixed 896-byte picture buffer. VIPRight and
 * VIPCard carry a fixed header followed by a variable block, which VIPRightData and VIPCardData
 * parse from length-prefixed fields. All three entry types return from GetSize the UInt16 size
 * read from the wire.
 */
using System;
using System.Runtime.InteropServices;          // StructLayout, Marshal, Ptr   // for mono

namespace Eldeto.Common
{
    /// <summary>
    /// UDP 发送请求获取VIP的特权类，CMD_WPSERVER_CONFIG_VIPCLASSRIGHT = 38
    /// </summary>
    public class WPServer_VIPConfigReq : BasePacker
    {
        /// <summary>
        /// Two ints, eight bytes; both default to 0 in the constructor.
        /// </summary>
        public const int _SIZE = 8;      

        public int iParam1;
        public int iParam2;

        protected override void packMsgBody()
        {
            packField(iParam1);
            packField(iParam2);
        }

        public WPServer_VIPConfigReq(int param1 = 0, int param2 = 0)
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
    /// VIP的特权类
    /// </summary>
    public class VIPClassRight : BasePacker, ISelfSize
    {
        public const int _SIZE = 914;

        /// <summary>
        /// Read from the wire and returned by GetSize, so the unit size comes from the message
        /// rather than from _SIZE.
        /// </summary>
        public UInt16 bySize;                // 当前单元的大小，包含size
        public int classRightID;             // VIP特权类ID
        public int classRightType;           // VIP特权类类型， ENUM_VIPCLASSRIGHT_TYPE
        public int param1;
        public int param2;
        private UInt16 picLen;
        private byte[] sPic = new byte[896];          // VIP特权类图片

        public int GetSize()
        {
            return bySize;
        }

        /// <summary>
        /// picLen is read before the picture. sPic is the preallocated 896-byte array passed in,
        /// and UrlPic decodes that whole buffer rather than only picLen bytes.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out bySize);
            unpackField(out classRightID);
            unpackField(out classRightType);
            unpackField(out param1);
            unpackField(out param2);
            unpackField(out picLen);
            unpackField(sPic);
        }

        public string UrlPic { get { return Utils.Utf8BytesToUtf8String(sPic); } }

        public override string ToString()
        {
            return string.Format("{0}: size={1}, classRight={2}/{3}, params={4}/{5}, [{6}]{7}",
                base.ToString(), bySize, 
                classRightID, classRightType,
                param1, param2,
                picLen, UrlPic);
        }
    }

    /// <summary>
    /// VIP权限数据
    /// </summary>
    public class VIPRightData : BasePacker, ISelfSize
    {
        /// <summary>
        /// Name and description each travel as a UInt16 length followed by that many bytes. The
        /// constructor's parsing fills these arrays; they are not preallocated.
        /// </summary>
        private UInt16 nameLen;
        private byte[] sName;
        private UInt16 descLen;
        private byte[] sDesc;

        public string Name { get { return Utils.Utf8BytesToUtf8String(sName); } }
        public string Desc { get { return Utils.Utf8BytesToUtf8String(sDesc); } }

        /// <summary>
        /// Two 2-byte prefixes plus both string lengths; lengths 6 and 12 give 2 + 6 + 2 + 12 = 22.
        /// </summary>
        public int GetSize()
        {
            return 2 + nameLen + 2 + descLen;
        }

        /// <summary>
        /// Shares index across the two reads, so the name is parsed first and the description
        /// starts right after the name's bytes.
        /// </summary>
        public VIPRightData(byte[] data, int dataLen)
        {
            int index = 0;
            UnpackLenAndData(data, ref index, ref nameLen, ref sName);
            UnpackLenAndData(data, ref index, ref descLen, ref sDesc);
        }
    }

    /// <summary>
    /// VIP权限数据
    /// </summary>
    public class VIPRight : VarUnitDataContainer<VIPRightData>, ISelfSize
    {
        public const int _SIZE = 926;

        /// <summary>
        /// A UInt16 size plus seven ints: 2 + 4 × 7 = 30 bytes, the header read in unpackMsgBody
        /// before buff. Adding 896 gives _SIZE = 926.
        /// </summary>
        private const int SIZE_HEAD = 2 + 4 * 7;

        public UInt16 bySize;                // 当前单元的大小，包含size
        public int rightID;                  // VIP权限ID
        public int rightType;                // VIP权限类型
        public int valtype;
        public int valid;
        public int valnum;
        public int param1;
        public int param2;

        public override int GetSize()
        {
            return bySize;
        }

        /// <summary>
        /// The field order matches SIZE_HEAD: size, right ID, right type, value type, valid, value
        /// count, two parameters, then the variable block in buff.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out bySize);
            unpackField(out rightID);
            unpackField(out rightType);
            unpackField(out valtype);
            unpackField(out valid);
            unpackField(out valnum);
            unpackField(out param1);
            unpackField(out param2);
            unpackField(buff);
        }

        public string Name { get { return UnitData.Name; } }
        public string Desc { get { return UnitData.Desc; } }

        public eVipRightType RightType { get { return (eVipRightType)rightType; } }
        /// <summary>
        /// valtype is exposed as eGameUnitType through an unchecked cast.
        /// </summary>
        public eGameUnitType GameUnitType { get { return (eGameUnitType)valtype; } }

        public override string ToString()
        {
            return string.Format("{0}: size={1}, right={2}({3})/{4}, val={5}({6})/{7}/{8}, params={9}/{10}, {11}, {12}",
                base.ToString(), bySize, rightType, RightType, rightID,
                valtype, GameUnitType, valid, valnum,
                param1, param2,
                Name, Desc);
        }
    }

    /// <summary>
    /// VIP卡数据
    /// </summary>
    public class VIPCardData : BasePacker, ISelfSize
    {
        public const int _SIZE = 896;

        /// <summary>
        /// The two counts prefix int arrays and the three lengths prefix byte arrays; the
        /// constructor reads all five with the same UnpackLenAndData pattern.
        /// </summary>
        public UInt16 classRightNum;              // VIP的特权类数目
        private int[] classRight;            // VIP的特权类ID
        public UInt16 vipRightNum;                // VIP权限数量
        private int[] vipRight;              // VIP权限
        public UInt16 nameLen;
        private byte[] sName;                // VIP卡名称
        public UInt16 descLen;
        private byte[] sDesc;                // VIP卡描述
        public UInt16 picLen;
        private byte[] sPic;                 // 图片URL

        /// <summary>
        /// Adds 10, for five 2-byte prefixes, to the raw count and length values. With 2 class
        /// rights, 3 rights and lengths 4, 8 and 16 it returns 10 + 2 + 3 + 4 + 8 + 16 = 43.
        /// </summary>
        public int GetSize() 
        {
            return 10 + classRightNum + vipRightNum + nameLen + descLen + picLen;
        }

        /// <summary>
        /// 阅读数据
        /// </summary>
        public VIPCardData(byte[] data, int dataLen)
        {
            // The five reads share index in this order: class right IDs, right IDs, name,
            // description, picture.
            int index = 0;
            UnpackLenAndData(data, ref index, ref classRightNum, ref classRight);
            UnpackLenAndData(data, ref index, ref vipRightNum, ref vipRight);
            UnpackLenAndData(data, ref index, ref nameLen, ref sName);
            UnpackLenAndData(data, ref index, ref descLen, ref sDesc);
            UnpackLenAndData(data, ref index, ref picLen, ref sPic);
        }

        public int[] ClassRight { get { return classRight; } }
        public int[] VipRight { get { return vipRight; } }

        public string Name { get { return Utils.Utf8BytesToUtf8String(sName); } }
        public string Desc { get { return Utils.Utf8BytesToUtf8String(sDesc); } }
        public string UrlPic { get { return Utils.Utf8BytesToUtf8String(sPic); } }

        public override string ToString()
        {
            return string.Format("{0}: classRight{1}, vipRight{2}, [{3}]{4}, [{5}]{6}, [{7}]{8}",
                base.ToString(), Utils.AryToString(classRight, false), Utils.AryToString(vipRight, false), 
                nameLen, Name, descLen, Desc, picLen, UrlPic);
        }
    }

    /// <summary>
    /// VIP卡，包括了vip特权类、vip权限等信息
    /// </summary>
    public class VIPCard : VarUnitDataContainer<VIPCardData>, ISelfSize
    {
        /// <summary>
        /// A UInt16 size plus five ints is 2 + 5 × 4 = 22 bytes of header; adding 896 for the data
        /// block gives 918.
        /// </summary>
        public const int _SIZE = 918;
        
        public UInt16 bySize;                // 当前结构的大小
        public Int32 cardID;                 // 道具的种类ID，对应道具属性表ID
               
        public Int32 type;                // VIP卡类型
        public Int32 validtime;          // 有效时间
        public Int32 param1;                // 第一个参数
        public Int32 param2;                // 第二个参数
               
        public override int GetSize()
        {
            return bySize;
        }

        /// <summary>
        /// The header ends after param2, and everything after it is read into buff for the
        /// VIPCardData block.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(out bySize);
            unpackField(out cardID);
            unpackField(out type);
            unpackField(out validtime);
            unpackField(out param1);
            unpackField(out param2);
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: size={1}, cardId={2}, type={3}, validTime={4}, params={5}/{6}, {7}",
                base.ToString(), bySize, cardID,
                type, validtime, param1, param2, UnitData);
        }
    }

    /// <summary>
    /// VIP特权类包 WPServer_ConfigVIPClassRightInfo
    /// </summary>
    public class WPServer_ConfigVIPClassRightInfo 
        : HeadBodyTail<VIPClassRight> 
    {
        // 这里的大小写和实际包长不符，实际下发的拆分成多个包 
        // 参考UDP包的MTU，目前设定1024作为合理值，因为要减去其他头信息8、报文头16、安全校验16，所以真实包长992
        public const int _SIZE = 1024;

        public int iVer = 0;

        protected override void unpackMsgBody()
        {
            // All three VIP list replies use the same order: count, flag, version, then the entry
            // bytes.
            unpackField(out bNum);
            unpackField(out flag);
            unpackField(out iVer);
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: iVer={1}",base.ToString(), iVer);
        }
    }

    /// <summary>
    /// VIP权限包 WPServer_ConfigVIPRightInfo
    /// </summary>
    public class WPServer_ConfigVIPRightInfo : HeadBodyTail<VIPRight>
    {
        // 这里的大小写和实际包长不符，实际下发的拆分成多个包 
        // 参考UDP包的MTU，目前设定1024作为合理值，因为要减去其他头信息8、报文头16、安全校验16，所以真实包长992
        public const int _SIZE = 1024;

        public int iVer = 0;

        protected override void unpackMsgBody()
        {
            unpackField(out bNum);
            unpackField(out flag);
            unpackField(out iVer);
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: iVer={1}", base.ToString(), iVer);
        }
    }

    /// <summary>
    /// VIP卡包 WPServer_ConfigVIPCardInfo
    /// </summary>
    public class WPServer_ConfigVIPCardInfo
        : HeadBodyTail<VIPCard>
    {
        // 这里的大小写和实际包长不符，实际下发的拆分成多个包 
        // 参考UDP包的MTU，目前设定1024作为合理值，因为要减去其他头信息8、报文头16、安全校验16，所以真实包长992
        public const int _SIZE = 1024;

        public int iVer = 0;

        protected override void unpackMsgBody()
        {
            unpackField(out bNum);
            unpackField(out flag);
            unpackField(out iVer);
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: iVer={1}", base.ToString(), iVer);
        }
    }
}
