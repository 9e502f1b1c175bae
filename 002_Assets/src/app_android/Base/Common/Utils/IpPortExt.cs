/*
 * Keeps a center server ip:port, together with a validity flag and a date-hour stamp, in key-value
 * storage through Pub.ReadValueWithKey and Pub.WriteValueWithKey. TIpPort loads its three keys on
 * default construction and again in GetValue. SetValue stamps the current hour and writes all
 * three keys back, and ValidDateIsToday then compares that stamp with the clock. Entries are
 * stored as "ip:port" text and parsed by TryParse. IpPortsList keeps several such entries under
 * one key as a single '@'-separated string, which Write builds and Read, Load and Init split.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Eldeto.Common
{
    // 中心服IP
    public class TIpPort
    {
        private const string KEY_CENTER_IP_PORT = "KEY_CENTER_IP_PORT";
        private const string KEY_VALID_FLAG = "KEY_VALID_FLAG";    // flag: KEY_CENTER_IP_PORT - save the date of successfully login
        private const string KEY_VALID_DATE = "KEY_VALID_DATE";    // save the date of successfully login

        /// <summary>
        /// Yields an eight-digit year-month-day block, a dash and a two-digit hour, so hour 1
        /// prints as "01"; ValidDateIsToday depends on both the dash and the zero padding.
        /// </summary>
        private const string FMT_VALID_DATE = "{0:d4}{1:d2}{2:d2}-{3:d2}";

        private const char CHAR_SPLIT = ':';

        public string ip;
        public int port;

        private bool mValidFlag = false;  // is the 'ip' NOT expired?
        /// <summary>
        /// Set only by SetValue or by loading from storage; the constructors that take ip and port
        /// leave it null.
        /// </summary>
        private string mValidDate;
        /// <summary>
        /// True only when ip is non-empty, port is positive and the flag is set; a port of 0 fails
        /// on its own.
        /// </summary>
        public bool Valid
        {
            get
            {
                return ValidValue && ValidFlag;
            }
        }

        public bool ValidValue
        {
            get
            {
                return !string.IsNullOrEmpty(ip) && port > 0;
            }
        }
        public bool ValidFlag
        {
            get { return mValidFlag; }
            internal set { this.mValidFlag = value; }
        }

        public string ValidDate
        {
            get { return mValidDate; }
            internal set { this.mValidDate = value; }
        }

        public string port2str { get { return port.ToString(); } }

        /// <summary>
        /// Clears the value and the flag but leaves ValidDate and the stored keys untouched.
        /// </summary>
        public void Reset()
        {
            ip = ""; port = 0;
            mValidFlag = false;
        }

        /// <summary>
        /// The ":0" default parses to an empty ip and port 0, so with nothing stored ValidValue is
        /// false.
        /// </summary>
        public TIpPort()
        {
            Debugger.Log("=-=> TIpPort()");
            string strIpPort = Pub.ReadValueWithKey(KEY_CENTER_IP_PORT, ":0");
            var tipPort = TIpPort.Create(strIpPort);

            ip = tipPort.ip;
            port = tipPort.port;
            mValidFlag = (Pub.ReadValueWithKey(KEY_VALID_FLAG, "0") != "0");
            mValidDate = Pub.ReadValueWithKey(KEY_VALID_DATE, "");

            Debugger.Log("=-=> Load TIpPort: {0}, {1}, {2}", strIpPort, mValidFlag ? "1" : "0", mValidDate);
        }

        /// <summary>
        /// The flag follows the value, so a non-empty ip with a positive port is Valid at once; no
        /// date is set.
        /// </summary>
        public TIpPort(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
            this.mValidFlag = ValidValue;
        }

        // parse the string to TIpPort
        public static TIpPort Create(string strIpPort)
        {
            // Returns null when the text has no ':' separator, because TryParse then fails and
            // leaves the result null.
            TIpPort tIpPort;
            TIpPort.TryParse(strIpPort, out tIpPort);
            return tIpPort;
        }

        /// <summary>
        /// Writes all three keys on every call and stamps the current date-hour, so the stored date
        /// records when SetValue last ran.
        /// </summary>
        public void SetValue(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
            this.mValidFlag = ValidValue;
            this.mValidDate = string.Format(FMT_VALID_DATE, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour);

            Eldeto.Common.Pub.WriteValueWithKey(KEY_CENTER_IP_PORT, ToString());
            // flag: KEY_CENTER_IP_PORT - save the date of successfully login
            Eldeto.Common.Pub.WriteValueWithKey(KEY_VALID_FLAG, this.mValidFlag ? "1" : "0"); 
            Eldeto.Common.Pub.WriteValueWithKey(KEY_VALID_DATE, this.mValidDate);

            Debugger.Log("=-=> Save TIpPort: {0}, {1}, {2}", this.ToString(), this.mValidFlag ? "1" : "0", this.mValidDate);
        }

        /// <summary>
        /// Returns false if the stored date part differs from today's or the current hour is before
        /// 02; otherwise it returns Valid. Example: a stamp from 23:00 yesterday checked at 01:00
        /// fails on the date, while a stamp from 03:00 checked at 10:00 on the same day returns
        /// Valid.
        /// </summary>
        public bool ValidDateIsToday()
        {
            string today = string.Format(FMT_VALID_DATE, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour);

            string[] toady_hourArray = today.Split('-');
            string[] mValidDate_hourArray = mValidDate.Split('-');

            Debugger.Log("=-=> ValidDateIsToday: valid:{0}, now: {1}", mValidDate, today);

            if (toady_hourArray[0] != mValidDate_hourArray[0]) {
                Debugger.Log("=-=> ValidDateIsToday: false1");
                return false;
            }

            // The day starts at 02:00
            if (string.Compare(toady_hourArray[1], "02") < 0) {
                Debugger.Log("=-=> ValidDateIsToday: false2");
                return false;
            }

            Debugger.Log("=-=> ValidDateIsToday: Valid={0} = {1} && {2}({3}:{4})", this.Valid, this.ValidFlag, this.ValidValue, this.ip, this.port);

            return this.Valid; 
        }

        /// <summary>
        /// Reloads every field from storage, overwriting any unsaved in-memory value, and fills the
        /// ref outputs only when Valid; otherwise they keep the caller's values.
        /// </summary>
        public bool GetValue(ref string rip, ref int rport, ref string rdate)
        {
            string strIpPort = Pub.ReadValueWithKey(KEY_CENTER_IP_PORT, ":0");
            var tipPort = TIpPort.Create(strIpPort);

            ip = tipPort.ip;
            port = tipPort.port;
            mValidFlag = (Pub.ReadValueWithKey(KEY_VALID_FLAG, "0") != "0");
            mValidDate = Pub.ReadValueWithKey(KEY_VALID_DATE, "");

            Debugger.Log("=-=> GetValue(Load TIpPort): {0}, {1}, {2}", strIpPort, mValidFlag ? "1" : "0", mValidDate);

            if (this.Valid)
            {
                rip = ip;
                rport = port;
                rdate = mValidDate;
            }

            return this.Valid;
        }

        /// <summary>
        /// A non-numeric port leaves port at 0 and logs an error; the flag is not set here, so
        /// objects made through TryParse report ValidFlag false.
        /// </summary>
        public TIpPort(string ip, string strPort)
        {
            this.ip = ip;
            this.port = 0;
            if (!int.TryParse(strPort, out this.port)) {
                Debugger.LogTimeErr("xxx=> IpPort Format Error:(port=0) <-- \"{0}\"", strPort);
            }
        }

        /// <summary>
        /// Needs at least two ':'-separated parts and ignores anything after the second, so
        /// "host:80:x" gives port 80 and "host" alone fails with obj null.
        /// </summary>
        public static bool TryParse(string strIpPort, out TIpPort obj)
        {
            string[] ipPort = strIpPort.Split(CHAR_SPLIT);
            if (ipPort.Length < 2) {
                Debugger.LogTimeErr("xxx=> IpPort Format Error: {0}", strIpPort);
                obj = null;
                return false;
            }
            obj = new TIpPort(ipPort[0], ipPort[1]);
            return true;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", ip, port);
        }
    }

    /// <summary>
    /// Holds parsed TIpPort entries for one storage key; Load replaces the whole list rather than
    /// merging into it.
    /// </summary>
    public class IpPortsList
    {
        private string mKey;
        private List<TIpPort> mList = new List<TIpPort>();

        private const char CHAR_SPLIT = '@';

        public IpPortsList(string key)
        {
            if (string.IsNullOrEmpty(key)) {
                new System.Exception("\"key\" can NOT be null/empty!");
            }
            mKey = key;
        }

        /// <summary>
        /// Joins entries as "ip:port@ip:port" and trims the trailing '@'; an empty list stores an
        /// empty string.
        /// </summary>
        public void Write()
        {
            StringBuilder sb = new StringBuilder();
            foreach(TIpPort val in mList) {
                sb.Append(val.ToString());
                sb.Append(CHAR_SPLIT);
            }
            Pub.WriteValueWithKey(mKey, sb.ToString().TrimEnd(CHAR_SPLIT));
        }

        // return "Count" of "IpPort"
        public int Read()
        {
            string strValue = Pub.ReadValueWithKey(mKey, "");
            return Load(strValue);
        }

        // return "Count" of "IpPort"
        public int Load(string strValue)
        {
            // Entries that fail to parse are dropped without notice, so the count can be lower
            // than the number of pieces; an empty input splits into one empty piece and yields 0.
            string[] strIpPorts = strValue.Split(CHAR_SPLIT);
            mList.Clear();
            foreach (string strIpPort in strIpPorts) {
                Add(strIpPort);
            }
            return mList.Count;
        }

        // 初始化 -- write & read
        public void Init(string strValue)
        {
            // Leading and trailing '@' are removed before loading and storing, and the trimmed
            // text itself is written rather than rebuilt from the parsed list, so unparsable
            // pieces stay in storage.
            strValue = strValue.Trim(CHAR_SPLIT);
            this.Load(strValue);
            Pub.WriteValueWithKey(mKey, strValue);
        }

        public override string ToString()
        {
            return string.Format("", base.ToString());
        }

        /// <summary>
        /// Only successful parses are added, and duplicates are not checked.
        /// </summary>
        private void Add(string strIpPort)
        {
            TIpPort ipPort;
            if (TIpPort.TryParse(strIpPort, out ipPort)) {
                mList.Add(ipPort);
            }
        }
    }
}
