using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Eldeto.Common;
using Eldeto.Game.MaJiang.Base;
using Xunit;

namespace Game.Tests
{
    public class MahjongTests
    {
        // PackMe's frame, un-XORed as the network layer hands it over (item.msg of (18,54))
        static byte[] Frame(MsgBase msg)
        {
            // PackMe writes into buff and returns the byte count n; the 4096-byte buffer must hold
            // every message these tests build.
            byte[] buff = new byte[4096];
            int n = msg.PackMe(buff);
            byte[] frame = buff.Take(n).ToArray();
            // The first four bytes are left as packed. XORing each later byte with the same
            // constant again restores it, because XOR with one key twice gives back the original
            // byte.
            for (int i = 4; i < n; i++) frame[i] ^= 0x7B;
            return frame;
        }

        // packed, then read back through the factory by the id on the wire
        static T Echo<T>(T msg) where T : MsgBase
        {
            // The body is read from byte 8. The offset is passed by ref so the factory can move it
            // while reading.
            int offset = 8;
            MsgBase back = MsgFactory.UnPackMsg(Frame(msg), ref offset);
            // IsType requires the exact type, so the test fails if the factory builds a base or
            // sibling class for this id.
            Assert.IsType<T>(back);
            Assert.Equal(msg.MsgId, back.MsgId);
            return (T)back;
        }

        /// <summary>
        /// Wire ids become tile enum values by a plain cast; for example, Cards(0, 8) gives the
        /// values whose ids are 0 and 8.
        /// </summary>
        static MjUICardType[] Cards(params int[] ids) => ids.Select(i => (MjUICardType)i).ToArray();

        [Fact]
        public void Tiles_ConvertToAndFromWireIdAndSpriteName_AndSortBySuitThenValue()
        {
            // Ids follow suit*10 + value - 1, so suit 1 value 5 gives 14. The ranges 0-8, 10-18
            // and 20-28 cover three suits of nine tiles, and each id must round-trip through
            // MaJiangPai and through its sprite name.
            for (int suit = 0; suit < 3; suit++)
                for (int value = 1; value <= 9; value++)
                {
                    var id = (MjUICardType)(suit * 10 + value - 1);
                    MaJiangPai pai = MaJiangPai.Convert(id);
                    Assert.Equal((MaJiangPaiTypes)suit, pai.MjType);
                    Assert.Equal((MaJiangPaiValues)value, pai.MjValue);
                    Assert.Equal(id, MaJiangPai.Convert(pai));
                    Assert.Equal(id, MaJiangPai.getMJByName(pai.getSpriteName()).Convert());
                }
            // These checks cover the special ids: BACK gives a Back-type tile, NULL gives value
            // BACK, a Back/BACK tile converts to the BACK id, and the sprite name back1 reads as a
            // Back tile.
            Assert.Equal(MaJiangPaiTypes.Back, MaJiangPai.Convert(MjUICardType.BACK).MjType);
            Assert.Equal(MaJiangPaiValues.BACK, MaJiangPai.Convert(MjUICardType.NULL).MjValue);
            Assert.Equal(MjUICardType.BACK, new MaJiangPai(MaJiangPaiTypes.Back, MaJiangPaiValues.BACK).Convert());
            Assert.Equal(MaJiangPaiTypes.Back, MaJiangPai.getMJByName("back1").MjType);

            // Ids 20, 8, 14, 0, 10 sort to 0, 8, 10, 14, 20 under the default comparer. That order
            // is suit first (0-8, then 10-18, then 20-28) and value second.
            var hand = Cards(20, 8, 14, 0, 10).Select(MaJiangPai.Convert).ToList();
            hand.Sort(MaJiangPaiDefaultComparer.Instance);
            Assert.Equal(Cards(0, 8, 10, 14, 20), hand.Select(p => p.Convert()));
        }

