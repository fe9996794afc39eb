using java.lang;
using pelvabex.util;
using pelvabex.location;

namespace pelvabex.track
{
    /// <summary>
    /// Computes duration, length, climb, descent and speeds of a Track, including temporary offsets
    /// for the leg since the last stored point.
    /// </summary>
    public class TrackStatistic : ObjectJava
    {
        public Track mTrack;
        public float mAltitude;
        public float mAltitudeGain;
        public float mAltitudeLoss;
        public float mTrackLength;
        public float mPreAltitude;
        public float mAltitudeGainOffset;
        public float mAltitudeLossOffset;
        public float mTrackLengthOffset;
        public int mTrackDurationSeconds;
        public long mTrackDurationSeconds_CalculationEndTimeStamp;

        /// <summary>
        /// Constructor.
        /// @param track
        /// </summary>
        public TrackStatistic(Track track)
        {
            initMembers();
            mTrack = track;
            // Stored in seconds. It is the point from which live recording time is added while no
            // track points exist.
            mTrackDurationSeconds_CalculationEndTimeStamp = mTrack.getRecordingStartTimeStamp() / 1000;
        }

        private void initMembers()
        {
            // -1 marks the duration as not yet computed. After the first call the stored part is
            // cached and never recomputed.
            mTrackDurationSeconds = -1;
        }

        /// <summary>
        /// Gets the Track Duration in Seconds
        /// @return - Duration od the track in seconds
        /// </summary>
        public virtual long getTrackDurationSeconds()
        {
            if (mTrackDurationSeconds < 0)
            {
                long durationSeconds = 0;

                if (mTrack.getTrackPointCount() > 1)
                {
                    // Segment boundaries are stored as start/end pairs, and the duration is the
                    // sum over pairs, so gaps between segments are not counted.
                    if (mTrack.mTrackData.mSegmentCounter > 1)//there are track segments to take care of...
                    {
                        int count = mTrack.mTrackData.mSegmentStartEndPoints.size();
                        object[] allElements = mTrack.mTrackData.mSegmentStartEndPoints.getAllElements();
                        // A trailing unpaired start point is skipped by the (i + 1) < count test.
                        for (int i = 0; (i + 1) < count; i += 2)
                        {
                            TrackPoint tP1 = (TrackPoint)allElements[i];
                            TrackPoint tP2 = (TrackPoint)allElements[i + 1];

                            durationSeconds += (tP2.mTimeStamp - tP1.mTimeStamp);
                            mTrackDurationSeconds_CalculationEndTimeStamp = tP2.mTimeStamp;
                        }
                    }
                    else
                    {//only one track segment to yake care off.
                        TrackPoint tPLast = (TrackPoint)mTrack.getTrackPoint(mTrack.getTrackPointCount() - 1);
                        durationSeconds = tPLast.mTimeStamp - ((TrackPoint)mTrack.getTrackPoint(0)).mTimeStamp;
                        // Out-of-order time stamps are clamped to a duration of zero.
                        if (durationSeconds < 0)
                        {
                            durationSeconds = 0;
                        }
                        mTrackDurationSeconds_CalculationEndTimeStamp = tPLast.mTimeStamp;
                    }
                }

                mTrackDurationSeconds = (int)durationSeconds;
            }

            // While recording, time is added from the last counted point up to now, or up to the
            // pause moment, minus paused time. Example: cached 600, end stamp 1000, now 1060,
            // paused 20 gives 640.
            if (mTrack.isRecordingTrack())
            {
                long pauseTimeStamp = mTrack.getRecordingPausedTimeStamp() / 1000;
                long current_time_stamp_con = pauseTimeStamp > 0 ? pauseTimeStamp : (System.SystemJava.currentTimeMillis() / 1000);
                long time_to_now = current_time_stamp_con - mTrackDurationSeconds_CalculationEndTimeStamp;
                return mTrackDurationSeconds + time_to_now - mTrack.getRecordingPauseDurationSeconds();
            }

            return mTrackDurationSeconds;
        }

