// Stands in for javax.microedition.lcdui.Alert and AlertType (Java ME): a message screen that goes on to the next one when dismissed or timed out.
using System.Drawing;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public class Alert : Displayable
    {
        public const int FOREVER = -2;
        /// <summary>The command that dismisses an alert with no commands of its own.</summary>
        public static readonly Command DISMISS_COMMAND = new Command("Done", Command.OK, 0);

        private string mText;
        private Image mImage;
        private AlertType mType;
        private int mTimeout;
        internal Displayable mNext;
        private Timer mTimer;

        public Alert(string title)
            : this(title, null, null, null)
        {
        }

        public Alert(string title, string alertText, Image alertImage, AlertType alertType)
            : base(title)
        {
            mText = alertText;
            mImage = alertImage;
            mType = alertType;
            mTimeout = getDefaultTimeout();
        }

        public virtual int getDefaultTimeout()
        {
            return 3000;
        }

        public virtual void setTimeout(int time)
        {
            // MIDP throws IllegalArgumentException for a time that is neither positive nor
            // FOREVER. This stub stores any value, and attached then runs a zero or negative
            // timeout, other than FOREVER, as 1 ms.
            mTimeout = time;
        }

        public virtual string getString()
        {
            return mText;
        }

        public virtual void setString(string str)
        {
            mText = str;
            refresh();
        }

        public virtual Image getImage()
        {
            return mImage;
        }

        public virtual void setImage(Image img)
        {
            mImage = img;
            refresh();
        }

        public virtual AlertType getType()
        {
            return mType;
        }

        public virtual void setType(AlertType type)
        {
            mType = type;
        }

        internal override Command[] commands()
        {
            Command[] own = base.commands();
            return own.Length > 0 ? own : new[] { DISMISS_COMMAND };
        }

        /// <summary>Without a listener a command dismisses the alert.</summary>
        internal override void fireCommand(Command c)
        {
            stopTimer();
            if (mListener != null)
                mListener.commandAction(c, this);
            else if (Display.current() == this)
                Display.getDisplay(null).setCurrent(mNext);
        }

        private void refresh()
        {
            DisplayWindow.post(() =>
            {
                Control v = mView;
                if (v != null)
                    fill(v);
            });
        }

        internal override Control createView()
        {
            var p = new Panel();
            p.AutoScroll = true;
            p.BackColor = Color.White;
            return p;
        }

        private void fill(Control p)
        {
            foreach (Control c in p.Controls)
                c.Dispose();
            p.Controls.Clear();
            int width = System.Math.Max(40, p.ClientSize.Width - 16), y = 8;
            Image img = mImage;
            if (img != null)
            {
                var pb = new PictureBox();
                lock (img)
                    pb.Image = new Bitmap(img.mBitmap);
                pb.Size = new Size(width, img.getHeight());
                pb.SizeMode = PictureBoxSizeMode.CenterImage;
                pb.Location = new Point(8, y);
                p.Controls.Add(pb);
                y += pb.Height + 8;
            }
            Label l = FormView.textLabel(mText, Font.getFont(Font.FACE_SYSTEM, Font.STYLE_PLAIN, Font.SIZE_LARGE), width);
            l.Location = new Point(8, y);
            p.Controls.Add(l);
        }

        internal override void attached()
        {
            fill(mView);
            stopTimer();
            // MIDP makes an alert modal only when it has two or more commands, and one command may
            // still time out. Here a single command of the alert's own already keeps it up with no
            // timeout.
            if (mTimeout != FOREVER && base.commands().Length == 0)
            {
                mTimer = new Timer();
                mTimer.Interval = System.Math.Max(1, mTimeout);
                mTimer.Tick += (s, e) =>
                {
                    stopTimer();
                    if (Display.current() == this)
                        DisplayWindow.safe(() => fireCommand(DISMISS_COMMAND));
                };
                mTimer.Start();
            }
        }

        internal override void detached()
        {
            stopTimer();
        }

        private void stopTimer()
        {
            if (mTimer != null)
            {
                mTimer.Stop();
                mTimer.Dispose();
                mTimer = null;
            }
        }
    }

    public class AlertType : java.lang.ObjectJava
    {
        public static readonly AlertType INFO = new AlertType();
        public static readonly AlertType WARNING = new AlertType();
        public static readonly AlertType ERROR = new AlertType();
        public static readonly AlertType ALARM = new AlertType();
        public static readonly AlertType CONFIRMATION = new AlertType();

        protected AlertType()
        {
        }

        /// <summary>There is no sound: false.</summary>
        public virtual bool playSound(Display display)
        {
            return false;
        }
    }
}