        [Fact]
        public void Factory_BuildsEachRegisteredIdWithThatId()
        {
            // Reflection visits every const field of MsgFactory as a candidate id. Ids for which
            // the factory returns null are skipped, so only ids that can be built are counted.
            int built = 0;
            foreach (FieldInfo f in typeof(MsgFactory).GetFields().Where(f => f.IsLiteral))
            {
                // The unboxing cast requires every const field to be a uint; a const of any other
                // type throws InvalidCastException here.
                uint id = (uint)f.GetValue(null);
                MsgBase msg = MsgFactory.CreateMsgById(id);
                if (msg == null) continue;
                // The field name is the failure message, so a failure points at the id whose
                // message reports a different MsgId.
                Assert.True(id == msg.MsgId, f.Name);
                built++;
            }
            // This is a lower bound rather than an exact count, so registering more messages keeps
            // the test passing.
            Assert.True(built >= 38, "registered: " + built);
            Assert.Equal(MsgFactory.MSG_MJBASE_PLAY_CARDS, new MsgMjPlayCard().MsgId);
            Assert.Equal(MsgFactory.MSG_GAME_BASE_INFO, new MsgGetGameBaseInfo().MsgId);
        }

        [Fact]
        public void PlayCard_FrameMatchesTheWireLayout()
        {
            // Frame is not used here. The expected hex holds the bytes exactly as PackMe writes
            // them, XOR included, so any change to the header, field order or field widths changes
            // this string.
            byte[] buff = new byte[64];
            int n = new MsgMjPlayCard { Turn = SitDirection.South, Card = MjUICardType.TIAO_5 }.PackMe(buff);
            Assert.Equal("0E8048367D7B7B7B737B4A7B7A75", Convert.ToHexString(buff, 0, n));
        }

        [Fact]
        public void TableMessages_PackAndReadBack()
        {
            // The dealt hand repeats id 3 three times to check that the card array keeps
            // duplicates and their order.
            var deal = Echo(new MsgMjDealCards { Turn = SitDirection.West, Tail = true, MyCards = Cards(0, 1, 2, 10, 11, 12, 20, 21, 22, 3, 3, 3, 28) });
            Assert.Equal(SitDirection.West, deal.Turn);
            Assert.True(deal.Tail);
            Assert.Equal(Cards(0, 1, 2, 10, 11, 12, 20, 21, 22, 3, 3, 3, 28), deal.MyCards);
            Assert.Equal(MjUICardType.TONG_9, Echo(new MsgMjNewCard { Turn = SitDirection.North, Card = MjUICardType.TONG_9 }).Card);
            Assert.Equal(MjUICardType.WAN_2, Echo(new MsgMjPlayCard { Turn = SitDirection.East, Card = MjUICardType.WAN_2 }).Card);

            // The flag sets three bits. The checks below require each set bit to read back through
            // its own property and every other property to stay false.
            var flag = Echo(new MsgMjOperFlag
            {
                Flag = MjBaseDef.MJ_PLAY_PENG | MjBaseDef.MJ_PLAY_GANG_ZHI | MjBaseDef.MJ_PLAY_HU,
                PlayedCard = MjUICardType.TIAO_5,
                OperCards = new Dictionary<MjBaseDef, MjUICardList> { { MjBaseDef.MJ_MAX_USER, new MjUICardList(Cards(14)) } }
            });
            // IsCanGang reads true with GANG_ZHI set, while IsCanGangAn reads false.
            Assert.True(flag.IsCanPeng && flag.IsCanGang && flag.IsCanGangZhi && flag.IsCanHu);
            Assert.False(flag.IsCanGangAn || flag.IsCanChi || flag.IsCanTing);
            Assert.Equal(MjUICardType.TIAO_5, flag.PlayedCard);
            // The MJ_MAX_USER key and its one-card list come back intact, so the dictionary
            // survives packing.
            Assert.Equal(MjUICardType.TIAO_5, flag.OperCards[MjBaseDef.MJ_MAX_USER][0]);
            // A NULL played card must also survive the round trip.
            Assert.Equal(MjUICardType.NULL, Echo(new MsgMjOperFlag { PlayedCard = MjUICardType.NULL }).PlayedCard);

            var grab = Echo(new MsgMjPlayGrab { OperTurn = SitDirection.South, DestTurn = SitDirection.East, OperID = MjBaseDef.MJ_GRABTYPE_PENG, OperCard = MjUICardType.WAN_7 });
            Assert.Equal(MjBaseDef.MJ_GRABTYPE_PENG, grab.OperID);
            // OperCardList was never set and reads back as null rather than as an empty array.
            Assert.Null(grab.OperCardList);
            Assert.Equal(SitDirection.South, Echo(new MsgGameBegin2 { Banker = SitDirection.South }).Banker);
            Assert.Equal(MjGameStateType.PlayCard, Echo(new MsgGameState { GameState = MjGameStateType.PlayCard }).GameState);
            // These checks fix the relative order of the state values: PlayCard comes after
            // DealBaseCard, and GameEnd is no later than HandleBuGang.
            Assert.True(MjGameStateType.PlayCard > MjGameStateType.DealBaseCard && MjGameStateType.GameEnd <= MjGameStateType.HandleBuGang);

            Echo(new MsgGameBaseInfo());   // packs bools
            // Every array is set to empty rather than null, and HandCardNum must read back empty.
            var snapshot = Echo(new MsgMjPlayCardInfo { HandCardNum = new byte[0], CardRiver = new MjUICardList[0], Flower = new MjUICardList[0], CardHand = new MjUICardList[0], CardPiles = new MjPileInfoList[0] });
            Assert.Empty(snapshot.HandCardNum);
        }

