using pelvabex.lang;
using pelvabex.location;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.statistic.values
{
    /// <summary>
    /// Average speed of the recording track (length over the recorded duration). The value is kept
    /// in tenths of km/h, as TrackStatistic gives it, so StatisticValuePaceAverage turns it into a
    /// pace with 36000 / value; the text shows km/h.
    /// </summary>
    public class StatisticValueSpeedAverage : AStatisticValue
    {
        public static int KEY = -3000000;
        public static string NAME = StringTable.mValueAvgSpeed_Name;
        public static string DESCRIPTION = StringTable.mValueAvgSpeed_Desc;

        public StatisticValueSpeedAverage(int _key) : base(_key, NAME, DESCRIPTION, "statistic_speed_avg.png")
        {
            KEY = _key;
        }

        public override void update(ILocation _location, int state)
        {
            Track track = StatisticProvider.getInstance().getRecordingTrack();
            if (track == null)
            {
                return;
            }
            mIsValid = VALID;
            mUpdateValueInt = (int)track.mTrackStatistic.getTrackSpeed(false);
            valueChanged();
        }

        public override string getFromatedValue()
        {
            if (mUpdateValueInt == UNDEFINED)
            {
                return UNKNOWN_VALUE_STRING;
            }
            return (mUpdateValueInt / 10) + "." + (System.Math.Abs(mUpdateValueInt) % 10);
        }

        public override int getCategory()
        {
            return CATEGORY_TRACK;
        }
    }
}
