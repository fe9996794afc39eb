/*
 * Screen that shows the history over whatever is currently displayed and returns to that screen on
 * BACK or open. Construction fills the rows and registers the four commands with the list as its
 * own listener. Delete-all asks for confirmation in a yes/no alert whose listener clears the
 * history and refills the list. Exceptions in command handling are swallowed.
 */
using System;
using java.lang;
using onyx.microedition.lcdui;
using pelvabex.lang;
using pelvabex.util;
using pelvabex.gui;
using pelvabex.history;
using pelvabex.track;
using pelvabex.track.tour;
using pelvabex.apps.common;
namespace pelvabex.plugins.History
{
	
	
	/// <summary>
	/// Lists history entries for reopening or deleting; list rows are filled in the same order as
	/// HistoryManager entries, and the commands map a selected row back to its entry through mRowEntry.
	/// </summary>
	public class HistoryList:RichList, javax.microedition.lcdui.CommandListener
	{
		/// <summary>
		/// Select command; commandAction treats it the same as CMD_OPEN.
		/// </summary>
		public static javax.microedition.lcdui.Command CommandReplay = new javax.microedition.lcdui.Command(StringTable.mGoto, javax.microedition.lcdui.Command.SCREEN, 2);
		
		private void  initMembers()
		{
			// Passed to Icons.getIcon as part of the last flag for tours that are not free.
			mLic = Permissions.getPERMISSION_MAP_LIC(0);
		}

        /// <summary>
        /// Only AlertBox.YES clears the history and refills the list; any other command does
        /// nothing.
        /// </summary>
        public class DeleteAllListener : javax.microedition.lcdui.CommandListener
        {
            private HistoryList mList;
            public DeleteAllListener(HistoryList list)
            {
                this.mList = list;
            }
            public virtual void  commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d)
            {
                if (c == pelvabex.gui.AlertBox.YES)
                {
                    pelvabex.history.HistoryManager.mInstance.removeAll();
                    mList.fill();
                }
            }
        }
        public static javax.microedition.lcdui.Command CMD_OPEN = new javax.microedition.lcdui.Command(pelvabex.lang.StringTable.mOpen, javax.microedition.lcdui.Command.ITEM, 1);
        public static javax.microedition.lcdui.Command CMD_DELETE = new javax.microedition.lcdui.Command(pelvabex.lang.StringTable.mDelete, javax.microedition.lcdui.Command.ITEM, 2);
        public static javax.microedition.lcdui.Command CMD_DELETEALL = new javax.microedition.lcdui.Command(pelvabex.lang.StringTable.mCmdHistoryDelete, javax.microedition.lcdui.Command.ITEM, 3);
		
		public bool mLic;
		public javax.microedition.lcdui.Displayable mPrevious;
		/// <summary>
		/// Each appendEx in fill is paired with exactly one Add, which keeps row k mapped to
		/// mRowEntry[k].
		/// </summary>
		private System.Collections.Generic.List<int> mRowEntry = new System.Collections.Generic.List<int>();
		
		public HistoryList():base(StringTable.mCmdHistory, 1)
		{
			initMembers();
			setVisualisationModeEx(VisualisationMode.TransparentOverlay);
			// The rows are filled during construction, so the list reflects the history as it is
			// when the list is created.
			init();
		}
		
		public virtual void  show()
		{
			// The current screen is saved before switching, so BACK and open can restore it.
			mPrevious = GuiMaster.getDefaultDisplay().getCurrent();
			GuiMaster.getDefaultDisplay().setCurrent(this);
		}
		 
		public virtual void  init()
		{
			fill();
			
			addCommand(GuiMaster.BACK_CMD);
			addCommand(CMD_OPEN);
			addCommand(CMD_DELETE);
			addCommand(CMD_DELETEALL);
			setSelectCommand(CommandReplay);
			setCommandListener(this);
		}
		
