/*
 * Collects the points of one track as they are read or recorded, filtering each through
 * addQualifiedPoint and keeping accepted points, waypoints, segment start/end markers and an
 * altitude profile of (cumulative length, altitude) pairs. initAddQualifiedPoint must run before
 * points are added: it resets counters, the reference points ctp and ptp and the altitude state.
 * addQualifiedPoint reads mTrack, which only the Track constructor sets, and pushes length and
 * altitude gain or loss into mTrack's statistics as points arrive. mirror passes each list to
 * VectorNS.mirror and recomputes lengths and timestamps against the track totals.
 */
using pelvabex.location;
using pelvabex.map;
using pelvabex.util;

namespace pelvabex.track
{
	public class TrackData:java.lang.ObjectJava
	{
        public static int DIS_ALT_6M = 36;
		public int mType;

		/// <summary>
		/// Starts at latitude -89; hashCode treats a top-left latitude of -89 or less as unset
		/// bounds.
		/// </summary>
		public TrackPoint mTopLeft;

		public TrackPoint mBottomRight;

		public MyHashtable mProperties;

		public VectorNS mPoints;

		public VectorNS mWaypoints;

		/// <summary>
        /// Im Track die Punkte, an denen die Höhe verändert wird. Achtung: x ist die kumulierte
		/// Distanz.
		/// </summary>
		public VectorNS mSimplifyPoints;

		public VectorNS mSegmentStartEndPoints;

		public VectorNS mSmartPoints;

		public int mSegmentCounter;

		public int mSequenceCounter;

		public int mNativeSize;

		public double mPs;

		public int mNearestPoint;

		/// <summary>
		/// Lowest accepted altitude; initAddQualifiedPoint sets 200000 so the first qualifying
		/// point replaces it, and a negative value also counts as unset.
		/// </summary>
		public float mMinAlt;

		public float mMaxAlt;

		public Track mTrack;

		/// <summary>
		/// Last point added outside recording, and the value addQualifiedPoint returns.
		/// </summary>
		public TrackPoint ptp;

		/// <summary>
		/// Reference point the next point is measured against; it is advanced before the acceptance
		/// test.
		/// </summary>
		public TrackPoint ctp;

		/// <summary>
		/// Set by initAddQualifiedPoint from an empty mTrack.mGraph; only then is mSimplifyPoints
		/// cleared and extended by altitude steps.
		/// </summary>
		public bool hasNoTrackInfo = true;

		public float pre_quantization_alt;

		/// <summary>
		/// Running sum of altitude changes since the last profile point.
		/// </summary>
		public float cur_quantization_alt;

		public float pre_alt;

        /// <summary>
        /// Ring buffer of the last four climb rates; s_mean_counter modulo 4 gives the slot to
        /// overwrite.
        /// </summary>
        public float[] s_mean = new float[4];

        public int s_mean_counter;

		private void initMembers()
		{
			mType = 0;
			this.mTopLeft = null;
			this.mBottomRight = null;
			mProperties = null;
			mPoints = new VectorNS();
			mWaypoints = new VectorNS();
			mSimplifyPoints = new VectorNS();
			mSegmentStartEndPoints = new VectorNS();
			mPs = 100.0;
			mNearestPoint = - 1;
			s_mean = new float[4];
		}

		public TrackData(int type)
		{
			initMembers();
            this.mTopLeft = new TrackPoint(new Coordinate("-89:00:00", "179:00:00"), null, null);
            this.mBottomRight = new TrackPoint(new Coordinate("89:00:00", "-179:00:00"), null, null);
			mType = type;
		}

		/// <summary>
		/// Only this constructor sets mTrack, which addQualifiedPoint and the mirror methods read.
		/// </summary>
		public TrackData(Track track)
		{
			initMembers();
            this.mTopLeft = new TrackPoint(new Coordinate("-89:00:00", "179:00:00"), null, null);
            this.mBottomRight = new TrackPoint(new Coordinate("89:00:00", "-179:00:00"), null, null);
			mTrack = track;
		}

