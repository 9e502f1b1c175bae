/*
 * Login user record and item record. The 144-byte login record is unpacked in a fixed wire order
 * that differs from the field declaration order. It packs sex and type into one byte and reads the
 * nickname as UTF-8 from a 49-byte buffer. ItemData is a 20-byte record of five ints, packed and
 * unpacked in the same order.
 */
using System;
using System.Collections.Generic;

namespace Eldeto.Common
{
    public class WPServer_Login_UserData : BasePacker
    {
         /// <summary>
         /// 23 header bytes, 49 for the nickname, 4 for play time, 16 for the four experience ints,
         /// 4 for charm, 32 for the two 16-byte arrays, and 16 for the last four ints make 144.
         /// </summary>
         public const int _SIZE = 144;

        public uint _userID;             //用户ID
        public byte[] strNickName = new byte[49];   //昵称
        public uint serverID;  //大厅ID

        public uint userID
        {
            get { return _userID; }
        }


        public byte bSex
        {
            // Bit 0 of the shared byte is sex and bits 1 to 7 are type, so 0x07 reads as sex 1 and
            // type 3.
            get { return (byte)(this._bf_Sex_Type & (byte)1); }
            // Keeps bits 1 to 7 and takes only the low bit of value, so setting 2 stores 0.
            set { this._bf_Sex_Type = (byte)((this._bf_Sex_Type & 254 ) | (value & 1)); }
        }

        public byte bType
        {
            get { return (byte)((this._bf_Sex_Type >>1) & (byte)127); }
            // Keeps bit 0 and shifts value left by one, dropping its top bit, so setting 0x81
            // stores type 1.
            set { this._bf_Sex_Type = (byte)((this._bf_Sex_Type & 1) | ((value << 1) & 254)); }
        }

        private uint dynamic_userID;
        private byte _bf_Sex_Type;
        public byte userLogo;   //头像
        public ushort wLoginType;  //登录类型
        public int eMoney;  //钻石
        public ushort wSort; //名次
        public byte bIsBindMac;//绑定永久mac

        public int lTotalTime;//游戏时长
        
        public byte[] bySerialNumberJY = new byte[16];

        public uint dwBeginExperience;	//初始经验
        public uint dwThisExperience;	//本经验
        public uint dwCurrExperience;	//当前经验
        public uint dwDegreeID;			//会员等级

        public int iCharms;				//魅力值

        public byte[] byBFSessionID = new byte[16];
        public int iReliveTime;      //剩余复活次数

        public int eBankMoney;  //银行
        public int eGold;  //金币
        /// <summary>
        /// 银行金币
        /// </summary>
        public int eBankGold;

        public string NickName
        {
            get { return Utils.Utf8BytesToUtf8String(strNickName); }
            // Writes the encoded bytes into the fixed 49-byte buffer, starting at index 0.
            set { Utils.Utf8StringToUtf8Bytes(value).CopyTo(strNickName, 0); }
        }
       
        protected override void unpackMsgBody()
        {
            // This is wire order, not declaration order: serverID comes second and dynamic_userID
            // third, before the sex/type byte.
            unpackField(out _userID);     //用户ID
            unpackField(out serverID);     //大厅ID
            unpackField(out dynamic_userID);    //动态密码
            unpackField(out _bf_Sex_Type);   //性别
            unpackField(out userLogo);    //头像
            unpackField(out wLoginType);    //登录类型
            unpackField(out eMoney);   //钻石
            unpackField(out wSort);  //名次
            unpackField(out bIsBindMac);     //绑定永久mac

            //为了兼容老版本，如果string中不包含编码，将无法正确转换编码
            unpackField(this.strNickName);    //昵称


            //玩家游戏时长
            unpackField(out lTotalTime);

            
            //经验
            unpackField(out dwBeginExperience);
            unpackField(out dwThisExperience);
            unpackField(out dwCurrExperience);
            unpackField(out dwDegreeID);

            //魅力值
            unpackField(out iCharms);

            // Fixed byte arrays are filled whole, 16 bytes each.
            unpackField(this.bySerialNumberJY);
            unpackField(this.byBFSessionID);

            unpackField(out iReliveTime);

            unpackField(out eBankMoney);
            unpackField(out eGold);
            unpackField(out eBankGold);

        }

        public override string ToString()
        {
            return string.Format("{0}: _userId={1}, serverId={2}, userId={3}, userLogo={4}, wLoginType={5}, NickName={6}, bySerialNumberJY={7}",
                                 base.ToString(), _userID, serverID, dynamic_userID, userLogo, wLoginType, NickName,Utils.AryToString(bySerialNumberJY));
        }

    }

    public class ItemData : BasePacker
    {
        /// <summary>
        /// Five 4-byte ints make 20 bytes.
        /// </summary>
        public const int _SIZE = 20;

        public int iItemID;
        public int iItemNum;
        public int iExpireTime;
        public int iSta;
        public int iLeftUseCnt;

        public bool InUse
        {
            // Only status 1 counts as in use; every other status reads as not in use.
            get { return this.iSta == 1; }
        }

        public override string ToString()
        {
            return string.Format("ItemData: {0}, {1}, {2}, {3}(InUse:{4}), {5}",
                                 this.iItemID, this.iItemNum, this.iExpireTime, this.iSta, this.InUse, this.iLeftUseCnt);
        }

        protected override void packMsgBody()
        {
            // Pack and unpack use the same field order, so a record sent and read back keeps its
            // values.
            packField(this.iItemID);
            packField(this.iItemNum);
            packField(this.iExpireTime);
            packField(this.iSta);
            packField(this.iLeftUseCnt);
        }

        protected override void unpackMsgBody()
        {
            unpackField(out iItemID);
            unpackField(out iItemNum);
            unpackField(out iExpireTime);
            unpackField(out iSta);
            unpackField(out iLeftUseCnt);
        }
    }
}
