/*
 * Checks LayerCanvas on the shared GUI master. Layers are painted bottom to top by z position, and
 * within equal z in the order they were added. Taps and keys go top down until a layer takes them.
 * RecordingLayer writes each paint, tap and key into one shared list and answers input with a
 * fixed flag, so the log order shows the canvas's dispatch order.
 */
using System.Collections.Generic;
using javax.microedition.lcdui;
using pelvabex.gui;
using Xunit;

namespace Tests.Gui
{
    /// <summary>
    /// The Gui collection keeps these tests from running in parallel with other tests that use the
    /// same master and canvas.
    /// </summary>
    [Collection("Gui")]
    public class LayerCanvasTests
    {
        /// <summary>A layer at a z position that records what reaches it and takes taps or not.</summary>
        private class RecordingLayer : CanvasLayer
        {
            private readonly int mZ;
            private readonly bool mTakes;
            private readonly string mName;
            private readonly List<string> mLog;

            public RecordingLayer(string name, int z, bool takes, List<string> log)
            {
                mName = name;
                mZ = z;
                mTakes = takes;
                mLog = log;
            }

            public override int getLayerZPosition() { return mZ; }

            public override void paint(Graphics g) { mLog.Add("paint " + mName); }

            public override bool pointerPressed(int x, int y)
            {
                mLog.Add("tap " + mName);
                return mTakes;
            }

            public override bool keyPressed(int k)
            {
                mLog.Add("key " + mName);
                return mTakes;
            }
        }

        [Fact]
        public void PaintsLayersInZOrderAndHandsTapsDownToTheFirstThatTakesThem()
        {
            LayerCanvas canvas = GuiFixture.Master().mLayerCanvas;
            // The canvas is shared through GuiFixture, so layers left by other tests are removed
            // first, leaving only these four in the log.
            foreach (CanvasLayer left in canvas.getLayers())
                left.removeThisLayer();
            var log = new List<string>();
            var gui = new RecordingLayer("gui", 2, false, log);
            var map = new RecordingLayer("map", 1, true, log);
            var popup = new RecordingLayer("popup", 2, false, log);
            var map3d = new RecordingLayer("3d", 0, true, log);
            try
            {
                // added out of z order; popup comes after gui at the same z, so it lies above it
                gui.addThisLayer();
                map.addThisLayer();
                popup.addThisLayer();
                map3d.addThisLayer();
                Assert.Same(popup, canvas.getTopLayer());

                canvas.onPaint(Image.createImage(20, 20).getGraphics());
                // 3d is at z 0 and map at z 1. Then gui and popup share z 2 in the order they were
                // added.
                Assert.Equal(new[] { "paint 3d", "paint map", "paint gui", "paint popup" }, log);

                log.Clear();
                canvas.pointerPressed(5, 6);
                // The tap stops at map because it returns true, so 3d below it is never asked.
                Assert.Equal(new[] { "tap popup", "tap gui", "tap map" }, log);
                Assert.Equal(5, canvas.mLastPointerPressedLocationX);
                Assert.Equal(6, canvas.mLastPointerPressedLocationY);

                log.Clear();
                popup.hideDisplayable();
                canvas.keyPressed(Canvas.KEY_NUM5);
                // The hidden popup no longer receives the key. gui declines it and map takes it.
                Assert.Equal(new[] { "key gui", "key map" }, log);
            }
            finally
            {
                // Removes all four layers even when an assertion fails, so none stays on the
                // shared canvas for the next Gui test.
                foreach (var l in new CanvasLayer[] { gui, map, popup, map3d })
                    l.removeThisLayer();
            }
        }
    }
}
