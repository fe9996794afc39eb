/*
 * Derives an average pace from the average-speed statistic. Each update divides 36000 by the
 * speed, scales the result by 100 into mUpdateValueInt and notifies listeners. getFromatedValue
 * shows the stored value as minutes and seconds. The speed source is looked up at construction,
 * and again on each update while it is still missing.
 */
using java.lang;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.statistic.values
{
    public class StatisticValuePaceAverage : AStatisticValue
    {
        public const int SCALE = 100;
        public const int WINDOWSIZE = 18000;
        public AStatisticValue mPaceValue;
        public float mCurrentGain;
        public static int KEY = -3000000;
        public static string NAME = StringTable.mValueAvgPace_Name;
        public static string DESCRIPTION = StringTable.mValueAvgPace_Desc;

        private void initMembers()
        {
            this.mPaceValue = (AStatisticValue)null;
            this.mCurrentGain = UNDEFINED_FLOAT;
        }

        public StatisticValuePaceAverage(int _key)
        : base(_key, StatisticValuePaceAverage.NAME, StatisticValuePaceAverage.DESCRIPTION, "statistic_speed_avg.png")
        {
            this.initMembers();
            // The static KEY takes the key of the most recently constructed instance.
            KEY = _key;
            if (KEY < KEY)
                Log.logErrorNoUi("ERROR: " + this.getClass().getName() + ", current Key is smaller than StatisticValuePace! " + KEY);
            this.mPaceValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueSpeedAverage.KEY);
        }

        public override void update(ILocation _location, int state)
        {
            if (this.mPaceValue == null)
            {
                this.mPaceValue = (AStatisticValue)StatisticProvider.getInstance().getStatistcValue(StatisticValueSpeedAverage.KEY);
                if (this.mPaceValue == null)
                {
                    Log.logErrorNoUi((("ERROR: " + this.getClass().getName()) + ", no StatisticValuePace instance!"));
                    return;
                }
            }
            // An invalid or non-positive speed stores 0, which formats as the unknown-value
            // string.
            if (this.mPaceValue.isValid() && this.mPaceValue.getFloatValue() > 0.0f)
            {
                // Example: a speed of 100 gives 36000 / 100 = 360, which is stored as 36000.
                this.mCurrentGain = 36000f / this.mPaceValue.getFloatValue();
                this.mUpdateValueInt = (int)(this.mCurrentGain * 100f);
            }
            else
                this.mUpdateValueInt = 0;
            this.valueChanged();
        }

        public override string getFromatedValue()
        {
            // Undoes the scale of 100 to get whole seconds. 36000 gives 360 seconds, shown as
            // "6:00", and 6500 gives 65, shown as "1:05".
            int seconds = this.mUpdateValueInt / SCALE;
            if (seconds > 0)
            {
                int rest = seconds % 60;
                string str = java.lang.StringJava.valueOf(rest);
                string text = rest < 10 ? "0" + str : str;
                return java.lang.StringJava.valueOf(seconds / 60) + ":" + text;
            }
            return UNKNOWN_VALUE_STRING;
        }

        public override int getIntValue()
        {
            return 0;
        }

        public override float getFloatValue()
        {
            return 0.0f;
        }

        public override void reset()
        {
        }
    }
}
