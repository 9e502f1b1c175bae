/*
 * Declares fixed-layout records and their response envelopes for daily, weekly and consecutive-win
 * rankings, plus a variable-length match-city configuration. Each record class unpacks its fields
 * through the inherited unpackField calls in the exact order they sit in the received body, so
 * reordering those calls changes which bytes land in which field. The response classes read a few
 * header values, then flag, bNum, a 64-byte date where present, and finally buff, which holds the
 * packed records of the generic type argument. Text fields stay raw UTF-8 byte arrays and are
 * turned into strings only when their properties are read.
 */
using System;

namespace Eldeto.Common
{
    public class WPServer_Rank_Daily : BasePacker, ISelfSize
    {
        /// <summary>
        /// 77 bytes on the wire: rank (4) + nickname (49) + four counters (16) gives 69, and the
        /// two 4-byte user data fields add 8.
        /// </summary>
        public const int _SIZE = 69 + 8;

        public int rank;

        public int championNum;

        public int runnerUpNum;

        public int thirdNum;

        public int gameNum;

        public int userData0;

        public int userData1;

        /// <summary>
        /// Fixed 49-byte buffer, matching the nickname slot in _SIZE; it is filled in place by
        /// unpackField.
        /// </summary>
        private byte[] nickname = new byte[49];

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <returns>The size.</returns>
        public int GetSize()
        {
            // Refers to this class's constant by name, so a subclass that hides _SIZE still
            // reports 77 from here.
            return WPServer_Rank_Daily._SIZE;
        }
        /// <summary>
        /// Unpacks the message body.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref rank);
            // The nickname comes right after rank on the wire even though it is declared after the
            // counters; this order must match the 77-byte layout counted in _SIZE.
            unpackField(nickname);
            unpackField(ref championNum);
            unpackField(ref runnerUpNum);
            unpackField(ref thirdNum);
            unpackField(ref gameNum);
			unpackField(ref userData0);
			unpackField(ref userData1);
		}