        [Fact]
        public void ChangeThreeAndTingMessages_PackAndReadBack()
        {
            var choose = Echo(new MsgChooseCards { Idx = SitDirection.North, ChooseCards = Cards(20, 21, 25) });
            Assert.Equal(SitDirection.North, choose.Idx);
            Assert.Equal(Cards(20, 21, 25), choose.ChooseCards);
            Assert.Equal(Cards(1, 2, 3), Echo(new MsgShowChangeCard { ChangedCards = Cards(1, 2, 3) }).ChangedCards);
            var dice = Echo(new MsgDiceChangeCard { Dice1 = 3, Dice2 = 6 });
            // Dice 3 and 6 come back unchanged, so their sum is 9.
            Assert.Equal(9, dice.Dice1 + dice.Dice2);
            var comeIn = Echo(new MsgChangCardUserComeIn2 { ModuleProcess = MsgChangCardUserComeIn2.ProcessState.Show, ChangeCards = Cards(4, 5, 6) });
            Assert.Equal(MsgChangCardUserComeIn2.ProcessState.Show, comeIn.ModuleProcess);
            // Null and Nothing are two names for the same enum value.
            Assert.Equal(MsgChangCardUserComeIn2.ProcessState.Null, MsgChangCardUserComeIn2.ProcessState.Nothing);

            var hu = new CanHuCardInfo { Card = MjUICardType.TONG_3, Fan = 10, CardNum = 3 };
            var ting = Echo(new MsgChaTing { TingHuCardList = new[] { hu } });
            // Fan and CardNum are cast to int so the tuple can be compared with (TONG_3, 10, 3).
            Assert.Equal((MjUICardType.TONG_3, 10, 3), (ting.TingHuCardList[0].Card, (int)ting.TingHuCardList[0].Fan, (int)ting.TingHuCardList[0].CardNum));
            // An unset ting list reads back as null, not as an empty array.
            Assert.Null(Echo(new MsgChaTing()).TingHuCardList);
            var when = Echo(new MsgChaTingWhenPlayCard { TingPlayCardList = new[] { new TingBaseInfo { CanPlayCard = MjUICardType.WAN_9, CanHuCardList = new[] { hu } } } });
            Assert.Equal(MjUICardType.WAN_9, when.TingPlayCardList[0].CanPlayCard);
            Assert.Equal(MjUICardType.TONG_3, when.TingPlayCardList[0].CanHuCardList[0].Card);

            // AllTingMjPai is keyed by the tile given to add, and each key holds a list of
            // TingMaJiangPai entries. Looking up an unregistered key gives an empty list, and
            // getHuCardArray returns the keys.
            var all = new AllTingMjPai();
            all.add(MaJiangPai.Convert(MjUICardType.WAN_9), new System.Collections.ArrayList { new TingMaJiangPai(MaJiangPai.Convert(MjUICardType.TONG_3), 10, 3) });
            Assert.Single(all.getHuCardList(MaJiangPai.Convert(MjUICardType.WAN_9)));
            Assert.Empty(all.getHuCardList(MaJiangPai.Convert(MjUICardType.WAN_8)));
            Assert.Equal(MjUICardType.WAN_9, all.getHuCardArray().Single().Convert());
        }