		public virtual int hashCode()
		{
			TrackPoint tpLU = null;
			TrackPoint tpRD = null;
			int _size = mPoints.size();
			// Uses the bounds once the top-left latitude rises above -89, otherwise the first and
			// last points; with neither, only the size remains in the hash.
			if (mTopLeft != null && mBottomRight != null && mTopLeft.getLatitude() > - 89)
			{
				tpLU = mTopLeft;
				tpRD = mBottomRight;
			}
			else if (_size > 0)
			{
				tpLU = (TrackPoint)mPoints.elementAt(0);
				tpRD = (TrackPoint)mPoints.elementAt(_size - 1);
			}

			int hash = 0;
			if (tpLU != null && tpRD != null)
            {
				// Product of the four coordinates truncated to int, then XORed with the point
				// count.
				hash = (int)(tpLU.getLatitude() * tpLU.getLongitude() * tpRD.getLatitude() * tpRD.getLongitude());
			}
			hash ^= _size;
			return hash;
		}

		public virtual void adjustStartAltitude(int range)
		{
			int _size = mPoints.size();
			// Acts only when the point count equals range exactly; then every point takes the last
			// point's altitude.
			if (_size == range)
			{
				TrackPoint tp = (TrackPoint)mPoints.lastElement();
				float alt = tp.getAltitude();
				for(int n = 0; n < _size; n++)
				{
					tp = (TrackPoint)mPoints.elementAt(n);
					tp.setAltitude(alt);
				}
			}
		}

