/*
 * Tests the program's screens on the Display. Work runs on its UI thread through callSerially, and
 * the test waits until each call is done. One test shows the start menu, finds the Windows Forms
 * ListBox behind it and raises a left click on the About row, then expects an Alert as the current
 * screen. The other builds the sound list view in a fresh file root and switches one sound's check
 * box on and then off. It then checks that the off setting is still there after the SoundManager
 * is created anew.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using javax.microedition.lcdui;
using pelvabex.gui;
using pelvabex.sound;
using pelvabex.util;
using Tests.Gui;
using Tests.Util;
using Xunit;

namespace Tests.Ui
{
    /// The program's own screens on the stand-in display: a row of the start menu chosen by a click,
    /// a sound's on/off box.
    [Collection("JavaMeRoot")]
    public class ProgramScreensTests
    {
        /// <summary>
        /// Runs the Action as a Runnable and sets mDone in finally, so the waiting test is released
        /// even when the Action throws.
        /// </summary>
        class UiCall : java.lang.Runnable
        {
            public Action mAction;
            public readonly ManualResetEvent mDone = new ManualResetEvent(false);
            public void run() { try { mAction(); } finally { mDone.Set(); } }
        }

        static void onUi(Action a)
        {
            var call = new UiCall { mAction = a };
            Display.getDisplay(null).callSerially(call);
            // Waits up to 30 s. A timeout fails the test instead of hanging it.
            Assert.True(call.mDone.WaitOne(30000), "UI thread did not run the call");
        }

        /// <summary>
        /// Depth-first search through nested controls that returns the first ListBox found, or null
        /// if there is none.
        /// </summary>
        static ListBox findList(Control c)
        {
            foreach (Control k in c.Controls)
            {
                ListBox found = k as ListBox ?? findList(k);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void ClickOnAStartMenuRowOpensIt()
        {
            GuiFixture.Master();
            var menu = new StartMenu(false, false);
            // Each onUi call finishes before the next one starts, so the menu's form is open when
            // the next block searches for it.
            onUi(() => Display.getDisplay(null).setCurrent(menu));
            onUi(() =>
            {
                ListBox box = null;
                foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms)
                    box = box ?? findList(f);
                // Gets the rectangle of the About row. A click 2 px inside its top-left corner
                // falls on that row.
                var row = box.GetItemRectangle(menu.IndexAbout);
                // OnMouseClick is protected on Control, so reflection calls it to raise the click
                // as the mouse would.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, row.X + 2, row.Y + 2, 0) });
            });
            // "About" shows the version information
            Assert.IsType<Alert>(Display.getDisplay(null).getCurrent());
        }

        [Fact]
        public void ASoundSwitchedOnCanBeSwitchedOffAndStaysOff()
        {
            using (new FilesFixture())
            {
                // The property manager instance is dropped at the start, before the restart check
                // and in finally, so settings from other tests do not leak into this one.
                PropertyManagerMe.mInstance = null;
                try
                {
                    Sound sound = SoundManager.me.GpsSignalLost;
                    var view = new SoundListView(null, SoundManager.me.getAllSounds());
                    ChoiceGroup box = null;
                    // Keeps the ChoiceGroup row mapped to GpsSignalLost. Other items for the same
                    // sound fail the type check.
                    for (int i = 0; i < view.size(); i++)
                        if (view.mItem2SoundHash.get(view.get(i)) == sound && view.get(i) is ChoiceGroup)
                            box = (ChoiceGroup)view.get(i);

                    box.setSelectedIndex(0, true);
                    // Changing the selection from code does not notify an item state listener in
                    // lcdui, so the view is called directly.
                    view.itemStateChanged(box);
                    Assert.True(sound.mEnabled);
                    box.setSelectedIndex(0, false);
                    view.itemStateChanged(box);
                    Assert.False(box.isSelected(0));
                    Assert.False(sound.mEnabled);

                    // after a restart the sounds are read from the stored settings
                    PropertyManagerMe.mInstance = null;
                    // A new SoundManager reads the stored value, which must still be off.
                    Assert.False(new SoundManager().GpsSignalLost.mEnabled);
                }
                finally
                {
                    PropertyManagerMe.mInstance = null;
                }
            }
        }
    }
}
