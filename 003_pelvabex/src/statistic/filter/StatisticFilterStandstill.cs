/*
 * Decides whether a value indicates standing still. Built with an int criterion, it reports true
 * for distances below that criterion; built with a float criterion, it reports true for speeds
 * below it. A check of the other kind answers true. checkStop instead reads the start distance and
 * the speed from the statistic provider. It reports a stop when the distance is unchanged since
 * the previous moving call or the speed is zero.
 */
using pelvabex.statistic.values;
using pelvabex.location;

namespace pelvabex.statistic.filter
{
    public class StatisticFilterStandstill : AStatisticFilter, IStatisticFilter
    {
        /// <summary>
        /// Values for mType: 1 makes checkIntValue compare against the criterion, and 2 does the
        /// same for checkFloatValue.
        /// </summary>
        public const int DISTANCE = 1;
        public const int SPEED = 2;
        public int mType;
        public int mIntCriterion;
        public float mFloatCirterion;
        public IStatisticProvider mStatisticProvider;
        /// <summary>
        /// Distance seen on the last call that found movement. It starts at 0, so a first checkStop
        /// with distance 0 counts as stopped.
        /// </summary>
        public int mOldDis;

        private void initMembers()
        {
            this.mType = AStatisticFilter.UNDEFINED;
            this.mIntCriterion = AStatisticFilter.UNDEFINED;
            this.mFloatCirterion = AStatisticFilter.UNDEFINED_FLOAT;
            this.mStatisticProvider = (IStatisticProvider)null;
        }

        public StatisticFilterStandstill()
        {
            this.initMembers();
            this.mStatisticProvider = StatisticProvider.getInstance();
        }

        /// <summary>
        /// Only the parameterless constructor fetches the statistic provider that checkStop reads.
        /// </summary>
        public StatisticFilterStandstill(int _criterion, int _type)
        {
            this.initMembers();
            this.mIntCriterion = _criterion;
            this.mType = _type;
        }

        public StatisticFilterStandstill(float _criterion, int _type)
        {
            this.initMembers();
            this.mFloatCirterion = _criterion;
            this.mType = _type;
        }

        public virtual bool checkLocation(Coordinate _value)
        {
            return false;
        }

        public virtual bool checkIntValue(int _value)
        {
            if (this.mType == 1)
            {
                if (_value < this.mIntCriterion)
                    return true;
                return false;
            }
            // Any type other than 1 answers true for every int value.
            return true;
        }

        public virtual bool checkFloatValue(float _value)
        {
            if (this.mType == 2)
            {
                if ((double)_value < (double)this.mFloatCirterion)
                    return true;
                return false;
            }
            return true;
        }

        public virtual bool checkStop()
        {
            int distance = this.mStatisticProvider.getStatistcValue(StatisticValueDistanceStart.KEY).getIntValue();
            int speed = this.mStatisticProvider.getStatistcValue(StatisticValueSpeed.KEY).getIntValue();
            // Reports a stop when nothing moved since the last moving call or the speed reads 0.
            // mOldDis is updated only on the moving path, so repeated calls while stopped keep
            // comparing against the same distance.
            if (distance == this.mOldDis || speed == 0)
                return true;
            this.mOldDis = distance;
            return false;
        }
    }
}
