/*
 * Drives track, waypoint and route-search jobs through the menus and taps of the program that
 * RunningProgram has started. xUnit creates a single RunningProgram for the whole class, so every
 * test shares one program, one display and one set of statics. The constructor runs before each
 * test: it writes the map Hill, opens it at its centre and waits until the map has settled. The
 * execute, tap and moveTo helpers push each action onto the UI thread through RunningProgram.onUi.
 * Tests that open a track or switch on a mode undo that before they end, so the next test starts
 * from the plain map screen.
 */
using System;
using System.IO;
using pelvabex.apps.navBrowser;
using pelvabex.gui;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.map;
using pelvabex.track;
using Tests.Start;
using Xunit;
using Path = System.IO.Path;

namespace Tests.Track
{
    /// <summary>
    /// Track jobs on the map screen of the started program, on a map of its own: drawing a track
    /// (routed by the routing host of Hosts), the destination and the route search.
    /// </summary>
    public class TrackJobsTests : IClassFixture<RunningProgram>
    {
        /// <summary>
        /// The middle of Hill: latitude 47.00..47.01 gives 47.005, and longitude 11.00..11.03 gives
        /// 11.015.
        /// </summary>
        private readonly Coordinate mCentre = new Coordinate(47.005, 11.015, 0f);
        private readonly RunningProgram mProgram;
        private readonly NavBrowser mApp;

        /// <summary>The map "Hill" (lat 47.00..47.01, lon 11.00..11.03) opened at its centre.</summary>
        public TrackJobsTests(RunningProgram program)
        {
            mProgram = program;
            mApp = program.App;
            // The map files are rewritten under the program's data folder before each test;
            // MapAtlas then finds the map by its nickname.
            Tests.Map.MapFixture.writeMap(Path.Combine(program.Data, "maps", "Hill"), "Hill", 1024, 1024, 11.0, 11.03, 4, 4);
            MapDescriptorBase hill = MapAtlas.findMapByNickname(MapAtlas.getMaps(MapDescriptorBase.TYPE_MAP), "Hill");
            // Both calls run in a single UI call, so the map screen is on the display before the
            // map opens on it.
            RunningProgram.onUi(() => { GuiMaster.setLayerCanvasDisplay(); mApp.openMap(hill, mCentre, IMapLayerImpl.EMapType.MAP_TYPE_2D); });
            Assert.Equal("Hill", mApp.mMap2D.getOpenedMapZoom().mMapNickName);
            moveTo(mCentre.getLatitude(), mCentre.getLongitude());
            // Waiting for the animation to end means later taps and map positions act on a map
            // that has stopped moving.
            RunningProgram.waitFor(() => GuiMaster.This.mLayerCanvas.getCurrentAnimation() == null, "the map shown");
        }

        /// <summary>Picks the entry of that text (the text it had when the menu was made).</summary>
        internal static void execute(WmMenuList menu, string entry)
        {
            // If several entries share the text, idx ends at the last one.
            int idx = -1;
            for (int i = 0; i < menu.size(); i++)
                if (menu.getString(i) == entry)
                    idx = i;
            Assert.True(idx >= 0, "the menu holds " + entry);
            RunningProgram.onUi(() => menu.execute(idx));
        }

        /// <summary>A tap on the map screen (the canvas hands it to its layers).</summary>
        private static void tap(int x, int y)
        {
            LayerCanvas canvas = GuiMaster.This.mLayerCanvas;
            // Press and release go in a single UI call, so no other event on the display can run
            // between them.
            RunningProgram.onUi(() => { canvas.pointerPressed(x, y); canvas.pointerReleased(x, y); });
        }

        private void moveTo(double lat, double lon)
        {
            RunningProgram.onUi(() => mApp.mMap2D.setLocation(new Coordinate(lat, lon, 0f)));
        }

