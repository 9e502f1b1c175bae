using System.Linq;
using System.Text.RegularExpressions;
using Eldeto.Game.MaJiang.Base;
using Table = GameServerStandIn.Table;
using Xunit;
using static Game.Tests.TableTests;

namespace Game.Tests
{
    // The table's hints and side events from the host's start (hu, ting, change three, dice, piao): the server stand-in's
    // `table ...` commands send the events, the test reads what the screen shows and what the server received.
    public class TableHintTests
    {
        static Table T { get { return Srv.Table; } }
        /// <summary>
        /// Counts the non-overlapping occurrences of part: splitting "a cover1 b cover1" on
        /// "cover1" gives three pieces, so the result is 2.
        /// </summary>
        static int Count(string s, string part) { return s.Split(part).Length - 1; }

        [Fact]
        public void HuShowsTheAnimationAndScoresGreysTheHandAndChaHuListsTheWonTile()
        {
            using (var c = Dealt())
            {
                Srv.Command("table hu " + T.Seat + " " + (T.Seat + 1) % 4 + " 5"); // the user wins on the next seat's 6 of characters
                string hu = Until(c, x => x.Contains("[CommonAnimation]"), "show UI Root/Camera", "show GameRootPanel/PanelTip");
                Assert.Contains("Hu [CommonAnimation] sprite=hu", hu);
                // The win brings two score pieces, one with the add sprite for the winner and one
                // with the reduce sprite for the payer.
                Assert.Contains("score(Clone) [Score]\n    0 sprite=add\n    1 sprite=6\n", hu);
                Assert.Contains("score(Clone) [Score]\n    0 sprite=reduce\n    1 sprite=6.1\n", hu);
                // After the win, every tile of the user's 14-tile hand carries a cover1 child.
                Assert.Equal(14, Count(c.Run("show PanelRoot/SELF/SHOU"), "cover1")); // greyed
                // The ChaTing button opens HuPaiPanel, which lists each seat's won tiles;
                // BottomObj is the user's own row and RightObj is the next seat's.
                string panel = c.Run("click PanelRoot/ChaTingButton(Clone)", "show PanelRoot/HuPaiPanel(Clone)");
                Assert.Contains("BottomObj\n    PaiList\n      pai0\n        pai sprite=wan_6\n        fan label=\"1\"\n    TotalFan label=\"1番\"", panel);
                Assert.Contains("RightObj\n    TotalFan label=\"0番\"", panel);
                // 0x500002: the seat across won the 9 of characters and the 8 of bamboo from the user
                Srv.Command("table hucards " + (T.Seat + 2) % 4 + " " + T.Seat + " 8 17");
                // The panel from the earlier click is still open, so the first click closes it and
                // the second reopens it with the new hucards data; "wait 1" lets the event arrive
                // first.
                panel = c.Run("wait 1", "click PanelRoot/ChaTingButton(Clone)", "click PanelRoot/ChaTingButton(Clone)", "show PanelRoot/HuPaiPanel(Clone)");
                // The second tile's row is a clone of the pai0 template, and TotalFan adds the two
                // tiles' 1番 each into 2番.
                Assert.Contains("TopObj\n    PaiList\n      pai0\n        pai sprite=wan_9\n        fan label=\"1\"\n      pai0(Clone)\n        pai sprite=tiao_8\n        fan label=\"1\"\n    TotalFan label=\"2番\"", panel);
                // a self-drawn win: the zimo animation
                Srv.Command("table hu " + T.Seat + " " + T.Seat + " 8");
                Assert.Contains("Zimo [CommonAnimation] sprite=zimo", Until(c, x => x.Contains("Zimo"), "show UI Root/Camera"));
            }
        }

        [Fact]
        public void TingHintsListTheWinningTilesAndMarkTheDiscardsThatLeadToTing()
        {
            using (var c = Dealt())
            {
                // 0x500014: the 查听 button shows the winning tiles with fan and tiles left
                Srv.Command("table ting 5 13");
                // The first click opens the ChaTing panel with the ting list from the event just
                // sent.
                string list = c.Run("wait 1", "click PanelRoot/ChaTingButton(Clone)", "show PanelRoot/ChaTingPanel(Clone)");
                // The count of tiles left depends on the deal, so the pattern accepts 0 to 4 after
                // 1番.
                Assert.Matches("TingPai\\(Clone\\)\n    Label label=\"1番[0-4]张\"\n    Sprite sprite=wan_6\n  TingPai\\(Clone\\)\n    Label label=\"1番[0-4]张\"\n    Sprite sprite=tiao_4\n", list);
                // Closes the panel so that the next click opens it again.
                c.Run("click PanelRoot/ChaTingButton(Clone)");
                // 0x500013: the discard that leads to ting stays bright, selecting it shows its winning tiles
                MjUICardType play = T.Hand(T.Seat)[0];
                Srv.Command("table tingplay " + (int)play + " 8");
                string marked = c.Run("wait 1", "click PanelRoot/ChaTingButton(Clone)", "show PanelRoot/SELF/SHOU");
                // Only the copies of play stay uncovered: if play occurs twice in the hand, 12
                // tiles carry cover1.
                Assert.Equal(14 - T.Hand(T.Seat).Count(x => x == play), Count(marked, "cover1"));
                // The node for play must not be followed directly by a cover1 child.
                Assert.DoesNotContain(Name(play) + "\n    MJ [MJPUIOp] sprite=" + MaJiangPai.Convert(play).getSpriteName() + "\n    cover1", marked);
                // Clicking the bright tile switches the ChaTing panel to that discard's list,
                // which holds a single winning tile.
                string shown = c.Run("click PanelRoot/SELF/SHOU/" + Name(play) + "/MJ", "show PanelRoot/ChaTingPanel(Clone)");
                Assert.Matches("TingPai\\(Clone\\)\n    Label label=\"1番[0-4]张\"\n    Sprite sprite=wan_9\n", shown);
                Assert.Equal(1, Count(shown, "TingPai(Clone)"));
            }
        }

