using System;
using System.IO;
using System.Threading;
using javax.microedition.lcdui;
using pelvabex.apps.navBrowser;
using pelvabex.gps;
using pelvabex.gui;
using pelvabex.lang;
using Xunit;
using Path = System.IO.Path;

namespace Tests.Start
{
    /// The program's own start: NavBrowser on the stand-in display, through to the map screen.
    public class StartTests
    {
        class UiCall : java.lang.Runnable
        {
            public Action mAction;
            public Exception mError;
            public readonly ManualResetEvent mDone = new ManualResetEvent(false);

            public void run()
            {
                try { mAction(); }
                catch (Exception e) { mError = e; }
                mDone.Set();
            }
        }

        /// Runs a on the display's event thread and waits for it.
        internal static void onUi(Action a)
        {
            var call = new UiCall { mAction = a };
            Display.getDisplay(null).callSerially(call);
            Assert.True(call.mDone.WaitOne(30000), "UI thread did not run the call");
            if (call.mError != null)
                throw new Exception("on the UI thread", call.mError);
        }

        internal static Displayable current()
        {
            return Display.getDisplay(null).getCurrent();
        }

        [Fact]
        public void StartShowsMapScreenMenuEntryRunsAndExitEnds()
        {
            string root = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("JAVAME_ROOT", root);

            NavBrowser before = NavBrowser.This;
            var runner = new Thread(() => javax.microedition.midlet.MIDlet.run(typeof(NavBrowser), pelvabex.Program.PROPERTIES_FILE));
            runner.IsBackground = true;
            runner.Start();

            // The splash gives way to the map screen; the first start shows the start menu on top,
            // which the user leaves with "don't ask again".
            GuiMaster master = null;
            DateTime end = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < end)
            {
                // read on the event thread, where the rest of the start runs, so not halfway through it
                Displayable cur = null;
                onUi(() => cur = current());
                if (cur is StartMenu)
                {
                    onUi(() => ((StartMenu)cur).commandAction(StartMenu.CANCEL, cur));
                }
                master = GuiMaster.getInstance();
                // (an earlier run leaves its program and its map screen behind)
                if (master != null && cur != null && cur == master.mLayerCanvas && NavBrowser.This != before && NavBrowser.This.mGui != null)
                    break;
                Thread.Sleep(100);
            }
            // the rest of the start runs on the event thread
            onUi(() => { });
            NavBrowser app = NavBrowser.This;
            Assert.NotNull(app);
            Assert.Same(master.mLayerCanvas, current());
            Assert.True(master.mLayerCanvas.contains(app.mGui), "GuiLayer is on the canvas");
            Assert.True(master.mLayerCanvas.contains(app.mMap2D), "the map layer is on the canvas");
            Assert.Same(app.mMainMenu, app.mGui.getMainMenu().getHideMenuItem().getMenu());
            Assert.True(StartMenu.isHidden());
            Assert.IsAssignableFrom<pelvabex.gui.IKeyHandler>(app.findComponent("KeyAssign"));

            // MENU > Gps opens the GPS dialog.
            int gps = -1;
            for (int i = 0; i < app.mMainMenu.size(); i++)
                if (app.mMainMenu.getString(i) == StringTable.mCmdGps)
                    gps = i;
            Assert.True(gps >= 0, "MENU holds the Gps entry");
            onUi(() => app.mMainMenu.execute(gps));
            Assert.NotNull(GpsManagementDialog.getInstance());
            Assert.Same(GpsManagementDialog.getInstance(), current());

            // Exit ends the MIDlet, and with it the run.
            onUi(() => app.exitApplication(true));
            Assert.True(runner.Join(30000), "the program ended");
        }
    }
}
