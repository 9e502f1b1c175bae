// Stand-in for the game's servers: one account of the in-memory user store.
namespace GameServerStandIn
{
    public class Account
    {
        public uint UserId;
        public string Name;
        public string Password; // as registered: plain or its MD5
        public string NickName;
        public byte Sex;
        public byte Logo;
        public int Money = 10000;
        public int Gold = 100;
        public int Score;
    }
}
