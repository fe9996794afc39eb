/*
 * Shows a paged, multi-select list of address entries loaded from the PIM store, 44 rows at a
 * time, and collects the rows the user checks. One shared instance is kept in This, and create
 * reuses it, points it at the given view and resets the selection and the paging start. Calling
 * show with update set queues a background job through Executor. In that job, UITask__1 loads the
 * list in init, then in show finds the first name starting with the search text and calls
 * appendNext to build a page. Every command first copies checked rows of the visible page into
 * mSelAdrList, which getSelectedAdr returns; next, previous and search move the window, and any
 * other command hides the view passed to create.
 */
using System;
using onyx.microedition.lcdui;
using pelvabex.lang;
using java.util;
using pelvabex.gui;
using pelvabex.util;
using javax.microedition.lcdui;

namespace pelvabex.nms
{
    public class NmsAdrSearchDialog : RichList, CommandListener, java.lang.Runnable
    {
        /// <summary>
        /// Full address list from the latest load; it is replaced on every update and may be null
        /// when loading returned nothing.
        /// </summary>
        public Vector mAdrList;

        /// <summary>
        /// Entries checked so far across all pages. Rows are only ever added, so unchecking a row
        /// after its page was left does not remove it.
        /// </summary>
        public Vector mSelAdrList;

        public Viewable mPreView;

        public long mDelay = 0;

        public NMS.Adr[] mSelAdr;

        public String mSearchStr;

        public static Command mBackCommand = GuiMaster.BACK_CMD;

        public static Command mSearchAddressCommand = new Command(StringTable.mNmsDlg_SearchAddress, Command.ITEM, 3);

        public static Command CMD_NEXT = new Command(StringTable.mLocSearchDlg_Next, Command.SCREEN, 1);

        public static Command CMD_PREVIOUS = new Command(StringTable.mLocSearchDlg_Prev, Command.SCREEN, 1);

        public const int VIEW_SIZE = 44;

        /// <summary>
        /// mBegin and mEnd form the half-open window [mBegin, mEnd) of mAdrList shown as rows, so
        /// row m corresponds to list index mBegin + m.
        /// </summary>
        public int mBegin;

        /// <summary>
        /// Index of a search hit still to be applied by appendNext, where 0 means none. A hit at
        /// index 0 behaves the same, because that page starts at 0 anyway.
        /// </summary>
        public int mSearch;

        public int mEnd;

        /// <summary>
        /// Job code consumed by run(); only RUN_SEARCH_NEXT has a handler there.
        /// </summary>
        public int mRun;

        public static NmsAdrSearchDialog This = null;

        public const int RUN_APPEND_NEXT = 1;

        public const int RUN_SEARCH_NEXT = 2;

        /// <summary>
        /// Drops the shared instance so the next create builds a fresh dialog.
        /// </summary>
        public static void initStatic()
        {
            This = null;
        }

        /// <summary>
        /// Reuses the shared dialog if there is one. The selection and paging start are reset on
        /// each call, while the loaded list stays until the next update reloads it.
        /// </summary>
        public static NmsAdrSearchDialog create(Viewable prev)
        {
            if (This == null)
            {
                This = new NmsAdrSearchDialog();
            }
            This.mPreView = prev;
            This.mPreView.setOwner(This);
            This.mSelAdrList = new Vector();
            This.mBegin = 0;
            This.mSearch = 0;
            return This;
        }

        /// <summary>
        /// Form for entering a name prefix. Any command on it (Back is the only one added) stores
        /// the text and starts a reload and search.
        /// </summary>
        public class SearchInputDialog : Form, CommandListener
        {

            public TextField mAddressSearchField;

            public SearchInputDialog()
                : base(StringTable.mLocSearchDlg_Search)
            {
                setTicker(null);
                addCommand(NmsAdrSearchDialog.mBackCommand);
                setCommandListener(this);
                // Input is limited to 32 characters of any kind.
                mAddressSearchField = new TextField(StringTable.mNmsAdrSearchDlg_Address, "", 32, TextField.ANY);
                append(mAddressSearchField);
            }

            public virtual void commandAction(Command c, Displayable d)
            {
                // Trimmed and lowercased because the search lowercases each name before its
                // startsWith test, which makes the match case-insensitive.
                NmsAdrSearchDialog.This.mSearchStr = mAddressSearchField.getString().trim().toLowerCase();
                NmsAdrSearchDialog.This.show(true, 0);
            }
        }

