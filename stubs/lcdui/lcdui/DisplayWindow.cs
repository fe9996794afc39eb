// Part of the Java ME user interface stand-in: the one WinForms window that is the phone's display, run on its own UI (event) thread.
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    internal sealed class DisplayWindow : System.Windows.Forms.Form
    {
        private static readonly object sLock = new object();
        private static DisplayWindow sWindow;
        private static Thread sThread;
        /// <summary>Runs callSerially work in order while there is no window.</summary>
        private static Task sQueue = Task.FromResult(0);

        /// <summary>Size of the content area: LCDUI_WIDTH x LCDUI_HEIGHT, default 360 x 640; follows the window when resized.</summary>
        internal static volatile int sWidth = setting("LCDUI_WIDTH", 360), sHeight = setting("LCDUI_HEIGHT", 640);
        /// <summary>Window title when the displayable has none.</summary>
        internal static string sAppName = "MIDlet";
        /// <summary>What closing the window does (the MIDlet runner sets it); none: the window just closes.</summary>
        internal static Action sOnClose;

        private readonly MenuStrip mMenu = new MenuStrip();
        private readonly Label mTicker = new Label();
        private readonly Panel mContent = new Panel();
        private Displayable mShown;
        /// <summary>The form shown as a widget beside the content, its area and its commands.</summary>
        private Displayable mWidget;
        private Panel mWidgetArea;
        private MenuStrip mWidgetMenu;
        private const int WIDGET_WIDTH = 300;

        private static int setting(string name, int def)
        {
            int v;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out v) && v > 0 ? v : def;
        }

        private DisplayWindow()
        {
            Text = sAppName;
            ClientSize = new Size(sWidth, sHeight);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            mContent.Dock = DockStyle.Fill;
            mTicker.Dock = DockStyle.Top;
            mTicker.Visible = false;
            mTicker.BackColor = Color.LightYellow;
            mTicker.AutoSize = false;
            mTicker.Height = 20;
            mMenu.Dock = DockStyle.Top;
            // commands that do not fit the width go on to a further row instead of out of sight
            mMenu.LayoutStyle = ToolStripLayoutStyle.Flow;
            mMenu.Visible = false;
            Controls.Add(mContent);
            Controls.Add(mTicker);
            Controls.Add(mMenu);
            MainMenuStrip = mMenu;
        }

        /// <summary>The window, opened on its own thread the first time it is needed.</summary>
        private static DisplayWindow get()
        {
            lock (sLock)
            {
                if (sWindow != null)
                    return sWindow;
                var ready = new ManualResetEvent(false);
                DisplayWindow w = null;
                sThread = new Thread(() =>
                {
                    w = new DisplayWindow();
                    IntPtr unused = w.Handle;
                    ready.Set();
                    Application.Run(w);
                    lock (sLock)
                    {
                        if (sWindow == w)
                            sWindow = null;
                    }
                });
                sThread.Name = "lcdui event thread";
                sThread.IsBackground = true;
                sThread.SetApartmentState(ApartmentState.STA);
                sThread.Start();
                ready.WaitOne();
                sWindow = w;
                return w;
            }
        }

        private static DisplayWindow window()
        {
            lock (sLock)
                return sWindow;
        }

        /// <summary>Runs a, printing what it throws (as the phone's event thread does).</summary>
        internal static void safe(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>Queues a for the event thread (the window's thread; while there is none, a queue of its own).</summary>
        internal static void post(Action a)
        {
            DisplayWindow w = window();
            if (w != null)
            {
                try
                {
                    w.BeginInvoke((Action)(() => safe(a)));
                    return;
                }
                catch (InvalidOperationException)
                {
                }
            }
            lock (sLock)
                sQueue = sQueue.ContinueWith(t => safe(a));
        }

        /// <summary>Runs a on the event thread and waits for it.</summary>
        internal static void invoke(Action a)
        {
            DisplayWindow w = window();
            if (w == null || !w.InvokeRequired)
            {
                safe(a);
                return;
            }
            try
            {
                w.Invoke((Action)(() => safe(a)));
            }
            catch (InvalidOperationException)
            {
            }
        }

        internal static void show(Displayable d)
        {
            DisplayWindow w = get();
            post(() => w.bind(d));
        }

        internal static void showWidget(Displayable d)
        {
            DisplayWindow w = d != null ? get() : window();
            if (w != null)
                post(() => w.bindWidget(d));
        }

        /// <summary>
        /// Shows d at the right of the content, which keeps its size (the window widens); null
        /// takes the widget away.
        /// </summary>
        private void bindWidget(Displayable d)
        {
            if (d == mWidget || IsDisposed)
                return;
            SuspendLayout();
            if (mWidget != null)
            {
                Controls.Remove(mWidgetArea);
                ClientSize = new Size(ClientSize.Width - WIDGET_WIDTH, ClientSize.Height);
                mWidgetArea.Dispose();
                mWidget.mView = null;
                safe(mWidget.detached);
            }
            mWidget = d;
            if (d != null)
            {
                Control view = d.createView();
                view.Dock = DockStyle.Fill;
                mWidgetMenu = new MenuStrip();
                mWidgetMenu.Dock = DockStyle.Top;
                mWidgetArea = new Panel();
                mWidgetArea.Dock = DockStyle.Right;
                mWidgetArea.Width = WIDGET_WIDTH;
                mWidgetArea.Controls.Add(view);
                mWidgetArea.Controls.Add(mWidgetMenu);
                ClientSize = new Size(ClientSize.Width + WIDGET_WIDTH, ClientSize.Height);
                Controls.Add(mWidgetArea);
                d.mView = view;
            }
            ResumeLayout();
            if (d != null)
                fillMenu(mWidgetMenu, d);
            if (d != null)
                safe(d.attached);
        }

        /// <summary>Closes the window and waits for its thread to end.</summary>
        internal static void shutdown()
        {
            Thread t;
            lock (sLock)
                t = sThread;
            DisplayWindow w = window();
            if (w == null)
                return;
            try
            {
                w.BeginInvoke((Action)(() => { sOnClose = null; w.Close(); }));
            }
            catch (InvalidOperationException)
            {
            }
            if (t != null && t != Thread.CurrentThread)
                t.Join(5000);
        }

        internal static void menuChanged(Displayable d)
        {
            DisplayWindow w = window();
            if (w != null)
                post(() => { if (w.mShown == d) w.updateMenu(); if (w.mWidget == d) fillMenu(w.mWidgetMenu, d); });
        }

        internal static void titleChanged(Displayable d)
        {
            DisplayWindow w = window();
            if (w != null)
                post(() => { if (w.mShown == d) w.updateTitle(); });
        }

        internal static void tickerChanged(Ticker t)
        {
            DisplayWindow w = window();
            if (w != null)
                post(() => { if (w.mShown != null && w.mShown.getTicker() == t) w.updateTitle(); });
        }

        /// <summary>Puts d's view into the window (event thread). Only the latest setCurrent is shown.</summary>
        private void bind(Displayable d)
        {
            if (Display.current() != d || IsDisposed)
                return;
            bool fresh = mShown != d;
            if (fresh)
            {
                Displayable old = mShown;
                mShown = null;
                if (old != null)
                {
                    old.mView = null;
                    safe(old.detached);
                }
                Control view = d.createView();
                view.Dock = DockStyle.Fill;
                mContent.SuspendLayout();
                foreach (Control c in mContent.Controls)
                    c.Dispose();
                mContent.Controls.Clear();
                mContent.Controls.Add(view);
                mContent.ResumeLayout();
                mShown = d;
                d.mView = view;
            }
            updateMenu();
            updateTitle();
            PerformLayout();
            if (!Visible)
                Show();
            Activate();
            if (fresh)
            {
                d.mView.Focus();
                safe(d.attached);
            }
        }

        private void updateTitle()
        {
            Displayable d = mShown;
            string title = d.getTitle();
            Text = string.IsNullOrEmpty(title) ? sAppName : title;
            Ticker t = d.getTicker();
            mTicker.Text = t != null ? t.getString() : "";
            mTicker.Visible = t != null;
        }

        /// <summary>The current displayable's commands as the window's menu bar.</summary>
        private void updateMenu()
        {
            fillMenu(mMenu, mShown);
        }

        /// <summary>d's commands in the menu bar, lowest priority number first; without any it is hidden.</summary>
        private static void fillMenu(MenuStrip menu, Displayable d)
        {
            Command[] cmds = d.commands();
            int[] order = new int[cmds.Length];
            for (int i = 0; i < cmds.Length; i++)
                order[i] = cmds[i].getPriority() * 1000 + i;
            Array.Sort(order, cmds);
            menu.Items.Clear();
            foreach (Command c in cmds)
            {
                Command cmd = c;
                var item = new ToolStripMenuItem(c.getLabel());
                item.Click += (s, e) => safe(() => d.fireCommand(cmd));
                menu.Items.Add(item);
            }
            menu.Visible = cmds.Length > 0;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            Action close = sOnClose;
            if (close != null && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                safe(close);
            }
        }
    }
}
