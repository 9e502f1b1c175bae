/*
 * Checks how touches on the user's own hand act in each MJPUIOPState. Table starts a host app on
 * the "gaming" scene with its own temp data folder, draws four known tiles into the own SHOU area,
 * sets the state, and passes the tile objects and the list of raised MJPUIEvents to the test body.
 * Touch clicks a tile the way NGUI's camera does, and Slide feeds press, drag and release messages
 * at hand-local points. A raised tile is one with a positive local y.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eldeto.Game.MaJiang.Base;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The own hand's input modes (MJPUIOp, MJPUIOPState): tiles drawn by MJPUI on the host's "gaming" scene, touched as NGUI does.
    public class TableInputTests
    {
        /// <summary>
        /// The hand order sets the index of t: t[0] is wan_1 and t[3] is tong_9; the events name
        /// them Wan_V1 to Tong_V9.
        /// </summary>
        static readonly string[] Hand = { "wan_1", "wan_2", "tiao_5", "tong_9" };

        // Draws the hand in the given mode; returns the tiles and the events the touches raise.
        static void Table(MJPUIOPState state, Action<GameObject[], List<MJPUIEvent>> act)
        {
            // A new folder under the temp path keeps runs from sharing host data; the app is
            // disposed when the test body returns.
            using (HostApp app = HostApp.Start(new HostSettings { FirstScene = "gaming", Data = Path.Combine(Path.GetTempPath(), "table-input-" + Guid.NewGuid().ToString("N")) }))
            {
                var events = new List<MJPUIEvent>();
                MJPUIhelper.Regist(events.Add);
                // Clearing first leaves only the four tiles below in the hand.
                MJPUI.Instance.Data.Clear();
                foreach (string n in Hand)
                    MJPUI.Instance.Add(new MJPUIInfo(MaJiangPai.getMJByName(n), MJPUIType.SHOU, MJPUI.TurnSite(Orientation.Self)));
                // Update creates the tile objects that the state and touches then act on.
                MJPUI.Instance.Update();
                MJPUIhelper.SetState(state);
                act(MJPUI.Instance.Data.Get(MJPUI.TurnSite(Orientation.Self), MJPUIType.SHOU).Select(i => i.obj).ToArray(), events);
            }
        }

        /// <summary>
        /// Touches go to the child "MJ" and the test fails if the click is not delivered.
        /// </summary>
        static void Touch(GameObject tile) { Assert.True(UICamera.Click(tile.transform.FindChild("MJ").gameObject)); }
        static bool Up(GameObject tile) { return tile.transform.localPosition.y > 0; }
        /// <summary>
        /// Events without a tile object are skipped; the rest are written as type:name.
        /// </summary>
        static string Kinds(List<MJPUIEvent> ev) { return string.Join(",", ev.Where(e => e.obj != null).Select(e => e.type + ":" + e.obj.name)); }

        // Presses a tile, slides the touch through the hand-local points, lets go.
        static void Slide(GameObject tile, params Vector3[] path)
        {
            GameObject mj = tile.transform.FindChild("MJ").gameObject;
            // at() needs currentCamera set, since it converts a hand-local point into the screen
            // point the touch handlers read from currentTouch.pos.
            UICamera.currentCamera = UICamera.mainCamera;
            Vector3 at(Vector3 local) => UICamera.currentCamera.WorldToScreenPoint(MJPUIPanel.Instance.GetSelfShouParent().TransformPoint(local));
            UICamera.currentTouch.pos = at(tile.transform.localPosition);
            UICamera.touchCount = 1;
            mj.SendMessage("OnPress", true);
            foreach (Vector3 to in path)
            {
                UICamera.currentTouch.pos = at(to);
                // The drag delta is zero because the position is taken from currentTouch.pos.
                mj.SendMessage("OnDrag", Vector2.zero);
            }
            mj.SendMessage("OnPress", false);
            UICamera.touchCount = 0;
        }

        [Fact]
        public void OutcardTouchRaisesSecondTouchDiscardsAndAnotherTouchMovesTheSelection()
        {
            Table(MJPUIOPState.OUTCARD, (t, ev) =>
            {
                // In OUTCARD the first touch raises a tile, a touch on another moves the
                // selection, and a second touch on the raised tile discards it.
                Touch(t[0]);
                Assert.True(Up(t[0]));
                Touch(t[1]);
                Assert.False(Up(t[0]));
                Assert.True(Up(t[1]));
                Touch(t[1]);
                Assert.Equal("SELECT:Wan_V1,SELECT:Wan_V2,OUTCARD:Wan_V2", Kinds(ev));
                Assert.Equal(MaJiangPaiValues.V2, ev.Last().value.MjValue);
            });
        }

        [Fact]
        public void OutcardDragAboveTheHandDiscardsAndDragInsidePutsTheTileBack()
        {
            Table(MJPUIOPState.OUTCARD, (t, ev) =>
            {
                // Ends the drag 20 below the tile's rest point, inside the hand, so the tile goes
                // back down and nothing is discarded.
                Slide(t[2], new Vector3(0, 300, 0), t[2].transform.localPosition + new Vector3(0, -20, 0));
                Assert.False(Up(t[2]));
                Assert.DoesNotContain("OUTCARD", Kinds(ev));
                // A release at y 300, above the hand, discards the tile.
                Slide(t[2], new Vector3(0, 300, 0));
                Assert.EndsWith("OUTCARD:Tiao_V5", Kinds(ev));
            });
        }

        [Theory]
        [InlineData(MJPUIOPState.CANNOT)]
        [InlineData(MJPUIOPState.RADIO)]
        public void CannotAndRadioSelectOneTileButNeverDiscard(MJPUIOPState state)
        {
            Table(state, (t, ev) =>
            {
                Touch(t[0]);
                Touch(t[1]);
                Assert.False(Up(t[0]));
                Assert.True(Up(t[1]));
                // Touching the raised tile again lowers it without an event for a tile, and a drag
                // upward only selects.
                Touch(t[1]);
                Assert.False(Up(t[1]));
                Slide(t[3], t[3].transform.localPosition + new Vector3(0, 300, 0));
                Assert.True(Up(t[3]));
                Assert.Equal("SELECT:Wan_V1,SELECT:Wan_V2,SELECT:Tong_V9", Kinds(ev));
                Assert.All(ev, e => Assert.Equal(state, e.state));
            });
        }

        [Fact]
        public void MultiTogglesEachTileAndUnselectOnlyLowersRaisedOnes()
        {
            Table(MJPUIOPState.MULTI, (t, ev) =>
            {
                // MULTI toggles each tile on its own: t[1] goes up and then down again, which
                // raises UNSELECT:Wan_V2.
                Touch(t[0]); Touch(t[1]); Touch(t[2]); Touch(t[1]);
                Assert.Equal(new[] { true, false, true, false }, t.Select(Up));
                MJPUIhelper.SetState(MJPUIOPState.UNSELECT);
                // In UNSELECT, touching a lowered tile does nothing, while touching a raised one
                // lowers it and raises UNSELECT.
                Touch(t[3]);
                Assert.False(Up(t[3]));
                Touch(t[0]);
                Assert.False(Up(t[0]));
                Assert.Equal("SELECT:Wan_V1,SELECT:Wan_V2,SELECT:Tiao_V5,UNSELECT:Wan_V2,UNSELECT:Wan_V1", Kinds(ev));
            });
        }

        [Fact]
        public void UnknowIgnoresEveryTouch()
        {
            Table(MJPUIOPState.UNKNOW, (t, ev) =>
            {
                Touch(t[0]); Touch(t[0]);
                Slide(t[1], t[1].transform.localPosition + new Vector3(0, 300, 0));
                Assert.Empty(ev);
                Assert.DoesNotContain(t, Up);
            });
        }
    }
}
