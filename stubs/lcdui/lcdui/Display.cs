// Stands in for javax.microedition.lcdui.Display (Java ME): the one window (DisplayWindow) and its event thread.
namespace javax.microedition.lcdui
{
    public class Display : java.lang.ObjectJava
    {
        private static readonly Display sDisplay = new Display();
        private volatile Displayable mCurrent;
        private volatile Displayable mWidget;

        protected Display()
        {
        }

        public static Display getDisplay(javax.microedition.midlet.MIDlet m)
        {
            return sDisplay;
        }

        internal static Displayable current()
        {
            return sDisplay.mCurrent;
        }

        public virtual Displayable getCurrent()
        {
            return mCurrent;
        }

        /// <summary>Shows the displayable in the window (opening the window the first time); null changes nothing.</summary>
        public virtual void setCurrent(Displayable next)
        {
            if (next == null)
                return;
            Alert alert = next as Alert;
            if (alert != null)
            {
                setCurrent(alert, mCurrent);
                return;
            }
            mCurrent = next;
            DisplayWindow.show(next);
        }

        /// <summary>
        /// Not Java ME: the phone's widget area, for forms shown as widgets over the map screen.
        /// The form shows beside the current displayable, which stays current; null takes it away.
        /// </summary>
        public virtual void setWidget(Displayable widget)
        {
            mWidget = widget;
            DisplayWindow.showWidget(widget);
        }

        public virtual Displayable getWidget()
        {
            return mWidget;
        }

        /// <summary>Shows the alert; when it is dismissed, next is shown.</summary>
        public virtual void setCurrent(Alert alert, Displayable next)
        {
            if (alert == null)
                throw new java.lang.NullPointerException();
            alert.mNext = next is Alert ? null : next;
            mCurrent = alert;
            DisplayWindow.show(alert);
        }

        /// <summary>Shows the form that holds the item and gives the item the focus.</summary>
        public virtual void setCurrentItem(Item item)
        {
            Form owner = item.mOwner;
            if (owner == null)
                throw new java.lang.IllegalStateException("item is not in a form");
            setCurrent(owner);
            DisplayWindow.post(() => owner.focus(item));
        }

        /// <summary>Runs r on the event thread, after the events already queued.</summary>
        public virtual void callSerially(java.lang.Runnable r)
        {
            DisplayWindow.post(r.run);
        }

        /// <summary>There is no backlight: always false.</summary>
        public virtual bool flashBacklight(int duration)
        {
            return false;
        }

        /// <summary>The display's colours (0xRRGGBB): 0 background, 1 foreground, 2 highlighted background,
        /// 3 highlighted foreground, 4 border, 5 highlighted border; the window's are black on white.</summary>
        public virtual int getColor(int colorSpecifier)
        {
            switch (colorSpecifier)
            {
                case 1: case 4: return 0x000000;
                case 2: case 5: return 0x3399FF;
                default: return 0xFFFFFF;
            }
        }

        /// <summary>There is no vibrator: always false.</summary>
        public virtual bool vibrate(int duration)
        {
            return false;
        }
    }
}
