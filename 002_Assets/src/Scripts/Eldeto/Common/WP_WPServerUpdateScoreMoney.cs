/*
 * Receive-only 12-byte packet read as user id, then score, then money, four bytes each; ToString
 * prints them after the base text.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 玩家分数/金币更新的广播 (3/80)
    /// </summary>
    public class WP_WPServerUpdateScoreMoney : BasePacker
    {
        public new const int _SIZE = 4 + 4 + 4;

        public uint _userID;
        public int iScore;
        public int eMoney;

        protected override void unpackMsgBody()
        {
            unpackField(out _userID);
            unpackField(out iScore);
            unpackField(out eMoney);
        }

        public override string ToString()
        {
            return string.Format("{0}: userID={1}, score={2}, money={3}", base.ToString(), _userID, iScore, eMoney);
        }
    }
}
