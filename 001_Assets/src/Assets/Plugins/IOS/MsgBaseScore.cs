/*
 * Carries one base score in a message with a fixed id. Dumps writes it as a Python pickle string,
 * and Loads reads the score back from a parsed pickle. Loads restores only the score; the message
 * id comes from the constructor.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgBaseScore:MsgBase, IPickleDumpLoad
    {
        public MsgBaseScore()
            : base(0x100005u)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the message id is set before the score.
        /// </summary>
        public MsgBaseScore(uint score)
            : this()
        {
            m_Score = score;
        }

        private uint m_Score;
        public uint Score
        {
            get { return m_Score; }
            set { m_Score = value; }
        }
        #region IPickleDumpLoad 成员

        public string Dumps()
        {
            // The pickle opcodes run in this order: mark, global class __main__.BaseScoreMsg, memo
            // puts, object, empty dict, key/value pairs with setitems, build, stop. Each key after
            // U is a short string whose length byte must equal its length, which is six characters
            // for both nMsgID and nScore.
            string str =
            "(c__main__" + "\n" +
            "BaseScoreMsg" + "\n" +
            "q" +
            PickleUtility.HEX_STR._0x01 +
            "oq" +
            PickleUtility.HEX_STR._0x02 +
            "}q" +
            PickleUtility.HEX_STR._0x03 +
            "(U" +
            PickleUtility.HEX_STR._0x06 +
            "nMsgIDq" +
            PickleUtility.HEX_STR._0x04 +
            PickleUtility.PkInt((int)m_MsgId) +
            "U" +
            PickleUtility.HEX_STR._0x06 +
            "nScoreq" +
            PickleUtility.HEX_STR._0x05 +
            PickleUtility.PkInt((int)m_Score) +
            "ub.";
            return str;
        }

        public void Loads(string msgStr, byte[] msgBuff)
        {
            // Parses the nScore member as an int and reinterprets it as uint, so a negative value
            // wraps to a large score.
            m_Score = (uint)PickleUtility.ParseIntMember(msgStr, msgBuff, "nScore");
        }
        #endregion

        #region override 父类方法
        public override string ToString()
        {
            return string.Format("MsgBaseScore[Score={0}]", m_Score);
        }
        #endregion
    }
}