        /// <summary>
        /// The constructor also registers itself as This, so building a dialog directly replaces
        /// the shared instance.
        /// </summary>
        internal NmsAdrSearchDialog()
            : base(StringTable.mNmsDlg_Addresses, 2)
        {
            setTicker(null);
            This = this;
            addCommand(mBackCommand);
            addCommand(mSearchAddressCommand);
            setCommandListener(this);
        }

        public virtual Vector getSelectedAdr()
        {
            return mSelAdrList;
        }

        /// <summary>
        /// Stops any PIM loading, then copies the checked rows of the current page into mSelAdrList
        /// before the page can change.
        /// </summary>
        public virtual void commandAction(Command c, Displayable d)
        {
            NMS.stopPIMLoading();
            if (NMS.hasPIMList() && mAdrList != null)
            {
                int size = mAdrList.size();
                int m = 0;
                // j2 walks list indexes and m the matching row numbers. Rows past the end of the
                // list are skipped, and entries already selected are not added twice.
                for (int j2 = mBegin; j2 < mEnd; j2++, m++)
                {
                    if (isSelected(m))
                    {
                        if (j2 < size)
                        {
                            object selectedInList = mAdrList.elementAt(j2);
                            if (!mSelAdrList.contains(selectedInList))
                            {
                                mSelAdrList.addElement(selectedInList);
                            }
                        }
                    }
                }
            }
            if (c == mSearchAddressCommand)
            {
                GuiMaster.getDefaultDisplay().setCurrent(new SearchInputDialog());
            }
            else
            {
                if (c == CMD_NEXT)
                {
                    appendNext();
                }
                else if (c == CMD_PREVIOUS)
                {
                    appendPrevious();
                }
                else
                {
                    // Back, and any command not handled above, closes by hiding the view passed to
                    // create.
                    mPreView.hide();
                }
            }
        }

        public virtual void showDisplayable()
        {
            show(true, 0);
        }

        /// <summary>
        /// Builds a page only while entries remain past mEnd; with mBegin = mEnd = 0 it builds the
        /// first page.
        /// </summary>
        public virtual void appendNext()
        {
            int size = mAdrList.size();
            if (mEnd < size)
            {
                deleteAll();
                // A pending search hit starts the page at the hit. A hit below 44 still ends at
                // 44, so a hit at 10 shows rows 10 to 43, while a hit at 100 shows 100 to 143.
                if (mSearch > 0)
                {
                    mBegin = mSearch;
                    if (mBegin < VIEW_SIZE)
                    {
                        mEnd = VIEW_SIZE;
                    }
                    else
                    {
                        mEnd = mBegin + VIEW_SIZE;
                    }
                    mSearch = 0;
                }
                else
                {
                    // A list of 44 or fewer fits on one page and mBegin stays where it is. A
                    // longer list advances one full page, e.g. 0..43 becomes 44..87.
                    if (size <= VIEW_SIZE)
                    {
                        mEnd = VIEW_SIZE;
                    }
                    else
                    {
                        mBegin = mEnd;
                        mEnd = mEnd + VIEW_SIZE;
                    }
                }
                // Clamp to the list end, so with 50 entries the second page is 44..49.
                if (mEnd > size)
                {
                    mEnd = size;
                }
                // The previous and next commands are offered only when entries exist before mBegin
                // or after mEnd.
                if (mBegin > 0)
                {
                    addCommand(CMD_PREVIOUS);
                }
                else
                {
                    removeCommand(CMD_PREVIOUS);
                }
                for (int i = mBegin; i < mEnd; i++)
                {
                    NMS.Adr v = (NMS.Adr)mAdrList.elementAt(i);
                    appendEx(new ListItem(v.mName, Icons.getIcon("dot.png"), v.mAdr));
                }
                if (mEnd < size)
                {
                    addCommand(CMD_NEXT);
                }
                else
                {
                    removeCommand(CMD_NEXT);
                }
                GuiMaster.getDefaultDisplay().setCurrent((Displayable)this);
            }
        }

