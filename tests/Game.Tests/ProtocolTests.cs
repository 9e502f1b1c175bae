/*
 * Checks the binary form of the protocol messages without a network. Receive is the shared
 * decoding path: Dicts maps a main/sub id pair to a message type, which is created through its
 * parameterless constructor and unpacked from the first len bytes given. ServerListWriter builds a
 * room-list body with the client's own BasePacker so it can be read back through that path. The
 * last test sweeps every constructible BasePacker type with empty, short and long random bodies.
 */
using System;
using System.Linq;
using Eldeto.Common;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        // A server-side writer for the room list, built from the same packer as the client.
        class ServerListWriter : BasePacker
        {
            public (uint ip, ushort port, ushort users, string name)[] Nodes;
            protected override void packMsgBody()
            {
                // The count goes out as one byte; in C#'s default unchecked context a longer array
                // would write its length modulo 256.
                packField((byte)Nodes.Length);
                foreach (var n in Nodes)
                {
                    // Field order and widths per node must add up to ServerNode._SIZE, which the
                    // reply test checks against the packed length.
                    packField(n.ip); packField((uint)n.port); packField(n.users); packField((ushort)400);
                    packField(ServerNodeFlag.GS_NODE_FLAG_SCORE); packField((ushort)7); packField((ushort)270);
                    var name = new byte[NAME_SERVER_NUM];
                    Utils.ArrayCopy(n.name, name);
                    packField(name);
                }
            }
        }

        /// <summary>
        /// Fails the test when Dicts has no type for the pair; otherwise returns Unpack's result
        /// for the caller to cast.
        /// </summary>
        static object Receive(byte idMain, byte idSub, byte[] body, int len)
        {
            Pub.TMsgTypeDelegate mtd;
            Assert.True(Dicts.Singleton.GetTypeFromIds(idMain, idSub, out mtd));
            return ((BasePacker)Activator.CreateInstance(mtd.type)).Unpack(body, len);
        }

        [Fact]
        public void LoginRequestPacksTheWireLayout()
        {
            var login = new WPServer_Login_MD5("张三", "0123456789abcdef0123456789abcdef", false, "BC");
            Pub.CMsgIds ids; int len;
            byte[] body = login.Pack(out ids, out len);
            Assert.Equal(new Pub.TMsgIds(3, 15), ids.ids);
            Assert.Equal(WPServer_Login_MD5._SIZE, len);
            // Pack's buffer may be longer than the message, so only its first len bytes are
            // compared with ToBytes.
            Assert.Equal(login.ToBytes(), body[..len]);
            Assert.Equal(login.wLoginType, BitConverter.ToUInt16(body, 0));
            // Offsets follow from the field widths: 2 bytes of login type, then 33 bytes at 2, 49
            // at 35 (2+33) and 16 at 84 (35+49).
            Assert.Equal("0123456789abcdef0123456789abcdef", Utils.Utf8BytesToUtf8String(body, 2, 33));
            Assert.Equal("张三", Utils.Utf8BytesToUtf8String(body, 35, 49));
            Assert.Equal("BC", Utils.Utf8BytesToUtf8String(body, 84, 16));
            // WPServer_Login keeps the MD5 string of the plain password, not the password itself.
            Assert.Equal(MD5Helper.GetMD5Str("secret"), new WPServer_Login("a", "secret", false, "").Password);
        }

        [Fact]
        public void ServerListReplyReadsBackThroughDicts()
        {
            var w = new ServerListWriter { Nodes = new[] { (0x0100007Fu, (ushort)5170, (ushort)12, "新手场"), (0x0200007Fu, (ushort)5171, (ushort)3, "高手场"), (0x0300007Fu, (ushort)5172, (ushort)0, "比赛") } };
            Pub.CMsgIds ids; int len;
            byte[] body = w.Pack(out ids, out len);
            Assert.Equal(1 + 3 * ServerNode._SIZE, len);
            var ret = (WPServer_ServerListRet)Receive(3, 33, body, len);
            var items = ret.Items;
            Assert.Equal(3, items.Count);
            Assert.Equal("127.0.0.2:5171", items[1].ServerIpPort);
            Assert.Equal("高手场", items[1].ServerName);
            Assert.Equal(3, items[1].wUsers);
            Assert.Equal("比赛", items[2].ServerName);
            // Every node was written with GS_NODE_FLAG_SCORE.
            Assert.True(items[0].isScoreRoom);
        }

        [Fact]
        public void ShortAndOverlongBodies()
        {
            var sent = new WPServer_Login_Ret { iRes = 2, dwRetVal = 0x10, FailInfo = "密码错误" };
            byte[] body = sent.ToBytes();
            var got = (WPServer_Login_Ret)Receive(3, 6, body, body.Length);
            Assert.Equal((2, 0x10u, "密码错误"), (got.iRes, got.dwRetVal, got.FailInfo));

            // short: the fixed string stops at the end of the data, nothing throws
            got = (WPServer_Login_Ret)Receive(3, 6, body, 8 + 6);
            // The first 8 bytes hold iRes and dwRetVal, so the 6 bytes left carry the first two
            // characters, three UTF-8 bytes each.
            Assert.Equal((2, "密码"), (got.iRes, got.FailInfo));
            // With 5 bytes iRes is whole and only dwRetVal's low byte, 0x10, arrives; the upper
            // bytes read as zero, so dwRetVal is still 0x10.
            got = (WPServer_Login_Ret)Receive(3, 6, body, 5); // as a memcpy into a zeroed struct
            Assert.Equal((2, 0x10u, ""), (got.iRes, got.dwRetVal, got.FailInfo));

            // over-long: trailing bytes are ignored
            var big = new byte[1024];
            body.CopyTo(big, 0);
            // A non-zero byte right after the body shows that nothing past the message is read
            // into it.
            big[body.Length] = 0xff;
            got = (WPServer_Login_Ret)Receive(3, 6, big, big.Length);
            Assert.Equal((2, "密码错误"), (got.iRes, got.FailInfo));

            var fail = (WPServer_ComeInRoomFail)Receive(3, 61, new byte[] { 8 }, 1);
            Assert.Equal(8, fail.bState);
        }

        [Fact]
        public void MisspeltTableNamesNowResolve()
        {
            Pub.TMsgIds ids;
            // Each lookup goes by the type's full name; the ids of two of them are checked too.
            Assert.True(Dicts.Singleton.GetMsgIds(typeof(WPServer_HallQueueJoin).FullName, out ids));
            Assert.Equal(new Pub.TMsgIds(3, 224), ids);
            Assert.True(Dicts.Singleton.GetMsgIds(typeof(MatchSvr_MatchEntryStatusQuery).FullName, out ids));
            Assert.True(Dicts.Singleton.GetMsgIds(typeof(WPServer_Mail_Resp).FullName, out ids));
            Assert.True(Dicts.Singleton.GetMsgIds(typeof(WPServer_ResetPSW_Req).FullName, out ids));
            Assert.Equal(new Pub.TMsgIds(8, 32), ids);
        }
    
        [Fact]
        public void EveryMessageDecodesEmptyShortAndOverlongBodies()
        {
            // Keeps concrete, non-generic types from BasePacker's assembly that have a public
            // parameterless constructor, which Activator.CreateInstance below needs.
            var types = typeof(BasePacker).Assembly.GetTypes().Where(t => typeof(BasePacker).IsAssignableFrom(t)
                && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null).ToList();
            // The lower bound guards against the query quietly matching few or no types.
            Assert.True(types.Count > 300);
            foreach (var t in types)
            {
                foreach (int n in new[] { 0, 3, 4096 })
                {
                    var body = new byte[n];
                    // Seeding Random with the length gives the same bytes for each size on every
                    // run; size 0 checks an empty body.
                    new Random(n).NextBytes(body);
                    var m = (BasePacker)Activator.CreateInstance(t);
                    m.Unpack(body, n);
                    Assert.NotNull(m.ToString()); // list messages decode their items here
                }
                // A fresh instance with its fields at their defaults must also pack without
                // throwing.
                Pub.CMsgIds ids; int len;
                ((BasePacker)Activator.CreateInstance(t)).Pack(out ids, out len);
            }
        }
    }
}
