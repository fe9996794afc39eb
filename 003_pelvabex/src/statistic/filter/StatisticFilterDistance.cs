/*
 * Filters incoming distance samples by rejecting jumps that are both irregular and too fast for
 * the current movement type. checkIntValue keeps the last ten samples in a ring buffer and derives
 * a speed from the sample and the time since the last accepted sample. It compares the buffer's
 * deviation and that speed against limits chosen for walking, biking or driving. A return of true
 * marks the sample as filtered, while the location and float checks never filter. Repeated
 * rejections reset the window so the filter can settle on a new level.
 */
using java.lang;
using pelvabex.location;
using pelvabex.statistic.values;
using pelvabex.util;
using pelvabex.statistic.helper;
using pelvabex.lang;

namespace pelvabex.statistic.filter
{
    public class StatisticFilterDistance : AStatisticFilter, IStatisticFilter
    {
        /// <summary>
        /// Speed limits per movement type, in the units calcSpeed produces; a sample whose speed is
        /// at or below its limit is accepted.
        /// </summary>
        public const float THRESHOLD_WALKING = 30f;
        public const float THRESHOLD_BIKING = 50f;
        public const float THRESHOLD_DRIVING = 200f;
        public const float KM_PER_HOUR = 3600f;
        /// <summary>
        /// Allowed window deviation per movement type; once more than a second has passed, it
        /// applies per whole elapsed second.
        /// </summary>
        public const int CRITERION_WALKING = 4;
        public const int CRITERION_BIKING = 8;
        public const int CRITERION_DRIVING = 36;
        /// <summary>
        /// Net rejection count at which the window is cleared and restarted from the rejected
        /// sample.
        /// </summary>
        public const int THRESHOLD_FILTERCOUNTER = 4;
        public const int WINDOWSIZE = 10;
        /// <summary>
        /// Timestamps in milliseconds. mOldTime advances only when a sample is accepted, so
        /// mDeltaTime keeps growing across consecutive rejections.
        /// </summary>
        public long mNewTime;
        public long mOldTime;
        public long mDeltaTime;
        public float mSpeed;
        public float mThreshold;
        public int mDeviationCriterion;
        public int mStandardDeviation;
        public int mFilterCounter;
        public int mMovementType;
        /// <summary>
        /// Movement type codes compared against IMovementType.getMovementType; the constructor sets
        /// them to 1, 2 and 3.
        /// </summary>
        public int mWalking;
        public int mBiking;
        public int mDriving;
        public RingBuffer mWindow;
        public IMovementType mMovementTypeInst;
        public IStatisticProvider mStatisticProvider;

        private void initMembers()
        {
            this.mNewTime = AStatisticFilter.UNDEFINED_LONG;
            this.mOldTime = AStatisticFilter.UNDEFINED_LONG;
            this.mDeltaTime = AStatisticFilter.UNDEFINED_LONG;
            this.mSpeed = AStatisticFilter.UNDEFINED_FLOAT;
            this.mThreshold = AStatisticFilter.UNDEFINED_FLOAT;
            this.mDeviationCriterion = AStatisticFilter.UNDEFINED;
            this.mStandardDeviation = AStatisticFilter.UNDEFINED;
            this.mFilterCounter = 0;
            this.mMovementType = AStatisticFilter.UNDEFINED;
            this.mWalking = AStatisticFilter.UNDEFINED;
            this.mBiking = AStatisticFilter.UNDEFINED;
            this.mDriving = AStatisticFilter.UNDEFINED;
            this.mWindow = (RingBuffer)null;
            this.mMovementTypeInst = (IMovementType)null;
            this.mStatisticProvider = (IStatisticProvider)null;
        }

        public StatisticFilterDistance()
        {
            this.initMembers();
            this.mWindow = new RingBuffer(10);
            this.mDeviationCriterion = 4;
            this.mWalking = 1;
            this.mBiking = 2;
            this.mDriving = 3;
            this.mStatisticProvider = StatisticProvider.getInstance();
        }