        [Fact]
        public void DrawnTrackGrowsByTapsRoutesUndoesAndIsSaved()
        {
            // TRACK > draw track: an empty track to edit, with its drawing settings beside the map
            javax.microedition.lcdui.Display display = javax.microedition.lcdui.Display.getDisplay(null);
            execute(mApp.mTrackMenu, pelvabex.apps.common.HelpInfo.HelpTrack_DrawTrack.mName);
            // Editing starts asynchronously, so the test waits until the track is editable and the
            // drawing settings are the current widget.
            RunningProgram.waitFor(() => mApp.mMap2D.isTrackEditable() && display.getWidget() is TrackDrawingSettings, "the drawing settings");
            var settings = (TrackDrawingSettings)display.getWidget();
            pelvabex.track.Track track = mApp.getOpenedTrackApp();
            Assert.Equal(0, track.getTrackPointCount());
            // (routing draws in append mode; the settings keep the box as an earlier editing left it)
            RunningProgram.onUi(() => { settings.mAppendOnly.setSelectedIndex(true); settings.mUseRouting.setSelectedIndex(true); settings.itemStateChanged(settings.mUseRouting); });
            Assert.Same(RoutingMode.Foot, mApp.mMap2D.mTrackPane.getUsedRoutingMode());

            // the first tap sets the start at the map's centre, the next ones route to it
            tap(180, 300);
            // The first tap adds exactly one point, the start, at the screen position (180, 300),
            // where the map centre lies.
            Assert.Equal(1, track.getTrackPointCount());
            moveTo(47.0045, 11.02);
            tap(180, 300);
            // The routed points come back later through the routing host in Hosts, so the count is
            // awaited; the next line checks that Hosts holds something for the path /api/0.3/.
            RunningProgram.waitFor(() => track.getTrackPointCount() == 5, "the routed segment");
            Assert.NotNull(mProgram.Hosts.find("/api/0.3/"));
            // start, the route's three points (the tapped point ends it)
            Assert.True(Math.Abs(track.getTrackPoint(2).getLatitude() - track.getTrackPoint(0).getLatitude()) < 1e-5);
            Assert.True(Math.Abs(track.getTrackPoint(2).getLongitude() - track.getTrackPoint(4).getLongitude()) < 1e-5);
            Assert.True(Math.Abs(track.getTrackPoint(4).getLongitude() - 11.02) < 1e-4);

            // undo takes the whole route away; another tap routes again
            RunningProgram.onUi(() => Assert.True(mApp.mMap2D.mTrackPane.undoOneDrawingStep()));
            // One undo step removes the whole routed segment, leaving only the start.
            Assert.Equal(1, track.getTrackPointCount());
            moveTo(47.0055, 11.01);
            tap(180, 300);
            RunningProgram.waitFor(() => track.getTrackPointCount() == 5, "the routed segment again");

            // Save writes the track file and ends the editing
            RunningProgram.onUi(() => mApp.mMap2D.mTrackPane.finishTrackEditing(true));
            RunningProgram.waitFor(() => !mApp.mMap2D.isTrackEditable() && display.getWidget() == null, "the end of editing");
            string file = track.getName();
            // After saving, the track's name is the URL of its file.
            Assert.StartsWith("file:///", file);
            // read back without the points that repeat their predecessor
            pelvabex.track.Track saved = new pelvabex.track.Track(file);
            // After the second route the track again has 5 points, and it is read back as 3: the
            // first lies at the centre longitude and the last at the tapped 47.0055 / 11.01.
            Assert.Equal(3, saved.getTrackPointCount());
            Assert.True(Math.Abs(saved.getTrackPoint(0).getLongitude() - mCentre.getLongitude()) < 1e-4);
            Assert.True(Math.Abs(saved.getTrackPoint(2).getLatitude() - 47.0055) < 1e-4);
            Assert.True(Math.Abs(saved.getTrackPoint(2).getLongitude() - 11.01) < 1e-4);
        }

        /// <summary>TRACK > open: the row of that text in the track list, opened by the menu entry (Select or Mirror).</summary>
        private pelvabex.track.Track openFromTrackList(string row, string entry)
        {
            // The track open before the call lets the wait below tell when a different Track
            // object has opened.
            pelvabex.track.Track before = mApp.getOpenedTrackApp();
            RunningProgram.onUi(() => mApp.mTrackDialog.simulateOpenTrack());
            ListWithContext list = null;
            int idx = -1;
            RunningProgram.waitFor(() =>
            {
                // Each poll reads the current screen on the UI thread, because the track list
                // appears there only after simulateOpenTrack.
                RunningProgram.onUi(() =>
                {
                    list = RunningProgram.current() as ListWithContext;
                    for (int i = 0; list != null && i < list.size(); i++)
                        if (list.getString(i) == row) idx = i;
                });
                return idx >= 0;
            }, "the row " + row + " in the track list");
            RunningProgram.onUi(() => list.setSelectedIndex(idx, true));
            RunningProgram.chooseMenu(entry);
            // The wait compares objects, so opening the same file a second time, as with Mirror,
            // still counts as a new track.
            RunningProgram.waitFor(() => mApp.getOpenedTrackApp() != before && mApp.getOpenedTrackApp() != null, "the track " + row + " opened");
            return mApp.getOpenedTrackApp();
        }

