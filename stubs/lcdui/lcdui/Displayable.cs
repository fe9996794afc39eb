// Stands in for javax.microedition.lcdui.Displayable (Java ME): what fills the window, with its title, ticker and menu Commands.
using System.Collections.Generic;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public abstract class Displayable : java.lang.ObjectJava
    {
        private readonly List<Command> mCommands = new List<Command>();
        internal CommandListener mListener;
        private string mTitle;
        private Ticker mTicker;
        /// <summary>The control showing this displayable while it is in the window (UI thread only).</summary>
        internal Control mView;

        internal Displayable(string title)
        {
            mTitle = title;
        }

        public virtual void addCommand(Command cmd)
        {
            if (cmd == null)
                throw new java.lang.NullPointerException();
            lock (mCommands)
            {
                if (mCommands.Contains(cmd))
                    return;
                mCommands.Add(cmd);
            }
            DisplayWindow.menuChanged(this);
        }

        public virtual void removeCommand(Command cmd)
        {
            lock (mCommands)
                mCommands.Remove(cmd);
            DisplayWindow.menuChanged(this);
        }

        /// <summary>The commands of the menu, in the order added.</summary>
        internal virtual Command[] commands()
        {
            lock (mCommands)
                return mCommands.ToArray();
        }

        public virtual void setCommandListener(CommandListener l)
        {
            mListener = l;
        }

        /// <summary>Called on the event thread when a menu entry is chosen.</summary>
        internal virtual void fireCommand(Command c)
        {
            CommandListener l = mListener;
            if (l != null)
                l.commandAction(c, this);
        }

        public virtual string getTitle()
        {
            return mTitle;
        }

        public virtual void setTitle(string s)
        {
            mTitle = s;
            DisplayWindow.titleChanged(this);
        }

        public virtual Ticker getTicker()
        {
            return mTicker;
        }

        public virtual void setTicker(Ticker ticker)
        {
            mTicker = ticker;
            DisplayWindow.titleChanged(this);
        }

        public virtual bool isShown()
        {
            return mView != null && Display.current() == this;
        }

        /// <summary>Width of the area this displayable gets (the window's content area).</summary>
        public virtual int getWidth()
        {
            Control v = mView;
            return v != null ? v.ClientSize.Width : DisplayWindow.sWidth;
        }

        public virtual int getHeight()
        {
            Control v = mView;
            return v != null ? v.ClientSize.Height : DisplayWindow.sHeight;
        }

        public virtual void sizeChanged(int w, int h)
        {
        }

        /// <summary>Makes the control that shows this displayable (UI thread).</summary>
        internal abstract Control createView();

        /// <summary>After the view is in the window (UI thread).</summary>
        internal virtual void attached()
        {
        }

        /// <summary>After the view left the window (UI thread).</summary>
        internal virtual void detached()
        {
        }
    }
}
