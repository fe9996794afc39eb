/*
 * Connects the phone's JSR-179 location API to the program's LocationProvider. startImpl asks the
 * API for a provider, registers this object as its listener and keeps the provider's state in
 * mState. The API then calls locationUpdated and providerStateChanged, which update the state and
 * the last fix and pass them on to the registered listeners. Each valid fix is wrapped in
 * InternalLocation and passed to the compass evaluation and the altitude adjustment before it is
 * stored and sent. stopImpl removes the listener, so a later start gets a new provider.
 */
using System;
using pelvabex.util;
using JsrLocation = javax.microedition.location.Location;
using JsrLocationProvider = javax.microedition.location.LocationProvider;
using JsrCriteria = javax.microedition.location.Criteria;

namespace pelvabex.location
{
    /// <summary>
    /// gps provider for the phone's own gps (jsr179 location api). LocationProvider loads it by name
    /// for the type JSR179. Without such a device on the phone the provider is out of service.
    /// </summary>
    public class LocationProviderInternal : LocationProvider, javax.microedition.location.LocationListener
    {
        /// <summary>seconds between two fixes of the location api</summary>
        public const int INTERVAL_SECONDS = 1;

        /// <summary>
        /// Null while stopped, or when the location API gave no provider.
        /// </summary>
        public JsrLocationProvider mProvider;
        /// <summary>
        /// One of the provider states. The API callbacks change it and getStateImpl returns it.
        /// </summary>
        public int mState;
        /// <summary>
        /// Holds the last valid fix. Neither stopImpl nor an invalid fix clears it, so
        /// getLastKnownLocation may return an old position.
        /// </summary>
        public ILocation mLastLocation;

        public LocationProviderInternal()
        {
            mProvider = null;
            mState = OUT_OF_SERVICE;
            mLastLocation = null;
        }

        public override void startImpl(int mode)
        {
            try
            {
                JsrCriteria criteria = new JsrCriteria();
                // Cost is allowed only when the AGPS property is exactly "true". A missing
                // property (null) also gives false.
                criteria.setCostAllowed("true".Equals(PropertyManagerMe.getInstance().getProperty(PROPERTY_AGPS_ALLOWED)));
                mProvider = JsrLocationProvider.getInstance(criteria);
            }
            catch (Exception e)
            {
                Log.logErrorNoUi("LocationProviderInternal start", e);
                // Any exception from getInstance is treated as having no provider and is handled
                // just below.
                mProvider = null;
            }
            // getInstance returns null when no provider meets the criteria. Listeners are called
            // with a null location after the state change.
            if (mProvider == null)
            {
                // no gps on this phone
                mState = OUT_OF_SERVICE;
                notifyLocationListeners((ILocation)null);
                return;
            }
            mState = mProvider.getState();
            notifyLocationListeners((ILocation)null);
            // The interval is 1 second. Timeout and maximum age of -1 leave those two values to
            // the provider's defaults.
            mProvider.setLocationListener(this, INTERVAL_SECONDS, -1, -1);
        }

        public override void stopImpl()
        {
            if (mProvider != null)
            {
                // Passing null removes this listener, so no callbacks arrive after stop.
                mProvider.setLocationListener(null, -1, -1, -1);
                mProvider = null;
            }
            mState = OUT_OF_SERVICE;
        }

        public override int getStateImpl()
        {
            return mState;
        }

        public override ILocation getLastKnownLocation()
        {
            return mLastLocation;
        }

        public override void reset()
        {
        }

        /// <summary>
        /// A null or invalid fix sets TEMPORARILY_UNAVAILABLE but keeps mLastLocation.
        /// </summary>
        public virtual void locationUpdated(JsrLocationProvider provider, JsrLocation location)
        {
            if (location == null || !location.isValid())
            {
                mState = TEMPORARILY_UNAVAILABLE;
                notifyLocationListeners((ILocation)null);
                return;
            }
            mState = AVAILABLE;
            ILocation loc = new InternalLocation(location);
            // The fix passes through the compass evaluation and the altitude adjustment before it
            // becomes mLastLocation.
            Compass.evalCompass(loc);
            adjustAltitude(loc);
            mLastLocation = loc;
            notifyLocationListeners(loc);
            colorSwitch();
        }

        public virtual void providerStateChanged(JsrLocationProvider provider, int newState)
        {
            // the states of the location api have the values of this provider's states
            mState = newState;
            // Listeners are called with a null location, so they hear of the state change without
            // a new fix.
            notifyLocationListeners((ILocation)null);
        }

        public override string getSearchGpsString()
        {
            return pelvabex.lang.StringTable.mInfoNoSat;
        }

        /// <summary>a fix of the location api as the program's location</summary>
        public class InternalLocation : java.lang.ObjectJava, ILocation
        {
            public Coordinate mCoordinate;
            public long mTimeStamp;
            public float mPrecision;
            public float mPrecisionVertical;
            public float mCourse;
            public float mSpeed;
            public int mLocationMethod;

            public InternalLocation(JsrLocation location)
            {
                javax.microedition.location.QualifiedCoordinates c = location.getQualifiedCoordinates();
                float alt = c.getAltitude();
                // An unknown (NaN) altitude becomes Coordinate.NOT_SET_F, which isComplete checks
                // for.
                mCoordinate = new Coordinate(c.getLatitude(), c.getLongitude(), float.IsNaN(alt) ? Coordinate.NOT_SET_F : alt);
                mTimeStamp = location.getTimestamp();
                // values the location api does not know are -1, as in the nmea sentences
                mPrecision = orUnset(c.getHorizontalAccuracy());
                mPrecisionVertical = orUnset(c.getVerticalAccuracy());
                mCourse = orUnset(location.getCourse());
                mSpeed = orUnset(location.getSpeed());
                mLocationMethod = location.getLocationMethod();
            }

            /// <summary>
            /// For example, NaN gives -1 and 12.5 stays 12.5. A real -1 from the API looks the same
            /// as an unknown value.
            /// </summary>
            public static float orUnset(float value)
            {
                return float.IsNaN(value) ? -1f : value;
            }

            public virtual Coordinate getLocation() { return mCoordinate; }
            public virtual long getTimeStamp() { return mTimeStamp; }
            public virtual float getPrecision() { return mPrecision; }
            public virtual float getPrecisionVertical() { return mPrecisionVertical; }
            /// <summary>
            /// A fix with speed 3.2 but course -1 (unknown) is not complete, because speed, course
            /// and altitude must all be known.
            /// </summary>
            public virtual bool isComplete() { return mSpeed != -1 && mCourse != -1 && mCoordinate.getAltitude() != Coordinate.NOT_SET_F; }
            public virtual bool hasLocation() { return mCoordinate != null; }
            public virtual float getCourse() { return mCourse; }
            public virtual float getSpeed() { return mSpeed; }
            /// <summary>
            /// The API gives no quality level or satellite count here, so the quality is fixed at 1
            /// and the count is the unknown value -1.
            /// </summary>
            public virtual int getQualityLevel() { return 1; }
            public virtual int getSatelliteCount() { return -1; }
            public virtual int getLocationMethod() { return mLocationMethod; }
        }
    }
}