        /// <summary>
        /// Gets the Track Altitude gained while hiking trough the track.
        /// @return - Altitude in meters
        /// </summary>
        public virtual float getTrackAltitude()
        {
            return mAltitudeGain;
        }

        /// <summary>
        /// Gets the Track Altitude lost while hiking trough the track.
        /// @return - Altitude in meters
        /// </summary>
        public virtual float getTrackAltitudeNegativ()
        {
            return mAltitudeLoss;
        }

        /// <summary>
        /// Gets the Track Length trough the track.
        /// @return - Length in meters
        /// </summary>
        public virtual float getTrackLength()
        {
            return mTrackLength;
        }

        /// <summary>
        /// Gets the Track Speed trough the track.
        /// @return - Speed in km/h
        /// </summary>
        public virtual float getTrackSpeed(bool max)
        {
            float speed = 0f;

            /*if max*/
            if (max)
            {
                /*returns max speed*/
                return calcTrackMaxSpeed();
            }

            float duration = (float)getTrackDurationSeconds();

            /*get the average speed*/
            if (duration > 0)
            {
                // Meters per second times 36. For example, 1000 m in 100 s gives 360.
                speed = (float)getTrackLength() / getTrackDurationSeconds() * 36.0f;
            }
            return speed;
        }

        /// <summary>
        /// Gets the Track Length
        /// @param c
        /// 			- Current Coordinate
        /// @return - Actual Track Length in meters
        /// </summary>
        public virtual int getTrackLength(Coordinate c)
        {
            TrackPoint trackPoint = getTrackLengthPoint(c);

            if (trackPoint != null)
            {
                return trackPoint.mTrackAltLength;
            }

            return 0;
        }

        /// <summary>
        /// Gets the Track Length and Leaved Time
        /// @param c
        /// 			- Current Coordinate
        /// @return array{ Actual Track Length (meters), Leaved Time (seconds) }
        /// </summary>
        public virtual int[] getTrackLengthTime(Coordinate c)
        {
            TrackPoint trackPoint = getTrackLengthPoint(c);
            if (trackPoint != null)
            {
                VectorNS sTP = mTrack.getSmartTrackPoints();
                TrackPoint start_point = (TrackPoint)sTP.elementAt(0);
                // The elapsed time divides by 1000, so getTimeStamp is read in milliseconds here.
                return new int[] { trackPoint.mTrackAltLength, (int)((trackPoint.getTimeStamp() - start_point.getTimeStamp()) / 1000) };
            }

            return null;
        }

        /// <summary>
        /// Gets the Track Speed
        /// @return - Current speed
        /// </summary>
        public virtual float getTrackCurrentSpeed(long[] last_time_stamp)
        {
            int num = mTrack.mTrackData.mPoints.size();
            object[] allElements = mTrack.mTrackData.mPoints.getAllElements();
            // With depth 1 the loop runs once, using the points num - 3 and num - 2. The newest
            // point is not used.
            int trackSpeedMovingAvgDepth = 1;
            float avgspeed = 0.0f;

            if (num > (trackSpeedMovingAvgDepth + 1))
            {
                float avgspeeds = 0;
                // At least three points are needed, otherwise the result is 0.
                for (int i = num - 1 - trackSpeedMovingAvgDepth; i < num - 1; i++)
                {
                    TrackPoint start_tp = (TrackPoint)allElements[i - 1];
                    TrackPoint end_tp = ((TrackPoint)allElements[i]);
                    float timespan = 0;

                    //make sure we don't create strange speeds when watching a track in replay mode, where we jump
                    //back and forward
                    if ((!end_tp.isNewSegmentSeparator()) && (!start_tp.isNewSegmentSeparator()))
                    {
                        long startTime = start_tp.getTimeStamp();
                        long endTime = end_tp.getTimeStamp();
                        // A zero time stamp means no time is known, so that step is skipped.
                        if (startTime != 0 && endTime != 0)
                        {
                            timespan = (endTime - startTime) / 1000f;
                        }

                        //make sure we don't divide by zero
                        if (timespan > 0)
                        {
                            // Meters per second, without the factor of 36 used by the other speed
                            // methods.
                            float speed = (float)(end_tp.mTrackAltLength - start_tp.mTrackAltLength) / timespan;

                            avgspeeds += speed;
                            // last_time_stamp must have at least one element. It receives the end
                            // time of the last step used.
                            last_time_stamp[0] = endTime;
                            // avgspeed counts the steps used until it is replaced by the mean
                            // below.
                            avgspeed++;
                        }
                    }
                }
                //make sure we don't divide by zero
                if (avgspeed > 0)
                {
                    avgspeeds = (avgspeeds) / avgspeed;
                }
                avgspeed = avgspeeds;
            }
            return avgspeed;
        }

