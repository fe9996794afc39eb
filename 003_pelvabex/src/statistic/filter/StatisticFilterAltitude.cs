/*
 * Decides whether an altitude reading is an outlier, returning true to reject it and false to
 * accept it. checkLocation first rejects readings whose altitude change per horizontal meter from
 * the last passing coordinate is 1 or more, and hands the rest to checkIntValue. That method
 * compares the value against the mean of a ten-value ring buffer, using a tolerance chosen from
 * the current movement type. When its rejection counter reaches four, it clears the buffer so a
 * real altitude change can take over.
 */
using System;
using pelvabex.util;
using pelvabex.statistic.helper;
using pelvabex.location;
using java.lang;

namespace pelvabex.statistic.filter
{
    public class StatisticFilterAltitude : AStatisticFilter, IStatisticFilter
    {
        public int mMean;
        public int mTimeDif;
        /// <summary>
        /// Rejection counter, increased by both checks and reset to 0 on an accepted value or when
        /// the window is cleared.
        /// </summary>
        public int mFilterCounter;
        public int mThreshold;
        public int mMovementType;
        /// <summary>
        /// Movement type codes, set to 1, 2 and 3 in the constructor and compared with
        /// getMovementType.
        /// </summary>
        public int mWalking;
        public int mBiking;
        public int mDriving;

        public long mNewTime;
        public long mOldTime;

        public IMovementType mMovementTypeInst;

        /// <summary>
        /// Holds the last ten values, accepted or rejected; its mean is the centre of the tolerance
        /// band.
        /// </summary>
        public RingBuffer mWindow;

        /// <summary>
        /// Last coordinate that passed the slope check; the slope of each new reading is measured
        /// against it.
        /// </summary>
        public Coordinate mOldCoordinate;

        public const int WINDOWSIZE = 10;
        public const int THRESHOLD_WALKING = 12;
        public const int THRESHOLD_BIKING = 14;
        public const int THRESHOLD_DRIVING = 20;
        public const int THRESHOLD_FILTERCOUNTER = 4;

        private void initMembers()
        {
            mMean = UNDEFINED;
            mTimeDif = UNDEFINED;
            mFilterCounter = 0;
            mThreshold = UNDEFINED;
            mMovementType = UNDEFINED;
            mWalking = UNDEFINED;
            mBiking = UNDEFINED;
            mDriving = UNDEFINED;

            mNewTime = UNDEFINED_LONG;
            mOldTime = UNDEFINED_LONG;

            mMovementTypeInst = null;
            mWindow = null;
        }

        public StatisticFilterAltitude()
        {
            initMembers();
            mWindow = new RingBuffer(WINDOWSIZE);
            mWalking = 1;
            mBiking = 2;
            mDriving = 3;
        }

        public virtual bool checkLocation(Coordinate _value){
            Coordinate _altiValue = _value;
                int newAlti = (int)_altiValue.getAltitude();

                // first value is always ok, otherwise the gui will show empty alti
                if (mOldCoordinate == null)
                {
                    mOldCoordinate = _altiValue;
                }
                // Slope example: a 5 m altitude change over 20 m of ground gives 0.25 and goes on
                // to the value check, while 30 m over 20 m gives 1.5 and is rejected without
                // moving the reference. Zero ground distance counts as slope 0.
                double distAbs = _altiValue.distanceWithoutAltitude(mOldCoordinate);
                double altiDif = MathJava.abs(newAlti - mOldCoordinate.getAltitude());
                double divi = distAbs > 0 ? altiDif / distAbs : 0;
                // if difference is less than 1m altitude change per meter, check the value
                if (divi < 1)
                {
                    mOldCoordinate = _altiValue;
                    return checkIntValue(newAlti);
                }
                else
                    mFilterCounter++;

                return true;
            
        }

        public virtual bool checkIntValue(int _value)
        {
            mNewTime = SystemJava.currentTimeMillis();
            int calcMean = mWindow.calcMeanInt();
            // first value is always ok, otherwise the gui will show empty alti
            if ((mMean == UNDEFINED) || (calcMean == 0))
            {
                mMean = _value;
                mOldTime = mNewTime;
                if (_value != -1)
                {
                    mWindow.insertElement(_value);
                }
                return false;
            }

            mMean = calcMean;
            if (mMovementTypeInst == null)
            {
                // The movement type source is looked up once and then cached. If none exists, the
                // reading is rejected and the lookup is tried again on the next call.
                mMovementTypeInst = ((StatisticProvider)StatisticProvider.getInstance()).getMovementTypeInstance();

                if (mMovementTypeInst == null)
                {
                    pelvabex.util.Log.println("ERROR: " + getClass().getName() + " no instance of MovementType!");
                    return true;
                }
            }
            mMovementType = mMovementTypeInst.getMovementType();
            if (mMovementType == mWalking)
            {
                mThreshold = THRESHOLD_WALKING;
            }
            else if (mMovementType == mBiking)
            {
                mThreshold = THRESHOLD_BIKING;
            }
            else if (mMovementType == mDriving)
            {
                mThreshold = THRESHOLD_DRIVING;
            }
            else
            {
                // Unknown movement types use the walking tolerance.
                mThreshold = THRESHOLD_WALKING;
            }

            // filter value
            if ((mMean - mThreshold < _value) && (_value < mMean + mThreshold))
            {
                mWindow.insertElement(_value);
                mFilterCounter = 0;
                return false;
            }
            else
            {
                mFilterCounter++;
                // insert new values after X counts, maybe the altitude changes this way
                if (mFilterCounter == THRESHOLD_FILTERCOUNTER)
                {
                    // When the counter reaches four, the window is emptied and the rejected value
                    // becomes its first element.
                    mWindow.deleteElements();
                    mFilterCounter = 0;
                }
                // Rejected values still enter the window, pulling the mean toward a new level that
                // persists.
                mWindow.insertElement(_value);
                return true;
            }
        }

        /// <summary>
        /// Always returns true, the same result checkIntValue gives for out-of-band values.
        /// </summary>
        public virtual bool checkFloatValue(float _value)
        {
            return true;
        }
    }
}
