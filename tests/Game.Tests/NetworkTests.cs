using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Eldeto.Common;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

// The engine (Player) and the network modules are static: the tests that drive them must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The client's network path end to end over loopback to the server stand-in, messages reaching a UI handler
    // through CommModule's coroutine as in the game.
    public class NetworkTests
    {
        static readonly GameServer Srv = GameServer.Start(0);
        /// <summary>
        /// Written by the UI handler and read by WaitFor and Login, each time under a lock on the
        /// list itself.
        /// </summary>
        readonly List<MsgItem> got = new List<MsgItem>();

        // CommModule as the first scene has it (the engine may have been reset by other tests meanwhile).
        public NetworkTests()
        {
            GameObject go = GameObject.Find("CommModule");
            // Adds the component only when it is missing, so a reset engine gets it back without a
            // second copy.
            if (go.GetComponent<CommModule>() == null) go.AddComponent<CommModule>();
            // Every address set here uses Srv.Port rather than the 0 passed at start;
            // GuestRegisterThenLogin moves only the second pair.
            CommModule.SetSvrIpPort("127.0.0.1", Srv.Port, "127.0.0.1", Srv.Port, 270, "javgame");
            CommModule.ClearMsgQueue();
            CommModule.Singleton.RegUiMsgHandler(item => { lock (got) got.Add(item); return false; });
        }

        /// <summary>
        /// Each round runs one 0.05 s engine frame, which lets CommModule deliver queued messages,
        /// then scans `got` and sleeps 5 ms. Nothing is removed from `got`, so an earlier message
        /// of the same type matches again.
        /// </summary>
        T WaitFor<T>(Func<T, bool> ok = null, byte idMain = 0, byte idSub = 0)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(5))
            {
                Player.RunFrame(0.05f);
                lock (got)
                {
                    // && binds tighter than ||, so ids count only when idMain is non-zero: (null,
                    // 8, 97) needs idMain 8 and idSub 97, and idSub alone is ignored.
                    MsgItem m = got.FirstOrDefault(i => i.msg is T && (idMain == 0 || i.idMain == idMain && i.idSub == idSub) && (ok == null || ok((T)i.msg)));
                    if (m != null) return (T)m.msg;
                }
            }
            throw new TimeoutException(typeof(T).Name + " never reached the UI");
        }

        /// <summary>
        /// Clearing first keeps a result from an earlier login in the same test from being
        /// returned.
        /// </summary>
        SCMLoginResult Login(string name, string psw)
        {
            lock (got) got.Clear();
            CommModule.Login(name, psw);
            return WaitFor<SCMLoginResult>();
        }

        [Fact]
        public void LoginGivesUserDataAndRooms()
        {
            SCMLoginResult r = Login("test", "123456");
            Assert.True(r.Success);
            Assert.Equal(Srv.Accounts["test"].UserId, r.UserData._userID);
            Assert.Equal("测试玩家", HallLogic.m_selfinfo.Nickname);
            Assert.Equal(4, HallLogic.DictNormalRoom.Count);
            Assert.Contains(Srv.Received, x => x.Main == 3 && x.Sub == 5 && ((WPServer_Login)x.Msg).Name == "test");
        }

        [Fact]
        public void WrongPasswordGivesFailureText()
        {
            SCMLoginResult r = Login("test", "nope");
            Assert.False(r.Success);
            Assert.Equal(2, r.LoginRet.iRes);
            // Joining the three text fields lets the check pass whichever one carries the failure
            // text.
            Assert.Contains("密码错误", r.ErrorInfo + r.FailInfo + r.LoginRet.FailInfo);
        }

        [Fact]
        public void GuestRegisterThenLogin()
        {
            CommModule.FastRegister("pw1234", "");
            SCMFastRegResult reg = WaitFor<SCMFastRegResult>();
            Assert.True(reg.Success);
            Assert.StartsWith("GOLD_", reg.ResData.LoginName);
            Assert.True(Login(reg.ResData.LoginName, "pw1234").Success);

            // Starting and stopping a listener on port 0 leaves a loopback port with nothing
            // listening, so the register connect fails.
            var closed = new TcpListener(IPAddress.Loopback, 0);   // no register server there
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            CommModule.SetSvrIpPort("127.0.0.1", Srv.Port, "127.0.0.1", port, 270, "javgame");
            try
            {
                // The successful SCMFastRegResult from above is still in `got` and would otherwise
                // satisfy the wait.
                lock (got) got.Clear();
                CommModule.FastRegister("pw1234", "");
                Assert.False(WaitFor<SCMFastRegResult>().Success);   // the failed connect step still ends in a result for the UI
            }
            finally { CommModule.SetSvrIpPort("127.0.0.1", Srv.Port, "127.0.0.1", Srv.Port, 270, "javgame"); }
        }

        [Fact]
        public void EnterRoomSetsCurrentRoom()
        {
            Assert.True(Login("test", "123456").Success);
            CommModule.EnterRoom(EM_FIELD_TYPE.NOVICE);
            WPServer_EnterRoomResp resp = WaitFor<WPServer_EnterRoomResp>(null, 8, 97);
            Assert.True(resp.Success);
            Assert.True(WaitFor<SCMTaskResult>(t => t.TaskType == 163).Success);
            Assert.Equal(101, HallLogic.CurrentRoom.server_id);
            Assert.Contains(Srv.Received, x => x.Main == 8 && x.Sub == 96 && ((WPServer_EnterRoomReq)x.Msg).serverID == 101);
        }

        [Fact]
        public void DroppedConnectionReachesUi()
        {
            Assert.True(Login("test", "123456").Success);
            Srv.Command("drop");
            Assert.Equal(SCMDisconnectOrHeartMissed.FailReason.Disconnect, WaitFor<SCMDisconnectOrHeartMissed>(null, 1, 255).Reason);
        }

        [Fact]
        public void FramesAreCutFromTheReceiveBuffer()
        {
            byte[] a = SyComPacker.Frame(3, 145, new byte[] { 7 }, 1);
            byte[] b = SyComPacker.Frame(3, 2, new byte[] { 1, 0, 0, 0 }, 4);
            // The expected bytes show the layout: total length 5 (four header bytes plus one body
            // byte), 0x80, main id 3 shifted left two bits (12), sub id 145, and the body byte
            // XORed with 0x7B.
            Assert.Equal(new byte[] { 5, 0x80, 3 << 2, 145, 7 ^ 0x7B }, a);
            byte[] buf = new byte[64];
            // a frame split across two reads
            Array.Copy(a, buf, 3);
            int len = 3;
            // With 3 of 5 bytes buffered no frame is cut and len stays 3, keeping the partial
            // frame for the next read.
            Assert.Empty(SyComPacker.Unframe(buf, ref len));
            Assert.Equal(3, len);
            Array.Copy(a, 3, buf, 3, 2);
            len = 5;
            // With all 5 bytes in, the frame comes back with its body restored to 7, and len drops
            // to 0.
            Assert.Equal(new byte[] { 5, 0x80, 12, 145, 7 }, Assert.Single(SyComPacker.Unframe(buf, ref len)));
            Assert.Equal(0, len);
            // two frames (and the start of a third) in one read
            a.CopyTo(buf, 0);
            b.CopyTo(buf, 5);
            // a fills bytes 0–4, b's eight bytes fill 5–12, and the 9 at 13 starts a third frame.
            buf[13] = 9;
            len = 14;
            List<byte[]> frames = SyComPacker.Unframe(buf, ref len);
            Assert.Equal(2, frames.Count);
            Assert.Equal(1, ((WPServer_ProxyReg_Ret)SyComPacker.Decode(frames[1])).iRes);
            Assert.Equal(1, len);
            // The leftover byte is moved to the buffer's front, and len counts only it.
            Assert.Equal(9, buf[0]);
        }
    }
}