        [Fact]
        public void TrackTrkMirroredAndGpxOpenOneAfterAnotherOnTheOpenMap()
        {
            // the open map Hill is a single map
            string tracks = Path.Combine(mProgram.Data, "tracks");
            // The .trk format holds a [track] section with the name and a [points] section with
            // one lat;lon;altitude;time line per point.
            File.WriteAllText(Path.Combine(tracks, "up.trk"), "[track]\r\nname=up\r\n[points]\r\n47.004;11.012;600;1300000000\r\n47.006;11.018;650;1300000600\r\n");
            File.WriteAllText(Path.Combine(tracks, "down.gpx"), "<gpx version=\"1.1\"><trk><trkseg><trkpt lat=\"47.007\" lon=\"11.02\"/><trkpt lat=\"47.003\" lon=\"11.01\"/></trkseg></trk></gpx>");
            Assert.Equal(47.004, openFromTrackList("up.trk", StringTable.mSelect).getTrackPoint(0).getLatitude(), 5);
            // Mirrored, up.trk starts at its former last point, 47.006.
            Assert.Equal(47.006, openFromTrackList("up.trk", StringTable.mTrackDlg_MirrorTrack).getTrackPoint(0).getLatitude(), 5);
            Assert.Equal(47.007, openFromTrackList("down.gpx", StringTable.mSelect).getTrackPoint(0).getLatitude(), 5);
            // Opening tracks one after another leaves the open map on Hill.
            Assert.Equal("Hill", mApp.mMap2D.getOpenedMap().getName());
            // The track is closed because the next test shares this program.
            RunningProgram.onUi(() => mApp.closeTrackApp());
        }

        [Fact]
        public void TrackInfoShowsLengthClimbAndTimeAndOpensTheAltitudeProfile()
        {
            // a steady climb of 40 points, 3 m and 30 s a step
            var trk = new System.Text.StringBuilder("[track]\r\nname=climb\r\n[points]\r\n");
            // The last point is number 39: its time is 39 × 30 = 1170 s = 00:19:30, and its
            // altitude is 3 × 39 = 117 m above the first, which is above 100.
            for (int i = 0; i < 40; i++)
                trk.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0};{1};{2};{3}\r\n", 47.002 + i * 0.0001, 11.005 + i * 0.0004, 600 + 3 * i, 1300000000 + 30 * i);
            File.WriteAllText(Path.Combine(mProgram.Data, "tracks", "climb.trk"), trk.ToString());
            openFromTrackList("climb.trk", StringTable.mSelect);

            execute(mApp.mTrackMenu, StringTable.mTrackStatistic_TrackInfo);
            LayerCanvas canvas = GuiMaster.This.mLayerCanvas;
            javax.microedition.lcdui.Image img = javax.microedition.lcdui.Image.createImage(360, 640);
            // The canvas is painted once into an off-screen 360×640 image before the top layer is
            // read.
            RunningProgram.onUi(() => canvas.paint(img.getGraphics()));
            var info = Assert.IsType<pelvabex.plugins.TrackStatistic.TrackInformationDialog>(canvas.getTopLayer());
            // The duration is filled in after the dialog appears, so the test waits for the text.
            RunningProgram.waitFor(() => info.mDuration != null && info.mDuration.mValue == "00:19:30", "the track's time");
            // The climb text ends with " / " and the gain cut to an integer, followed by "m".
            Assert.EndsWith(" / " + (int)mApp.getOpenedTrackApp().mTrackStatistic.mAltitudeGain + "m", info.mTrackHeightmeters.mValue);
            Assert.True(mApp.getOpenedTrackApp().mTrackStatistic.mAltitudeGain > 100);
            Assert.EndsWith("km", info.mTrackLength.mValue);
            RunningProgram.onUi(() => info.commandAction(info.mGraphCommand, null));
            Assert.IsType<GraphLayer>(canvas.getTopLayer());
            // The graph layer is hidden and the track closed, leaving the map screen for the next
            // test.
            RunningProgram.onUi(() => { canvas.getTopLayer().hideDisplayable(); mApp.closeTrackApp(); });
        }

