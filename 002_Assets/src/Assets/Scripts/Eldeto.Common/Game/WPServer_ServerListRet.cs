/*
 * Decodes a server list reply: one count byte followed by a 1023-byte block, from which up to
 * twelve server node records are cut. Each record holds an address, a port, user counts, a flag
 * word, two ids and a name. Each node wraps its flag word in a ServerNodeFlag after unpacking, and
 * its room-kind and money-type properties read through that wrapper, so they work only after one
 * of the unpack paths has run. The flag helper tests single bits and chooses a money type by
 * checking bits in a fixed order of priority.
 */
using System.Collections.Generic;

namespace Eldeto.Common
{
    public class ServerNodeFlag
    {
        #region def flag vals

        /// <summary>
        /// Bit masks for the 16-bit flag word; one node can carry several at once, for example
        /// 0x0005 is score plus match.
        /// </summary>
        public const ushort GS_NODE_FLAG_SCORE = 0x0001;       //游戏币玩法
        public const ushort GS_NODE_FLAG_MONEY = 0x0002;       //银子玩法
        public const ushort GS_NODE_FLAG_MATCH = 0x0004;       //比赛玩法
        public const ushort GS_NODE_FLAG_EXERCISE = 0x0008;    //练习玩法
        public const ushort GS_NODE_FLAG_QUENE = 0x0010;       //排位赛场
        public const ushort GS_NODE_FLAG_CUT_TRUST = 0x0020;   //断线不托管
        public const ushort GS_NODE_FLAG_UNLOCK = 0x0040;      //防沉迷解锁游戏
        public const ushort GS_NODE_FLAG_VIDEO = 0x0080;       //录像游戏
        public const ushort GS_NODE_FLAG_LOG = 0x0100;         //记录牌局
        public const ushort GS_NODE_FLAG_NB = 0x0200;          //元宝房间
        public const ushort GS_NODE_FLAG_JETTON = 0x0400;      //加拓展金币玩法
        public const ushort GS_NODE_FLAG_NEWGAME = 0x0800;     //新游戏
        public const ushort GS_NODE_FLAG_HIDENAME = 0x1000;    //隐名上座
        public const ushort GS_NODE_FLAG_ALLOWCHAT = 0x2000;   //允许游戏聊天
        public const ushort GS_NODE_FLAG_LIMITWATCH = 0x4000;  //进入非公平房间需要房间保险柜中存入最低金额
        public const ushort GS_NODE_FLAG_JJS = 0x8000;         //游戏币金券玩法
        #endregion

        #region def props

        public ushort wFlagId;
        #endregion def props

        public ServerNodeFlag(ushort flag)
        {
            wFlagId = flag;
        }

        #region def of useful property

        public bool isScoreRoom
        {
            get { return (wFlagId & GS_NODE_FLAG_SCORE) != 0; }
        }

        public bool isMatchRoom
        {
            get { return (wFlagId & GS_NODE_FLAG_MATCH) != 0; }
        }

        public bool isJettonRoom
        {
            get { return (wFlagId & GS_NODE_FLAG_JETTON) != 0; }
        }

        public EMoneyType MoneyType 
        {
            get { return GetMoneyType(wFlagId); }
        }

        /// <summary>
        /// The checks run in order and the first match wins: 0x0201 (score and NB) gives
        /// EMoneyScore, 0x0402 (money and jetton) gives EMoneyCoin, 0x0002 alone gives
        /// EMoneySilver, and 0x0006 (money and match) matches nothing and gives EMoneyNone. The
        /// flag argument is used rather than wFlagId, so any flag word can be classified.
        /// </summary>
        public EMoneyType GetMoneyType(ushort flag)
        {
            //支持3种方式：游戏币、元宝、银子
            //1：游戏币（含比赛、金券）
            if ((flag & GS_NODE_FLAG_SCORE) != 0)
            {
                return EMoneyType.EMoneyScore;
            }

            //2：元宝（含比赛、金券）
            if ((flag & GS_NODE_FLAG_NB) != 0)
            {
                return EMoneyType.EMoneyGoldCoin;
            }

            //3：银子
            //3.1 扩充金币
            if ((flag & GS_NODE_FLAG_JETTON) != 0)
            {
                return EMoneyType.EMoneyCoin;
            }

            //3.2 金币（注意：此地判断借用到了金币 与 比赛+金币混合场）
            if (((flag & GS_NODE_FLAG_MONEY) != 0) && ((flag & GS_NODE_FLAG_MATCH) == 0) && ((flag & GS_NODE_FLAG_NB) == 0) && ((flag & GS_NODE_FLAG_JETTON) == 0))
            {
                return EMoneyType.EMoneySilver;
            }

            return EMoneyType.EMoneyNone;
        }
        #endregion def of useful property

    }

    public class ServerNode : BasePacker
    {
        new public const int _SIZE = (82);    // tag_GC_ServerNodeEx.