        [Fact]
        public void PickleMessages_KeepValuesFrom128Up()
        {
            // Scores 5, 200, 1000 and 70000 lie on both sides of 128, 256 and 65536, so each step
            // in integer size is exercised in the packed form.
            foreach (uint score in new uint[] { 5, 200, 1000, 70000 })
                Assert.Equal(score, Echo(new MsgBaseScore { Score = score }).Score);
            // An Idx of 200 is also at or above 128.
            Assert.Equal(200, Echo(new MsgUserReady { Idx = 200 }).Idx);
        }

        /// <summary>
        /// Score is always set to twice RealScore, so read-back scores of 256, -1000, 14 and -600
        /// follow from 128, -500, 7 and -300.
        /// </summary>
        static MjBaseResult Result(int real, HuTypes hu, MjUICardType card, int fp, MjBaseResult.ExtendDefineInfo ext) =>
            new MjBaseResult { RealScore = real, Score = real * 2, HuType = hu, HuCard = card, FangPao = (sbyte)fp, ExtendDefine = ext };

        static MjHuBaseData Hu(SitDirection who, MjUICardType card, byte fan) => new MjHuBaseData { Idx = who, Card = card, Fan = fan };

        [Fact]
        public void Settlement_PickleLayoutReadBackByMjBaseResult()
        {
            // The four hands hold two, one, zero and one cards. The first seat has a peng of id 5
            // and the other three pile lists are built from null.
            var hands = new[] { new MjUICardList(Cards(1, 1)), new MjUICardList(Cards(2)), new MjUICardList(new MjUICardType[0]), new MjUICardList(Cards(3)) };
            var piles = new[] { new MjPileInfoList(new[] { new MjPileInfo { Turn = SitDirection.East, Cards = Cards(5, 5, 5), Oper = MjBaseDef.MJ_GRABTYPE_PENG } }), new MjPileInfoList(null), new MjPileInfoList(null), new MjPileInfoList(null) };
            // ext sets CjScore to the negated total, so a total of 1000 gives -1000. PigScore and
            // LoseScore are fixed, and -70000 checks a large negative value.
            var ext = new Func<int, MjHuBaseData[], MjBaseResult.ExtendDefineInfo>((t, hus) => new MjBaseResult.ExtendDefineInfo { CjScore = -t, TotalScore = t, PigScore = 300, LoseScore = -70000, HuList = hus });
            // There are four results, one per seat. They mix positive and negative scores,
            // including 128, a combined hu type, NULL cards and fang pao values of -1 and 0. The
            // first result carries two hu entries and the third carries one.
            var msg = Echo(new MsgMjGameResult
            {
                HuRstList = new[]
                {
                    Result(128, HuTypes.QING | HuTypes.DDH, MjUICardType.WAN_5, -1, ext(1000, new[] { Hu(SitDirection.East, MjUICardType.WAN_5, 8), Hu(SitDirection.East, MjUICardType.TIAO_2, 1) })),
                    Result(-500, HuTypes.NULL, MjUICardType.NULL, 0, ext(-500, new MjHuBaseData[0])),
                    Result(7, HuTypes.BASE, MjUICardType.TONG_9, 0, ext(7, new[] { Hu(SitDirection.West, MjUICardType.TONG_9, 1) })),
                    Result(-300, HuTypes.NULL, MjUICardType.NULL, -1, ext(-300, new MjHuBaseData[0])),
                },
                CardHand = hands, CardPiles = piles
            });
            MjBaseResult[] r = msg.HuRstList;
            Assert.Equal(new[] { 128, -500, 7, -300 }, r.Select(x => x.RealScore));
            Assert.Equal(new[] { 256, -1000, 14, -600 }, r.Select(x => x.Score));
            Assert.Equal(HuTypes.QING | HuTypes.DDH, r[0].HuType);
            Assert.Equal(new[] { MjUICardType.WAN_5, MjUICardType.NULL, MjUICardType.TONG_9, MjUICardType.NULL }, r.Select(x => x.HuCard));
            Assert.Equal(new sbyte[] { -1, 0, 0, -1 }, r.Select(x => x.FangPao));
            Assert.Equal(new[] { 1000, -500, 7, -300 }, r.Select(x => x.ExtendDefine.TotalScore));
            Assert.Equal(new[] { -1000, 500, -7, 300 }, r.Select(x => x.ExtendDefine.CjScore));
            Assert.All(r, x => Assert.Equal((300, -70000), (x.ExtendDefine.PigScore, x.ExtendDefine.LoseScore)));
            // The expected HuList lengths are 2, 0, 1 and 0; the null-coalescing operator counts a
            // missing list as zero.
            Assert.Equal(new[] { 2, 0, 1, 0 }, r.Select(x => x.ExtendDefine.HuList?.Length ?? 0));
            Assert.Equal((MjUICardType.TIAO_2, (byte)1), (r[0].ExtendDefine.HuList[1].Card, r[0].ExtendDefine.HuList[1].Fan));
            Assert.Equal(SitDirection.West, r[2].ExtendDefine.HuList[0].Idx);
            Assert.Equal(Cards(1, 1), new[] { msg.CardHand[0][0], msg.CardHand[0][1] });
            Assert.Equal(MjBaseDef.MJ_GRABTYPE_PENG, msg.CardPiles[0][0].Oper);

            // 0x500001: the hu result carries the kong and hu fan lists instead
            var fan = new MjBaseResult.ExtendDefineInfo { GangFan = new[] { 2, 0, -1, -1 }, HuFan = new[] { 6, -2, -2, -2 } };
            // The same kind of results is sent through MsgUserHu with GangFan and HuFan set
            // instead of the score fields. Each of the four entries must return both arrays, with
            // scores 0 to 300 in steps of 100.
            var hu = Echo(new MsgUserHu { HuRstList = Enumerable.Range(0, 4).Select(i => Result(i * 100, HuTypes.BASE, MjUICardType.TIAO_1, -1, fan)).ToArray(), CardHand = hands, CardPiles = piles });
            Assert.Equal(new[] { 0, 100, 200, 300 }, hu.HuRstList.Select(x => x.RealScore));
            Assert.All(hu.HuRstList, x => Assert.Equal(new[] { 6, -2, -2, -2 }, x.ExtendDefine.HuFan));
            Assert.All(hu.HuRstList, x => Assert.Equal(new[] { 2, 0, -1, -1 }, x.ExtendDefine.GangFan));
        }