        [Fact]
        public void EditedGpxIsSavedBesideItAsTrkAndReadBackFromThere()
        {
            string gpx = Path.Combine(mProgram.Data, "tracks", "edit.gpx");
            // The first point, 47.005 / 11.015, is the map centre that the constructor moved to.
            File.WriteAllText(gpx, "<gpx version=\"1.1\"><trk><trkseg><trkpt lat=\"47.005\" lon=\"11.015\"/><trkpt lat=\"47.006\" lon=\"11.016\"/>"
                + "<trkpt lat=\"47.007\" lon=\"11.017\"/></trkseg></trk></gpx>");
            // The original bytes are kept to show that saving does not change the .gpx file.
            byte[] before = File.ReadAllBytes(gpx);
            openFromTrackList("edit.gpx", StringTable.mSelect);
            // the first point stands under the reticle: a tap deletes it; the drawing settings' Save
            RunningProgram.onUi(() => mApp.editTrackApp());
            RunningProgram.waitFor(() => mApp.mMap2D.isTrackEditable(), "the editing");
            tap(180, 320);
            RunningProgram.onUi(() => mApp.mMap2D.mTrackPane.finishTrackEditing(true));
            RunningProgram.waitFor(() => !mApp.mMap2D.isTrackEditable() && javax.microedition.lcdui.Display.getDisplay(null).getWidget() == null, "the end of editing");
            Assert.Equal(before, File.ReadAllBytes(gpx));
            Assert.EndsWith("edit.trk", mApp.getOpenedTrackApp().getName());
            pelvabex.track.Track saved = new pelvabex.track.Track(mApp.getOpenedTrackApp().getName());
            // With the first point deleted, two points remain, and the first of them is now
            // 47.006.
            Assert.Equal(2, saved.getTrackPointCount());
            Assert.Equal(47.006, saved.getTrackPoint(0).getLatitude(), 5);
            RunningProgram.onUi(() => mApp.closeTrackApp());
        }

        [Fact]
        public void StatisticTableTurnsToEachOfItsPages()
        {
            // the values shown are those with an icon (the slopes have none)
            var hidden = new System.Collections.Generic.List<pelvabex.statistic.AStatisticValue>();
            // Only values for which enable(false) returns true are recorded, and only those are
            // enabled again in the finally block.
            foreach (pelvabex.statistic.AStatisticValue v in pelvabex.statistic.StatisticProvider.getInstance().getStatistcValues(1))
                if (v.getImage() == null && v.enable(false))
                    hidden.Add(v);
            try
            {
                var table = new pelvabex.statistic.gui.renderitems.StatisticValueImg(null);
                RunningProgram.onUi(() => table.setFrame(0, 0, 240, 100));
                // A 240×100 frame cannot show every enabled value, so the table has more than one
                // page.
                Assert.True(table.getNumberOfPages() > 1);
                javax.microedition.lcdui.Graphics g = javax.microedition.lcdui.Image.createImage(240, 100).getGraphics();
                // Each swap moves mPageIdx on by one, and each page is drawn into an off-screen
                // image.
                for (int page = 1; page < table.getNumberOfPages(); page++)
                {
                    table.swap();
                    Assert.Equal(page, table.mPageIdx);
                    table.draw(g);
                }
            }
            finally
            {
                // The provider is a shared singleton, so the disabled values are restored even if
                // an assertion fails.
                hidden.ForEach(v => v.enable(true));
            }
        }

