using System;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	/// <summary>
	/// A List whose entries each carry a context object (the file dialog's FileContext).
	/// appendAsync may be called from a worker thread: the entry is appended on the GUI thread.
	/// </summary>
	public class ListWithContext : List
	{
		public java.util.Vector mContexts = new java.util.Vector();
		public java.util.Vector mCommands = new java.util.Vector();
		public int mFlags;

		/// <summary>
		/// flags: the dialog's list flags; the list is an implicit (select) list.
		/// </summary>
		public ListWithContext(string title, int flags) : base(title, List.IMPLICIT)
		{
			mFlags = flags;
		}

		public override int append(string text, Image image)
		{
			lock (mContexts)
			{
				int idx = base.append(text, image);
				mContexts.addElement(null);
				mCommands.addElement(null);
				return idx;
			}
		}

		/// <summary>
		/// Appends an entry with its context and its own commands, which the list then offers (each
		/// once, as a RichList does); with a detail view the text shown is the view's name of the
		/// entry. withDetails tells that the entry is a file or folder of the listing (not "..", a
		/// root or a hint).
		/// </summary>
		public virtual void appendAsync(string text, Image image, object context, bool withDetails, FileDetailView detailView, Command[] commands)
		{
			string shown = (withDetails && detailView != null) ? detailView.getName(text) : text;
			GuiMaster.callSerially(new AppendTask(this, shown, image, context, commands));
		}

		public virtual object getContext(int idx)
		{
			lock (mContexts)
			{
				return idx >= 0 && idx < mContexts.size() ? mContexts.elementAt(idx) : null;
			}
		}

		public override void deleteAll()
		{
			lock (mContexts)
			{
				base.deleteAll();
				mContexts.removeAllElements();
				mCommands.removeAllElements();
			}
		}

		public class AppendTask : java.lang.ObjectJava, java.lang.Runnable
		{
			public ListWithContext mList;
			public string mText;
			public Image mImage;
			public object mContext;
			public Command[] mItemCommands;

			public AppendTask(ListWithContext list, string text, Image image, object context, Command[] commands)
			{
				mList = list;
				mText = text;
				mImage = image;
				mContext = context;
				mItemCommands = commands;
			}

			public virtual void run()
			{
				lock (mList.mContexts)
				{
					int idx = mList.append(mText, mImage);
					mList.mContexts.setElementAt(mContext, idx);
					mList.mCommands.setElementAt(mItemCommands, idx);
				}
				if (mItemCommands != null)
				{
					foreach (Command c in mItemCommands)
					{
						mList.addCommand(c);
					}
				}
			}
		}
	}
}
