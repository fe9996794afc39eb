/*
 * Keeps one shared set of statistic values, where a value's index in the vector is its key. Owners
 * call start and stop, and the statistics run while at least one owner is registered. While they
 * run, the provider listens to the location provider. Each fix, and each direct update or update
 * call, goes through updateValues to every value, tagged with a state: AVAILABLE, PAUSE, INIT or
 * DIRECT_SET. Listeners are then notified through fireChange. getInstance stores the instance
 * before initValues builds the values.
 */
using pelvabex.location;
using pelvabex.statistic.helper;
using pelvabex.statistic.values;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.statistic
{
    /// <summary>
    /// Holds the live statistic values and feeds them with the fixes of the location provider while
    /// the statistics run (started by the recording of a track). The key of each value is its index
    /// in the value vector; values that read other values come after them.
    /// </summary>
    public class StatisticProvider : java.lang.ObjectJava, IStatisticProvider, ILocationListener
    {
        /// <summary>getStatistcValues criterion: the enabled values only</summary>
        public const int CRITERION_ENABLED = 1;

        public static StatisticProvider mInstance;

        /// <summary>
        /// Built once by initValues; getStatistcValue and getStatisticValuesEnabled address values
        /// by their position here.
        /// </summary>
        public VectorNS mValues = new VectorNS();
        public java.util.Vector mListeners = new java.util.Vector();
        /// <summary>
        /// Each owner appears at most once; stop ends the statistics only when this list becomes
        /// empty.
        /// </summary>
        public java.util.Vector mOwners = new java.util.Vector();
        public bool mStarted;
        public bool mPaused;
        /// <summary>
        /// Set by every updateValues call and cleared by hasNewValue.
        /// </summary>
        public bool mNewValue;
        public Track mTrack;
        public pelvabex.apps.common.ITrack mITrack;
        public IMovementType mMovementType;

        public static StatisticProvider getInstance()
        {
            if (mInstance == null)
            {
                // The instance is known before the values are made, since their constructors ask
                // for it.
                mInstance = new StatisticProvider();
                mInstance.initValues();
            }
            return mInstance;
        }

        public virtual void initValues()
        {
            StatisticGeneralSettings s = StatisticGeneralSettings.getInstance();
            // Each value receives mValues.size() before it is added, so its key equals its index:
            // speed 0, speed max 1, and so on down to compass angle 18. Inserting or reordering a
            // line shifts every later key.
            addValue(new StatisticValueSpeed(mValues.size()));
            addValue(new StatisticValueSpeedMax(mValues.size()));
            addValue(new StatisticValueSpeedAverage(mValues.size()));
            addValue(new StatisticValuePace(mValues.size()));
            addValue(new StatisticValuePaceMax(mValues.size()));
            addValue(new StatisticValuePaceAverage(mValues.size()));
            addValue(new StatisticValueAltitude(mValues.size()));
            addValue(new StatisticValueAltitudeGain(mValues.size()));
            addValue(new StatisticValueAltitudeLoss(mValues.size()));
            addValue(new StatisticValueAltitudeMin(mValues.size()));
            addValue(new StatisticValueAltitudeMax(mValues.size()));
            addValue(new StatisticValueDistanceTotal(mValues.size()));
            addValue(new StatisticValueDistanceStart(mValues.size()));
            addValue(new StatisticValueDistanceTarget(mValues.size()));
            addValue(new StatisticValueSlope(mValues.size()));
            addValue(new StatisticValueSlopeAverage(mValues.size()));
            addValue(new StatisticValueTime(mValues.size()));
            // The body values are copied from the settings at this moment, so later changes to the
            // settings do not reach this calories value.
            addValue(new StatisticValueCalories(mValues.size(), s.mPropertySex, s.mPropertyKilo, s.mPropertyAge, s.mPropertySize));
            addValue(new StatisticValueCompassAngle(mValues.size()));
        }

        public virtual void addValue(AStatisticValue v)
        {
            mValues.addElement(v);
        }

        //	-------------------------------------------------------------------------- start/stop

        /// <summary>Starts (or continues after a pause) the statistics for an owner, e.g. the recording track.</summary>
        public virtual bool start(object owner)
        {
            lock (this)
            {
                // A Track owner becomes the recording track. mTrack is not cleared on stop;
                // getRecordingTrack hides it while stopped.
                if (owner is Track)
                {
                    mTrack = (Track)owner;
                }
                if (owner != null && !mOwners.contains(owner))
                {
                    mOwners.addElement(owner);
                }
                // When already running, the values are not reset. The call returns true only when
                // it ends a pause, so a second owner joining a running, unpaused session gets
                // false.
                if (mStarted)
                {
                    bool resumed = mPaused;
                    mPaused = false;
                    return resumed;
                }
                mStarted = true;
                mPaused = false;
                // The first start clears every value before any fix arrives.
                reset();
            }
            // Registration happens outside the lock; the contains check keeps a repeated start
            // from adding the listener twice.
            try
            {
                LocationProvider lp = LocationProvider.getInstance();
                if (lp != null && !lp.containsLocationListener(this))
                {
                    lp.addLocationListener(this);
                }
            }
            catch (System.Exception e)
            {
                Log.logErrorNoUi("StatisticProvider.start", e);
            }
            fireChange(0);
            return true;
        }

        /// <summary>Stops for an owner; the statistics end when no owner is left. The values stay readable.</summary>
        public virtual void stop(object owner)
        {
            lock (this)
            {
                mOwners.removeElement(owner);
                // Stopping an owner that is not registered still removes nothing and, with other
                // owners left, returns early. When the session was never started, it also returns
                // early.
                if (mOwners.size() > 0 || !mStarted)
                {
                    return;
                }
                mStarted = false;
                mPaused = false;
            }
            try
            {
                if (LocationProvider.This != null)
                {
                    LocationProvider.This.removeLocationListener(this);
                }
            }
            catch (System.Exception e)
            {
                Log.logErrorNoUi("StatisticProvider.stop", e);
            }
            fireChange(0);
        }

        public virtual void pause()
        {
            // pause takes no lock; it only changes the state that later fixes are tagged with. A
            // later start clears it.
            mPaused = true;
            fireChange(0);
        }

        public virtual bool isStarted()
        {
            return mStarted;
        }

        public virtual Track getRecordingTrack()
        {
            return mStarted ? mTrack : null;
        }

        public virtual void setTrack(pelvabex.apps.common.ITrack _track)
        {
            mITrack = _track;
        }

        /// <summary>Resets the values that belong to the track.</summary>
        public virtual void initTrack()
        {
            for (int i = 0; i < mValues.size(); i++)
            {
                AStatisticValue v = (AStatisticValue)mValues.elementAt(i);
                // Only values of the track category are reset; all others keep their accumulated
                // state.
                if (v.getCategory() == AStatisticValue.CATEGORY_TRACK)
                {
                    v.reset();
                }
            }
        }

        public virtual void reset()
        {
            for (int i = 0; i < mValues.size(); i++)
            {
                ((AStatisticValue)mValues.elementAt(i)).reset();
            }
        }

        //	-------------------------------------------------------------------------- updates

        public virtual void locationUpdated(LocationProvider provider, ILocation location)
        {
            // Fixes are dropped while stopped; while paused they still reach the values, tagged
            // PAUSE.
            if (location == null || !mStarted)
            {
                return;
            }
            updateValues(location, mPaused ? AStatisticValue.PAUSE : AStatisticValue.AVAILABLE);
        }

        public virtual int getPriority()
        {
            return 0;
        }

        /// <summary>Feeds a fix to the values even while the statistics are not started.</summary>
        public virtual void updateInitValues(ILocation _location)
        {
            // Unlike locationUpdated, this also feeds fixes while stopped, tagged INIT.
            updateValues(_location, mStarted ? (mPaused ? AStatisticValue.PAUSE : AStatisticValue.AVAILABLE) : AStatisticValue.INIT);
        }

        public virtual void updateValues(ILocation location, int state)
        {
            updateValues(location, null, state);
        }

        public virtual void update(Coordinate coor)
        {
            // With the statistics stopped, the coordinate is tagged DIRECT_SET instead of INIT.
            updateValues(null, coor, mStarted ? (mPaused ? AStatisticValue.PAUSE : AStatisticValue.AVAILABLE) : AStatisticValue.DIRECT_SET);
        }

        /// <summary>Hands the point (coor when given, else location) to every value, then tells the listeners.</summary>
        public virtual void updateValues(ILocation location, Coordinate coor, int state)
        {
            for (int i = 0; i < mValues.size(); i++)
            {
                AStatisticValue v = (AStatisticValue)mValues.elementAt(i);
                // One failing value must not keep the others from their update.
                try
                {
                    // A given coor takes precedence; location is then ignored for every value.
                    if (coor != null)
                    {
                        v.update(coor, state);
                    }
                    else
                    {
                        v.update(location, state);
                    }
                }
                catch (System.Exception e)
                {
                    Log.logErrorNoUi("Statistic value " + v.getName(), e);
                }
            }
            // Set and announced even when some values threw during their update.
            mNewValue = true;
            fireChange(0);
        }

        //	-------------------------------------------------------------------------- listeners

        public virtual void addListener(IStatisticListener _listener)
        {
            if (_listener != null && !mListeners.contains(_listener))
            {
                mListeners.addElement(_listener);
            }
        }

        public virtual void removeListener(IStatisticListener _listener)
        {
            mListeners.removeElement(_listener);
        }

        /// <summary>reason 0: values changed, 1: the set of shown values changed</summary>
        public virtual void fireChange(int reason)
        {
            // Listeners are copied under the lock and called outside it, so a listener may add or
            // remove listeners without disturbing this loop.
            object[] listeners;
            lock (mListeners)
            {
                listeners = new object[mListeners.size()];
                mListeners.copyInto(listeners);
            }
            for (int i = 0; i < listeners.Length; i++)
            {
                try
                {
                    ((IStatisticListener)listeners[i]).notifyStatisticValueChange(reason);
                }
                catch (System.Exception e)
                {
                    // A failing listener is logged and the remaining listeners are still notified.
                    Log.logErrorNoUi("Statistic listener", e);
                }
            }
        }

        //	-------------------------------------------------------------------------- values

        public virtual AStatisticValue getStatistcValue(int _key)
        {
            // An unknown key, negative or at least 19, gives null rather than an exception.
            if (_key < 0 || _key >= mValues.size())
            {
                return null;
            }
            return (AStatisticValue)mValues.elementAt(_key);
        }

        public virtual object[] getStatistcValues(int _criterion)
        {
            java.util.Vector res = new java.util.Vector();
            for (int i = 0; i < mValues.size(); i++)
            {
                AStatisticValue v = (AStatisticValue)mValues.elementAt(i);
                // Any criterion other than CRITERION_ENABLED returns all values; criterion 0, for
                // example, returns all 19 in key order.
                if (_criterion != CRITERION_ENABLED || v.isEnabled())
                {
                    res.addElement(v);
                }
            }
            object[] arr = new object[res.size()];
            res.copyInto(arr);
            return arr;
        }

        public virtual string[] getStatistiValuesName(int _criterion)
        {
            // The names come in the same order and with the same filter as getStatistcValues.
            object[] values = getStatistcValues(_criterion);
            string[] names = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                names[i] = ((AStatisticValue)values[i]).getName();
            }
            return names;
        }

        public virtual bool[] getStatisticValuesEnabled()
        {
            // Indexed by key and covering all values, whatever their enabled state.
            bool[] res = new bool[mValues.size()];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = ((AStatisticValue)mValues.elementAt(i)).isEnabled();
            }
            return res;
        }

        public virtual int getNumberOfValue()
        {
            return mValues.size();
        }

        public virtual bool hasNewValue()
        {
            // Reading clears the flag, so of two callers after one update only the first sees
            // true.
            bool res = mNewValue;
            mNewValue = false;
            return res;
        }

        public virtual IMovementType getMovementTypeInstance()
        {
            // Created lazily on first request and then reused.
            if (mMovementType == null)
            {
                mMovementType = new MovementType();
            }
            return mMovementType;
        }
    }
}
