using pelvabex.util;

namespace pelvabex.track
{
    /// <summary>
    /// The values of a track for the Track Info screen: length (km), climb (m) and duration, of the
    /// whole track or up to a point of it.
    /// </summary>
    public class TrackInformation : java.lang.ObjectJava
    {
        /// <summary>the values do not change once taken (an opened, finished track)</summary>
        public bool mStatic;
        public int mLength;
        public int mAltitude;
        public long mDurationSeconds;
        public Track mTrack;

        public virtual void update(Track track)
        {
            if (track == null || (mStatic && track == mTrack))
            {
                return;
            }
            mTrack = track;
            mLength = (int)track.mTrackStatistic.getTrackLength();
            mAltitude = (int)track.mTrackStatistic.mAltitudeGain;
            mDurationSeconds = track.mTrackStatistic.getTrackDurationSeconds();
        }

        /// <summary>The values from the start of the track up to point pos.</summary>
        public virtual void update(Track track, int pos)
        {
            mTrack = track;
            if (track == null || pos < 0 || pos >= track.getTrackPointCount())
            {
                mLength = 0;
                mAltitude = 0;
                mDurationSeconds = 0;
                return;
            }
            TrackPoint tp = track.getTrackPoint(pos);
            mLength = tp.mTrackAltLength;
            mAltitude = TrackStatistic.calcAltitude(track.mTrackData.mSimplifyPoints, mLength);
            long t0 = track.getTrackPoint(0).mTimeStamp;
            mDurationSeconds = t0 > 0 && tp.mTimeStamp > t0 ? tp.mTimeStamp - t0 : 0;
        }

        /// <summary>length in km with two decimals, e.g. "12.34"</summary>
        public virtual string getLength()
        {
            return (mLength / 1000) + "." + ((mLength % 1000) / 10).ToString("00");
        }

        public virtual string getDuration()
        {
            return formatSeconds(mDurationSeconds);
        }

        public static string formatSeconds(long s)
        {
            return (s / 3600).ToString("00") + ":" + (s / 60 % 60).ToString("00") + ":" + (s % 60).ToString("00");
        }

        public static string getCurrentTimeString()
        {
            System.DateTime now = System.DateTime.Now;
            return now.Hour.ToString("00") + ":" + now.Minute.ToString("00") + ":" + now.Second.ToString("00");
        }
    }
}
