/*
 * Checks the program's yes/no alert and its modal screen helper on a headless display, acting in
 * place of the user. The first test shows an alert over a form and fires "no" through
 * Displayable's non-public fireCommand. It then expects the form to be current again and the
 * runnable not to have run. The second test calls showModal on a background thread while QuickUser
 * chooses a command straight after showing the screen. It expects showModal to return with that
 * command recorded.
 */
using System.Reflection;
using System.Threading;
using javax.microedition.lcdui;
using pelvabex.gui;
using Xunit;

namespace Tests.Gui
{
    /// <summary>The program's yes/no alert and modal screens, answered as a user would.</summary>
    [Collection("Gui")]
    public class DialogTests
    {
        class Yes : java.lang.Runnable
        {
            /// <summary>
            /// Only run sets this, so it stays false unless the alert calls the runnable.
            /// </summary>
            public bool mRan;
            public void run() { mRan = true; }
        }

        /// <summary>A modal screen whose user picks a command the moment it is shown.</summary>
        class QuickUser : ModalDisplayableHelperMe
        {
            private readonly Command mChoice;

            public QuickUser(Displayable widget, Command choice) : base(widget, true)
            {
                mChoice = choice;
            }

            public override void showDisplayable()
            {
                base.showDisplayable();
                // The command arrives from its own thread, as a user's would, not from the thread
                // that is showing the screen.
                Thread user = new Thread(() => processCommand(mChoice));
                user.IsBackground = true;
                user.Start();
                // Join waits at most 500 ms, so showDisplayable returns even if processCommand
                // blocks.
                user.Join(500);
            }
        }

        private static void press(Displayable d, Command c)
        {
            // fireCommand is non-public, so reflection is the only way to reach it from here.
            typeof(Displayable).GetMethod("fireCommand", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, new object[] { c });
        }

        [Fact]
        public void NoInAYesNoAlertGoesBackToTheScreenBeforeWithoutRunningYes()
        {
            GuiFixture.Master();
            Display display = Display.getDisplay(null);
            Form before = new Form("before");
            display.setCurrent(before);
            Yes yes = new Yes();
            AlertBox.showYesNo_AndExecuteIfYes("Delete", "Delete the point?", yes);
            Displayable alert = display.getCurrent();
            Assert.IsType<Alert>(alert);

            press(alert, AlertBox.NO);
            Assert.Same(before, display.getCurrent());
            Assert.False(yes.mRan);
        }

        [Fact]
        public void ACommandChosenRightAfterAModalScreenShowsEndsTheWait()
        {
            GuiFixture.Master();
            Form form = new Form("modal");
            Command ok = new Command("OK", Command.OK, 1);
            form.addCommand(ok);
            QuickUser modal = new QuickUser(form, ok);
            Thread caller = new Thread(() => modal.showModal());
            caller.IsBackground = true;
            caller.Start();
            // Join returns false if showModal is still waiting after 5 s; the background thread
            // cannot keep the test run alive.
            Assert.True(caller.Join(5000), "showModal came back after the command");
            Assert.Same(ok, modal.getLastExecutedCommand());
        }
    }
}
