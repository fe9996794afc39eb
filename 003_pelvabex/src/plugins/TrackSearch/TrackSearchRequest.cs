namespace pelvabex.plugins.TrackSearch
{
	using System;
	using pelvabex.apps.common;
	using pelvabex.io;
	using pelvabex.location;
	using pelvabex.track.tour;
	using pelvabex.util;
	using HttpConnection = javax.microedition.io.HttpConnection;
	using Connector = javax.microedition.io.Connector;
	using InputStream = java.io.InputStream;
	using IOException = java.io.IOException;
	using Exception = System.Exception;

	/// <summary>
	/// One tour search of the TrackSearchDialog: its criteria, its result list and the page of it
	/// that is shown (mStartIdx up to mEndIdx). The last one made is kept in mLastSearch.
	/// </summary>
	public class TrackSearchRequest : java.lang.ObjectJava
	{
		public static TrackSearchRequest mLastSearch;

		/// <summary>
		/// TrackDB.SEARCH_MODE_*: 0 map centre, 1 GPS (mSearchLocation holds the position as
		/// "lat,lon"), 2 tour name, 3 place name (mSearchLocation holds the text).
		/// </summary>
		public int mSearchMode;
		/// <summary>TrackDB.SORT_*, as TrackItem.compareTo takes it in mSort.</summary>
		public int mSearchSort;
		/// <summary>Hours (TrackDB.DURATION_VAL), an upper bound; 0 for any.</summary>
		public int mSearchDuration;
		/// <summary>TrackDB.DIFFICULTY_*; 0 for any.</summary>
		public int mSearchDifficulty;
		/// <summary>Km around the position (TrackDB.DISTANCE_VAL); 0 for any.</summary>
		public int mSearchDistance;
		public string mSearchLocation;
		/// <summary>Bit mask of TrackDB.TYPE_*; 0 for any.</summary>
		public int mSearchType;
		/// <summary>Set by the dialog from LicenseManager; sent with the online search.</summary>
		public bool mHasLicense;

		public int mStartIdx;
		public int mEndIdx;

		public java.util.Vector mItems = new java.util.Vector();
		public bool mOnline;

		public TrackSearchRequest()
		{
		}

		public virtual int size()
		{
			return mItems.size();
		}

		public virtual bool isEmpty()
		{
			return mItems.size() == 0;
		}

		/// <summary>
		/// Null for an index outside the results.
		/// </summary>
		public virtual TrackItem getItem(int idx)
		{
			if (idx < 0 || idx >= mItems.size())
			{
				return null;
			}
			return (TrackItem) mItems.elementAt(idx);
		}

		public virtual bool wasLastSearchOnline()
		{
			return mOnline;
		}

		/// <summary>
		/// Clears the results and the shown page before a search; a search started again on the
		/// same request (the place search turns it into a position search) starts afresh.
		/// </summary>
		public virtual void reset(bool online)
		{
			mOnline = online;
			mItems.removeAllElements();
			mStartIdx = 0;
			mEndIdx = 0;
		}

		/// <summary>
		/// Adds the item in the order of TrackItem.compareTo for mSearchSort; items that compare
		/// equal keep the order in which they came.
		/// </summary>
		public virtual void addItem(TrackItem item)
		{
			item.mSort = mSearchSort;
			int i = mItems.size();
			while (i > 0 && ((TrackItem) mItems.elementAt(i - 1)).compareTo(item) > 0)
			{
				i--;
			}
			mItems.insertElementAt(item, i);
		}

		/// <summary>
		/// Searches the tours stored in the tour folder. Each file name there (a ".trk" or a ".pk"
		/// tour, as TrackSearchContent opens them) carries the tour's name, type, difficulty,
		/// length, duration and position, which TrackItem decodes; names it cannot decode are
		/// passed over. The tours that meet every criterion are listed in the sort order asked
		/// for.
		/// </summary>
		public virtual void searchOffline()
		{
			reset(false);

			string dir = StringHelper.ensureSlashAtTheEnd(Application.getInstance().getDirectory(Application.DIR_TOUR));
			VectorNS files = new VectorNS();
			FileIo.dir2Vector(dir, files);

			Coordinate center = null;
			if (mSearchMode == TrackDB.SEARCH_MODE_POS || mSearchMode == TrackDB.SEARCH_MODE_GPS)
			{
				center = new Coordinate(mSearchLocation);
			}

			for (int i = 0; i < files.size(); i++)
			{
				string name = ((string) files.elementAt(i)).Substring(dir.Length);
				if (name.EndsWith("/"))
				{
					name = name.Substring(0, name.Length - 1);
				}
				if (!name.EndsWith(".trk") && !name.EndsWith(".pk"))
				{
					continue;
				}
				TrackItem item;
				try
				{
					item = new TrackItem(name);
				}
				catch (Exception)
				{
					continue;
				}
				if (matches(item, center))
				{
					addItem(item);
				}
			}
		}

		/// <summary>
		/// Whether the tour meets the criteria of this search; center is the search position, or
		/// null when the search is by name.
		/// </summary>
		public virtual bool matches(TrackItem item, Coordinate center)
		{
			if (mSearchType != TrackDB.TYPE_NO && (item.mType & mSearchType) == 0)
			{
				return false;
			}
			if (mSearchDifficulty != TrackDB.DIFFICULTY_NO && item.mDifficulty != mSearchDifficulty)
			{
				return false;
			}
			// The tour's duration is in minutes, the search's in hours.
			if (mSearchDuration != TrackDB.DURATION_NO && item.mDuration > mSearchDuration * 60)
			{
				return false;
			}
			if (center != null)
			{
				if (mSearchDistance != TrackDB.DISTANCE_NO)
				{
					if (item.mLocation == null || center.distance(item.mLocation) > mSearchDistance * 1000.0)
					{
						return false;
					}
				}
			}
			else if (mSearchMode == TrackDB.SEARCH_MODE_TOUR_NAME && !StringHelper.isNullOrEmpty(mSearchLocation))
			{
				if (item.mName == null || StringEx.toLowerCase(item.mName).IndexOf(StringEx.toLowerCase(mSearchLocation), StringComparison.Ordinal) < 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Asks the tour server (TrackDB.ServerSearchUrl) for the tours that meet the criteria.
		/// The code gives no request or answer format; this takes the plainest one: the criteria
		/// go as query parameters named after the fields, and the server answers the tours' URLs,
		/// one a line. Each URL's file name is decoded by TrackItem and is the name under which
		/// TrackSearchContent keeps the tour in the tour folder; the URL is where it is fetched.
		/// </summary>
		public virtual void searchOnline()
		{
			reset(true);

			string url = TrackDB.ServerSearchUrl
				+ "?mode=" + mSearchMode
				+ "&location=" + pelvabex.plugins.FileSync.FileSyncServerClient.encodeUrl(mSearchLocation == null ? "" : mSearchLocation)
				+ "&distance=" + mSearchDistance
				+ "&duration=" + mSearchDuration
				+ "&difficulty=" + mSearchDifficulty
				+ "&type=" + mSearchType
				+ "&sort=" + mSearchSort
				+ "&license=" + (mHasLicense ? 1 : 0);

			HttpConnection htc = null;
			InputStream @is = null;
			try
			{
				htc = (HttpConnection) Connector.open(url, Connector.READ, true);
				htc.setRequestMethod(HttpConnection.GET);
				int code = htc.getResponseCode();
				if (code != HttpConnection.HTTP_OK)
				{
					throw new IOException("HTTP response code: " + code);
				}
				@is = htc.openInputStream();
				BufferedReader2 reader = new BufferedReader2(new InputStreamReaderUtf8(@is));
				string line;
				while ((line = reader.readLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0)
					{
						continue;
					}
					string name = line.Substring(line.LastIndexOf('/') + 1);
					TrackItem item;
					try
					{
						item = new TrackItem(name, line);
					}
					catch (Exception)
					{
						continue;
					}
					addItem(item);
				}
			}
			finally
			{
				try
				{
					if (@is != null)
					{
						@is.close();
					}
				}
				catch (Exception)
				{
				}
				try
				{
					if (htc != null)
					{
						htc.close();
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