        /// <summary>
        /// Decoded on every read, so the result reflects the current buffer contents.
        /// </summary>
        public string Nickname { get { return Utils.Utf8BytesToUtf8String(nickname); } } 
        public override string ToString()
        {
            string s = string.Format("{0}: rank={1}, Nickname={2}, championNum={3}, runnerUpNum={4}, thirdNum={5}, gameNum={6}, userData0={7}, userData1={8}",
                                      base.ToString(),
                                      rank, this.Nickname, championNum, runnerUpNum, thirdNum, gameNum, userData0, userData1);
            return s;
        }
    }

	/// <summary>
	/// Ranking page response whose trailing buff carries WPServer_Rank_Daily records of the type
	/// argument.
	/// </summary>
	public class WPServer_Rank_Daily_Resp : HeadBodyTail<WPServer_Rank_Daily>
    {
        public const int _SIZE = 1024;

        public uint userData0;
        public ushort userData1;

        /// <summary>
        /// 64-byte date text slot read between bNum and buff.
        /// </summary>
        private byte[] date = new byte[64];

        public string Date { get { return Utils.Utf8BytesToUtf8String(date); } }

        public override string ToString()
        {
            string s = string.Format("{0}: userData0={1}, userData1={2}, date={3}",
                                     base.ToString(), userData0, userData1, Date);
            return s;
        }
        protected override void unpackMsgBody()
        {
            // userData0 and userData1 are unsigned and differ in width (4-byte uint, 2-byte
            // ushort), unlike the record's int fields; flag and bNum are inherited and follow them
            // in this fixed order.
            unpackField(ref userData0);
            unpackField(ref userData1);
            unpackField(ref flag);

            unpackField(ref bNum);
            unpackField(date);
            // buff is read last and holds the remaining packed records.
            unpackField(buff);
        }
    }


     /// <summary>
     /// Reuses the daily record layout and unpacking unchanged, so weekly records are parsed field
     /// for field like daily ones.
     /// </summary>
     public class WPServer_Rank_Weekly : WPServer_Rank_Daily
     {
         /// <summary>
         /// Hides the inherited constant with the same value; the inherited GetSize still returns
         /// WPServer_Rank_Daily._SIZE, so both stay 77.
         /// </summary>
         public const int _SIZE = 77;
     }

     /// <summary>
     /// Same body layout as the daily response, differing only in the record type carried in buff.
     /// </summary>
     public class WPServer_Rank_Weekly_Resp : HeadBodyTail<WPServer_Rank_Weekly>
     {
         public const int _SIZE = 1024;

         public uint userData0;
         public ushort userData1;

         private byte[] date = new byte[64];

         public string Date { get { return Utils.Utf8BytesToUtf8String(date); } }

         public override string ToString()
         {
             string s = string.Format("{0}: userData0={1}, userData1={2}, date={3}",
                                      base.ToString(), userData0, userData1, Date);
             return s;
         }
         protected override void unpackMsgBody()
         {
             unpackField(ref userData0);
             unpackField(ref userData1);
             unpackField(ref flag);

             unpackField(ref bNum);
             unpackField(date);
             unpackField(buff);
         }
     }

     /// <summary>
    ///  { unsigned int        rank;               //!< 我的排名
    ///     char              nickname[49];       //!< 昵称
    ///     unsigned int      lianLeiNum;         //!< 连擂次数
    ///     unsigned int      xunZhangNo;         //!< 勋章恢复名次
    ///     char              achieveDate[12];    //!< 获得勋章时间  "2014-03-20"
    ///     unsigned int      userData0;          //!< 附加数据0
    ///     unsigned int      userData1;          //!< 附加数据1
    ///} GAME_CLIENT_HEAD_RANK_LIANLEI;
    /// </summary>
    public class WPServer_Rank_LianLei : BasePacker, ISelfSize
    {
        /// <summary>
        /// 81 bytes: rank 4 + nickname 49 + lianLeiNum 4 + xunZhangNo 4 + achieveDate 12 +
        /// userData0 4 + userData1 4.
        /// </summary>
        public const int _SIZE = 81;

        public int rank;

        public int lianLeiNum;

        public int xunZhangNo;

        public int userData0;

        public int userData1;

        private byte[] nickname = new byte[49];
        private byte[] achieveDate = new byte[12];

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <returns>The size.</returns>
        public int GetSize()
        {
            return WPServer_Rank_LianLei._SIZE;
        }
        /// <summary>
        /// Unpacks the message body.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref rank);
            unpackField(nickname);
            unpackField(ref lianLeiNum);
            unpackField(ref xunZhangNo);
            // The 12-byte date sits between xunZhangNo and userData0, as in the layout above.
            unpackField(achieveDate);
			unpackField(ref userData0);
			unpackField(ref userData1);
		}
        public override string ToString()
        {
            string s = string.Format("{0}: rank={1}, nickname={2}, lianLeiNum={3}, xunZhangNo={4}, achieveDate={5}, userData0={6}, userData1={7}",
                                      base.ToString(),
                                      rank, Nickname, lianLeiNum, xunZhangNo, AchieveDate, userData0, userData1);
            return s;
        }

        public string Nickname { get { return Utils.Utf8BytesToUtf8String(nickname); } }
        public string AchieveDate { get { return Utils.Utf8BytesToUtf8String(achieveDate); } }

    }
    /// <summary>
    /// Unlike the daily and weekly responses, only one user data field (userData0) comes before
    /// flag.
    /// </summary>
    public class WPServer_Rank_LianLei_Resp : HeadBodyTail<WPServer_Rank_LianLei>
    {
        public const int _SIZE = 1024;

        public uint userData0;

        private byte[] date = new byte[64];

        public string Date { get { return Utils.Utf8BytesToUtf8String(date); } }

        public override string ToString()
        {
            string s = string.Format("{0}: userData0={1}, Date={2}",
                                     base.ToString(), userData0, Date);
            return s;
        }
        protected override void unpackMsgBody()
        {
            unpackField(ref userData0);
            unpackField(ref flag);

            unpackField(ref bNum);
            unpackField(date);
            unpackField(buff);
        }
    }

    /// <summary>
    /// 定义经典赛比赛城市
    /// </summary>
    public class MatchCityData : ISelfSize
    {
        private UInt16 citynameLen;
        private byte[] strCityName;

        private UInt16 citySubLen;
        private byte[] strCitySubInfo;

        public int GetSize()
        {
            // Each text block is preceded by a 2-byte UInt16 length; a 6-byte city name and a
            // 10-byte district list give 2 + 6 + 2 + 10 = 20.
            return 2 + this.citynameLen + 2 + this.citySubLen;
        }

        internal String CityName
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strCityName);
            }
        }
        internal String[] CityDistricts
        {
            get
            {
                // Splits the decoded district text on commas: "A,B" yields two entries, and an
                // empty string yields one empty entry.
                return this.StrDistricts.Split(',');
            }
        }

        internal String StrDistricts
        {
            get
            {
                return Utils.Utf8BytesToUtf8String(strCitySubInfo);
            }
        }

        public MatchCityData()
        {
        }

        /// <summary>
        /// Both reads share nOff, so the district block is taken from where the city-name block
        /// ended.
        /// </summary>
        public MatchCityData(byte[] data, int dataLen)
        {
            int nOff = 0;
            BasePacker.UnpackLenAndData(data, ref nOff, ref citynameLen, ref strCityName);
            BasePacker.UnpackLenAndData(data, ref nOff, ref citySubLen, ref strCitySubInfo);
        }

        public override string ToString()
        {
            string s = string.Format("{0}: city={1}, districts={2}",
                                  base.ToString(),
                                  CityName,
                                  StrDistricts);

            return s;
        }
    }

    /// <summary>
    /// Container of one variable-length MatchCityData unit, reached through the inherited UnitData.
    /// </summary>
    public class MatchCity : VarUnitDataContainer<MatchCityData>, ISelfSize
    {
        public const int _SIZE = 1000;
        
        protected override void unpackMsgBody()
        {
            // The body is only the raw buff; the city unit is obtained from it through UnitData.
            unpackField(buff);
        }


        public string CityName
        {
            get
            {
                // Delegates to UnitData, so this needs a parsed unit before it is read.
                return this.UnitData.CityName;
            }
        }

        public String[] CityDistricts
        {
            get
            {
                return this.UnitData.CityDistricts;
            }
        }

        public override string ToString()
        {
            string s = string.Format("{0}: city={1}, dictricts={2}",
                                     base.ToString(), CityName, this.UnitData.StrDistricts);
            return s;
        }
    }

    /// <summary>
    /// Configuration list message carrying MatchCity units in buff.
    /// </summary>
    public class MatchSvr_MatchCityConfigList : HeadBodyTail<MatchCity>
    {
        public const int _SIZE = 1024;
        
        public UInt32 wdUserID;
        protected override void unpackMsgBody()
        {
            // The user ID precedes flag and bNum; unlike the ranking responses there is no date
            // slot before buff.
            unpackField(ref wdUserID);
            unpackField(ref flag);

            unpackField(ref bNum);
            unpackField(buff);
        }

        public override string ToString()
        {
            return string.Format("{0}: userId={1}", base.ToString(), this.wdUserID);
        }
    }

}
