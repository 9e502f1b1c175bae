// Stand-in for the game's servers: one game server (room) of the room list.
namespace GameServerStandIn
{
    public class Room
    {
        public ushort ServerId;
        public string Name;
        public byte LevelFlag; // 0x08 novice, 0x10 normal, 0x20 advanced, 0x40 master
        public ushort Users;
        public int LowLimit; // (3,130): the money a user needs to enter
        public int BaseScore; // the room list's (gameConfig.xml) base score, sent on entering
        public byte NextTable = 1;
    }
}