        [Fact]
        public void TableCommand_SendsTheNamedEventWithItsValuesToTheSeatedUser()
        {
            var srv = GameServerStandIn.GameServer.Start(0);
            using (var tcp = new System.Net.Sockets.TcpClient("127.0.0.1", srv.Port))
            {
                while (srv.ClientList().Count == 0) System.Threading.Thread.Sleep(10);
                var c = srv.ClientList()[0];
                (c.Account, c.Chair) = (srv.Accounts["test"], 1);
                byte[] buf = new byte[64 * 1024];
                // The game base info request is sent first. The dice command is then retried until
                // the answer stops being "no table", which means a table is ready.
                tcp.GetStream().Write(buf, 0, new MsgGetGameBaseInfo().PackMe(buf));
                while (srv.Command("table dice 2 5") == "no table") System.Threading.Thread.Sleep(10);
                // Each command is acknowledged with "sent" plus its first word; for example, "ting
                // 3 4" answers "sent ting".
                foreach (string cmd in new[] { "ting 3 4", "hucards 2 1 7", "grab peng 1 2 5", "changedice 1 6", "piao 3 2", "check 2" })
                    Assert.Equal("sent " + cmd.Split(' ')[0], srv.Command("table " + cmd));
                var got = new List<MsgBase>();
                int len = 0;
                tcp.ReceiveTimeout = 3000;
                // The loop reads until at least ten main-id-18 messages have arrived. Seven come
                // from the commands above and the rest are whatever else the table sends. With the
                // three-second ReceiveTimeout, a read that stalls throws instead of hanging the
                // test.
                while (got.Count < 10)
                {
                    len += tcp.GetStream().Read(buf, len, buf.Length - len);
                    foreach (byte[] f in SyComPacker.Unframe(buf, ref len))
                        if (MsgHead.Unpack(f).idMain == 18) { int offset = 8; got.Add(MsgFactory.UnPackMsg(f, ref offset)); }
                }
                // The server is stopped once the messages are collected; the checks below use only
                // the list.
                srv.Stop();
                // Single requires exactly one message of each type, so a command that was
                // delivered twice would fail these checks too.
                Assert.Equal((2, 5), got.OfType<MsgMjDice>().Select(m => ((int)m.Dice1, (int)m.Dice2)).Single());
                Assert.Equal(Cards(3, 4), got.OfType<MsgChaTing>().Single().TingHuCardList.Select(x => x.Card));
                var hu = got.OfType<MsgHuCardInfo>().Single();
                Assert.Equal((SitDirection.West, SitDirection.South, (MjUICardType)7), (hu.Idx, hu.HuCardList[0].Idx, hu.HuCardList[0].Card));
                var grab = got.OfType<MsgMjPlayGrab>().Single();
                Assert.Equal((SitDirection.South, SitDirection.West, MjBaseDef.MJ_GRABTYPE_PENG), (grab.OperTurn, grab.DestTurn, grab.OperID));
                Assert.Equal(Cards(5, 5, 5), grab.OperCardList);
                Assert.Equal((1, 6), got.OfType<MsgDiceChangeCard>().Select(m => ((int)m.Dice1, (int)m.Dice2)).Single());
                Assert.Equal((SitDirection.North, (byte)2), got.OfType<PlayerPiaoMsg>().Select(m => (m.Idx, m.PiaoVal)).Single());
                Assert.Single(got.OfType<MsgCheckHandCards>());
            }
        }

