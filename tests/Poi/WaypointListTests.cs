using System;
using System.Threading;
using pelvabex.apps.common;
using pelvabex.apps.navBrowser;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.map;
using pelvabex.plugins.Waypoints;
using pelvabex.track;
using pelvabex.util;
using Tests.Start;
using Tests.Track;
using Xunit;
using Path = System.IO.Path;

namespace Tests.Poi
{
    /// <summary>
    /// WP > Waypoints in the started program, on a map of its own, right after points were added
    /// one after another as the add-point dialog adds them.
    /// </summary>
    public class WaypointListTests : IClassFixture<RunningProgram>
    {
        /// <summary>Queued after the store on the same worker, so it runs once the store is done.</summary>
        class Done : java.lang.Runnable
        {
            public readonly ManualResetEvent mRan = new ManualResetEvent(false);

            public void run()
            {
                mRan.Set();
            }
        }

        private readonly NavBrowser mApp;

        public WaypointListTests(RunningProgram program)
        {
            mApp = program.App;
            Tests.Map.MapFixture.writeMap(Path.Combine(program.Data, "maps", "Alm"), "Alm", 1024, 1024, 11.0, 11.08, 4, 4);
            MapDescriptorBase alm = MapAtlas.findMapByNickname(MapAtlas.getMaps(MapDescriptorBase.TYPE_MAP), "Alm");
            RunningProgram.onUi(() => { GuiMaster.setLayerCanvasDisplay(); mApp.openMap(alm, new Coordinate(47.005, 11.04, 0f), IMapLayerImpl.EMapType.MAP_TYPE_2D); });
        }

        [Fact]
        public void PointsAddedOneAfterAnotherAreListedOnceEachAndGoToMovesToTheRowsPoint()
        {
            // WP > Add Waypoint, point after point: latitude, longitude (DDMMSS) and name, then Ok
            string[][] added =
            {
                new[] { "470007", "110112", "Gipfelkreuz" }, new[] { "470029", "110336", "Quelle" }, new[] { "470018", "110224", "" },
                new[] { "470003", "110400", "Hütte" }, new[] { "470033", "110030", "Brücke" }, new[] { "470025", "110150", "" },
            };
            for (int n = 0; n < added.Length; n++)
            {
                TrackJobsTests.execute(mApp.mWpMenu, HelpInfo.HelpPois_Add.mName);
                var dialog = (TrackManagementDialog.AddPointDialog)RunningProgram.current();
                string[] entry = added[n];
                RunningProgram.onUi(() =>
                {
                    dialog.mLat.setString(entry[0]);
                    dialog.mLon.setString(entry[1]);
                    dialog.mEntries[0].setString(entry[2]);
                    dialog.commandAction(CoordinateDialog.CMD_OK, dialog);
                });
                // once the store in the background is done (polled, as a user comes back later), the
                // map's points hold each point once
                Done stored = new Done();
                Executor.exec(stored);
                RunningProgram.waitFor(() => stored.mRan.WaitOne(0), "the point stored");
                Assert.Equal(n + 1, mApp.getPois().getLastPois().getWayPoints().size());
            }

            // WP > Waypoints at once
            TrackJobsTests.execute(mApp.mWpMenu, HelpInfo.HelpPois_ShowList.mName);
            WaypointList list = (WaypointList)Array.Find(GuiMaster.This.mLayerCanvas.getLayers(), l => l is WaypointList);
            string[] names = { "Gipfelkreuz", "Quelle", "Wegpunkt 1", "Hütte", "Brücke", "Wegpunkt 2" };

            // each row names its own point, and Go to on it moves the map there
            Action<int> goTo = row =>
            {
                TrackPoint p = (TrackPoint)list.mWaypoints.elementAt(row);
                Assert.StartsWith(p.getMetaInfoText(), list.getString(row));
                RunningProgram.onUi(() => { list.setSelectedIndex(row, true); list.executeCommand(list.mSelectCommand); });
                RunningProgram.waitFor(() => Math.Abs(mApp.mMap2D.getLocation().getLatitude() - p.getLatitude()) < 1e-4
                    && Math.Abs(mApp.mMap2D.getLocation().getLongitude() - p.getLongitude()) < 1e-4, "the map at " + p.getMetaInfoText());
                RunningProgram.waitFor(() => GuiMaster.This.mLayerCanvas.getCurrentAnimation() == null, "the move to " + p.getMetaInfoText());
            };
            Assert.Equal(names.Length, list.size());
            Assert.Equal(names.Length, list.mWaypoints.size());
            for (int i = 0; i < list.size(); i++)
            {
                Assert.Contains(((TrackPoint)list.mWaypoints.elementAt(i)).getMetaInfoText(), names);
                goTo(i);
            }

            // Delete takes the row and its point; the rows after it still go to their own points
            RunningProgram.onUi(() => { list.setSelectedIndex(0, true); list.executeCommand(list.mDeleteCommand); });
            Assert.Equal(names.Length - 1, list.size());
            Assert.Equal(names.Length - 1, list.mWaypoints.size());
            goTo(0);
        }

        [Fact]
        public void AddPointDialogShowsASouthernPointInMgrsAndReadsItBack()
        {
            // WP > Add Waypoint: 4 S 39 36 E (DDMMSS), the format switched to MGRS and back, then Back
            TrackJobsTests.execute(mApp.mWpMenu, HelpInfo.HelpPois_Add.mName);
            var dialog = (TrackManagementDialog.AddPointDialog)RunningProgram.current();
            string mgrs = null, lat = null, lon = null;
            RunningProgram.onUi(() =>
            {
                dialog.mLat.setString("-40000");
                dialog.mLon.setString("393600");
                dialog.mCoordinateFormat.setSelectedIndex(Coordinate.UTMREF_MGRS - 1, true);
                dialog.itemStateChanged(dialog.mCoordinateFormat);
                mgrs = dialog.mLat.getString();
                dialog.mCoordinateFormat.setSelectedIndex(Coordinate.DD_MM_SS - 1, true);
                dialog.itemStateChanged(dialog.mCoordinateFormat);
                lat = dialog.mLat.getString();
                lon = dialog.mLon.getString();
                dialog.commandAction(CoordinateDialog.CMD_BACK, dialog);
            });
            Assert.StartsWith("37M", mgrs);
            Assert.InRange(CoordinateDialog.convertString2Coordinate(lat, Coordinate.DD_MM_SS), -4.001, -3.999);
            Assert.InRange(CoordinateDialog.convertString2Coordinate(lon, Coordinate.DD_MM_SS), 39.599, 39.601);
        }
    }
}
