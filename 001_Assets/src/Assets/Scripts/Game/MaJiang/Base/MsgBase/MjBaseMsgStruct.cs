/*
 * Converts the four players' end-of-hand mahjong results to and from Python 2 pickle (protocol 2)
 * bytes. Loads always builds four MjBaseResult records. It finds the first record's members by
 * name and records the BINGET tag bytes it sees there, then uses those tags to find the same
 * members in the next three records. The message id decides which ExtendDefineInfo routine parses
 * the extendDefine member, and Dumps, DumpsExtend and PkList write the matching layouts while
 * sharing one running memo counter, so each BINPUT index they emit is distinct. MjHuBaseData holds
 * one winner's seat, card and fan, and Push and Pull convert it to and from three bytes.
 */
using System;
using System.Linq;
using static Eldeto.Common.Pub;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MjBaseResult
    {
        /// <summary>
        /// These member-name strings are used by Loads to search the buffer and by Dumps to write
        /// the dictionary keys, so they must match the pickled attribute names exactly.
        /// </summary>
        private const string MEM_m_RealScore = "m_RealScore";
        private const string MEM_m_HuType = "m_HuType";
        private const string MEM_m_nHuCard = "m_nHuCard";
        private const string MEM_m_Score = "m_Score";
        private const string MEM_extendDefine = "extendDefine";
        private const string MEM_m_nFP = "m_nFP";

        private HuTypes m_HuType;
        private Int32 m_Score;
        private Int32 m_RealScore;
        private ExtendDefineInfo m_ExtendDefine;

        private MjUICardType m_HuCard = MjUICardType.NULL;  // 1byte   //0－和了牌,1..14 手牌, 15..59 手牌
        /// <summary>
        /// -1 is also the value Clear restores, and Dumps writes it as a negative int.
        /// </summary>
        private sbyte m_FP = -1;         // 1byte // sbyte

        public MjBaseResult()
        {

        }

        /// <summary>
        /// Holds one of two extendDefine layouts: the result layout (CjScore, HuList, TotalScore,
        /// PigScore, LoseScore) or the fan layout (GangFan, HuFan). Each UnPack method moves index
        /// past exactly its own part, so Loads can go on from there.
        /// </summary>
        public class ExtendDefineInfo
        {
            private Int32 m_CjScore;
            private MjHuBaseData[] m_HuList;

            #region 峰谷
            private Int32 m_TotalScore;
            private Int32 m_PigScore;
            private Int32 m_LoseScore;
            private Int32[] m_GangFan;
            private Int32[] m_HuFan;
            public byte UnPackResultFirst(byte[] buff, Int32 end, ref Int32 index)
            {
                // Moves index to the separator that opens the outer extendDefine list. The chair
                // byte is read relative to this position.
                index = PickleUtility.GetListSeperatorPos(buff, index, end);

                // This byte, five positions before the list start, is returned to Loads and
                // becomes the second byte of the extendDefine tag used to find this member in the
                // later records.
                byte userChairNo = buff[index - 1 - 4];
                m_CjScore = PickleUtility.UnPkInt(buff, ref index);

                // The distance to the next separator picks the shape of the winner list. The three
                // branches correspond to the three list forms PkList writes: one element with
                // APPEND, several with MARK ... APPENDS, and empty.
                int pos = PickleUtility.GetListSeperatorPos(buff, index, end);

                // A separator exactly 7 bytes ahead means a single winner entry follows.
                if (pos == index + 7)
                {
                    // 只有一个胡牌者时候
                    index = pos;
                    m_HuList = new MjHuBaseData[1];

                    MjHuBaseData hu;
                    m_HuList[0] = hu = new MjHuBaseData();
                    hu.Idx = (SitDirection)(byte)PickleUtility.UnPkInt(buff, ref index);
                    hu.Card = (MjUICardType)(byte)PickleUtility.UnPkInt(buff, ref index);
                    hu.Fan = (byte)PickleUtility.UnPkInt(buff, ref index);

                    // Skips two trailing bytes so that index lands on TotalScore.
                    index = index + 2;
                }
                else if (pos == index + 4)
                {
                    // 有多个胡牌者时候
                    int nHuCount = PickleUtility.GetListSeperatorNum(buff, index, end);
                    // With a count of zero nothing is skipped and HuList stays null.
                    if (nHuCount > 0)
                    {
                        index = index + 4;
                        m_HuList = new MjHuBaseData[nHuCount];

                        for (int i = 0; i < nHuCount; i++)
                        {
                            MjHuBaseData hu;
                            m_HuList[i] = hu = new MjHuBaseData();

                            // Each entry has 4 bytes skipped before its three ints and 1 byte
                            // skipped after them.
                            index = index + 4;
                            hu.Idx = (SitDirection)(byte)PickleUtility.UnPkInt(buff, ref index);
                            hu.Card = (MjUICardType)(byte)PickleUtility.UnPkInt(buff, ref index);
                            hu.Fan = (byte)PickleUtility.UnPkInt(buff, ref index);

                            index = index + 1;
                        }

                        // One more byte is skipped after the last entry, before the score ints.
                        index = index + 1;
                    }
                }
                else
                {
                    // 没有胡牌信息
                    index = index + 3;
                }

                // These three score ints are read whatever shape the winner list had.
                m_TotalScore = PickleUtility.UnPkInt(buff, ref index);
                m_PigScore = PickleUtility.UnPkInt(buff, ref index);
                m_LoseScore = PickleUtility.UnPkInt(buff, ref index);

                return userChairNo;
            }

            /// <summary>
            /// Used for records after the first, where index points at the tag of the extendDefine
            /// member.
            /// </summary>
            public void UnPackResultNext(byte[] nameIdxBytes, byte[] buff, Int32 end, ref Int32 index)
            {
                // Skips the 2 tag bytes and 4 more instead of searching for the separator. No
                // chair byte is returned here because Loads already holds the tag.
                index = index + 2;
                index = index + 4;

                m_CjScore = PickleUtility.UnPkInt(buff, ref index);
                int pos = PickleUtility.GetListSeperatorPos(buff, index, end);

                if (pos == index + 7)
                {
                    // 只有一个胡牌者时候
                    index = pos;
                    m_HuList = new MjHuBaseData[1];

                    MjHuBaseData hu;
                    m_HuList[0] = hu = new MjHuBaseData();
                    hu.Idx = (SitDirection)(byte)PickleUtility.UnPkInt(buff, ref index);
                    hu.Card = (MjUICardType)(byte)PickleUtility.UnPkInt(buff, ref index);
                    hu.Fan = (byte)PickleUtility.UnPkInt(buff, ref index);

                    index = index + 2;
                }
                else if (pos == index + 4)
                {
                    // 有多个胡牌者时候
                    Int32 nHuCount = PickleUtility.GetListSeperatorNum(buff, index, end);
                    if (nHuCount > 0)
                    {
                        index = index + 4;
                        m_HuList = new MjHuBaseData[nHuCount];
                        for (int i = 0; i < nHuCount; i++)
                        {
                            MjHuBaseData hu = new MjHuBaseData();
                            index = index + 4;

                            hu.Idx = (SitDirection)(byte)PickleUtility.UnPkInt(buff, ref index);
                            hu.Card = (MjUICardType)(byte)PickleUtility.UnPkInt(buff, ref index);
                            hu.Fan = (byte)PickleUtility.UnPkInt(buff, ref index);

                            m_HuList[i] = hu;

                            index = index + 1;
                        }
                        index = index + 1;
                    }
                }
                else
                {
                    // 没有胡牌信息
                    index = index + 3;
                }

                m_TotalScore = PickleUtility.UnPkInt(buff, ref index);
                m_PigScore = PickleUtility.UnPkInt(buff, ref index);
                m_LoseScore = PickleUtility.UnPkInt(buff, ref index);
            }

            /// <summary>
            /// Parses the fan layout: two leading ints, then the gang-fan list and the hu-fan list,
            /// each either four ints or empty.
            /// </summary>
            public void UnPackHu(byte[] buff, Int32 end, ref Int32 index)
            {
                index = index + 4;

                // The two leading values are read only to advance index; DumpsExtend writes zeros
                // for them.
                int nFormat0 = PickleUtility.UnPkInt(buff, ref index);
                int nFormat1 = PickleUtility.UnPkInt(buff, ref index);

                int pos = 0;

                // The array is always created with four slots, so an absent list leaves GangFan as
                // four zeros rather than null.
                m_GangFan = new Int32[4];
                pos = PickleUtility.GetListSeperatorPos(buff, index, end);
                // A separator exactly 4 bytes ahead means the four-int list is present.
                if (pos == index + 4)
                {
                    //有杠
                    index = index + 4;
                    m_GangFan[0] = PickleUtility.UnPkInt(buff, ref index);
                    m_GangFan[1] = PickleUtility.UnPkInt(buff, ref index);
                    m_GangFan[2] = PickleUtility.UnPkInt(buff, ref index);
                    m_GangFan[3] = PickleUtility.UnPkInt(buff, ref index);
                    index = index + 1;
                }
                else
                {
                    //无杠
                    index = index + 2;
                }

                m_HuFan = new Int32[4];
                pos = PickleUtility.GetListSeperatorPos(buff, index, end);
                if (pos == index + 4)
                {
                    //有胡
                    index = index + 4;
                    m_HuFan[0] = PickleUtility.UnPkInt(buff, ref index);
                    m_HuFan[1] = PickleUtility.UnPkInt(buff, ref index);
                    m_HuFan[2] = PickleUtility.UnPkInt(buff, ref index);
                    m_HuFan[3] = PickleUtility.UnPkInt(buff, ref index);
                    index = index + 1;
                }
                else
                {
                    //无胡
                    index = index + 2;
                }

                // Skips the byte that closes the extendDefine list, leaving index on the next
                // member.
                index = index + 1;
            }

            #endregion

            public Int32 CjScore { get { return m_CjScore; } set { m_CjScore = value; } }
            #region 峰谷
            public Int32 PigScore { get { return m_PigScore; } set { m_PigScore = value; } }
            public Int32 TotalScore { get { return m_TotalScore; } set { m_TotalScore = value; } }

            public Int32 LoseScore { get { return m_LoseScore; } set { m_LoseScore = value; } }

            public Int32[] HuFan { get { return m_HuFan; } set { m_HuFan = value; } }

            public Int32[] GangFan { get { return m_GangFan; } set { m_GangFan = value; } }
            #endregion
            public MjHuBaseData[] HuList { get { return m_HuList; } set { m_HuList = value; } }
        }

        public ExtendDefineInfo ExtendDefine { get { return m_ExtendDefine; } set { m_ExtendDefine = value; } }
        public HuTypes HuType { get { return m_HuType; } set { m_HuType = value; } }

        public sbyte FangPao { get { return m_FP; } set { m_FP = value; } }

        public Int32 RealScore { get { return m_RealScore; } set { m_RealScore = value; } }
        public Int32 Score { get { return m_Score; } set { m_Score = value; } }

        public MjUICardType HuCard { get { return m_HuCard; } set { m_HuCard = value; } }

        /// <summary>
        /// Restores the field defaults and drops the extend data.
        /// </summary>
        public void Clear()
        {
            m_HuType = HuTypes.NULL;
            m_Score = 0;
            m_HuCard = MjUICardType.NULL;
            m_FP = -1;

            m_RealScore = 0;
            m_ExtendDefine = null;
        }

        public void AddHuType(HuTypes hu)
        {
            // HuTypes is used as bit flags, so this sets the given bits and keeps any already set.
            this.m_HuType |= hu;
        }

        public void SubHuType(HuTypes hu)
        {
            // When hu is a single flag, it is removed only if it is set; the XOR leaves all other
            // flags unchanged.
            if ((m_HuType & hu) > 0)
            {
                m_HuType ^= hu;
            }
        }

        /// <summary> python2 pickle(协议2) 的 MjBaseResult 列表, 每个字符即一个字节, 布局即 Loads 所读 </summary>
        public static string Dumps(MjBaseResult[] rstList)
        {
            // This order fixes both the order the members are written in and the keyMemo slot each
            // one uses.
            string[] keys = { MEM_m_RealScore, MEM_m_HuType, MEM_m_nHuCard, MEM_m_Score, MEM_extendDefine, MEM_m_nFP };
            int[] keyMemo = new int[keys.Length];
            // Memo 1 holds the outer list and memo 2 the class global, so the first PkPut in this
            // method produces 3.
            int memo = 2;
            // PROTO 2, EMPTY_LIST, BINPUT 1, then MARK to start the appended records.
            string str = "\u0080\u0002]q\u0001(";
            for (int i = 0; i < rstList.Length; i++)
            {
                MjBaseResult rst = rstList[i];
                // The values are built before the record header, so DumpsExtend takes memo numbers
                // first. Trace with a null extend and memo=2: the extend list gets 3, the object
                // 4, the dict 5 and the first key 6, so keyMemo[0]=6. Memo indices only have to be
                // distinct, not in stream order.
                string[] values = { PickleUtility.PkInt(rst.m_RealScore), PickleUtility.PkInt((int)rst.m_HuType), PickleUtility.PkInt((byte)rst.m_HuCard),
                    PickleUtility.PkInt(rst.m_Score), DumpsExtend(rst.m_ExtendDefine, ref memo), PickleUtility.PkInt(rst.m_FP) };
                // Only the first record writes the class GLOBAL and stores it at memo 2; later
                // records fetch it with BINGET 2. Each record then writes EMPTY_TUPLE, NEWOBJ, a
                // put for the object, EMPTY_DICT, a put for the dict, and MARK.
                str += (i == 0 ? "c__main__\nMjBaseResult\nq\u0002" : "h\u0002") + ")\u0081" + PkPut(ref memo) + "}" + PkPut(ref memo) + "(";
                for (int k = 0; k < keys.Length; k++)
                {
                    // 第一个对象写出成员名, 其后的对象以 BINGET 引用
                    if (i == 0) { keyMemo[k] = memo + 1; str += PickleUtility.PkString(keys[k]) + PkPut(ref memo); }
                    else { str += "h" + (char)keyMemo[k]; }
                    str += values[k];
                }
                // SETITEMS fills the dict and BUILD applies it to the object.
                str += "ub";
            }
            // APPENDS closes the outer list and STOP ends the pickle.
            return str + "e.";
        }

        /// <summary> 0x500001: [0, 0, 杠番[4], 胡番[4]]; 0x310011: [查叫分, 胡牌列表, 总分, 花猪分, 输分] </summary>
        private static string DumpsExtend(ExtendDefineInfo ext, ref int memo)
        {
            // A null extend is written as an empty list, which Loads skips with a 3-byte jump.
            if (ext == null) return PkList(ref memo);
            // The fan layout is chosen whenever either fan array is set, even if HuList is also
            // set. A missing array is written as four zeros because UnPackHu always reads four.
            if (ext.GangFan != null || ext.HuFan != null)
            {
                return PkList(ref memo, PickleUtility.PkInt(0), PickleUtility.PkInt(0),
                    PkList(ref memo, (ext.GangFan ?? new int[4]).Select(PickleUtility.PkInt).ToArray()), PkList(ref memo, (ext.HuFan ?? new int[4]).Select(PickleUtility.PkInt).ToArray()));
            }
            // A null HuList is written as an empty list. Each winner becomes a three-int list of
            // seat, card and fan.
            MjHuBaseData[] hus = ext.HuList ?? new MjHuBaseData[0];
            string[] huStrs = new string[hus.Length];
            for (int h = 0; h < hus.Length; h++)
            {
                huStrs[h] = PkList(ref memo, PickleUtility.PkInt((byte)hus[h].Idx), PickleUtility.PkInt((byte)hus[h].Card), PickleUtility.PkInt(hus[h].Fan));
            }
            return PkList(ref memo, PickleUtility.PkInt(ext.CjScore), PkList(ref memo, huStrs), PickleUtility.PkInt(ext.TotalScore), PickleUtility.PkInt(ext.PigScore), PickleUtility.PkInt(ext.LoseScore));
        }

        /// <summary>
        /// Emits BINPUT with the next memo index as one char. Because Pack encodes with Latin1,
        /// that char becomes a single byte.
        /// </summary>
        private static string PkPut(ref int memo)
        {
            return "q" + (char)(++memo);
        }

        /// <summary> 列表: 空, 单个元素 (APPEND), 多个元素 (MARK ... APPENDS) </summary>
        private static string PkList(ref int memo, params string[] items)
        {
            // The caller has already built the items, so their memo indices are lower than the one
            // this list takes.
            string put = PkPut(ref memo);
            if (items.Length == 0) return "]" + put;
            if (items.Length == 1) return "]" + put + items[0] + "a";
            return "]" + put + "(" + string.Concat(items) + "e";
        }

        /// <summary>
        /// buff[start..start+size) holds one pickled list of results. msgId selects how
        /// extendDefine is read, and any other id throws NotImplementedException.
        /// </summary>
        public static MjBaseResult[] Loads(byte[] buff, Int32 start, Int32 size, UInt32 msgId)
        {
            Int32 end = start + size;

            Int32 hCard = 0;
            Int32 pos = start;
            Int32 outEnd = start;

            // The record count is fixed at four, whatever the buffer contains.
            Int32 playerCount = 4;
            MjBaseResult[] rstList = new MjBaseResult[playerCount];

            // Each tag is two bytes: 104 followed by the byte found just before a member's value
            // in the first record. The later records are searched for these pairs.
            byte[][] tag = new byte[6][];
            byte nameSpliterByte = 104;
            Int32 i = 0;
            for (i = 0; i < tag.Length; i++)
            {
                tag[i] = new byte[2];
                tag[i][0] = nameSpliterByte;
            }

            MjBaseResult rst = null;

            rstList[0] = rst = new MjBaseResult();
            bool hasTag = false;

            pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_RealScore, pos, end);
            // If a member is not found after the previous one, the search restarts at start.
            // hasTag then marks that positions cannot be assumed sequential, so later records must
            // locate every member by its tag.
            if (pos < 0) { pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_RealScore, start, end); hasTag = true; }
            tag[0][1] = buff[pos - 1];

            rst.RealScore = PickleUtility.UnPkInt(buff, ref pos);
            // outEnd tracks the furthest byte consumed, and the next record's search starts there.
            outEnd = Math.Max(outEnd, pos);

            pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_HuType, pos, end); if (pos < 0) { pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_HuType, start, end); hasTag = true; }
            tag[1][1] = buff[pos - 1];
            rst.HuType = (HuTypes)(UInt32)PickleUtility.UnPkInt(buff, ref pos);
            outEnd = Math.Max(outEnd, pos);

            pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_nHuCard, pos, end); if (pos < 0) { pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_nHuCard, start, end); hasTag = true; }
            tag[2][1] = buff[pos - 1];
            hCard = PickleUtility.UnPkInt(buff, ref pos);
            // Only 0..58 become a card; for example 59 or -1 give NULL.
            if (hCard >= 0 && hCard < 59)
            {
                rst.HuCard = (MjUICardType)((byte)hCard);
            }
            else
            {
                rst.HuCard = MjUICardType.NULL;
            }
            outEnd = Math.Max(outEnd, pos);

            pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_Score, pos, end); if (pos < 0) { pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_Score, start, end); hasTag = true; }
            tag[3][1] = buff[pos - 1];
            rst.Score = PickleUtility.UnPkInt(buff, ref pos);
            outEnd = Math.Max(outEnd, pos);

            if (msgId == 5242881u)
            {
                pos = PickleUtility.GetMemberPosIndex(buff, MEM_extendDefine, pos, end); if (pos < 0) { pos = PickleUtility.GetMemberPosIndex(buff, MEM_extendDefine, start, end); hasTag = true; }
                tag[4][1] = buff[pos - 1];
                // A list separator exactly 4 bytes ahead means fan data is present. Otherwise the
                // member holds an empty list and 3 bytes are skipped.
                if (pos + 4 == PickleUtility.GetListSeperatorPos(buff, pos, pos + 4))
                {
                    rst.ExtendDefine = new ExtendDefineInfo();
                    rst.ExtendDefine.UnPackHu(buff, end, ref pos);
                }
                else
                {
                    pos = pos + 3;
                }
            }
            else if (msgId == 3211281u)
            {
                rst.ExtendDefine = new ExtendDefineInfo();
                // For result messages, the tag byte comes from UnPackResultFirst instead of
                // buff[pos-1], and no name search is done for this member.
                tag[4][1] = rst.ExtendDefine.UnPackResultFirst(buff, end, ref pos);
            }
            else
            {
                throw new NotImplementedException("--not implement unpack this msg extendDefine--");
            }

            outEnd = Math.Max(outEnd, pos);

            // m_FP is searched by name without setting hasTag.
            pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_nFP, pos, end); if (pos < 0) { pos = PickleUtility.GetMemberPosIndex(buff, MEM_m_nFP, start, end); }
            tag[5][1] = buff[pos - 1];
            rst.m_FP = (sbyte)PickleUtility.UnPkInt(buff, ref pos);
            outEnd = Math.Max(outEnd, pos);

            // Records 2 to 4 reuse the tags from record 1. Each search starts at outEnd, the end
            // of the previous record.
            for (i = 1; i < playerCount; i++)
            {
                start = outEnd;
                rstList[i] = rst = new MjBaseResult();

                // RealScore and m_FP are always found by tag; +2 skips the two tag bytes.
                pos = PickleUtility.FindBytesIndex(buff, start, end, tag[0]); pos = pos + 2;
                rst.RealScore = PickleUtility.UnPkInt(buff, ref pos);
                outEnd = Math.Max(outEnd, pos);

                // Without hasTag, each member is assumed to follow the previous value directly, 2
                // tag bytes later.
                if (hasTag) { pos = PickleUtility.FindBytesIndex(buff, start, end, tag[1]); } pos = pos + 2;
                rst.HuType = (HuTypes)(UInt32)PickleUtility.UnPkInt(buff, ref pos);
                outEnd = Math.Max(outEnd, pos);

                if (hasTag) { pos = PickleUtility.FindBytesIndex(buff, start, end, tag[2]); } pos = pos + 2;
                hCard = PickleUtility.UnPkInt(buff, ref pos);
                if (hCard >= 0 && hCard < 59)
                {
                    rst.HuCard = (MjUICardType)((byte)hCard);
                }
                else
                {
                    rst.HuCard = MjUICardType.NULL;
                }
                outEnd = Math.Max(outEnd, pos);

                if (hasTag) { pos = PickleUtility.FindBytesIndex(buff, start, end, tag[3]); } pos = pos + 2;
                rst.Score = PickleUtility.UnPkInt(buff, ref pos);
                outEnd = Math.Max(outEnd, pos);

                if (msgId == 5242881u)
                {
                    if (hasTag) { pos = PickleUtility.FindBytesIndex(buff, start, end, tag[4]); } pos = pos + 2;
                    if (pos + 4 == PickleUtility.GetListSeperatorPos(buff, pos, pos + 4))
                    {
                        rst.ExtendDefine = new ExtendDefineInfo();
                        rst.ExtendDefine.UnPackHu(buff, end, ref pos);
                    }
                    else
                    {
                        pos = pos + 3;
                    }
                }
                else if (msgId == 3211281u)
                {
                    // Without hasTag, pos is left at the end of Score, and UnPackResultNext skips
                    // the tag bytes itself.
                    if (hasTag) { pos = PickleUtility.FindBytesIndex(buff, start, end, tag[4]); }
                    rst.ExtendDefine = new ExtendDefineInfo();
                    rst.ExtendDefine.UnPackResultNext(tag[4], buff, end, ref pos);
                }
                else
                {
                    throw new NotImplementedException("--not implement unpack this msg extendDefine--");
                }

                outEnd = Math.Max(outEnd, pos);

                pos = PickleUtility.FindBytesIndex(buff, start, end, tag[5]); pos = pos + 2;
                rst.m_FP = (sbyte)PickleUtility.UnPkInt(buff, ref pos);
                outEnd = Math.Max(outEnd, pos);
            }

            return rstList;
        }
    }

    /// <summary>
    /// One winner entry: seat, winning card and fan. It is filled during unpacking and written as a
    /// three-int list by DumpsExtend.
    /// </summary>
    public class MjHuBaseData
    {
        private SitDirection m_Idx;
        private byte m_Fan;

        private MjUICardType m_Card = MjUICardType.NULL;

        public MjHuBaseData() { }
        public MjHuBaseData(byte[] data)
        {
            Push(data);
        }

        public SitDirection Idx { get { return m_Idx; } set { m_Idx = value; } }
        public byte Fan { get { return m_Fan; } set { m_Fan = value; } }

        public MjUICardType Card { get { return m_Card; } set { m_Card = value; } }

        public void Push(byte[] data)
        {
            // Input that is null or not exactly 3 bytes is ignored, and the current values stay as
            // they are.
            if (data == null || data.Length != 3)
            {
                return;
            }
            m_Idx = (SitDirection)data[0];
            m_Card = (MjUICardType)data[1];
            m_Fan = data[2];
        }

        /// <summary>
        /// Produces the same three-byte order that Push reads.
        /// </summary>
        public byte[] Pull()
        {
            byte[] data = new byte[3];
            data[0] = (byte)m_Idx;
            data[1] = (byte)m_Card;
            data[2] = m_Fan;
            return data;
        }

        public override string ToString()
        {
            return string.Format(" MjHuBaseData[Idx={0}, Card={1}, Fan={2}]", Idx, Card, Fan);
        }

        /// <summary>
        /// Puts each entry on its own line as "index=&gt;entry". A null or empty list gives an
        /// empty string.
        /// </summary>
        public static string ToString(MjHuBaseData[] list)
        {
            if (list == null || list.Length == 0)
            {
                return string.Empty;
            }
            string str = "[";
            for (int i = 0; i < list.Length; i++)
            {
                str = str + "" + Environment.NewLine + i.ToString() + "=>" + list[i].ToString();
            }
            str = str + "" + Environment.NewLine + "]";
            return str;
        }
    }
}
