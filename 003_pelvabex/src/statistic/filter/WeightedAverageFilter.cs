namespace pelvabex.statistic.filter
{
    /// <summary>
    /// Weighted moving average over the last n samples: each value enters with its weight, and the
    /// result is sum(value * weight) / sum(weight) of the samples in the window.
    /// </summary>
    public class WeightedAverageFilter : java.lang.ObjectJava
    {
        public int[] mValues;
        public int[] mWeights;
        public int mCount;
        public int mPos;

        public WeightedAverageFilter(int size)
        {
            mValues = new int[size > 0 ? size : 1];
            mWeights = new int[mValues.Length];
        }

        /// <summary>Adds a value with its weight and returns the weighted average of the window.</summary>
        public virtual int filterValue(int value, int weight)
        {
            mValues[mPos] = value;
            mWeights[mPos] = weight;
            mPos = (mPos + 1) % mValues.Length;
            if (mCount < mValues.Length)
            {
                mCount++;
            }
            long sum = 0;
            long weights = 0;
            for (int i = 0; i < mCount; i++)
            {
                sum += (long)mValues[i] * mWeights[i];
                weights += mWeights[i];
            }
            // Without any weight in the window the value passes unchanged.
            if (weights == 0)
            {
                return value;
            }
            return (int)(sum / weights);
        }

        public virtual void reset()
        {
            mCount = 0;
            mPos = 0;
        }
    }
}
