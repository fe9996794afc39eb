using pelvabex.io;
using pelvabex.location;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.poi
{
	/// <summary>
	/// The global way points (not bound to a track), kept as the way points of the track file
	/// "pois.trk" in the pois folder.
	/// </summary>
	public class PoiStorage : java.lang.ObjectJava
	{
		public const string FILE_NAME = "pois.trk";

		public string mFile;
		public Track mStore;
		public Coordinate mLastCenter;
		public bool mChanged = true;

		public PoiStorage(string dir)
		{
			mFile = FileIo.combinePath(dir, FILE_NAME);
		}

		public virtual Track getStore()
		{
			if (mStore == null)
			{
				mStore = FileIo.exists(mFile) ? new Track(mFile) : new Track(false, mFile);
			}
			return mStore;
		}

		/// <summary>Adds the way points within distance metres of center to result.</summary>
		public virtual void getPois(Coordinate center, int distance, VectorNS result)
		{
			lock (this)
			{
				VectorNS wps = getStore().getWayPoints();
				for (int i = 0; i < wps.size(); i++)
				{
					TrackPoint tp = (TrackPoint)wps.elementAt(i);
					if (center == null || center.distanceWithoutAltitude(tp) <= distance)
					{
						result.addElement(tp);
					}
				}
				mLastCenter = center;
				mChanged = false;
			}
		}

		public virtual void storePoi(TrackPoint tp)
		{
			lock (this)
			{
				Track store = getStore();
				store.getWayPoints().addElement(tp);
				store.save(0);
				mChanged = true;
			}
		}

		public virtual bool removePoi(TrackPoint tp)
		{
			lock (this)
			{
				Track store = getStore();
				VectorNS wps = store.getWayPoints();
				for (int i = 0; i < wps.size(); i++)
				{
					TrackPoint w = (TrackPoint)wps.elementAt(i);
					if (w == tp || (!w.hasDivSmall(tp) && w.getMetaInfoText().Equals(tp.getMetaInfoText())))
					{
						wps.removeElementAt(i);
						store.save(0);
						mChanged = true;
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>True after a change, or when the position moved away from the last search (over 1 km).</summary>
		public virtual bool requiresReload(Coordinate location)
		{
			if (mChanged || mLastCenter == null || location == null)
			{
				return true;
			}
			return mLastCenter.distanceWithoutAltitude(location) > 1000;
		}
	}
}
