// Stands in for javax.microedition.lcdui.Item (Java ME): one entry of a Form, shown as a WinForms control.
using System.Collections.Generic;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public abstract class Item : java.lang.ObjectJava
    {
        public const int LAYOUT_DEFAULT = 0;
        public const int LAYOUT_LEFT = 1;
        public const int LAYOUT_RIGHT = 2;
        public const int LAYOUT_CENTER = 3;
        public const int LAYOUT_TOP = 0x10;
        public const int LAYOUT_BOTTOM = 0x20;
        public const int LAYOUT_VCENTER = 0x30;
        public const int LAYOUT_NEWLINE_BEFORE = 0x100;
        public const int LAYOUT_NEWLINE_AFTER = 0x200;
        public const int LAYOUT_SHRINK = 0x400;
        public const int LAYOUT_EXPAND = 0x800;
        public const int LAYOUT_VSHRINK = 0x1000;
        public const int LAYOUT_VEXPAND = 0x2000;
        public const int LAYOUT_2 = 0x4000;
        public const int PLAIN = 0;
        public const int HYPERLINK = 1;
        public const int BUTTON = 2;

        private string mLabel;
        private readonly List<Command> mCommands = new List<Command>();
        private Command mDefault;
        private ItemCommandListener mItemListener;
        private int mLayout;
        private bool mEnabled = true;
        internal int mPrefW = -1, mPrefH = -1;
        internal Form mOwner;

        internal Item(string label)
        {
            mLabel = label;
        }

        public virtual string getLabel()
        {
            return mLabel;
        }

        public virtual void setLabel(string label)
        {
            mLabel = label;
            changed();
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
            changed();
        }

        public virtual void removeCommand(Command cmd)
        {
            lock (mCommands)
                mCommands.Remove(cmd);
            if (mDefault == cmd)
                mDefault = null;
            changed();
        }

        public virtual void setDefaultCommand(Command cmd)
        {
            mDefault = cmd;
            if (cmd != null)
                addCommand(cmd);
            else
                changed();
        }

        public virtual void setItemCommandListener(ItemCommandListener l)
        {
            mItemListener = l;
        }

        /// <summary>A disabled item's control takes no input.</summary>
        public virtual void setEnabled(bool enabled)
        {
            mEnabled = enabled;
            changed();
        }

        internal bool isEnabled()
        {
            return mEnabled;
        }

        public virtual int getLayout()
        {
            return mLayout;
        }

        public virtual void setLayout(int layout)
        {
            mLayout = layout;
        }

        public virtual void setPreferredSize(int width, int height)
        {
            mPrefW = width;
            mPrefH = height;
            changed();
        }

        public virtual int getPreferredWidth()
        {
            return mPrefW >= 0 ? mPrefW : DisplayWindow.sWidth - 8;
        }

        /// <summary>The height locked by setPreferredSize, else the label's and the content's.</summary>
        public virtual int getPreferredHeight()
        {
            if (mPrefH >= 0)
                return mPrefH;
            int w = getPreferredWidth();
            int h = contentHeight(w);
            if (!string.IsNullOrEmpty(mLabel))
                h += Font.getDefaultFont().wrappedHeight(mLabel, w) + 2;
            return h;
        }

        /// <summary>Height of the content at a width, without making controls.</summary>
        internal virtual int contentHeight(int width)
        {
            return Font.getDefaultFont().getHeight() + 8;
        }

        private ItemStateListener mItemStateListener;

        /// <summary>A listener of this item alone, told of its changes before the form's.</summary>
        public virtual void setItemStateListener(ItemStateListener iListener)
        {
            mItemStateListener = iListener;
        }

        /// <summary>Tells the item's own and the form's ItemStateListener that the item changed.</summary>
        public void notifyStateChanged()
        {
            ItemStateListener own = mItemStateListener;
            if (own != null)
                own.itemStateChanged(this);
            Form f = mOwner;
            if (f != null)
                f.fireItemState(this, own);
        }

        internal Command[] commands()
        {
            lock (mCommands)
                return mCommands.ToArray();
        }

        /// <summary>The command that clicking the item itself gives (the default, else the first).</summary>
        internal Command clickCommand()
        {
            lock (mCommands)
                return mDefault ?? (mCommands.Count > 0 ? mCommands[0] : null);
        }

        internal void fireCommand(Command c)
        {
            ItemCommandListener l = mItemListener;
            if (l != null)
                l.commandAction(c, this);
        }

        /// <summary>A change made by the user in the item's control (event thread).</summary>
        internal void userChanged()
        {
            notifyStateChanged();
        }

        /// <summary>A change made by the program: the shown control is made again.</summary>
        internal void changed()
        {
            Form f = mOwner;
            if (f != null)
                f.itemChanged(this);
        }

        /// <summary>The control showing the item's content, width pixels wide (event thread).</summary>
        internal abstract Control createBody(int width);

        /// <summary>True when the body is itself the button for clickCommand.</summary>
        internal virtual bool bodyIsButton()
        {
            return false;
        }
    }
}