		/// <summary>
		/// Returns ptp, which changes only when a point is accepted outside recording or is the
		/// first non-waypoint point; null means tp was rejected for an altitude jump.
		/// </summary>
		public virtual TrackPoint addQualifiedPoint(TrackPoint tp, bool recording)
		{
			string name = mTrack.mTrackName;
			MapDescriptor mapDescriptor = mTrack.mMapDescriptor;

			// The very first call adds the start marker and makes mSegmentCounter 1.
			if (mSegmentCounter == 0 && mPoints.size() == 0)
			{
				mSegmentStartEndPoints.addElement(new TrackPoint(tp, pelvabex.lang.StringTable.mNavStart, name));
				mSegmentCounter ++;
			}

			// Points with meta info are waypoints or segment separators, not measured track
			// points.
			if (tp.mMetaInfo != null) // 如果是 waypoint
			{
                TrackUtil.fillPixelPos(tp, mapDescriptor);

				// first segment needn't a separator
				if (tp.isNewSegmentSeparator() && mSegmentCounter > 0 && mPoints.size() > 0)
				{
					// Closes the current segment at the last point and opens the next at tp:
					// counter 1 gives End and Start(2), counter 2 gives End(2) and Start(3).
					string metaInfoText = mSegmentCounter > 1?("End(" + mSegmentCounter + ")"):"End";
					mSegmentStartEndPoints.addElement(new TrackPoint((TrackPoint)mPoints.lastElement(), metaInfoText, name));
					mSegmentStartEndPoints.addElement(new TrackPoint(tp, "Start" + "(" + ++mSegmentCounter + ")", name));

					mPoints.addElement(tp);
					ctp = tp;
				}
				else
				{
					// Other meta points are kept only as waypoints.
					mWaypoints.addElement(tp);
				}
			}
			else if(ctp != null) {

				if(tp.hasDiv(ctp)) {
	                //后继点和最近点之间的水平距离和高度差
	                float distance = (float)tp.distanceWithoutAltitude(ctp);
					// distance is horizontal; altSpeed is the climb per metre of it, and speed is
					// metres per second, using a divisor of 1 when either timestamp is missing.
					float alt = tp.getAltitude();
					float pre_alt = ctp.getAltitude();

	                float altDiff = alt - pre_alt;
	                //后继点和最近点之间的高升速度
	                float altSpeed = (float)System.MathJava.abs(altDiff / distance);

	                //running speed 每两个 track 点之间的运动速度[米/秒]
	                float speed = distance / (tp.mTimeStamp > 0 && ctp.mTimeStamp > 0 ? (tp.mTimeStamp - ctp.mTimeStamp) : 1); // Wieviele Meter in der Sekunde

					// A zero altitude after a jump of more than 100 in either direction rejects
					// the point and returns null.
					if (alt == 0)
					{
						if (altDiff > 100 || altDiff < - 100)
						{
							return null; // cancel adding this trackpoint
						}
					}

					// ctp moves to tp before the acceptance test below, so a point rejected there
					// still becomes the next reference.
					ctp = tp;

					// Accepts hand-made tracks, points slower than mSpeedErr, or untimed points
					// closer than 10000.
					if ((mTrack.mHandMade || (speed < mTrack.mSpeedErr)) || (distance < 10000 && tp.mTimeStamp <= 0))
                    {
						//平均值
						mTrack.mTrackStatistic.addLength(distance);

						// The mean of the previous four climb rates plus 0.3 is taken before the
						// current rate is stored; rates of 1, 1, 1, 1 give 1.3.
						float mean_speed = (s_mean[0] + s_mean[1] + s_mean[2] + s_mean[3]) / 4 + 0.3f;
						s_mean[s_mean_counter % 4] = altSpeed;
						s_mean_counter++;

	                    // Altitude bookkeeping runs only when the rise is less than twice the
	                    // horizontal distance, unless the track is hand-made; any descent passes.
	                    if (mTrack.mHandMade || altDiff < distance * 2)
                        {
							mTrack.mTrackStatistic.initGainLossAltitude(alt);
							// The first profile point is added here whatever hasNoTrackInfo is.
							if (mSimplifyPoints.elementCount == 0)
							{
								mSimplifyPoints.addElement(new Tuple2f(mTrack.mTrackStatistic.mTrackLength, alt));
							}

							// From the fifth sample on, a point updates altitude data only above 1
							// and with a climb rate below both 2 and the running mean.
							if(mTrack.mHandMade || (s_mean_counter > 4 && alt > 1 && mean_speed < 2 && altSpeed < mean_speed && altSpeed >= 0))
							{
								if(hasNoTrackInfo) {
									//the acccumulation in the altitude difference comes due to data quantization
									//第一个高度量化对应的高度
									cur_quantization_alt += altDiff;
									// Altitude steps are summed until they pass 4 either way;
									// steps of 2, 2, 1 give 2, 4, 5, and only 5 adds a profile
									// point and resets the sum.
									if (cur_quantization_alt > 4 || cur_quantization_alt < - 4)
									{
										cur_quantization_alt = 0;
										mSimplifyPoints.addElement(new Tuple2f(mTrack.mTrackStatistic.mTrackLength, alt));
										mTrack.mTrackStatistic.addGainLossAltitude(alt);
									}

								}
								//the max and min altitude 最高、最低点之间的落差
								if (mMinAlt < 0 || mMinAlt > alt)
								{
									mMinAlt = alt;
									mTrack.mMinAltTrackPoint = tp;
								}
								if (mMaxAlt < alt)
								{
									mMaxAlt = alt;
									mTrack.mMaxAltTrackPoint = tp;
								}
							}

						}

						// Stores the cumulative track length reached at this point.
						tp.mTrackAltLength = (int)mTrack.mTrackStatistic.mTrackLength;
						TrackUtil.fillPixelPos(tp, mapDescriptor);
						if (recording)
						{
							mPoints.addElement(tp); //add the track data to the array for drawing!!
						}
						else
						{
							mPoints.addElement(tp);
							this.ptp = tp;

							// Outside recording, once mTrack.mAllPoints exceeds 300,
							// TrackUtil.trim may shorten mPoints, and a true result flags the
							// track as minimized.
							if (mTrack.mAllPoints > 300)
							{
								if (TrackUtil.trim(mPoints))
								{
									mTrack.mMinimized = true;
								}
							}
						}
					}
				}
			} else {
                // First non-waypoint point: taken without filtering and made both reference
                // points; hand-made tracks seed min and max altitude from it.
                TrackUtil.fillPixelPos(tp, mapDescriptor);
				mPoints.addElement(tp);
				tp.mTrackAltLength = (int)mTrack.mTrackStatistic.mTrackLength;
				ctp = tp;
				this.ptp = tp;
				if (mTrack.mHandMade)
				{
					mMinAlt = tp.getAltitude();
					mMaxAlt = tp.getAltitude();
					mTrack.mMinAltTrackPoint = tp;
					mTrack.mMaxAltTrackPoint = tp;
				}
			}//end else

			return this.ptp;
		}