        /// <summary>
        /// The previous page ends where the current one began and starts 44 earlier, clamped at 0;
        /// after a search page of 30..43 it shows 0..29.
        /// </summary>
        public virtual void appendPrevious()
        {
            if (mBegin > 0)
            {
                deleteAll();
                mEnd = mBegin;
                mBegin -= VIEW_SIZE;
                if (mBegin < 0)
                {
                    mBegin = 0;
                }
                if (mBegin > 0)
                {
                    addCommand(CMD_PREVIOUS);
                }
                else
                {
                    removeCommand(CMD_PREVIOUS);
                }
                for (int i = mBegin; i < mEnd; i++)
                {
                    NMS.Adr v = (NMS.Adr)mAdrList.elementAt(i);
                    appendEx(new ListItem(v.mName, Icons.getIcon("dot.png"), v.mAdr));
                }
                if (mEnd < mAdrList.size())
                {
                    addCommand(CMD_NEXT);
                }
                else
                {
                    removeCommand(CMD_NEXT);
                }
                GuiMaster.getDefaultDisplay().setCurrent((Displayable)this);
            }
        }

        public virtual void run()
        {
            // mRun is read and cleared before dispatch so a later request can set it again.
            int r = mRun;
            mRun = 0;
            switch (r)
            {
                case RUN_SEARCH_NEXT:
                    runSearchNext();
                    break;
            }
        }

        public virtual void searchNext()
        {
            mRun = RUN_SEARCH_NEXT;
            Executor.exec(this);
        }

        public virtual void runSearchNext()
        {
            // Hands the load-and-search task to Executor; the task loads the list in init and
            // builds the page in show.
            Executor.exec((new UITask__1(this)), 101);
        }

        public class UITask__1 : pelvabex.util.UITask
        {
            private NmsAdrSearchDialog mDialog;

            public UITask__1(NmsAdrSearchDialog dialog)
            {
                this.mDialog = dialog;
            }

            public UITask__1(bool p0, NmsAdrSearchDialog dialog)
                : base(p0)
            {
                this.mDialog = dialog;
            }

            /// <summary>
            /// Reloads the address list from the PIM store, replacing the previous one.
            /// </summary>
            public override void init()
            {
                mDialog.mAdrList = NMS.loadPIMAdrList();
            }

            public override void show()
            {
                // A non-null mErr means the load failed: the error is logged, the ticker cleared
                // and the view passed to create is hidden.
                if (mErr == null)
                {
                    mDialog.mSearch = 0;
                    if (mDialog.mAdrList != null)
                    {
                        // mSearch counts entries up to the first name that starts with the search
                        // text, and null names are counted and skipped. The text is then cleared,
                        // so the next reload starts from the top.
                        bool search = (mDialog.mSearchStr != null && mDialog.mSearchStr.Length != 0);
                        if (search)
                        {
                            Enumeration<object> leAdr = mDialog.mAdrList.elements();
                            while (leAdr.hasMoreElements())
                            {
                                NMS.Adr v = (NMS.Adr)leAdr.nextElement();
                                if ((v.mName != null) && v.mName.toLowerCase().startsWith(mDialog.mSearchStr))
                                {
                                    break;
                                }
                                mDialog.mSearch++;
                            }
                            mDialog.mSearchStr = null;
                        }
                        // With no hit, mSearch equals the list size, and an empty list lands here
                        // even without search text. The alert is shown and the current page stays
                        // unchanged.
                        if (mDialog.mAdrList.size() == mDialog.mSearch)
                        {
                            AlertBox.showInfo("Kontaktsuche", "Kein Kontakt gefunden!");
                            mDialog.mSearch = 0;
                            return;
                        }
                        // Setting mEnd to mBegin makes the mEnd < size test in appendNext pass, so
                        // it builds a page from the start or from the hit.
                        mDialog.mBegin = 0;
                        mDialog.mEnd = mDialog.mBegin;
                        mDialog.appendNext();
                    }
                    else
                    {
                        // A null list also clears the ticker and hides the view passed to create.
                        NmsAdrSearchDialog.This.setTicker(null);
                        mDialog.mPreView.hide();
                    }
                }
                else
                {
                    Log.logErrorNoUi("can't load PIM", mErr);
                    NmsAdrSearchDialog.This.setTicker(null);
                    mDialog.mPreView.hide();
                }
            }
        }

        /// <summary>
        /// Removes the rows only; the loaded list and the collected selection are kept.
        /// </summary>
        public virtual void cleanUp()
        {
            deleteAll();
        }

        /// <summary>
        /// With update true, the list is reloaded and searched in the background; with false, the
        /// dialog is only made current again with its present rows.
        /// </summary>
        public virtual void show(bool update, int delay)
        {
            if (update)
            {
                searchNext();
            }
            else
            {
                GuiMaster.getDefaultDisplay().setCurrent((Displayable)this);
            }
        }
    }
}
