using pelvabex.location;

namespace pelvabex.gps
{
    /// <summary>
    /// Passes the fixes on to a listener at most as often as the interval allows: a fix is passed on
    /// when the interval time has passed or the interval distance has been covered since the last fix
    /// passed on, whichever comes first. Updates without a position (state changes) always pass.
    /// </summary>
    public class GpsInformationListenerIntervallAdapter : java.lang.ObjectJava, ILocationListener
    {
        public ILocationListener mListener;
        public int mIntervallMs;
        public int mIntervallMeters;
        public Coordinate mLastLocation;
        public long mLastTime;

        /// <param name="listener">the listener that gets the fixes</param>
        /// <param name="intervall_ms">time between two fixes in milliseconds</param>
        /// <param name="intervall_meters">distance between two fixes in metres</param>
        public GpsInformationListenerIntervallAdapter(ILocationListener listener, int intervall_ms, int intervall_meters)
        {
            mListener = listener;
            mIntervallMs = intervall_ms;
            mIntervallMeters = intervall_meters;
            mLastLocation = null;
            mLastTime = 0;
        }

        public virtual void locationUpdated(LocationProvider provider, ILocation location)
        {
            if (location == null || !location.hasLocation())
            {
                mListener.locationUpdated(provider, location);
                return;
            }
            Coordinate c = location.getLocation();
            long now = System.SystemJava.currentTimeMillis();
            lock (this)
            {
                if (mLastLocation != null && now - mLastTime < mIntervallMs && c.distance(mLastLocation) < mIntervallMeters)
                {
                    return;
                }
                mLastLocation = c.clone();
                mLastTime = now;
            }
            mListener.locationUpdated(provider, location);
        }

        public virtual int getPriority()
        {
            return mListener.getPriority();
        }
    }
}
