/*
 * Registers with the statistic provider as soon as it is constructed. On every change notification
 * it fetches the provider's values for argument 2 and steps through them.
 */
using java.util;
using java.lang;
using pelvabex.statistic.values;
using pelvabex.location;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.statistic.helper
{
    public class TestListener : java.lang.ObjectJava, pelvabex.statistic.IStatisticListener
    {
        public TestListener()
        {
            StatisticProvider.getInstance().addListener((IStatisticListener)this);
        }

        public virtual void notifyStatisticValueChange(int reason)
        {
            object[] statistcValues = StatisticProvider.getInstance().getStatistcValues(2);
            // A null result from the provider ends the call early.
            if (statistcValues == null)
                return;
            for (int index = 0; index < statistcValues.Length; ++index)
            {
                object statisticValue = statistcValues[index];
            }
        }
    }
}
