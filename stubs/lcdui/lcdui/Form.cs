// Stands in for javax.microedition.lcdui.Form (Java ME): a list of Items shown as WinForms controls, one under the other.
using System.Collections.Generic;
using System.Windows.Forms;

namespace javax.microedition.lcdui
{
    public class Form : Displayable
    {
        private readonly List<Item> mItems = new List<Item>();
        private ItemStateListener mStateListener;

        public Form(string title)
            : base(title)
        {
        }

        public Form(string title, Item[] items)
            : base(title)
        {
            if (items != null)
                foreach (Item i in items)
                    append(i);
        }

        private void own(Item item)
        {
            if (item == null)
                throw new java.lang.NullPointerException();
            if (item.mOwner != null)
                throw new java.lang.IllegalStateException("item is already in a form");
            item.mOwner = this;
        }

        public virtual int append(Item item)
        {
            own(item);
            int n;
            lock (mItems)
            {
                mItems.Add(item);
                n = mItems.Count - 1;
            }
            structureChanged();
            return n;
        }

        public virtual int append(string str)
        {
            // Java ME throws NullPointerException for a null str, but this stub makes no check and
            // hands it to a new StringItem.
            return append(new StringItem(null, str));
        }

        public virtual int append(Image img)
        {
            // Java ME throws NullPointerException for a null img and IllegalArgumentException for
            // a mutable one, but this stub checks neither.
            return append(new ImageItem(null, img, ImageItem.LAYOUT_DEFAULT, null));
        }

        public virtual void insert(int itemNum, Item item)
        {
            own(item);
            lock (mItems)
                mItems.Insert(itemNum, item);
            structureChanged();
        }

        public virtual void set(int itemNum, Item item)
        {
            own(item);
            lock (mItems)
            {
                mItems[itemNum].mOwner = null;
                mItems[itemNum] = item;
            }
            structureChanged();
        }

        public virtual void delete(int itemNum)
        {
            lock (mItems)
            {
                mItems[itemNum].mOwner = null;
                mItems.RemoveAt(itemNum);
            }
            structureChanged();
        }

        public virtual void deleteAll()
        {
            lock (mItems)
            {
                foreach (Item i in mItems)
                    i.mOwner = null;
                mItems.Clear();
            }
            structureChanged();
        }

        public virtual Item get(int itemNum)
        {
            // A bad itemNum raises .NET's ArgumentOutOfRangeException here, not the
            // IndexOutOfBoundsException that Java ME names for get, set, insert and delete.
            lock (mItems)
                return mItems[itemNum];
        }

        public virtual int size()
        {
            lock (mItems)
                return mItems.Count;
        }

        internal Item[] items()
        {
            lock (mItems)
                return mItems.ToArray();
        }

        public virtual void setItemStateListener(ItemStateListener iListener)
        {
            mStateListener = iListener;
        }

        internal void fireItemState(Item item, ItemStateListener told)
        {
            ItemStateListener l = mStateListener;
            if (l != null && l != told)
                l.itemStateChanged(item);
        }

        /// <summary>Closes the form; a plain Form has nothing to do (the code's forms override it).</summary>
        public virtual void hide()
        {
        }

        private void structureChanged()
        {
            DisplayWindow.post(() =>
            {
                FormView v = mView as FormView;
                if (v != null)
                    v.rebuild();
            });
        }

        internal void itemChanged(Item item)
        {
            DisplayWindow.post(() =>
            {
                FormView v = mView as FormView;
                if (v != null)
                    v.refresh(item);
            });
        }

        internal void focus(Item item)
        {
            FormView v = mView as FormView;
            if (v != null)
                v.focus(item);
        }

        internal override Control createView()
        {
            return new FormView(this);
        }
    }
}