		/// <summary>
		/// Must run before a series of addQualifiedPoint calls; ptp starts as an empty TrackPoint,
		/// which is what addQualifiedPoint returns until a point replaces it.
		/// </summary>
		public virtual void initAddQualifiedPoint()
		{
			mSegmentCounter = 0;
			this.ptp = new TrackPoint();
			this.ctp = null;

			mPoints = new VectorNS();
			mSegmentStartEndPoints = new VectorNS();
			mProperties = new MyHashtable();

			mNearestPoint = - 1;

            // The altitude profile is cleared and rebuilt only when the track has no graph
            // entries.
            hasNoTrackInfo = (mTrack.mGraph.size() == 0);

			// 200000 is high enough that the first qualifying altitude lowers it.
			this.mMinAlt = 200000;
			this.mMaxAlt = 0;
			this.pre_quantization_alt = 0;
			this.cur_quantization_alt = 0;


			this.s_mean = new float[4];
			this.s_mean_counter = 0;

			this.mPoints.clear();
			if (hasNoTrackInfo) {
				this.mSimplifyPoints.clear();
			}
		}

		/// <summary>
		/// Requires at least one point; the first and last timestamps t1 and t2 are read before
		/// points.mirror runs.
		/// </summary>
		public virtual void mirrorPoints(VectorNS points)
        {
			int _size = points.size();
			object[] point_objs = points.getAllElements();
			int lengths = (int)mTrack.mTrackStatistic.getTrackLength();
			TrackPoint temp = (TrackPoint)point_objs[0];
			long t1 = temp.mTimeStamp;
			temp = (TrackPoint)point_objs[_size- 1];
			long t2 = temp.mTimeStamp;
			points.mirror();
			for(int n = 0; n < _size; n++) {
				temp = (TrackPoint)point_objs[n];
				// Converts both values to the opposite direction: with length 1000, 200 becomes
				// 800; with t1 100 and t2 400, stamp 150 becomes 350.
				temp.mTrackAltLength = lengths - temp.mTrackAltLength;
				temp.mTimeStamp = t1 + (t2 - temp.mTimeStamp);
			}
		}

		public virtual void mirrorTuple(VectorNS points)
        {
			int _size = points.size();
			object[] point_objs = points.getAllElements();
			int lengths = (int)mTrack.mTrackStatistic.getTrackLength();
			points.mirror();
			for(int n = 0; n < _size; n++) {
				Tuple2f temp = (Tuple2f)point_objs[n];
				// Same length conversion as mirrorPoints, applied to profile x values, which are
				// cumulative lengths.
				temp.x = lengths - temp.x;
			}
		}

        /// <summary>
        /// Swaps meta info and time stamps of neighbouring start/end points.
        /// </summary>
        /// <param name="points">the segment start/end points</param>
        public virtual void mirrorStartEndPoints(VectorNS points)
        {
            int _size = points.size();
            object[] point_objs = points.getAllElements();
            //every element is a TrackPoint object
            for (int n = 0; n < _size - 1; n++)
            {
                // Each step swaps meta info and timestamp between slots n and n+1 and swaps the
                // slots, so the first object moves to the end; for A, B, C holding a, b, c, A ends
                // with c, B with a and C with b.
                TrackPoint temp = (TrackPoint)point_objs[n];
                TrackPoint next = (TrackPoint)point_objs[n + 1];//之前和之后的track点

                TrackPointMetaInfo tempMeta = temp.mMetaInfo;
                long t1 = temp.mTimeStamp;

                temp.mMetaInfo = next.mMetaInfo;
                temp.mTimeStamp = next.mTimeStamp;

                next.mMetaInfo = tempMeta;
                next.mTimeStamp = t1;
                point_objs[n] = next;
                point_objs[n + 1] = temp;
            }
        }

		public virtual void mirror()
		{
			// Each list is processed only with at least two entries, so the mirror helpers never
			// read an empty list.
			if (mPoints != null && mPoints.size() > 1)
				mirrorPoints(mPoints);

			if (mSimplifyPoints != null && mSimplifyPoints.size() > 1)
				mirrorTuple(mSimplifyPoints);

			if (mSmartPoints != null && mSmartPoints.size() > 1)
				mirrorPoints(mSmartPoints);

			if (mSegmentStartEndPoints != null && mSegmentStartEndPoints.size() > 1)
				mirrorStartEndPoints(mSegmentStartEndPoints);
		}

        public virtual bool hasSegment() {
			// True once addQualifiedPoint has recorded a start marker.
			return !(mSegmentCounter == 0);
		}
	}
}