        [Fact]
        public void GameFrame_18_54_IsTurnedIntoTheMessageForItsId()
        {
            // This is the module singleton, so IsOffline is reset at the end to leave it as other
            // tests expect.
            MaJiangGameModule game = MaJiangGameModule.Instance;
            game.EnterGame();
            // The frame reaches the module already un-XORed, as Frame prepares it, under the
            // mahjong main and sub ids.
            MsgBase msg = game.HandleMaJiangMsg(new MsgItem(MaJiangMsgs.XLCH_MAIN_ID, MaJiangMsgs.XLCH_SUB_ID, Frame(new MsgMjNewCard { Turn = SitDirection.South, Card = MjUICardType.TIAO_3 })));
            Assert.Equal(MjUICardType.TIAO_3, Assert.IsType<MsgMjNewCard>(msg).Card);
            Assert.Equal(SitDirection.East, Assert.IsType<MsgChooseCards>(game.HandleMaJiangMsg(new MsgItem(18, 54, Frame(new MsgChooseCards { Idx = SitDirection.East, ChooseCards = Cards(1, 2, 3) })))).Idx);
            // Sub id 55 gives null even when the frame is valid.
            Assert.Null(game.HandleMaJiangMsg(new MsgItem(18, 55, Frame(new MsgMjNewCard()))));
            game.IsOffline = true;
            // While offline, the same valid (18,54) frame also gives null.
            Assert.Null(game.HandleMaJiangMsg(new MsgItem(18, 54, Frame(new MsgMjNewCard()))));
            game.IsOffline = false;
        }
    }
}
