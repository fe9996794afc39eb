/*
 * Starts the program once per test class on an empty temporary storage, with every HTTP request
 * sent through a loopback proxy that answers net map, tour search and routing paths from canned
 * data and records what was asked. Hosts accepts connections on a background thread and serves
 * each on its own thread, reading keep-alive requests until the client stops. RunningProgram sets
 * the storage and proxy variables and the "use NMS" setting before it runs the program on a runner
 * thread, cancels the start menu if it appears, and waits until the map screen is shown; its
 * static helpers run work on the event thread, read the shown screen, click window menu entries
 * and poll conditions. ProgramTests drives the started program through its screens as a user would
 * and checks files under the data folder, recorded requests and painted pixels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using javax.microedition.lcdui;
using pelvabex.apps.navBrowser;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.history;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.map;
using pelvabex.nms;
using pelvabex.plugins.KeyAssign;
using pelvabex.plugins.LifeTracking;
using pelvabex.plugins.TrackSearch;
using pelvabex.poi;
using pelvabex.util;
using Xunit;
using Path = System.IO.Path;

namespace Tests.Start
{
    /// <summary>
    /// The servers the program reaches through JAVAME_PROXY, on a port of its own: the net maps
    /// (an empty net package and the net properties), the tour search (the tours' URLs, one a
    /// line) and the routing host (a route from the first point over the corner at its latitude
    /// and the last point's longitude to the last point); any other path gets an empty answer. Each request's method, host, path and
    /// headers are kept.
    /// </summary>
    public class Hosts : IDisposable
    {
        public class Request
        {
            /// <summary>
            /// mPath holds only the path part, even when the request line carried an absolute URL
            /// as sent to a proxy.
            /// </summary>
            public string mMethod, mHost, mPath;
            /// <summary>
            /// Header names are matched case-insensitively, so "content-length" finds
            /// "Content-Length" too.
            /// </summary>
            public Dictionary<string, string> mHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The one tour URL the tour search path answers with; tests compare the search result's
        /// URL with it.
        /// </summary>
        public const string TOUR = "http://search.example/tours/Alpha_1_2_3_800_12_180_471609112414_0.trk";
        public readonly List<Request> mRequests = new List<Request>();
        /// <summary>
        /// Port 0 lets the system choose a free loopback port; port() reads the chosen one after
        /// Start.
        /// </summary>
        private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);

        public Hosts()
        {
            mListener.Start();
            // The accept loop blocks, so it runs on a background thread that does not keep the
            // test process alive.
            new Thread(accept) { IsBackground = true }.Start();
        }

        public int port()
        {
            return ((IPEndPoint)mListener.LocalEndpoint).Port;
        }

        /// <summary>
        /// Matches by path prefix, returning the first recorded request, so the same path asked
        /// twice finds the earlier one.
        /// </summary>
        public Request find(string path)
        {
            lock (mRequests)
                return mRequests.Find(r => r.mPath.StartsWith(path, StringComparison.Ordinal));
        }

        private void accept()
        {
            try
            {
                // Stopping the listener in Dispose makes AcceptTcpClient throw, which ends this
                // loop through the empty catch.
                while (true)
                {
                    TcpClient c = mListener.AcceptTcpClient();
                    new Thread(() => serve(c)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads one line byte by byte up to '\n', dropping '\r', so "GET / HTTP/1.1\r\n" gives
        /// "GET / HTTP/1.1"; it returns null only when the stream ends before any byte, and a final
        /// line without '\n' still comes back.
        /// </summary>
        private static string line(Stream s)
        {
            var sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0 && b != '\n')
                if (b != '\r') sb.Append((char)b);
            return b < 0 && sb.Length == 0 ? null : sb.ToString();
        }

        private void serve(TcpClient c)
        {
            using (c)
            using (Stream s = c.GetStream())
            {
                string first;
                // One connection may carry several requests; an empty line or the stream's end
                // where a request line should start closes it.
                while ((first = line(s)) != null && first.Length > 0)
                {
                    var r = new Request();
                    string[] parts = first.Split(' ');
                    r.mMethod = parts[0];
                    r.mPath = parts[1];
                    // Headers run until the blank line; each is split at its first ':' and the
                    // value trimmed, so "Host: a:80" keeps "a:80".
                    for (string h = line(s); !string.IsNullOrEmpty(h); h = line(s))
                        r.mHeaders[h.Substring(0, h.IndexOf(':'))] = h.Substring(h.IndexOf(':') + 1).Trim();
                    r.mHost = r.mHeaders.ContainsKey("Host") ? r.mHeaders["Host"] : "";
                    if (r.mPath.StartsWith("http://", StringComparison.Ordinal))
                        r.mPath = r.mPath.Substring(r.mPath.IndexOf('/', 7));
                    string length;
                    // The request body is read and thrown away so the next request line on the
                    // same connection starts at the right byte.
                    if (r.mHeaders.TryGetValue("Content-Length", out length))
                        for (int n = int.Parse(length); n > 0; n--) s.ReadByte();
                    // Recorded before the answer is written, so a test that has seen the answer
                    // also finds the request.
                    lock (mRequests) mRequests.Add(r);
                    byte[] body = answer(r.mPath);
                    // Every path gets 200 with an exact Content-Length, letting the client reuse
                    // the connection for the next request.
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n");
                    s.Write(head, 0, head.Length);
                    s.Write(body, 0, body.Length);
                    s.Flush();
                }
            }
        }

        private static byte[] answer(string path)
        {
            if (path.StartsWith("/net/net.pk", StringComparison.Ordinal))
            {
                // a package holding only its list of files, which names none
                byte[] files = Encoding.ASCII.GetBytes("0\n");
                var m = new java.io.ByteArrayOutputStream();
                var w = new java.io.DataOutputStream(m);
                w.writeInt(1);
                w.writeUTF("@files");
                w.writeInt(4 + 2 + 6 + 8);
                w.writeInt(files.Length);
                w.write(files, 0, files.Length);
                w.flush();
                return m.toByteArray();
            }
            if (path.StartsWith("/net/net.mf", StringComparison.Ordinal))
                return Encoding.ASCII.GetBytes("MapResolution=256\n");
            if (path.StartsWith("/tours/", StringComparison.Ordinal))
                return Encoding.ASCII.GetBytes(TOUR + "\n");
            if (path.StartsWith("/api/0.3/", StringComparison.Ordinal))
            {
                // For "/api/0.3/47.0,11.0,47.1,11.2" the split on '/' gives "", "api", "0.3" and
                // the coordinate list, so lat0=47.0, lon0=11.0, lat1=47.1, lon1=11.2 and the route
                // runs (47.0,11.0), (47.0,11.2), (47.1,11.2); points between the first and last
                // pair are ignored.
                string[] p = path.Split('/')[3].Split(',');
                string lat0 = p[0], lon0 = p[1], lat1 = p[p.Length - 2], lon1 = p[p.Length - 1];
                return Encoding.ASCII.GetBytes("<gpx><wpt lat=\"" + lat0 + "\" lon=\"" + lon0 + "\"/><wpt lat=\"" + lat0 + "\" lon=\"" + lon1
                    + "\"/><wpt lat=\"" + lat1 + "\" lon=\"" + lon1 + "\"/></gpx>");
            }
            return new byte[0];
        }

        public void Dispose()
        {
            mListener.Stop();
        }
    }

    /// <summary>
    /// The program started once on a fresh storage with "use NMS" on and the servers of Hosts
    /// behind JAVAME_PROXY; at the end it exits.
    /// </summary>
    public class RunningProgram : IDisposable
    {
        /// <summary>
        /// A fresh GUID-named folder per fixture keeps each class's program off every other run's
        /// storage.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "program-" + Guid.NewGuid().ToString("N"));
        public readonly string Data;
        public readonly Hosts Hosts = new Hosts();
        public readonly NavBrowser App;
        private readonly Thread mRunner;

        public RunningProgram()
        {
            // The data folder lies under files/root1 of the storage root; tests write maps, tracks
            // and tours there.
            Data = Path.Combine(Root, "files", "root1", NavBrowser.DATA_FOLDER);
            Directory.CreateDirectory(Root);
            // Both variables must be set before the program starts, since they are process-wide
            // and read by the running program.
            Environment.SetEnvironmentVariable("JAVAME_ROOT", Root);
            Environment.SetEnvironmentVariable("JAVAME_PROXY", "127.0.0.1:" + Hosts.port());
            // The property instance is dropped before and after "use NMS" is stored, so the
            // instance that wrote the setting is not the one the started program goes on with.
            PropertyManagerMe.mInstance = null;
            NMS.initStatic();
            PoiProvider.initStatic();
            PropertyManagerMe.getInstance().setProperty(NMS.PROPERTY_USE_NMS, "true");
            PropertyManagerMe.mInstance = null;

            // Remembered so the wait below can tell this start's program from one an earlier
            // fixture left in NavBrowser.This.
            NavBrowser before = NavBrowser.This;
            mRunner = new Thread(() => javax.microedition.midlet.MIDlet.run(typeof(NavBrowser), pelvabex.Program.PROPERTIES_FILE));
            mRunner.IsBackground = true;
            // The program's run loop blocks, so it gets its own background thread.
            mRunner.Start();
            waitFor(() =>
            {
                // read on the event thread, where the rest of the start runs, so not halfway through it
                Displayable cur = null;
                onUi(() => cur = current());
                // A start menu shown on the way is cancelled, as a user would, so the start goes
                // on to the map screen.
                if (cur is StartMenu)
                    onUi(() => ((StartMenu)cur).commandAction(StartMenu.CANCEL, cur));
                // (an earlier run leaves its program and its map screen behind)
                return NavBrowser.This != before && NavBrowser.This.mGui != null && GuiMaster.getInstance() != null
                    && cur == GuiMaster.getInstance().mLayerCanvas;
            }, "the map screen");
            // the rest of the start runs on the event thread
            onUi(() => { });
            App = NavBrowser.This;
        }

        public void Dispose()
        {
            // Exit runs on the event thread; the runner gets at most 30 seconds to end before the
            // statics are reset anyway.
            onUi(() => App.exitApplication(true));
            mRunner.Join(30000);
            PropertyManagerMe.mInstance = null;
            NMS.initStatic();
            foreach (string v in new[] { "JAVAME_ROOT", "JAVAME_PROXY" })
                Environment.SetEnvironmentVariable(v, null);
            Hosts.Dispose();
            // A failure to delete the storage is ignored so the rest of disposal is not cut short.
            try { Directory.Delete(Root, true); } catch (Exception) { }
        }

        public static void onUi(Action a)
        {
            StartTests.onUi(a);
        }

        public static Displayable current()
        {
            return StartTests.current();
        }

        /// <summary>Chooses the entry of the window's menu (the shown screen's commands) as the user does.</summary>
        public static void chooseMenu(string label)
        {
            System.Windows.Forms.ToolStripItem item = null;
            waitFor(() =>
            {
                onUi(() =>
                {
                    // Each poll searches every open window's menu bar; when several items carry
                    // the label, the last one found is clicked.
                    foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms)
                        if (f.MainMenuStrip != null)
                            foreach (System.Windows.Forms.ToolStripItem i in f.MainMenuStrip.Items)
                                if (i.Text == label) item = i;
                });
                return item != null;
            }, "the menu entry " + label);
            onUi(() => item.PerformClick());
        }

        public static void waitFor(Func<bool> done, string what)
        {
            // Each poll checks done() first, so a condition already true returns at once;
            // otherwise it retries every 100 ms and fails the test with the given text after 60
            // seconds.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "waited in vain for " + what);
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// NMS on and its management, received messages, keys put on commands, the tour search, the
    /// settings profile and the data folders, each taken from the started program as a user takes it.
    /// </summary>
    public class ProgramTests : IClassFixture<RunningProgram>
    {
        private readonly RunningProgram mProgram;
        private readonly NavBrowser mApp;

        /// <summary>
        /// xUnit builds a new instance for each test while the fixture is shared, so each test
        /// starts from the map screen whatever the one before left shown.
        /// </summary>
        public ProgramTests(RunningProgram program)
        {
            mProgram = program;
            mApp = program.App;
            RunningProgram.onUi(() => GuiMaster.setLayerCanvasDisplay());
        }

        /// <summary>The settings row that opens the group of the property, or -1.</summary>
        private int settingsRow(string property)
        {
            // mIdMapping holds pairs of row and group id; with {0,5,3,7} and group 7 the answer is
            // row 3, provided it is below the viewer's size.
            int group = PropertyManagerMe.getInstance().getPropertyTypeInfo(property).mGroupId;
            int[] map = mApp.mPropertyViewer.mIdMapping;
            for (int j = 0; j < map.Length; j += 2)
                if (map[j + 1] == group && map[j] >= 0 && map[j] < mApp.mPropertyViewer.size())
                    return map[j];
            return -1;
        }

        [Fact]
        public void UseNmsIsOnASettingsScreen()
        {
            PropertyViewerMe viewer = mApp.mPropertyViewer;
            RunningProgram.onUi(() => mApp.onMenuItemSelected(StringTable.mProperties));
            int row = settingsRow(NMS.PROPERTY_USE_NMS);
            Assert.True(row >= 0, "a settings row shows the group of \"use NMS\"");
            RunningProgram.onUi(() =>
            {
                viewer.setSelectedIndex(row, true);
                viewer.commandAction(PropertyViewerMe.CMD_SEL, viewer);
            });
            // Choosing the row must put the group's form on screen before its items are searched
            // for the "use NMS" label.
            Form form = viewer.mPropertyForm;
            Assert.Same(form, RunningProgram.current());
            bool shown = false;
            for (int i = 0; i < form.size(); i++)
                shown |= form.get(i).getLabel() == StringTable.mPropUseNMS;
            Assert.True(shown, "the group's screen holds \"use NMS\"");
        }

        [Fact]
        public void NmsManagementOpensAndRecordsAComposedMessage()
        {
            WmMenuList nmsMenu = (WmMenuList)mApp.mGui.getMainMenu().getItem(pelvabex.map.MenuBarPane_Main.NMS_ID).getMenu();
            // The management entry is the NMS menu's last item; the wait also needs the screen's
            // lock released before commands are sent.
            RunningProgram.onUi(() => nmsMenu.execute(nmsMenu.size() - 1));
            NmsManagementDialog management = NmsManagementDialog.getInstance();
            RunningProgram.waitFor(() => RunningProgram.current() == management && !management.lockUI, "the NMS management screen");

            RunningProgram.onUi(() => management.commandAction(NmsManagementDialog.mNewCommand, management));
            NmsSendDialog send = NmsSendDialog.This;
            Assert.Same(send, RunningProgram.current());
            RunningProgram.onUi(() =>
            {
                send.mMessageField.setString("Meet at the hut");
                send.mAddressFieldTel.setString("5550100");
                send.commandAction(NmsSendDialog.mSaveCommand, send);
            });
            // Saving writes in the background, so the stored messages are polled until the new
            // text appears, and the nms folder must hold a file.
            RunningProgram.waitFor(() => Array.Exists(NMS.load(), n => n.getMessage() == "Meet at the hut"), "the recorded message");
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(mProgram.Data, "nms")));
        }

        [Fact]
        public void ReceivedMessageIsSavedUnderNmsAndListed()
        {
            // a message stored earlier (file names go by the day) stays beside the new one
            new NMS(NMS.TYPE_TXT, "Bob", "5550123", "Earlier today", new pelvabex.location.Coordinate(47.1, 11.1, 0)).save();
            string inbox = Path.Combine(mProgram.Root, "sms", "inbox");
            Directory.CreateDirectory(inbox);
            // A received message is a file in the storage's sms inbox: address headers, a blank
            // line, then fields each ended by ';'.
            File.WriteAllText(Path.Combine(inbox, "1.txt"), "To: sms://:7500\nFrom: sms://+435550199\n\nt=1;\nloc=47.2692,11.4041;\nname=Anna;\nmsg=I am here;\n");
            RunningProgram.waitFor(() => Array.Exists(NMS.load(), n => n.getMessage() == "I am here"), "the received message in the nms folder");
            NMS got = Array.Find(NMS.load(), n => n.getMessage() == "I am here");
            Assert.Equal("Anna", got.getName());
            Assert.True(got.getLocation().isValid());
            Assert.Contains(NMS.load(), n => n.getMessage() == "Earlier today");

            // a text with ';', one without a message, and the contact list cached beside them
            java.util.Vector contacts = new java.util.Vector();
            contacts.addElement(new NMS.Adr("Ann", "5550100"));
            NMS.saveFileAdrList(contacts, new byte[] { 1, 2, 3 });
            // The expected text "Lunch; then up" keeps the inner ';' and loses only the one that
            // ends the field.
            File.WriteAllText(Path.Combine(inbox, "2.txt"), "To: sms://:7500\nFrom: sms://+435550199\n\nt=1;\nname=Ben;\nmsg=Lunch; then up;\n");
            File.WriteAllText(Path.Combine(inbox, "3.txt"), "To: sms://:7500\nFrom: sms://+435550188\n\nt=1;\nname=Cid;\n");
            // The third message has no text field, so the wait goes by its name instead.
            RunningProgram.waitFor(() => Array.Exists(NMS.load(), n => n.getName() == "Cid"), "the message without a text");
            NMS[] all = NMS.load();
            Assert.Contains(all, n => n.getMessage() == "Lunch; then up" && n.getName() == "Ben");
            // No loaded message may come from a file whose path ends in list.txt.
            Assert.DoesNotContain(all, n => n.mNmsFilePath.EndsWith("list.txt"));
        }

        [Fact]
        public void KeyAssignedInSettingsRunsOnTheMap()
        {
            KeyAssign keys = KeyAssign.mInst;
            RunningProgram.onUi(() => keys.onMenuItemSelected(null));
            // The command offering the location search is picked by its help info, not by its row.
            int cmd = Array.FindIndex(keys.mListCommands, c => c.getHelpInfo() == pelvabex.apps.common.HelpInfo.HelpSearch_Location);
            Assert.True(cmd >= 0, "the commands list offers the location search");
            RunningProgram.onUi(() =>
            {
                keys.mList.setSelectedIndex(cmd, true);
                keys.commandAction(KeyAssign.CMD_ASSIGN, keys.mList);
                ((Canvas)RunningProgram.current()).keyPressed(Canvas.KEY_NUM7);
                GuiMaster.setLayerCanvasDisplay();
            });
            // Pressing 7 on the map must now open the location search.
            RunningProgram.onUi(() => GuiMaster.getInstance().mLayerCanvas.keyPressed(Canvas.KEY_NUM7));
            Assert.Same(mApp.mSearchDialog, RunningProgram.current());
        }

        [Fact]
        public void TourSearchOpensAndSearchesTheTourHost()
        {
            RunningProgram.onUi(() => TrackSearch.mThis.onMenuItemSelected(new java.lang.Integer(TrackSearch.MENU_ID_START)));
            RunningProgram.waitFor(() => RunningProgram.current() is TrackSearchDialog, "the tour search dialog");
            TrackSearchDialog dialog = (TrackSearchDialog)RunningProgram.current();
            // the net properties came with the net maps, so the next tour search opens at once
            Assert.True(pelvabex.map.MapLoader.hasMapProperties());
            RunningProgram.onUi(() =>
            {
                // Index 0 of the offline choice is cleared, so the search goes through the proxy
                // to the tour host.
                dialog.mOfflineChoice.setSelectedIndex(0, false);
                dialog.mSearchModeChoice.setSelectedIndex(pelvabex.track.tour.TrackDB.SEARCH_MODE_TOUR_NAME, true);
                dialog.mLocationSearchField.setString("Alpha");
                dialog.commandAction(TrackSearchDialog.CMD_SEARCH, dialog);
            });
            RunningProgram.waitFor(() => TrackSearchRequest.mLastSearch != null && TrackSearchRequest.mLastSearch.size() > 0, "the tour host's answer");
            // The Host header shows the request named search.example although it reached the
            // loopback proxy; the only result is the URL the tour path answers with.
            Hosts.Request search = mProgram.Hosts.find("/tours/DemoTrackSearch.jsp");
            Assert.Equal("search.example", search.mHost);
            Assert.True(TrackSearchRequest.mLastSearch.wasLastSearchOnline());
            Assert.Equal(Hosts.TOUR, TrackSearchRequest.mLastSearch.getItem(0).mFromUrl);
        }

        [Fact]
        public void ProfileSavedFromSettingsLoadsBack()
        {
            PropertyManagerMe props = PropertyManagerMe.getInstance();
            // The profile file is expected in the data folder under this name.
            string profile = Path.Combine(mProgram.Data, "profile.txt");
            RunningProgram.onUi(() =>
            {
                mApp.onMenuItemSelected(StringTable.mProperties);
                props.setProperty(LifeTracking.PROPERTY_LIFE_TRACK_NAME, "Saved name");
            });
            RunningProgram.chooseMenu(StringTable.mPropertiesProfilSave);
            // the file stands once it is begun; the info comes when it is written
            RunningProgram.waitFor(() => File.Exists(profile) && RunningProgram.current() is Alert, "the saved profile's info");
            RunningProgram.onUi(() =>
            {
                props.setProperty(LifeTracking.PROPERTY_LIFE_TRACK_NAME, "Changed name");
                mApp.onMenuItemSelected(StringTable.mProperties);
            });
            RunningProgram.chooseMenu(StringTable.mPropertiesProfilLoad);
            // Loading runs in the background, so the setting is polled until the saved name is
            // back.
            RunningProgram.waitFor(() => props.getProperty(LifeTracking.PROPERTY_LIFE_TRACK_NAME) == "Saved name", "the loaded profile");
        }

        [Fact]
        public void LocationSearchListsTheRealDatabasesAndOffersTheNetSearch()
        {
            RunningProgram.onUi(() => mApp.onMenuItemSelected(StringTable.mCmdSearch));
            ChoiceGroup dbs = mApp.mSearchDialog.mDBList;
            // The only database listed is "/net".
            Assert.Equal(1, dbs.size());
            Assert.Equal("/net", dbs.getString(0));
        }

        [Fact]
        public void OpenedGpxTrackShowsItsWayPointAndTrackTourAndPlaceStayInTheHistory()
        {
            // The history is emptied first so the three entries counted below come from this test
            // alone.
            HistoryManager.mInstance.removeAll();
            Tests.Map.MapFixture.writeMap(Path.Combine(mProgram.Data, "maps", "Test"), "Test", 256, 256, 11.0, 11.015, 1, 1);
            File.WriteAllText(Path.Combine(mProgram.Data, "tracks", "hike.gpx"),
                "<gpx version=\"1.1\"><wpt lat=\"47.0015\" lon=\"11.0005\"><time>2011-03-13T07:20:00Z</time><name>Hütte</name></wpt>"
                + "<trk><trkseg><trkpt lat=\"47.0\" lon=\"11.0\"><ele>600</ele><time>2011-03-13T07:10:00Z</time></trkpt>"
                + "<trkpt lat=\"47.001\" lon=\"11.0\"><ele>610</ele><time>2011-03-13T07:11:00Z</time></trkpt></trkseg></trk></gpx>");
            string tracks = mApp.getDirectory(Application.DIR_TRACKS);
            RunningProgram.onUi(() => mApp.openMap(MapAtlas.findMapByNickname(MapAtlas.getMaps(3), "Test"), new Coordinate(47.0, 11.0, 0f), IMapLayerImpl.EMapType.MAP_TYPE_2D));
            RunningProgram.onUi(() => mApp.mTrackDialog.openTrack(new pelvabex.track.Track(false, tracks + "hike.gpx", true)));
            // the track's way point comes onto the map's points by a reload in the background
            pelvabex.track.TrackPoint hut = mApp.getOpenedTrackApp().getWayPoint(0);
            // The way point reaches the map's points through a background reload, so the test
            // polls for that very object.
            RunningProgram.waitFor(() => PoiProvider.getInstance().getLastPois().getWayPoints().contains(hut), "the track's way point on the map");

            RunningProgram.onUi(() => mApp.mTrackDialog.openTrack(new pelvabex.track.Track(false, mApp.getDirectory(Application.DIR_TOUR) + "Gipfel_2.pk/tour.trk")));
            RunningProgram.onUi(() => mApp.mSearchDialog.gotoLocation("Bach", new Coordinate(47.005, 11.007, 0f)));
            RunningProgram.onUi(() => mApp.closeTrackApp());

            // the next start reads what this one wrote
            HistoryManager next = new HistoryManager();
            Assert.Equal(3, next.getEntryCount());
            Assert.Equal("Bach", next.getEntry(0).getName());
            // The place was stored at latitude 47.005, so it must lie within 0.0001 of it.
            Assert.InRange(((LocationEntry)next.getEntry(0)).getLocation().getLatitude(), 47.0049, 47.0051);
            Assert.Equal("Gipfel", Assert.IsType<TourEntry>(next.getEntry(1)).getName());
            Assert.Equal(tracks + "hike.gpx", Assert.IsType<TrackEntry>(next.getEntry(2)).getTrackFileName());
        }

        [Fact]
        public void HistoryOpensATourAgainAndOnlyNotesATrackDeletedSince()
        {
            Tests.Map.MapFixture.writeMap(Path.Combine(mProgram.Data, "maps", "Again"), "Again", 256, 256, 11.0, 11.015, 1, 1);
            // The package's @files entry lists /tour.trk, and the tour itself is a .trk with one
            // named track and two points.
            Tests.Map.MapFixture.writePackage(Path.Combine(mProgram.Data, "touren", "Gipfel_3.pk"), new[] { "@files", "tour.trk" }, new[]
                { Encoding.ASCII.GetBytes("1\n/tour.trk\n"), Encoding.ASCII.GetBytes("[track]\r\nname=Gipfel\r\n[points]\r\n47.001;11.001;600;1300000000\r\n47.002;11.002;610;1300000060\r\n") });
            string tour = mApp.getDirectory(Application.DIR_TOUR) + "Gipfel_3.pk";
            RunningProgram.onUi(() => mApp.openMap(MapAtlas.findMapByNickname(MapAtlas.getMaps(3), "Again"), new Coordinate(47.0, 11.0, 0f), IMapLayerImpl.EMapType.MAP_TYPE_2D));

            // Replaying the tour entry opens tour.trk inside the package.
            RunningProgram.onUi(() => new TourEntry(tour).replay());
            Assert.Equal(tour + "/tour.trk", mApp.getOpenedTrackApp().getName());
            // A track that no longer exists only brings up an alert; the open tour stays open.
            RunningProgram.onUi(() => new TrackEntry(mApp.getDirectory(Application.DIR_TRACKS) + "gone.trk").replay());
            RunningProgram.waitFor(() => RunningProgram.current() is Alert, "the note that the file is gone");
            Assert.Equal(tour + "/tour.trk", mApp.getOpenedTrackApp().getName());
            RunningProgram.onUi(() => GuiMaster.setLayerCanvasDisplay());
            // "two#2.gpx" names the second track of two.gpx
            File.WriteAllText(Path.Combine(mProgram.Data, "tracks", "two.gpx"), "<gpx version=\"1.1\"><trk><trkseg><trkpt lat=\"47.001\" lon=\"11.001\"/></trkseg></trk>"
                + "<trk><trkseg><trkpt lat=\"47.002\" lon=\"11.002\"/></trkseg></trk></gpx>");
            RunningProgram.onUi(() => new TrackEntry(mApp.getDirectory(Application.DIR_TRACKS) + "two#2.gpx").replay());
            // The first point must be 47.002, the second track's, to five decimal places.
            Assert.Equal(47.002, mApp.getOpenedTrackApp().getTrackPoint(0).getLatitude(), 5);
        }

        [Fact]
        public void ArrowKeyScrollsAgainAfterTheMapWasClosedWhileTheKeyWasHeld()
        {
            Tests.Map.MapFixture.writeMap(Path.Combine(mProgram.Data, "maps", "Keys"), "Keys", 256, 256, 11.0, 11.015, 1, 1);
            LayerCanvas canvas = GuiMaster.getInstance().mLayerCanvas;
            MapLayer2DBase layer = (MapLayer2DBase)mApp.mMapLayer;
            Action open = () => mApp.openMap(MapAtlas.findMapByNickname(MapAtlas.getMaps(3), "Keys"), new Coordinate(47.005, 11.007, 0f), IMapLayerImpl.EMapType.MAP_TYPE_2D);
            RunningProgram.onUi(open);
            // the right arrow held down, and the map closed before it is let go
            RunningProgram.onUi(() => canvas.keyRepeated(-4));
            RunningProgram.onUi(() => mApp.closeMap());
            RunningProgram.onUi(() => canvas.keyReleased(-4));
            RunningProgram.onUi(open);
            // After reopening, a held key must start the layer's key task again; it is released
            // afterwards so no task keeps running into other tests.
            RunningProgram.onUi(() => canvas.keyRepeated(-4));
            Assert.NotNull(layer.mKeyTask);
            RunningProgram.onUi(() => canvas.keyReleased(-4));
        }

        [Fact]
        public void OpenedTrackDrawsItsLineOnTheMapAlsoWhenRepainted()
        {
            Tests.Map.MapFixture.writeMap(Path.Combine(mProgram.Data, "maps", "Line"), "Line", 256, 256, 11.0, 11.015, 1, 1);
            // Both points lie on latitude 47.005, and the map opens on the first, so the line runs
            // from the centre to the east.
            File.WriteAllText(Path.Combine(mProgram.Data, "tracks", "line.gpx"), "<gpx version=\"1.1\"><trk><trkseg>"
                + "<trkpt lat=\"47.005\" lon=\"11.005\"/><trkpt lat=\"47.005\" lon=\"11.012\"/></trkseg></trk></gpx>");
            RunningProgram.onUi(() => mApp.openMap(MapAtlas.findMapByNickname(MapAtlas.getMaps(3), "Line"), new Coordinate(47.005, 11.005, 0f), IMapLayerImpl.EMapType.MAP_TYPE_2D));
            RunningProgram.onUi(() => mApp.mTrackDialog.openTrack(new pelvabex.track.Track(false, mApp.getDirectory(Application.DIR_TRACKS) + "line.gpx", true)));

            // the line runs right from the centre; the second paint draws the path the first one kept
            // (the size is taken at each paint: the canvas may still be laid out after the screen before it)
            LayerCanvas canvas = GuiMaster.getInstance().mLayerCanvas;
            int w = 0, h = 0;
            Image shot = null;
            RunningProgram.waitFor(() =>
            {
                RunningProgram.onUi(() =>
                {
                    w = canvas.getWidth();
                    h = canvas.getHeight();
                    shot = Image.createImage(w, h);
                    canvas.paint(shot.getGraphics());
                    canvas.paint(shot.getGraphics());
                });
                // Any red pixel 50 pixels right of the centre, within three rows above or below
                // the middle, counts as the line.
                for (int y = h / 2 - 3; y <= h / 2 + 3; y++)
                    if (Tests.Map.MapFixture.near(Tests.Map.MapFixture.pixel(shot, w / 2 + 50, y), System.Drawing.Color.FromArgb(255, 0, 0)))
                        return true;
                return false;
            }, "the track's line on the canvas");
            RunningProgram.onUi(() => mApp.closeTrackApp());
        }

        [Fact]
        public void NetAtlasTilesAreSavedAlongAreaAndTrackAndClearedWhereTheMapReadsThem()
        {
            // a net atlas "Far" in the net package on the phone: one level of 2 x 1 tiles in its folder "tiles"
            string net = Path.Combine(mProgram.Data, "net"), pk = Path.Combine(net, "net.pk");
            // The phone's net package is saved and, in the finally block, written back or deleted,
            // then the net maps are read again, so other tests see the net maps as before.
            byte[] old = File.Exists(pk) ? File.ReadAllBytes(pk) : null;
            Tests.Map.MapFixture.writeNetAtlases(net, Path.Combine(mProgram.Root, "far-src"), 14.0, 14.03, 2, "Far");
            NetMapDescriptors.initStatic();
            try
            {
                MapAtlas far = (MapAtlas)MapAtlas.findMapByNickname(MapAtlas.getMaps(3), "Far");
                MapDescriptor level = far.getMapDescriptor(0);
                string[] tiles = { level.getImageName(0, 0), level.getImageName(1, 0) };
                Func<bool> stored = () => Array.TrueForAll(tiles, t => File.Exists(Path.Combine(mProgram.Root, "files", t.Substring("file:///".Length))));
                // The area spans longitude 14.001 to 14.029, inside the atlas's 14.0 to 14.03, so
                // both tiles of the one level belong to it.
                Coordinate[] area = { new Coordinate(47.009, 14.001, 0f), new Coordinate(47.001, 14.029, 0f) };

                // save map: area, then clear map: area
                MapPreloader save = null, clear = null;
                RunningProgram.onUi(() => { save = new MapPreloader(area, far, null, true); save.showPreloader(); save.commandAction(MapPreloader.CMD_LOAD, save); });
                RunningProgram.waitFor(stored, "the area's tiles where the map reads them");
                Assert.NotNull(mProgram.Hosts.find("/net/maps/Far/0/tiles/map_1_0.npg"));
                RunningProgram.onUi(() => { clear = new MapPreloader(area, far, null, false); clear.showPreloader(); clear.commandAction(MapPreloader.CMD_DELETE, clear); });
                // Clearing is done once the preloader's ticker is gone and the first tile's file
                // has been removed; both tiles must have been found existing.
                RunningProgram.waitFor(() => clear.getTicker() == null && !File.Exists(Path.Combine(mProgram.Root, "files", tiles[0].Substring(8))), "the area cleared");
                Assert.Equal(2, clear.mNumExist);

                // save map: track, along a track west over both tiles (the map gives no tile URLs; the
                // check for missing tiles looks at the first point's tile when it is not the first tile)
                File.WriteAllText(Path.Combine(mProgram.Data, "tracks", "far.trk"), "[track]\r\n[points]\r\n47.005;14.025;600;1300000000\r\n47.005;14.005;610;1300000600\r\n");
                var track = new pelvabex.track.Track(false, mApp.getDirectory(Application.DIR_TRACKS) + "far.trk", false);
                Assert.Equal(2, track.getTrackPointCount());
                RunningProgram.onUi(() => MapLoader.downloadTrackTiledsAsync(far, 0, track, false, 0));
                RunningProgram.waitFor(stored, "the track's tiles where the map reads them");
                // After the area was cleared, the west tile has to be fetched again for the track,
                // so its path must be asked for exactly twice in all.
                lock (mProgram.Hosts.mRequests)
                    Assert.Equal(2, mProgram.Hosts.mRequests.FindAll(r => r.mPath == "/net/maps/Far/0/tiles/map_0_0.npg").Count);
            }
            finally
            {
                if (old != null) File.WriteAllBytes(pk, old); else File.Delete(pk);
                NetMapDescriptors.initStatic();
            }
        }

        [Fact]
        public void MapChosenInTheMapDialogShowsItsTilesOnTheCanvas()
        {
            // a map of 2 x 2 tiles, and an atlas that the dialog's list has before it but shows after it
            Tests.Map.MapFixture.writeMap(Path.Combine(mProgram.Data, "maps", "Aaa"), "Aaa", 512, 512, 12.0, 12.03, 2, 2);
            Tests.Map.MapFixture.writeMap(Path.Combine(mProgram.Data, "maps", "Zzz", "z0"), "Zzz0", 256, 256, 13.0, 13.015, 1, 1);
            // The atlas's manifest lists the one map z0 in its folder.
            File.WriteAllText(Path.Combine(mProgram.Data, "maps", "Zzz", "atlas.mf"), "Version=3\nType=2\nMapNickName=Zzz\nMapIcon=l_map.png\nmapName0=z0\nmapType0=1:25000\n");
            int maps = -1;
            // The maps entry is found by its label, so its place in the main menu does not matter.
            for (int i = 0; i < mApp.mMainMenu.size(); i++)
                if (mApp.mMainMenu.getString(i) == StringTable.mCmdMaps)
                    maps = i;
            RunningProgram.onUi(() => mApp.mMainMenu.execute(maps));
            MapManagementDialog dialog = mApp.mMapDialog;
            int row = -1;
            RunningProgram.waitFor(() =>
            {
                RunningProgram.onUi(() =>
                {
                    row = -1;
                    // The dialog fills its list in the background; a row is looked for only while
                    // it is shown and not locked.
                    if (RunningProgram.current() == dialog && !dialog.mLockUI)
                        for (int i = 0; i < dialog.size(); i++)
                            if (dialog.getString(i) == "Aaa") row = i;
                });
                return row >= 0;
            }, "the map's row in the map dialog");
            RunningProgram.onUi(() =>
            {
                dialog.setSelectedIndex(row, true);
                dialog.commandAction(MapManagementDialog.mSelCommand, dialog);
            });

            // the map's own tile pixels are in the middle of the canvas (beside the reticle)
            LayerCanvas canvas = GuiMaster.getInstance().mLayerCanvas;
            int w = canvas.getWidth(), h = canvas.getHeight();
            Image shot = Image.createImage(w, h);
            RunningProgram.waitFor(() =>
            {
                RunningProgram.onUi(() => canvas.paint(shot.getGraphics()));
                // The sample is taken 12 pixels right of and below the centre, and must be close
                // to one of the fixture's tile colours.
                int centre = Tests.Map.MapFixture.pixel(shot, w / 2 + 12, h / 2 + 12);
                return Array.Exists(Tests.Map.MapFixture.TileColors, c => Tests.Map.MapFixture.near(centre, c));
            }, "the map's tiles on the canvas");
            Assert.Equal("Aaa", mApp.mMapLayer.getOpenedMap().getName());
        }
    }
}
