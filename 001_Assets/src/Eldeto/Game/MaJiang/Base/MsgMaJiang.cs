/*
 * Defines the byte layouts of the mahjong game messages. Each class holds a message's fields and
 * passes its message id to MsgBase in its constructor. Its Pack and UnPack handle the same fields
 * in the same order and width. Pack appends at a ref offset, so the caller's offset moves forward.
 * UnPack gets the offset by value, so reading never moves the caller's position. Seats and cards
 * go out as single bytes, operation flags as four-byte unsigned integers, and card arrays as
 * lists. MsgMjOperFlag is the only layout with a variable tail, which it decodes by reading until
 * the buffer ends.
 */
using Eldeto.Game.Utility.MemPool;
using Eldeto.Game.Utility.Convert;
using System.Collections.Generic;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// 消息ID定义
    /// </summary>
    public class MaJiangMsgs
    {
        /// <summary>
        /// 麻将游戏主ID
        /// </summary>
        public const byte XLCH_MAIN_ID = 18;
        /// <summary>
        /// 麻将游戏子消息ID
        /// </summary>
        public const byte XLCH_SUB_ID = 54;
    }
    /// <summary>
    /// [SC]服务器分牌消息
    /// </summary>
    public class MsgMjDealCards : MsgBase
    {
        protected SitDirection m_Turn;
        protected bool m_Tail = false;
        protected MjUICardType[] m_MyCards;
        public MsgMjDealCards() : base((uint)MaJiangMsgDef.MSGID_MJ_DEAL_CARDS) {}
        public MjUICardType[] MyCards
        {
            get { return m_MyCards; } set { m_MyCards = value; }
        }
        public bool Tail
        {
            get { return m_Tail; } set { m_Tail = value; }
        }
        public SitDirection Turn
        {
            get { return m_Turn; } set { m_Turn = value; }
        }
        public override string ToString ()
        {
            // Cards are formatted through MjUICardList.ToString rather than the array's own
            // ToString.
            return string.Format ("[MsgMjDealCards: MyCards={0}, Tail={1}, Turn={2}]", MjUICardList.ToString(MyCards), Tail, Turn);
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            // Wire layout is the seat as one byte, the tail flag as one byte, then the card list.
            // Pack and UnPack must keep this order, because moving one field shifts every field
            // after it.
            PackUtility.PackInto<byte>('B', (byte)m_Turn, buff, ref offset);
            // The bool goes out as 1 or 0. UnPack treats any non-zero byte as true, so a received
            // 2 also gives Tail = true.
            byte btmp = (byte)(m_Tail?1:0);
            PackUtility.PackInto<byte>('B', btmp, buff, ref offset);
            // MjUICardList.Convert turns the cards into raw bytes before PackList writes them as a
            // list.
            PackUtility.PackList<byte>('B', MjUICardList.Convert(m_MyCards), buff, ref offset);
            return true;
        }

        /// <summary>
        /// The offset is a copy, so advancing it while reading does not move the caller's position.
        /// Every UnPack in this file works the same way.
        /// </summary>
        public override bool UnPack (byte[] buff, int offset)
        {
            m_Turn = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            var tail = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Tail = (tail > 0 ? true : false);

            // UnPackList reads back the list that PackList wrote, and Convert turns its bytes back
            // into card values, the reverse of the step in Pack.
            m_MyCards = MjUICardList.Convert(PackUtility.UnPackList<byte>('B', buff, ref offset));
            return true;
        }
    }

    /// <summary>
    /// 麻将新牌信息
    /// [SC]
    /// </summary>
    public class MsgMjNewCard : MsgBase
    {
        protected SitDirection m_Turn;
        protected bool m_Tail = false;
        protected MjUICardType m_Card;
        public MsgMjNewCard() : base((uint)MaJiangMsgDef.MSGID_MJ_NEW_CARD) {}
        public MjUICardType Card
        {
            get { return m_Card; } set { m_Card = value; }
        }
        public bool Tail
        {
            get { return m_Tail; } set { m_Tail = value; }
        }
        public SitDirection Turn
        {
            get { return m_Turn; } set { m_Turn = value; }
        }

        /// <summary>
        /// Starts with the same seat and tail bytes as MsgMjDealCards, but ends with a single card
        /// byte instead of a list.
        /// </summary>
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', (byte)m_Turn, buff, ref offset);
            byte btmp = (byte)(m_Tail ? 1 : 0);
            PackUtility.PackInto<byte>('B', btmp, buff, ref offset);
            PackUtility.PackInto<byte>('B', (byte)m_Card, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_Turn = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            var tail = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Tail = (tail > 0 ? true : false);
            m_Card = (MjUICardType)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }

        public override string ToString()
        {
            return string.Format("[MsgMjNewCard: Card={0}, Tail={1}, Turn={2}]", Card, Tail, Turn);
        }
    }

    /// <summary>
    /// 切牌墙定位
    /// </summary>
    public class MsgMjCutWall : MsgBase
    {
        private SitDirection m_WallStation;
        private byte m_WallPos = 0;
        public MsgMjCutWall() : base((uint)MaJiangMsgDef.MSGID_MJ_WALL_CUT) {}
        public byte WallPos
        {
            get { return m_WallPos; }	set { m_WallPos = value; }
        }
        public SitDirection WallStation
        {
            get { return m_WallStation; } set { m_WallStation = value; }
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', (byte)m_WallStation, buff, ref offset);
            // Station first, then position, both as single bytes.
            PackUtility.PackInto<byte>('B', m_WallPos, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_WallStation = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_WallPos = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }

    /// <summary>
    /// 麻将骰子信息
    /// </summary>
    public class MsgMjDice : MsgBase
    {
        private SitDirection m_WallStation;
        private byte m_WallPos = 0;
        /// <summary>
        /// With these defaults, Pack sends a two-dice roll of six and six if no setter is called.
        /// </summary>
        private byte m_DiceNum = 2;
        private byte m_Dice1 = 6;
        private byte m_Dice2 = 6;
        public MsgMjDice() : base((uint)MaJiangMsgDef.MSGID_MJ_DICE) {}
        public byte Dice1
        {
            get { return m_Dice1; } set { m_Dice1 = value; }
        }
        public byte Dice2
        {
            get { return m_Dice2; } set { m_Dice2 = value; }
        }
        public byte DiceNum
        {
            get { return m_DiceNum; } set { m_DiceNum = value; }
        }
        public byte WallPos
        {
            get { return m_WallPos; }	set { m_WallPos = value; }
        }
        public SitDirection WallStation
        {
            get { return m_WallStation; } set { m_WallStation = value; }
        }

        public override string ToString ()
        {
            return string.Format ("[MsgMjDice: Dice1={0}, Dice2={1}, DiceNum={2}, WallPos={3}, WallStation={4}]", Dice1, Dice2, DiceNum, WallPos, WallStation);
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            // The wire order differs from the field declaration order: dice count, both dice, then
            // wall station and wall position. UnPack reads them back in exactly this order.
            PackUtility.PackInto<byte>('B', m_DiceNum, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_Dice1, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_Dice2, buff, ref offset);
            PackUtility.PackInto<byte>('B', (byte)m_WallStation, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_WallPos, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_DiceNum = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Dice1 = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Dice2 = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_WallStation = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_WallPos = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }

    /// <summary>
    /// 骰子信息，不考虑具体位置
    /// </summary>
    public class MsgMjPureDice : MsgBase
    {
        /// <summary>
        /// Uses the same first three bytes as MsgMjDice in the same order, without the wall fields.
        /// Here the two dice default to zero, while the count still defaults to 2.
        /// </summary>
        private byte m_Dice1;
        private byte m_Dice2;
        private byte m_DiceNum = 2;
        public MsgMjPureDice() : base((uint)MaJiangMsgDef.MSGID_MJ_PAN_DICE) {}
        public byte Dice1
        {
            get { return m_Dice1; } set { m_Dice1 = value; }
        }
        public byte Dice2
        {
            get { return m_Dice2; } set { m_Dice2 = value; }
        }
        public byte DiceNum
        {
            get { return m_DiceNum; } set { m_DiceNum = value; }
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_DiceNum, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_Dice1, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_Dice2, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_DiceNum = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Dice1 = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Dice2 = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }

    /// <summary>
    /// [SC]麻将操作标志
    /// </summary>
    public class MsgMjOperFlag : MsgBase
    {
        /// <summary>
        /// A bit set of allowed operations. Each IsCan property below tests one or more of its bits
        /// with a bitwise AND.
        /// </summary>
        private MjBaseDef m_Flag;
        /// <summary>
        /// Stored as a signed byte and sent with the 'b' code. The PlayedCard property casts it to
        /// and from the card enum.
        /// </summary>
        private sbyte m_PlayedCard;
        /// <summary>
        /// Optional map from an operation bit to the cards that operation applies to. It stays null
        /// unless it is set, or unless UnPack finds bytes after the played card.
        /// </summary>
        private Dictionary<MjBaseDef, MjUICardList> m_OperCards = null;
        public MsgMjOperFlag() : base((uint)MaJiangMsgDef.MSGID_MJ_OPER_FLAG) {}
        public MjBaseDef Flag
        {
            get { return m_Flag; } set { m_Flag = value; }
        }
        public Dictionary<MjBaseDef, MjUICardList> OperCards
        {
            get { return m_OperCards; } set { m_OperCards = value; }
        }
        public MjUICardType PlayedCard
        {
            get { return (MjUICardType)m_PlayedCard; } set { m_PlayedCard = (sbyte)value; }
        }

        /// <summary>
        /// 可以吃
        /// </summary>
        public bool IsCanChi
        {
            get
            {
                // The mask ORs the three chi bits, so one AND checks all of them. For example, a
                // flag with only MJ_PLAY_CHI_MIDDLE set gives a non-zero result and returns true.
                if ((m_Flag & (MjBaseDef.MJ_PLAY_CHI_LEFT | MjBaseDef.MJ_PLAY_CHI_MIDDLE | MjBaseDef.MJ_PLAY_CHI_RIGHT)) > 0) return true;
                return false;
            }
        }
        /// <summary>
        /// 可以碰
        /// </summary>
        public bool IsCanPeng
        {
            get
            {
                if ((m_Flag & (MjBaseDef.MJ_PLAY_PENG)) > 0) return true;
                return false;
            }
        }
        /// <summary>
        /// 可以杠
        /// </summary>
        public bool IsCanGang
        {
            get
            {
                // Covers all three gang kinds, while IsCanGangZhi and IsCanGangAn each test a
                // single one. A flag with only MJ_PLAY_GANG_BU set makes this true but both of
                // those false.
                if ((m_Flag & (MjBaseDef.MJ_PLAY_GANG_AN | MjBaseDef.MJ_PLAY_GANG_BU | MjBaseDef.MJ_PLAY_GANG_ZHI)) > 0) return true;
                return false;
            }
        }
        /// <summary>
        /// 可以直杠
        /// </summary>
        public bool IsCanGangZhi
        {
            get
            {
                if ((m_Flag & (MjBaseDef.MJ_PLAY_GANG_ZHI)) > 0) return true;
                return false;
            }
        }
        /// <summary>
        /// 可以暗杠
        /// </summary>
        public bool IsCanGangAn
        {
            get
            {
                if ((m_Flag & (MjBaseDef.MJ_PLAY_GANG_AN)) > 0) return true;
                return false;
            }
        }
        /// <summary>
        /// 可以听龙口
        /// </summary>
        public bool IsCanTing
        {
            get
            {
                if ((m_Flag & (MjBaseDef.MJ_PLAY_LKTING)) > 0) return true;
                return false;
            }
        }
        /// <summary>
        /// 可以胡
        /// </summary>
        public bool IsCanHu
        {
            get
            {
                if ((m_Flag & MjBaseDef.MJ_PLAY_HU) > 0) return true;
                return false;
            }
        }

        public override bool Pack(byte[] buff, ref int offset)
        {
            // The fixed head is the four-byte flag and one signed card byte. The optional map
            // follows with no entry count in front of it.
            PackUtility.PackInto<uint>('I', (uint)m_Flag, buff, ref offset);
            PackUtility.PackInto<sbyte>('b', m_PlayedCard, buff, ref offset);
            // With a null map nothing more is written, so the message ends after the played card.
            if (m_OperCards != null)
            {
                // Each entry is a four-byte key followed by its card list. Because no count is
                // written, the reader finds the end of the map only from the end of the buffer.
                foreach (MjBaseDef key in m_OperCards.Keys)
                {
                    PackUtility.PackInto<uint>('I', (uint)key, buff, ref offset);
                    PackUtility.PackList<byte>('B', MjUICardList.Convert(m_OperCards[key]), buff, ref offset);
                }
            }
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            // The flag and the played card are read unconditionally; only what follows them is
            // optional.
            m_Flag = (MjBaseDef)PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            m_PlayedCard = PackUtility.UnPackFrom<sbyte>('b', buff, ref offset);
            // Any bytes left after the played card are read as map entries, so this decoder
            // expects the buffer to end where the message ends. Extra trailing bytes would be read
            // as more keys and lists. If nothing follows, m_OperCards keeps its previous value.
            if (offset < buff.Length)
            {
                // A new dictionary replaces any earlier map and compares keys with the shared
                // DictionaryMjBaseDefKeyComparer instance.
                m_OperCards = new Dictionary<MjBaseDef, MjUICardList>(DictionaryMjBaseDefKeyComparer.Instance);
                while (offset < buff.Length)
                {
                    MjBaseDef key = (MjBaseDef)PackUtility.UnPackFrom<uint>('I', buff, ref offset);
                    var cards = PackUtility.UnPackList<byte>('B', buff, ref offset);
                    // A key whose list is null or empty is read past but not stored, so a packed
                    // entry with no cards is gone after a round trip.
                    if (cards != null && cards.Length > 0)
                    {
                        // A repeated key overwrites the earlier entry through the indexer, where
                        // Add would throw.
                        m_OperCards[key] = new MjUICardList(cards);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Builds a log fragment showing each card as its byte value with a trailing comma. For
        /// example, one MJ_PLAY_PENG entry with cards 3 and 4 gives "[ MJ_PLAY_PENG=[3,4,], ]". A
        /// null or empty map gives an empty string.
        /// </summary>
        protected string OperCardsToString()
        {
            if (m_OperCards == null) return string.Empty;
            if (m_OperCards.Count == 0) return string.Empty;

            string desp = "[ ";
            foreach(MjBaseDef key in m_OperCards.Keys)
            {
                desp += key.ToString () + "=[";
                // A null list still prints its key with empty brackets.
                if(m_OperCards[key] != null)
                {
                    for(int i=0; i<m_OperCards[key].Length; i++)
                    {
                        desp += ((byte)m_OperCards[key][i]).ToString () + ",";
                    }
                }
                desp += "], ";
            }
            desp += "]";
            return desp;
        }
        public override string ToString()
        {
            // The flag is printed twice, once as hex digits from Convert.ToString with base 16 and
            // once as the enum's own text. For example, a value of 24 prints as 18 before its
            // name.
            return string.Format("[MsgMjOperFlag: Flag=0x{0}--{1}, PlayedCard={2},  OperCards={3}]",
                System.Convert.ToString((int)m_Flag, 16), 
                Flag, 
                PlayedCard, 
                OperCardsToString());
        }
    }

    /// <summary>
    /// [CS]出牌操作
    /// </summary>
    public class MsgMjPlayCard : MsgBase
    {
        /// <summary>
        /// Seat and card are kept as raw bytes and the properties cast to and from the enums. Pack
        /// and UnPack therefore copy the bytes without conversion.
        /// </summary>
        private byte m_Turn = 0;
        private byte m_Card = 0;
        public MsgMjPlayCard() : base((uint)MaJiangMsgDef.MSGID_MJ_PLAY_OUT) {}
        public MjUICardType Card
        {
            get { return (MjUICardType)m_Card; } set { m_Card = (byte)value; }
        }
        public SitDirection Turn
        {
            get { return (SitDirection)m_Turn; } set { m_Turn = (byte)value; }
        }
        /// <summary>
        /// Layout is the seat byte, then the card byte.
        /// </summary>
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_Turn, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_Card, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_Turn = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_Card = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }

        public override string ToString()
        {
            return string.Format("[MsgMjPlayCard: Card={0}, Turn={1}]", Card, Turn);
        }
    }

    /// <summary>
    /// [CS]玩家碰
    /// </summary>
    public class MsgMjUserPeng : MsgBase
    {
        /// <summary>
        /// If no card is set, Pack sends the byte value of MjUICardType.NULL.
        /// </summary>
        private MjUICardType m_OperCard = MjUICardType.NULL;
        public MsgMjUserPeng() : base((uint)MaJiangMsgDef.MSGID_MJ_OPER_PENG) {}
        public MjUICardType OperCard
        {
            get { return m_OperCard; } set { m_OperCard = value; }
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', (byte)m_OperCard, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_OperCard = (MjUICardType)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }
    /// <summary>
    /// [CS]玩家杠
    /// </summary>
    public class MsgMjUserGang : MsgBase
    {
        /// <summary>
        /// The gang kind is kept as a full uint and packed as four bytes, so any MjBaseDef value
        /// fits. MsgMjPlayGrab, by contrast, keeps its operation in a single byte.
        /// </summary>
        private uint m_GangOper;
        private byte m_OperCard;
        public MsgMjUserGang() : base((uint)MaJiangMsgDef.MSGID_MJ_OPER_GANG) {}
        public MjBaseDef GangOper
        {
            get { return (MjBaseDef)m_GangOper; } set { m_GangOper = (uint)value; }
        }
        public MjUICardType OperCard
        {
            get { return (MjUICardType)m_OperCard; } set { m_OperCard = (byte)value; }
        }
        /// <summary>
        /// Layout is the four-byte gang kind, then one card byte.
        /// </summary>
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<uint>('I', m_GangOper, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_OperCard, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_GangOper = PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            m_OperCard = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }

    /// <summary>
    /// [CS]玩家 听
    /// </summary>
    public class MsgMjUserTing : MsgBase
    {
        private byte m_OperTurn;
        public MsgMjUserTing() : base((uint)MaJiangMsgDef.MSGID_MJ_OPER_TING) {}
        public SitDirection OperTurn
        {
            get { return (SitDirection)m_OperTurn; } set { m_OperTurn = (byte)value; }
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            // The whole message is this single seat byte.
            PackUtility.PackInto<byte>('B', (byte)m_OperTurn, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_OperTurn = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }
    /// <summary>
    /// [CS]玩家胡
    /// </summary>
    public class MsgMjUserHu : MsgBase
    {
        /// <summary>
        /// Protected so that MsgMjUserCancelGrab, which derives from this class, reuses the same
        /// one-byte card layout.
        /// </summary>
        protected MjUICardType m_OperCard = MjUICardType.NULL;
        public MsgMjUserHu() : base((uint)MaJiangMsgDef.MSGID_MJ_OPER_HU) {}
        public MjUICardType OperCard
        {
            get { return m_OperCard; } set { m_OperCard = value; }
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', (byte)m_OperCard, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_OperCard = (MjUICardType)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }
    }
    /// <summary>
    /// [CS]玩家取消抢杠胡
    /// </summary>
    public class MsgMjUserCancelGrab : MsgMjUserHu
    {
        /// <summary>
        /// The base constructor first sets the hu message id, and this body then replaces it
        /// through m_MsgId. The result has MsgMjUserHu's layout under a different id.
        /// </summary>
        public MsgMjUserCancelGrab() { m_MsgId = (uint)MaJiangMsgDef.MSGID_MJ_PLAY_GIVEUP; }
    }

    /// <summary>
    /// 抢杠响应
    /// </summary>
    public class MsgMjPlayGrab : MsgBase
    {
        private byte m_OperTurn = 0;
        private byte m_DestTurn = 0;
        /// <summary>
        /// Only one byte is kept, so the OperID setter drops every MjBaseDef bit above the lowest
        /// eight. For example, a value of 0x100 reads back as 0.
        /// </summary>
        private byte m_OperID = 0;
        private MjUICardType[] m_OperCardList;
        private MjUICardType m_OperCard = MjUICardType.NULL;
        public MsgMjPlayGrab() : base((uint)MaJiangMsgDef.MSGID_MJ_PLAY_GRAB) {}
        public SitDirection OperTurn
        {
            get { return (SitDirection)m_OperTurn; } set { m_OperTurn = (byte)value; }
        }
        public MjUICardType OperCard
        {
            get { return m_OperCard; } set { m_OperCard = value; }
        }
        public SitDirection DestTurn
        {
            get { return (SitDirection)m_DestTurn; } set { m_DestTurn = (byte)value; }
        }
        public MjBaseDef OperID
        {
            get { return (MjBaseDef)m_OperID; } set { m_OperID = (byte)value; }
        }
        public MjUICardType[] OperCardList
        {
            get { return m_OperCardList; } set { m_OperCardList = value; }
        }

        /// <summary>
        /// Layout is the operating seat, target seat, operation and card, one byte each, followed
        /// by the card list.
        /// </summary>
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', m_OperTurn, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_DestTurn, buff, ref offset);
            PackUtility.PackInto<byte>('B', m_OperID, buff, ref offset);
            PackUtility.PackInto<byte>('B', (byte)m_OperCard, buff, ref offset);
            PackUtility.PackList<byte>('B', MjUICardList.Convert(m_OperCardList), buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_OperTurn = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_DestTurn = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_OperID = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_OperCard = (MjUICardType)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            // The card list is read back and converted the same way as in MsgMjDealCards.
            m_OperCardList = MjUICardList.Convert(PackUtility.UnPackList<byte>('B', buff, ref offset));
            return true;
        }
        public override string ToString()
        {
            return string.Format("MsgMjPlayGrab[MsgId={0}, OperTurn={1}, DestTurn={2}, OperID={3}, OperCard={4}, OperCardList={5}]", 
                m_MsgId, 
                OperTurn, 
                DestTurn, 
                OperID, 
                OperCard, 
                MjUICardList.ToString(OperCardList));
        }
    }
}
