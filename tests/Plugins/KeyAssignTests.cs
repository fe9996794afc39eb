/*
 * Tests that a command assigned to a key through the KeyAssign plug-in runs when the key handler
 * gets that key, while other keys return 0 and run nothing. It also checks that the assignment is
 * read back by a new KeyAssign after the settings singleton is reset. Each test instance gets its
 * own temporary root, passed through JAVAME_ROOT, and the PropertyManagerMe singleton is cleared
 * on the way in and out.
 */
using System;
using System.IO;
using Path = System.IO.Path;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.plugins.KeyAssign;
using pelvabex.util;
using Xunit;

namespace Tests.Plugins
{
    /// <summary>A command put on a key through the KeyAssign plug-in, found by the app as its key handler.</summary>
    public class KeyAssignTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix gives every test instance a separate folder, which Dispose deletes with
        /// all its contents.
        /// </summary>
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "keyassign-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Counts its execute calls. The help info and Hidden visibility only satisfy the base
        /// constructor.
        /// </summary>
        private class CountingCommand : AppCommand
        {
            public int mRuns;
            public CountingCommand() : base(HelpInfo.HelpPois_SetDestPt, AppCommandVisibility.Hidden) { }
            public override object execute(IAppCommand cmd) { mRuns++; return null; }
        }

        public KeyAssignTests()
        {
            Directory.CreateDirectory(mRoot);
            Environment.SetEnvironmentVariable("JAVAME_ROOT", mRoot);
            // Cleared so the next use does not reuse a settings object from an earlier test or an
            // earlier root.
            PropertyManagerMe.mInstance = null;
        }

        public void Dispose()
        {
            PropertyManagerMe.mInstance = null;
            Environment.SetEnvironmentVariable("JAVAME_ROOT", null);
            Directory.Delete(mRoot, true);
        }

        [Fact]
        public void AssignedKeyRunsItsCommandAndIsStored()
        {
            PluginTestApp app = new PluginTestApp();
            // PluginTestApp.findComponent asks the static Application for the listener, so this
            // app is set as the instance first.
            Application.setInstance(app);
            CountingCommand cmd = new CountingCommand();
            // The command is in the app's catalogue before init; the reload at the end must
            // resolve to this very object.
            app.registerAppCommand(cmd);
            KeyAssign.init(app);

            IKeyHandler handler = (IKeyHandler)app.findComponent("KeyAssign");
            KeyAssign.mInst.assignKey(javax.microedition.lcdui.Canvas.KEY_NUM7, cmd);

            // keyAction returns 1 for a key that ran a command and 0 for one it leaves alone.
            Assert.Equal(1, handler.keyAction(javax.microedition.lcdui.Canvas.KEY_NUM7));
            Assert.Equal(1, cmd.mRuns);
            // a key without a command is left to the screen
            Assert.Equal(0, handler.keyAction(javax.microedition.lcdui.Canvas.KEY_NUM9));
            Assert.Equal(1, cmd.mRuns);

            // the assignment is read back from the stored settings
            PropertyManagerMe.mInstance = null;
            // A fresh KeyAssign with the singleton cleared can only know KEY_NUM7 from the stored
            // settings.
            KeyAssign again = new KeyAssign();
            again.load();
            Assert.Same(cmd, again.getCommand(javax.microedition.lcdui.Canvas.KEY_NUM7));
            KeyAssign.uninit(app);
        }
    }
}
