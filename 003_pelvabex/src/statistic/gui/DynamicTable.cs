/*
 * Holds TableItem cells in insertion order and rebuilds the form from them on each layout call.
 * layout sorts a copy of the cells by descending priority with an insertion sort, so cells of
 * equal priority keep the order in which they were added. It then replaces the form contents with
 * each cell's StringItem. Every StringItem gets the shared options command with this table as its
 * listener, and commandAction finds the matching cell again by comparing the StringItem instances.
 */
using javax.microedition.lcdui;
using onyx.microedition.lcdui;
using pelvabex.gui;

namespace pelvabex.statistic.gui
{
    /// <summary>
    /// A table of items (icon, name and text) shown as a widget. layout orders the items by
    /// priority, highest first; enlarged items take a whole row.
    /// </summary>
    public class DynamicTable : RichForm, ItemCommandListener
    {
        /// <summary>
        /// Static, so every table shares the same options command object.
        /// </summary>
        public static Command CMD_OPTIONS = new Command(pelvabex.lang.StringTable.mWmList_Options, Command.ITEM, 1);

        public java.util.Vector mItems = new java.util.Vector();
        public bool mAdded;

        public DynamicTable() : base(pelvabex.lang.StringTable.mOverlayHeader)
        {
        }

        public virtual void addItem(TableItem item)
        {
            mItems.addElement(item);
        }

        public virtual void removeItems()
        {
            // Only the list is cleared; the form keeps showing the old items until the next
            // layout.
            mItems.removeAllElements();
        }

        public virtual void layout()
        {
            int n = mItems.size();
            TableItem[] items = new TableItem[n];
            mItems.copyInto(items);
            // stable sort, higher priority first
            for (int i = 1; i < n; i++)
            {
                TableItem t = items[i];
                int j = i - 1;
                // The strict comparison stops at equal priorities, which keeps them in insertion
                // order. For example, priorities 1a, 3, 1b, 2 become 3, 2, 1a, 1b.
                while (j >= 0 && items[j].mPriority < t.mPriority)
                {
                    items[j + 1] = items[j];
                    j--;
                }
                items[j + 1] = t;
            }
            // The form is emptied first, so calling layout again does not append the items a
            // second time.
            deleteAll();
            for (int i = 0; i < n; i++)
            {
                StringItem si = items[i].getItem();
                // Line breaks before and after put an enlarged cell on its own row.
                si.setLayout(items[i].mEnlargement ? (Item.LAYOUT_NEWLINE_BEFORE | Item.LAYOUT_NEWLINE_AFTER) : Item.LAYOUT_DEFAULT);
                si.setDefaultCommand(CMD_OPTIONS);
                si.setItemCommandListener(this);
                append(si);
            }
        }

        public virtual void commandAction(Command c, Item item)
        {
            for (int i = 0; i < mItems.size(); i++)
            {
                TableItem t = (TableItem)mItems.elementAt(i);
                // The match is by identity of the StringItem; an item with no matching cell is
                // ignored.
                if (t.mItem == item)
                {
                    t.openOptions();
                    return;
                }
            }
        }

        /// <summary>Makes the table available as a widget (once).</summary>
        public virtual void addWidget()
        {
            // Only sets the flag; it does not show the table.
            mAdded = true;
        }

        public virtual void showWidget()
        {
            GuiMaster.requestShowAsWidget(this);
        }

        /// <summary>One cell of the table.</summary>
        public class TableItem : java.lang.ObjectJava
        {
            public Image mImage;
            public string mName;
            /// <summary>
            /// Kept in step with the StringItem text by setText.
            /// </summary>
            public string mText = "";
            public int mPriority;
            public bool mEnlargement;
            public StringItem mItem;

            public TableItem(Image image, string name)
            {
                mImage = image;
                mName = name;
                // The name becomes the label; the text stays empty until setText is called.
                mItem = new StringItem(name, "");
            }

            public virtual StringItem getItem()
            {
                return mItem;
            }

            public virtual void setText(string text)
            {
                mText = text;
                mItem.setText(text);
            }

            public virtual void setPriority(int p)
            {
                mPriority = p;
            }

            public virtual void setEnlargement(bool e)
            {
                mEnlargement = e;
            }

            /// <summary>
            /// The empty body means the options command has no effect unless a subclass overrides
            /// this method.
            /// </summary>
            public virtual void openOptions()
            {
            }
        }
    }
}