        /// <summary>
        /// Gets the Track Max speed
        /// @return - Max speed in KM/H
        /// </summary>
        public virtual float calcTrackMaxSpeed()
        {
            int num = mTrack.mTrackData.mPoints.size();
            object[] allElements = mTrack.mTrackData.mPoints.getAllElements();
            int minDepth = 1;
            float max_speed = 0;

            if (num > minDepth)
            {
                for (int i = minDepth; i < num; i++)
                {
                    TrackPoint start_tp = (TrackPoint)allElements[i - minDepth];
                    TrackPoint end_tp = (TrackPoint)allElements[i];
                    long timespan = 0;

                    //make sure we don't create strange speeds when watching a track in replay mode, where we jump
                    //back and forward
                    if ((!end_tp.isNewSegmentSeparator()) && (!start_tp.isNewSegmentSeparator()))
                    {
                        long startTime = start_tp.getTimeStamp();
                        long endTime = end_tp.getTimeStamp();
                        if (startTime != 0 && endTime != 0)
                        {
                            // Integer division: steps shorter than one second get a timespan of 0
                            // and are skipped.
                            timespan = (endTime - startTime) / 1000;
                        }
                    }

                    //make sure we don't divide by zero
                    if (timespan > 0)
                    {
                        float speed = (float)(end_tp.mTrackAltLength - start_tp.mTrackAltLength) / timespan;
                        if (max_speed < speed)
                        {
                            max_speed = speed;
                        }
                    }
                }
            }
            // Example: a best step of 10 m in 1 s returns 360.
            return max_speed * 36.0f;
        }

        /// <summary>
        /// Gets the Track average speed
        /// @return - Average speed in KM/H
        /// </summary>
        public virtual float calcTrackAvgSpeed()
        {
            int num = mTrack.mTrackData.mPoints.size();
            object[] allElements = mTrack.mTrackData.mPoints.getAllElements();
            // Each window spans four points. The windows overlap, so a stretch can be counted in
            // several of them.
            int minDepth = 4;
            float avg_speed = 0;
            float totaltime = 0;

            if (num > 1)
            {
                // The loop starts at 5, so point 0 is never a window start and fewer than six
                // points give 0.
                for (int i = minDepth + 1; i < num; i++)
                {
                    TrackPoint start_tp = (TrackPoint)allElements[i - minDepth];
                    TrackPoint end_tp = (TrackPoint)allElements[i];

                    long timespan = 0;

                    if ((!end_tp.isNewSegmentSeparator()) && (!start_tp.isNewSegmentSeparator()))
                    {
                        // Whole seconds, as in calcTrackMaxSpeed.
                        timespan = (end_tp.getTimeStamp() - start_tp.getTimeStamp()) / 1000;
                    }
                    if (timespan > 0)
                    {
                        float length = end_tp.mTrackAltLength - start_tp.mTrackAltLength;

                        avg_speed += length;
                        totaltime += timespan;
                    }
                }
            }

            if (totaltime <= 0)
            {
                return 0f;
            }

            // Total distance over total time across windows, times 36. For example, 200 m in 20 s
            // gives 360.
            return (avg_speed / totaltime) * 36;
        }

