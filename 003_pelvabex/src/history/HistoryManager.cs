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

		/// <summary>The history of the last run, from the program's folder.</summary>
		public HistoryManager()
		{
			load();
		}

		/// <summary>history.txt in the program's folder; null while there is no application.</summary>
		public virtual string getFileName()
		{
			pelvabex.apps.common.IApplication app = pelvabex.apps.common.Application.getInstance();
			return app == null ? null : app.getDirectory(pelvabex.apps.common.Application.DIR_APP) + "history.txt";
		}

		/// <summary>Reads the entries, one serializeToString line each, newest first.</summary>
		public virtual void load()
		{
			string file = getFileName();
			if (file == null || !pelvabex.io.FileIo.exists(file))
			{
				return;
			}
			try
			{
				string[] lines = System.Text.Encoding.UTF8.GetString(pelvabex.io.FileIo.getFileData(file)).Split('\n');
				for (int i = 0; i < lines.Length && mEntries.size() < MAX_ENTRIES; i++)
				{
					IHistoryEntry entry = createEntry(lines[i].Trim());
					if (entry != null)
					{
						mEntries.addElement(entry);
					}
				}
			}
			catch (System.Exception e)
			{
				pelvabex.util.Log.logErrorNoUi("history", e);
			}
		}

		/// <summary>The entry that serializeToString wrote ("kind;file" or "kind;lat,lon;name"), or null.</summary>
		public static IHistoryEntry createEntry(string line)
		{
			int sep = line.IndexOf(';');
			string kind = sep < 0 ? line : line.Substring(0, sep);
			string rest = line.Substring(sep + 1);
			if ("TrackEntry".Equals(kind))
			{
				return new TrackEntry(rest);
			}
			if ("TourEntry".Equals(kind))
			{
				return new TourEntry(rest);
			}
			sep = rest.IndexOf(';');
			if (sep < 0)
			{
				return null;
			}
			pelvabex.location.Coordinate c = new pelvabex.location.Coordinate(rest.Substring(0, sep));
			if ("LocationEntry".Equals(kind))
			{
				return new LocationEntry(rest.Substring(sep + 1), c);
			}
			if ("LastLocationEntry".Equals(kind))
			{
				return new LastLocationEntry(rest.Substring(sep + 1), c);
			}
			return null;
		}

		/// <summary>Writes the entries to getFileName, so that the next start has them.</summary>
		public virtual void save()
		{
			string file = getFileName();
			if (file == null)
			{
				return;
			}
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < mEntries.size(); i++)
			{
				sb.Append(((IHistoryEntry)mEntries.elementAt(i)).serializeToString()).Append("\r\n");
			}
			try
			{
				pelvabex.io.FileIo.data2File(System.Text.Encoding.UTF8.GetBytes(sb.ToString()), file);
			}
			catch (System.Exception e)
			{
				pelvabex.util.Log.logErrorNoUi("history", e);
			}
		}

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
				save();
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
				save();
			}
		}

		public virtual void removeAll()
		{
			lock (this)
			{
				mEntries.removeAllElements();
				save();
			}
		}
	}
}
