/*
 * Pairs a track point with its distance from the current map location, and builds such pairs for a
 * list of waypoints, optionally ordered by that distance through MathUtil.mergeSort.
 */
using System;
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.track
{
	public class TrackPointWithDistance:java.lang.ObjectJava
	{
		public TrackPoint mTrackPoint;

		public double mDistance;

        public TrackPointWithDistance(TrackPoint tp, double distance)
		{
			mTrackPoint = tp;
			mDistance = distance;
		}

		/// <summary>
		/// A distance of -1 stands for no known position.
		/// </summary>
		public TrackPointWithDistance(TrackPoint tp)
			: this(tp, - 1)
		{
		}

		public static TrackPointWithDistance[] getTrackPointsWithDistance(VectorNS waypoints, bool sort)
		{
			TrackPointWithDistance[] rt = new TrackPointWithDistance[waypoints.size()];
			IApplication app = Application.getInstance();
			Coordinate currentPos = null;
			// Without an application or map, all distances stay -1 and no sorting happens,
			// whatever sort says.
			if (app != null && app.getMap() != null)
			{
				currentPos = app.getMap().getLocation();
			}

			for(int i = waypoints.size(), n = 0; n < i; n++)
			{
				TrackPoint wp = (TrackPoint)waypoints.elementAt(n);
				if (currentPos != null)
				{
					rt[n] = new TrackPointWithDistance(wp, wp.distance(currentPos));
				}
				else
				{
					rt[n] = new TrackPointWithDistance(wp);
				}
			}

			if (currentPos != null)
			{
				if (sort)
				{
                    int s = 0;
                    // When the first entry's meta text is Track-Start, 2 is passed to mergeSort
                    // instead of 0.
                    if (rt.Length > 0 && rt[0].mTrackPoint.getMetaInfoText().Equals("Track-Start"))
                    {
                        s = 2;
                    }
					TrackPointWithDistance[] tgt = new TrackPointWithDistance[rt.Length];
					pelvabex.util.MathUtil.mergeSort(rt, tgt, s, new IComparator__1());
					rt = tgt;
				}
			}
			return rt;
		}
		
        public class IComparator__1 : pelvabex.util.IComparator {
	        public IComparator__1() {
	        }
	        public virtual int compare(object o1, object o2) {
		        // The difference is truncated to int, so distances 3.7 and 3.2 compare as equal.
		        return (int)(((pelvabex.track.TrackPointWithDistance)o1).mDistance - ((pelvabex.track.TrackPointWithDistance)o2).mDistance);
	        }
        }
	}
}