        public virtual bool checkLocation(Coordinate _value)
        {
            return false;
        }

        public virtual bool checkIntValue(int _value)
        {
            this.mNewTime = System.SystemJava.currentTimeMillis();
            // The first sample only seeds the window and the time base, and it is always accepted.
            if (this.mWindow.isEmpty())
            {
                this.mWindow.insertElement(_value);
                this.mOldTime = this.mNewTime;
                return false;
            }
            if (this.mMovementTypeInst == null)
            {
                // Looked up lazily on the first non-seed sample. Without an instance the sample is
                // rejected, and the lookup is tried again on the next call.
                this.mMovementTypeInst = ((StatisticProvider)StatisticProvider.getInstance()).getMovementTypeInstance();
                if (this.mMovementTypeInst == null)
                {
                    Log.println((("ERROR: " + this.getClass().getName()) + " no instance of MovementType!"));
                    return true;
                }
            }
            // An unknown movement type is only logged. The threshold and criterion of the previous
            // known type stay in force; before any known type, that means the constructor's
            // criterion of 4 and an undefined threshold.
            this.mMovementType = this.mMovementTypeInst.getMovementType();
            if (this.mMovementType == this.mWalking)
            {
                this.mThreshold = 30f;
                this.mDeviationCriterion = 4;
            }
            else if (this.mMovementType == this.mBiking)
            {
                this.mThreshold = 50f;
                this.mDeviationCriterion = 8;
            }
            else if (this.mMovementType == this.mDriving)
            {
                this.mThreshold = 200f;
                this.mDeviationCriterion = StatisticFilterDistance.CRITERION_DRIVING;
            }
            else
                Log.println(((("FILTER: UNDIFIENED " + this.getClass().getName()) + ", MovementType was = ").ToString() + (object)this.mMovementType));
            this.mDeltaTime = this.mNewTime - this.mOldTime;
            // The sample enters the window before the checks, so a rejected value still counts
            // toward later deviations.
            this.mWindow.insertElement(_value);
            this.calcSpeed(_value);
            this.mStandardDeviation = this.mWindow.calcDeviation();
            int deviationCriterion = this.mDeviationCriterion;
            // Scales the criterion by whole elapsed seconds. For walking (4) with 2500 ms since
            // the last acceptance, the limit becomes 4 * 2 = 8, while gaps up to 1000 ms keep the
            // base value.
            if (this.mDeltaTime > 1000L)
                deviationCriterion *= (int)(this.mDeltaTime / 1000L);
            // Accepts when the window is steady enough; each acceptance also moves the rejection
            // counter back toward zero.
            if (this.mStandardDeviation <= deviationCriterion)
            {
                if (this.mFilterCounter > 0)
                    --this.mFilterCounter;
                this.mOldTime = this.mNewTime;
                return false;
            }
            // A noisy window is still accepted if the implied speed is within the movement type's
            // limit.
            if ((double)this.mSpeed <= (double)this.mThreshold)
            {
                if (this.mFilterCounter > 0)
                    --this.mFilterCounter;
                this.mOldTime = this.mNewTime;
                return false;
            }
            ++this.mFilterCounter;
            // On the fourth net rejection the window is emptied and restarted from this sample. A
            // lasting change in level then becomes the new baseline instead of being filtered
            // every time.
            if (this.mFilterCounter == 4)
            {
                this.mWindow.deleteElements();
                this.mWindow.insertElement(_value);
                this.mFilterCounter = 0;
            }
            return true;
        }

        public virtual bool checkFloatValue(float _value)
        {
            return false;
        }

        public virtual void calcSpeed(int _distance)
        {
            // Speed is _distance * 3600 / elapsed milliseconds, so 10 over 1000 ms gives 36. Gaps
            // of 0 or 1 ms yield 0, which is within each of the three movement-type limits.
            if (this.mDeltaTime > 1L)
            {
                float speed = (float)(_distance * KM_PER_HOUR) / (float)this.mDeltaTime;
                this.mSpeed = speed;
            }
            else
                this.mSpeed = 0.0f;
        }
    }
}