        [Fact]
        public void TargetPointShowsLineAndDistance()
        {
            // WP > set target point at the map's centre, then the map moves away from it
            execute(mApp.mWpMenu, pelvabex.apps.common.HelpInfo.HelpPois_SetDestPt.mName);
            // Moving the map away from the target gives the info pane a distance other than zero.
            moveTo(47.004, 11.008);
            Coordinate here = mApp.mMap2D.getLocation();
            // The distance in metres is divided by 100, rounded, then divided by 10, giving
            // kilometres to one decimal; java.lang.StringBuffer formats the number.
            string expected = StringTable.mDestinationPointIn + " " + new java.lang.StringBuffer().append(pelvabex.util.MathUtil.round(here.distance(mCentre) / 100.0) / 10.0) + " " + StringTable.mKilometerShort;
            javax.microedition.lcdui.Image img = javax.microedition.lcdui.Image.createImage(360, 640);
            RunningProgram.waitFor(() =>
            {
                // The info pane text is refreshed when the canvas paints, so each poll paints
                // again before it reads pane 1.
                RunningProgram.onUi(() => GuiMaster.This.mLayerCanvas.onPaint(img.getGraphics()));
                string[] text = mApp.mGui.getInfoPaneText(1);
                return text != null && string.Join(" ", text).StartsWith(expected, StringComparison.Ordinal);
            }, "the distance to the target in the info pane");
            // The target is stored as waypoint 0 of the opened track.
            Assert.Equal(StringTable.mDestinationPoint, mApp.getOpenedTrackApp().getWayPoint(0).getMetaInfoText());
        }

        [Fact]
        public void InfoPaneKeepsEveryWordOfAWideText()
        {
            // wide letters need more lines than the count of characters suggests
            string txt = string.Join(" ", System.Linq.Enumerable.Repeat("WWWW", 20));
            string[] lines = null;
            RunningProgram.onUi(() =>
            {
                // The text is set, read and cleared in a single UI call, so it does not stay on
                // the pane for later tests.
                mApp.mGui.setInfoPaneText(txt, 1, false);
                lines = mApp.mGui.getInfoPaneText(1);
                mApp.mGui.setInfoPaneText(null, 1, false);
            });
            Assert.True(lines.Length > 2);
            // Joining the lines with nothing between them gives back the full text, so the split
            // keeps every space and every word.
            Assert.Equal(txt, string.Join("", lines));
        }

        [Fact]
        public void RouteSearchCollectsTappedPoints()
        {
            execute(mApp.mSearchMenu, StringTable.mCmdSearchTour);
            try
            {
                Assert.True(mApp.mMap2D.mRouteSearch.isEnabled());
                tap(100, 250);
                // The second tap lies right of and below the first, so with north up it has the
                // greater longitude and the smaller latitude.
                tap(250, 400);
                Assert.Equal(2, mApp.mMap2D.mRouteSearch.mCoords.size());
                Coordinate first = (Coordinate)mApp.mMap2D.mRouteSearch.mCoords.elementAt(0);
                Coordinate second = (Coordinate)mApp.mMap2D.mRouteSearch.mCoords.elementAt(1);
                Assert.True(first.getLongitude() < second.getLongitude() && first.getLatitude() > second.getLatitude());
            }
            finally
            {
                // Route search is switched off even after a failure, because the program is
                // shared.
                RunningProgram.onUi(() => mApp.mMap2D.enableOffLineRoutingDemo(false));
            }
        }

        [Fact]
        public void ClippingKeepsEachPointOfTheTrackInTheWindowOnce()
        {
            // 12 points 100 pixels apart on a line; the window holds x 0..250, and the step to
            // x 300 leaves it
            pelvabex.util.VectorNS points = new pelvabex.util.VectorNS();
            // Points lie at x = 0, 100, ..., 1100 on y = 50.
            for (int i = 0; i < 12; i++)
            {
                TrackPoint tp = new TrackPoint();
                tp.mPixelPosX = 100 * i;
                tp.mPixelPosY = 50;
                points.addElement(tp);
            }
            pelvabex.util.VectorNS result = new pelvabex.util.VectorNS();
            TrackClipping.clipTrackInternal2(new pelvabex.track.Track(false), points, 0, 250, 0, 100, result, null);
            // The result holds the points at 0, 100 and 200 inside the window and the point at 300
            // that ends the step out of it; nothing past 300 is added.
            Assert.Equal(4, result.size());
            for (int i = 0; i < 4; i++)
                Assert.Same(points.elementAt(i), result.elementAt(i));
        }
    }
}