        /// <summary>
        /// Gets the Gained Altitude
        /// @return - Total Gained Altitude
        /// </summary>
        public virtual float getGainAltitudeWithOffset()
        {
            return mAltitudeGainOffset + mAltitudeGain;
        }

        /// <summary>
        /// Gets the Loss Altitude
        /// @return - Total Loss Altitude
        /// </summary>
        public virtual float getLossAltitudeWithOffset()
        {
            return mAltitudeLossOffset + mAltitudeLoss;
        }

        /// <summary>
        /// Adds Altitude and Length via temporary offset 
        /// </summary>
        public virtual void addTemporaryAltitudeLengthOffset(Coordinate c)
        {
            Coordinate last_coord = (Coordinate)mTrack.mTrackData.mPoints.lastElement();
            if (last_coord != null)
            {
                // An mPreAltitude of 0 means no reference altitude yet, so no climb is counted.
                float altitude_div = mPreAltitude != 0 ? ((c.getAltitude() - mPreAltitude)) : 0;
                // Horizontal distance only. Altitude is handled by the gain and loss offsets.
                float div = (float)c.distanceWithoutAltitude(last_coord);

                if (altitude_div > 0)
                {
                    mAltitudeGainOffset = altitude_div;
                    mAltitudeLossOffset = 0;
                }
                else
                {
                    mAltitudeLossOffset = (altitude_div) * (-1);
                    mAltitudeGainOffset = 0;
                }
                mTrackLengthOffset = div;
            }
        }

        /// <summary>
        /// Gets the length with offset.
        /// @return - The length with offset
        /// </summary>
        public virtual float getLengthWithOffset()
        {
            return mTrackLength + mTrackLengthOffset;
        }

        /// <summary>
        /// Adds the length.
        /// @param div
        /// 			- The length
        /// </summary>
        public virtual void addLength(float div)
        {
            // Adding a stored leg clears the temporary offset so that the leg is not counted
            // twice.
            mTrackLengthOffset = 0f;
            mTrackLength += div;
        }

        /// <summary>
        /// Initializes the gain loss altitude.
        /// @param alt
        /// 			- The altitude
        /// </summary>
        public virtual void initGainLossAltitude(float alt)
        {
            // Only the first non-zero altitude becomes the reference. A reading of exactly 0
            // leaves it unset.
            if (mPreAltitude == 0)
            {
                mPreAltitude = alt;
            }
        }

        /// <summary>
        /// Adds the gain loss altitude.
        /// @param alt
        /// 			- The altitude
        /// </summary>
        public virtual void addGainLossAltitude(float alt)
        {
            // The temporary offsets are dropped because this altitude is now part of the stored
            // totals.
            mAltitudeGainOffset = 0;
            mAltitudeLossOffset = 0;

            float altDiff = alt - mPreAltitude;
            mPreAltitude = alt;

            if (altDiff > 0)
            {
                mAltitudeGain += altDiff;
            }
            else
            {
                // Drops are added as positive loss. altDiff 0 falls here and adds nothing.
                mAltitudeLoss = mAltitudeLoss + ((altDiff) * (-1));
            }
        }

        /// <summary>
        /// Calculate the Track length
        /// @return - The Track length in meters
        /// </summary>
        public virtual int calcTrackLength()
        {
            double length = 0f;
            int num = mTrack.mTrackData.mPoints.size();
            object[] allElements = mTrack.mTrackData.mPoints.getAllElements();
            if (num > 1)
            {
                for (int i = 1; i < num; i++)
                {
                    TrackPoint start_tp = (TrackPoint)allElements[i - 1];
                    TrackPoint end_tp = (TrackPoint)allElements[i];
                    // Sums the distance between consecutive points, including across segment
                    // separators. The result is truncated to whole meters.
                    double div = end_tp.distance(start_tp);
                    length += div;
                }
            }
            return (int)length;
        }

