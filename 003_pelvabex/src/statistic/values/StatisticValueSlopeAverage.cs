/*
 * Registers a statistic named "Absolute Slope". Its update ignores every location, and its getters
 * return fixed results: null text, 0 and 0F.
 */
using pelvabex.location;

namespace pelvabex.statistic.values
{
    using java.lang;
    using pelvabex.statistic;

public class StatisticValueSlopeAverage : AStatisticValue
{
    public static int KEY = -3000000;

    public static string NAME = "Absolute Slope";
    public static string DESCRIPTION = "The absolute slope value shows the current slope in degree";

    /// <summary>
    /// The key comes from the caller. The static KEY field is not applied here.
    /// </summary>
    public StatisticValueSlopeAverage(int _key)
        : base(_key, NAME, DESCRIPTION)
    {
    }

    public override void update(ILocation _location, int state)
    {
    }

    public override string getFromatedValue()
    {
        return null;
    }

    public override int getIntValue()
    {
        return 0;
    }

    public override float getFloatValue()
    {
        return 0F;
    }
}
}
