// Stand-in for the game's servers: one client connection and the account logged in on it.
using System.Net.Sockets;

namespace GameServerStandIn
{
    public class Client
    {
        public readonly Socket Socket;
        public Account Account;
        public Room Room;
        public ushort Table;
        public byte Chair;

        public Client(Socket socket)
        {
            Socket = socket;
        }

        public void Send(byte[] frame)
        {
            lock (this) Socket.Send(frame);
        }
    }
}