		public virtual void  fill()
		{
			// Rows and the mapping are both cleared before refilling, so after a delete the
			// shifted entry indices are recorded again.
			deleteAll();
			mRowEntry.Clear();
			
			int n = HistoryManager.mInstance.getEntryCount();
			for (int i = 0; i < n; i++)
			{
				IHistoryEntry entry = HistoryManager.mInstance.getEntry(i);
				// Entries with no name, or with the literal text "null", are skipped. A skipped
				// entry leaves no row, so mRowEntry records the entry index of each row for
				// commandAction.
				if (entry.getName() != null && !entry.getName().Equals("null"))
				{
					if (entry is LocationEntry)
					{
						appendEx(createItem((LocationEntry) entry));
						mRowEntry.Add(i);
					}
					if (entry is TourEntry)
					{
						appendEx(createItem((TourEntry) entry));
						mRowEntry.Add(i);
					}
					if (entry is TrackEntry)
					{
						appendEx(createItem((TrackEntry) entry));
						mRowEntry.Add(i);
					}
				}
			}
		}
		
		public virtual ListItem createItem(LocationEntry entry)
		{
			return new ListItem(entry.getName(), Icons.getDialogIcon("wp.png"), ' ' + entry.getLocation().ToString(1), - 1, true);
		}
		
		public virtual ListItem createItem(TourEntry entry)
		{
			TrackItem item = entry.getTrackItem();
			System.String detail = "";
			// The icon name comes from TYPE_EX row 1, so mTypeIdx must lie in 0..10 or the lookup
			// throws. That exception is not caught inside fill.
			javax.microedition.lcdui.Image img = Icons.getIcon(TrackDB.TYPE_EX[1][item.mTypeIdx], (true), true, (!item.isFreeTour() && !mLic));
			if (img == null)
				img = Icons.getDialogIcon("wp.png");
			return new ListItem(item.mName, img, item.ToString() + detail, item.mExperience + 1, true);
		}
		
		public virtual ListItem createItem(TrackEntry entry)
		{
			// Falls back to the waypoint icon when the track icon is unavailable.
			javax.microedition.lcdui.Image img = Icons.getDialogIcon("track.png");
			if (img == null)
				img = Icons.getDialogIcon("wp.png");
			TrackDetailView tinfo = new TrackDetailView();
			System.String prefix = tinfo.getName(entry.getName());
			System.String detail = tinfo.getDetail(entry.getTrackFileName());
			return new ListItem(prefix, img, ' ' + detail, - 1, true);
		}
		
		/// <summary>
		/// Any exception is swallowed. If the selected index is not a valid row, for example, the
		/// mRowEntry lookup throws and the command simply has no effect.
		/// </summary>
		public virtual void  commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d)
		{
			HistoryList that = this;
			try
			{
				if (c == GuiMaster.BACK_CMD)
				{
					GuiMaster.getDefaultDisplay().setCurrent(mPrevious);
				}
				else if (c == CMD_DELETE)
				{
					int tmp = getSelectedIndex();
					HistoryManager.mInstance.getEntry(tmp);
					// The row is translated to its entry index before removal. fill then rebuilds
					// all rows because later entry indices shift.
					int i = mRowEntry[getSelectedIndex()];
					HistoryManager.mInstance.remove(i);
					fill();
				}
				else if (c == CMD_OPEN || c == CommandReplay)
				{
					// The previous screen is restored before the lookup, so the list has already
					// been left even if the lookup or replay throws.
					GuiMaster.getDefaultDisplay().setCurrent(mPrevious);
					int i = mRowEntry[getSelectedIndex()];
					IHistoryEntry entry = HistoryManager.mInstance.getEntry(i);
					entry.replay();
				}
				else if (c == CMD_DELETEALL)
				{
					// The listener keeps a reference to this list so it can refill it after the
					// user confirms.
					AlertBox.showYesNo(StringTable.mQuestion, StringTable.mCmdHistoryDelete, (javax.microedition.lcdui.CommandListener) new DeleteAllListener(that));
				}
			}
			catch (System.Exception e)
			{
			}
		}
	}
}