        public byte[] strName = new byte[NAME_SERVER_NUM];
        public uint   dwIP;
        public uint   dwPort;
        public ushort wUsers;
        public ushort wMaxUsers;
        public ushort wFlagId;
        public ushort wActID;    // [need_hall_proxy]
        public ushort wGameID;

        #region def of members

        /// <summary>
        /// Stays null until one of the unpack paths runs, so on a node built with the parameterless
        /// constructor and never unpacked, the flag properties below throw NullReferenceException.
        /// </summary>
        private ServerNodeFlag mServerNodeEx;
        private ServerNodeFlag SNF
        {
            get { return mServerNodeEx; }
            set { mServerNodeEx = value; }
        }

        #endregion

        public ServerNode()
        {
        }

        /// <summary>
        /// Reads the fields in the same order as unpackMsgBody, with the name last, using a local
        /// offset that starts at 0, so data must begin exactly at the record.
        /// </summary>
        public ServerNode(byte[] data)
        {
            int offset = 0;
            dwIP         = (uint)unpackInt(data, ref offset);
            dwPort       = (uint)unpackInt(data, ref offset);
            wUsers       = (ushort)unpackShort(data, ref offset);
            wMaxUsers    = (ushort)unpackShort(data, ref offset);
            wFlagId      = (ushort)unpackShort(data, ref offset);
            wActID       = (ushort)unpackShort(data, ref offset);
            wGameID      = (ushort)unpackShort(data, ref offset);
            unpackByteAry(data, strName, NAME_SERVER_NUM, ref offset);

            // Rebuilt after every decode so the flag properties reflect the wFlagId just read.
            SNF = new ServerNodeFlag(wFlagId);
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref dwIP);
            unpackField(ref dwPort);
            unpackField(ref wUsers);
            unpackField(ref wMaxUsers);
            unpackField(ref wFlagId);
            unpackField(ref wActID);
            unpackField(ref wGameID);
            unpackField(strName);

            SNF = new ServerNodeFlag(wFlagId);
        }

        #region def of useful property

        #region methods

        public bool isScoreRoom
        {
            get { return SNF.isScoreRoom; }
        }

        public bool isJettonRoom
        {
            get { return SNF.isJettonRoom; }
        }

        public bool isMatchRoom
        {
            get { return SNF.isMatchRoom; }
        }
        public EMoneyType MoneyType
        {
            get { return SNF.MoneyType; }
        }
        #endregion

        #region props

        public string ServerName
        {
            get { return Utils.Utf8BytesToUtf8String(strName); }
        }

        public string ServerIpPort
        {
            get { return string.Format("{0}:{1}", Utils.IpStringFormated(dwIP), dwPort); }
        }

        #endregion props

        #endregion def of useful property

        #region override methods

        public override string ToString()
        {
            // Index 4 is the newline. wFlagId is shown as four hex digits, and each of score,
            // jetton and match sits between '#' marks when its bit is set and between spaces when
            // it is not.
            return string.Format("{4}    wActID = {0}(cnt:{5}/{6}){4}dwIP:wPort = {1}{4}   wGameID = {2}{4}ServerName = {3}{4}   wFlagId = 0x {7:X4}(|{8}score{8}|{9}jetton{9}|{10}match{10}|), moneyType={11}",
                wActID, ServerIpPort, wGameID, ServerName, System.Environment.NewLine, wUsers, wMaxUsers, wFlagId,
                isScoreRoom ? "#" : " ", isJettonRoom ? "#" : " ", isMatchRoom ? "#" : " ", MoneyType);
        }

        #endregion override methods
    }

    /// <summary>
    /// 获取房间列表
    /// </summary>
    public class WPServer_ServerListRet : BasePacker
    {
        /// <summary>
        /// One count byte plus 1023 bytes of packed node records.
        /// </summary>
        new public const int _SIZE = 1024;
        public byte count;
        public byte[] listInfo = new byte[_SIZE - 1];

        public WPServer_ServerListRet()
        {
        }

        /// <summary>
        /// Takes count from the first byte, then copies the next 1023 bytes into listInfo without
        /// parsing them; Items cuts the nodes out later.
        /// </summary>
        public WPServer_ServerListRet(byte[] data)
        {
            int offset = 0;
            count = (byte)data[offset++];
            unpackByteAry(data, listInfo, _SIZE - 1, ref offset);
        }

        protected override void unpackMsgBody()
        {
            unpackField(ref count);
            unpackField(listInfo, false);
        }

        #region def of useful property

        /// <summary>
        /// Recomputed from listInfo on every read, with the count capped at 12: a count of 15
        /// yields 12 nodes and a count of 3 yields 3.
        /// </summary>
        public List<ServerNode> Items
        {
            get { return ItemsHelper.GetItems<ServerNode>(listInfo, count > 12 ? 12 : count); }
        }
        #endregion def of useful property

        #region override methods

        public override string ToString()
        {
            // Reads Items, so the node list is decoded again to build the text.
            return FmtHelper.ToString(base.ToString(), Items, true);
        }

        #endregion
    }
}
