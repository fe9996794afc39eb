using pelvabex.lang;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.statistic.values
{
    /// <summary>
    /// Highest current speed since the statistics were started, in km/h (stored in tenths like
    /// StatisticValueSpeed, which must come first in the value vector).
    /// </summary>
    public class StatisticValueSpeedMax : AStatisticValue
    {
        public static int KEY = -3000000;
        public static string NAME = StringTable.mValueMaxSpeed_Name;
        public static string DESCRIPTION = StringTable.mValueMaxSpeed_Desc;
        public const int SCALE = 10;

        public AStatisticValue mSpeedValue = null;

        public StatisticValueSpeedMax(int _key) : base(_key, NAME, DESCRIPTION, SCALE, "statistic_speed_max.png")
        {
            KEY = _key;
            if (KEY < StatisticValueSpeed.KEY)
            {
                Log.logErrorNoUi(ERROR_MESSAGE1 + " : " + NAME);
            }
            mSpeedValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueSpeed.KEY);
        }

        public override void update(ILocation _location, int state)
        {
            if (mSpeedValue == null)
            {
                mSpeedValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueSpeed.KEY);
                if (mSpeedValue == null)
                {
                    return;
                }
            }
            // Only fixes of a running statistic count; a paused one keeps its maximum.
            if (state != AVAILABLE || mSpeedValue.mUpdateValueInt == UNDEFINED)
            {
                return;
            }
            int speed = mSpeedValue.mUpdateValueInt;
            if (mUpdateValueInt == UNDEFINED || speed > mUpdateValueInt)
            {
                mUpdateValueInt = speed;
            }
            mIsValid = VALID;
            valueChanged();
        }
    }
}