        static MaJiangPaiTypes Suit(MjUICardType c) { return MaJiangPai.Convert(c).MjType; }
        /// <summary>
        /// Sorting the names makes the comparison ignore order, so two card lists match when they
        /// hold the same tiles.
        /// </summary>
        static string Names(System.Collections.Generic.IEnumerable<MjUICardType> cs) { return string.Join(",", cs.Select(Name).OrderBy(x => x)); }
        /// <summary>
        /// Takes each child name at two-space indent shaped like "Wan_V1" from a show dump, then
        /// sorts them in the same way as Names so the two strings can be compared.
        /// </summary>
        static string Hand(string show) { return string.Join(",", Regex.Matches(show, "^  (\\w+_V\\d)\n", RegexOptions.Multiline).Select(m => m.Groups[1].Value).OrderBy(x => x)); }

        [Fact]
        public void ChangeThreeGreysShortSuitsTakesThreeOfOneSuitAndShowsTheReceivedThreeWhereTheDiceSay()
        {
            using (var c = new Client())
            {
                Srv.Command("table stack 0 1 2 3 4 5 10 20 21 22 23 24 25"); // one or two of bamboo: that suit is greyed
                // Waits 7 so the dealing has finished before the hand is shown.
                string dealt = c.Run("click PanelRoot/PrepareButton", "wait 7", "show PanelRoot/SELF/SHOU");
                var before = T.Hand(T.Seat);
                // Each suit with fewer than 3 tiles is covered in full: with 2 bamboo and the rest
                // in other suits, 2 tiles carry cover1.
                Assert.Equal(before.GroupBy(Suit).Where(g => g.Count() < 3).Sum(g => g.Count()), Count(dealt, "cover1"));
                // Picks the suit with the most distinct values, so three different tiles can be
                // clicked by name.
                var suit = before.GroupBy(Suit).OrderByDescending(g => g.Distinct().Count()).First();
                var three = suit.Distinct().Take(3).ToList();
                string one = c.Run("click PanelRoot/SELF/SHOU/" + Name(three[0]) + "/MJ", "show PanelRoot/SELF/SHOU");
                // Once the first tile is picked, only tiles of its suit stay uncovered.
                Assert.Equal(14 - suit.Count(), Count(one, "cover1")); // the other suits are refused
                // The fourth tile has a value outside the three and is of the same suit when one
                // exists; the sent choice checked below must still be the first three.
                var fourth = before.Where(x => !three.Contains(x)).OrderBy(x => Suit(x) == suit.Key ? 0 : 1).First();
                c.Run("click PanelRoot/SELF/SHOU/" + Name(three[1]) + "/MJ", "click PanelRoot/SELF/SHOU/" + Name(three[2]) + "/MJ", "click PanelRoot/SELF/SHOU/" + Name(fourth) + "/MJ");
                c.Run("click \"UI Root/Camera/ConfirmButton(Clone)\"");
                string dice = Until(c, x => x.Contains("num2 sprite=num_"), "show PanelRoot");
                // Received is read under a lock on the list, and the last MsgChooseCards must hold
                // exactly the three picked tiles.
                lock (T.Received) Assert.Equal(Names(three), Names(T.Received.OfType<MsgChooseCards>().Last().ChooseCards));
                // the dice sum decides where the received three come from: odd across, 4n+2 clockwise, else anticlockwise
                var m = Regex.Match(dice, "num1 sprite=num_(\\d)\n\\s+num2 sprite=num_(\\d)");
                // Worked example: dice 3 and 4 give 7, which is odd, so u_Top; 6 gives 6 % 4 == 2,
                // so u_Right; 8 gives u_Left.
                int sum = int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value);
                var after = T.Hand(T.Seat);
                var received = after.ToList();
                // Removes one copy of each kept tile, the hand minus the three picked positions,
                // from the new hand, which leaves the three received tiles.
                foreach (var x in before.Where((x, i) => i != before.IndexOf(three[0]) && i != before.IndexOf(three[1]) && i != before.IndexOf(three[2]))) received.Remove(x);
                // Builds the expected heap node: the direction panel followed by pai1 to pai3,
                // sorted by suit and then value.
                string heap = (sum % 2 != 0 ? "u_Top" : sum % 4 == 2 ? "u_Right" : "u_Left") + string.Concat(received.OrderBy(Suit).ThenBy(x => MaJiangPai.Convert(x).MjValue)
                    .Select((x, i) => "\n      pai" + (i + 1) + " sprite=" + MaJiangPai.Convert(x).getSpriteName()));
                Assert.Contains(heap, Until(c, x => x.Contains(heap), "show \"UI Root/Camera\""));
                // After the exchange, the hand on screen must match the server's hand.
                Assert.Equal(Names(after), Hand(c.Run("wait 1", "show PanelRoot/SELF/SHOU")));
            }
        }