        /// <summary>
        /// Calulates the Altitude of the Track
        /// @param simplify_points
        /// 			- the points to calculate on
        /// @param Length
        /// 			- the length up to which the altitude is summed
        /// @return int: Altitude of the Track
        /// </summary>
        public static int calcAltitude(VectorNS simplify_points, float Length)
        {
            float altitude = 0;
            int num = simplify_points.size();
            object[] allElements = simplify_points.getAllElements();
            if (num > 0)
            {
                Tuple2f point = (Tuple2f)allElements[0];
                float sum_div = 0;
                for (int i = 0; i < (num); i++)
                {
                    Tuple2f p = (Tuple2f)allElements[i];

                    //Calculate the Altitude
                    float altDiv = (p.y - point.y);
                    float preLength = (p.x - point.x);
                    // The segment that crosses Length is interpolated linearly and the loop stops
                    // there.
                    if (p.x >= Length)
                    {
                        if (altDiv > 0)
                        {
                            //calculate the span of the point's length and get the picture of it.
                            float calculateAltitudeFactor = altDiv / preLength;
                            preLength = Length - point.x;
                            altDiv = calculateAltitudeFactor * preLength;
                        }

                        if (altDiv > 0)
                        {
                            altitude = sum_div + altDiv;
                        }
                        else
                        {
                            // A descent on the final segment adds nothing.
                            altitude = sum_div;
                        }
                        break;
                    }
                    else if (altDiv > 0)
                    {
                        sum_div += altDiv;
                        //when the end is reached, keep the last altitude
                        if (i == (num - 1))
                        {
                            altitude = sum_div;
                        }
                    }
                    else
                    {
                        //when the end is reached, keep the last altitude
                        if (i == (num - 1))
                        {
                            altitude = sum_div;
                        }
                    }

                    point = p;
                }
                point = (Tuple2f)simplify_points.elementAt(num - 1);
            }
            return (int)altitude;
        }

        /// <summary>
        /// Gets the Track Length Pointer
        /// @param c
        /// 			- Current Coordinate
        /// @return TrackPoint
        /// </summary>
        public virtual TrackPoint getTrackLengthPoint(Coordinate c)
        {
            TrackPoint cache = null;
            // The point is cached on the Track together with its coordinate and recomputed only
            // when c differs from the cached one (hasDiv), when nothing is cached, or when the
            // cache was cleared.
            if (mTrack.mCurrentLengthTrackPoint == null || mTrack.mCurrentLengthCoordinate == null || (mTrack.mCurrentLengthCoordinate.hasDiv(c)))
            {
                cache = getLengthPoint(c);
                mTrack.mCurrentLengthTrackPoint = cache;
                mTrack.mCurrentLengthCoordinate = c;
            }
            else
            {
                cache = mTrack.mCurrentLengthTrackPoint;
            }
            return cache;
        }

        /// <summary>
        /// Gets the Track Length Point
        /// @param c
        /// 			- Current Coordinate
        /// @return TrackPoint
        /// </summary>
        public virtual TrackPoint getLengthPoint(Coordinate c)
        {
            // A direction point, when present, takes precedence over the nearest-point search.
            TrackPoint retPoint = mTrack.getDirectionPoint();

            if (retPoint != null)
            {
                return retPoint;
            }

            VectorNS point = mTrack.getSmartTrackPoints();
            int nearestTrackPoen = mTrack.getNearestDisplPoint();

            //Use for quickly searching
            if (nearestTrackPoen == -1)
            {
                nearestTrackPoen = TrackUtil.getNearestPoint(c, point);
                mTrack.mTrackData.mNearestPoint = nearestTrackPoen;
            }

            // Guards against a failed search or an index beyond the point list, in which case null
            // is returned.
            if (nearestTrackPoen != -1 && point != null && point.size() > nearestTrackPoen)
            {
                retPoint = (TrackPoint)point.elementAt(nearestTrackPoen);
            }
            return retPoint;
        }
    }
}
