namespace pelvabex.history
{
	/// <summary>
	/// The history: the last places, tracks and tours, newest first. An entry added again moves to
	/// the top; the list holds at most MAX_ENTRIES.
	/// </summary>
	public class HistoryManager : java.lang.ObjectJava
	{
		public const int MAX_ENTRIES = 50;

		public static HistoryManager mInstance = new HistoryManager();

		public java.util.Vector mEntries = new java.util.Vector();

		public virtual void add(IHistoryEntry entry)
		{
			lock (this)
			{
				mEntries.removeElement(entry);
				mEntries.insertElementAt(entry, 0);
				while (mEntries.size() > MAX_ENTRIES)
				{
					mEntries.removeElementAt(mEntries.size() - 1);
				}
			}
		}

		public virtual int getEntryCount()
		{
			return mEntries.size();
		}

		public virtual IHistoryEntry getEntry(int idx)
		{
			return (IHistoryEntry)mEntries.elementAt(idx);
		}

		public virtual void remove(int idx)
		{
			lock (this)
			{
				mEntries.removeElementAt(idx);
			}
		}

		public virtual void removeAll()
		{
			lock (this)
			{
				mEntries.removeAllElements();
			}
		}
	}
}