        /// <summary>
        /// Checks the same rule as the dice trace above: 7 is odd, 6 and 10 leave remainder 2 mod
        /// 4, and 8 leaves 0.
        /// </summary>
        [Theory]
        [InlineData(7, Change3Types.Against)]
        [InlineData(6, Change3Types.ClockWise)]
        [InlineData(10, Change3Types.ClockWise)]
        [InlineData(8, Change3Types.AntiClockWise)]
        public void TheDiceSumDecidesTheChangeDirection(int sum, Change3Types type) { Assert.Equal(type, Change3Cards.GetChange3Type(sum)); }

        [Fact]
        public void DiceShowTheTwoValuesThenTheClockReturns()
        {
            using (var c = Dealt())
            {
                // The clock shows before any dice.
                Assert.Contains("Clock [Clock]", Until(c, x => x.Contains("Clock [Clock]"), "show GameRootPanel"));
                Srv.Command("table dice 3 5");
                string rolled = Until(c, x => x.Contains("num2 sprite=num_5"), "show PanelRoot", "show GameRootPanel");
                Assert.Contains("DiceAni(Clone) [DiceAnimation]\n    NumberObj\n      num1 sprite=num_3\n      num2 sprite=num_5\n", rolled);
                // The clock is hidden while the dice animation is on screen.
                Assert.DoesNotContain("Clock [Clock]", rolled);
                // Once the dice are done, the animation is removed and the clock comes back.
                string after = Until(c, x => x.Contains("Clock [Clock]"), "show PanelRoot", "show GameRootPanel");
                Assert.DoesNotContain("DiceAni", after);
                Assert.Contains("Clock [Clock]", after);
            }
        }

        [Fact]
        public void PiaoButtonsListTheOfferedValuesTheChoiceIsSentAndEachSeatShowsItsBadge()
        {
            using (var c = new Client())
            {
                // Offers piao values 0, 1 and 3; they become PiaoBtn_0 to PiaoBtn_2 in that order.
                Srv.Command("table piaolist 0 1 3");
                string list = c.Run("wait 1", "show GameRootPanel/PiaoBtnList(Clone)");
                Assert.Contains("PiaoBtn_0\n    Background sprite=\n    PiaoVal label=\"不飘\"\n  PiaoBtn_1\n    Background sprite=\n    PiaoVal label=\"飘1花\"\n  PiaoBtn_2\n    Background sprite=\n    PiaoVal label=\"飘3花\"", list);
                // PiaoBtn_2 is the third offered value, 3.
                string chosen = c.Run("click GameRootPanel/PiaoBtnList(Clone)/PiaoBtn_2", "wait 1", "show GameRootPanel", "show \"UI Root/Camera\"");
                lock (T.Received) Assert.Equal(3, T.Received.OfType<PlayerPiaoMsg>().Last().PiaoVal);
                // After the choice, the button list is gone from GameRootPanel.
                Assert.DoesNotContain("  PiaoBtnList(Clone)", chosen);
                Assert.Contains("PiaoHua_Self [NumSpritesUnit]\n      d0 sprite=num_3\n", chosen);
                Srv.Command("table piao " + (T.Seat + 1) % 4 + " 10");
                // The value 10 shows as two digit sprites, d0 = 1 and d1 = 0.
                Assert.Contains("PiaoHua_Right [NumSpritesUnit]\n      d0 sprite=num_1\n      d1 sprite=num_0\n", c.Run("wait 1", "show \"UI Root/Camera\""));
                Srv.Command("table piao " + (T.Seat + 1) % 4 + " 10"); // the list again: one holder, one badge a seat
                string again = c.Run("wait 1", "show \"UI Root/Camera\"");
                // Each name must appear exactly once; none of the names is part of another, so the
                // counts don't overlap.
                Assert.Equal(new[] { 1, 1, 1 }, new[] { "PiaoHuaNumList", "PiaoHua_Self", "PiaoHua_Right" }.Select(x => Count(again, x)));
            }
        }
    }
}
