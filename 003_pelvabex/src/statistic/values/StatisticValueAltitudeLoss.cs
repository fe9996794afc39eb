/*
 * Accumulates altitude loss. If a track is recording or open as a spur, the track's own statistic
 * is used. Otherwise the value adds up every drop of the altitude value larger than
 * HeightThreshold. It depends on the StatisticValueAltitude instance, which it gets from the
 * provider in the constructor or later, on the first update.
 */
using pelvabex.util;
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.track;
using pelvabex.statistic;

using java.lang;

namespace pelvabex.statistic.values
{
	    public class StatisticValueAltitudeLoss : AStatisticValue
	{
public const int HeightThreshold = 10;

public AStatisticValue mAltitudeValue;
public int mNewAltitudeValue;
public int mOldAltitudeValue;
public int mAltitudeLoss;
public int mInfiniteCounter;
private void initMembers()
{
mAltitudeValue = null;
mNewAltitudeValue = UNDEFINED;
mOldAltitudeValue = UNDEFINED;
mAltitudeLoss = 0;
mInfiniteCounter = 0;
}

/// <summary>
/// Static, so each constructor overwrites it and the key of the last instance built is kept.
/// </summary>
public static int KEY = -3000000;
public static string NAME = pelvabex.lang.StringTable.mValueLosAltitude_Name;
public static string DESCRIPTION = pelvabex.lang.StringTable.mValueLosAltitude_Desc;

public StatisticValueAltitudeLoss(int _key) : base(_key, NAME, DESCRIPTION, "statistic_hohe_loss.png")
{
initMembers();
KEY = _key;
// When the key is below the altitude key, only an error is logged and the reference stays null
// until update fetches it.
if (KEY < StatisticValueAltitude.KEY)
{
Log.logErrorNoUi("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : " + NAME);
return;
}
mAltitudeValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueAltitude.KEY);
}

public override void update(pelvabex.location.ILocation _location, int state)
{
IStatisticProvider stat = StatisticProvider.getInstance();
ITrack mIT = Application.getInstance().getTrack();
// Before the provider starts and while no value is set, the loss is taken from the opened track
// and the method returns without notifying listeners.
if (!stat.isStarted() && mUpdateValueInt == UNDEFINED)
{
Track track = mIT.getOpenedTrackApp();
if (track != null)
{
mUpdateValueInt = (int)track.mTrackStatistic.mAltitudeLoss;
return;
}
}
if (mAltitudeValue == null)
{
mAltitudeValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueAltitude.KEY);
if (mAltitudeValue == null)
{
Log.logErrorNoUi("ERROR: " + this.getClass().getName() + ", no instance of StatisticValueAltitude!");
return;
}
}
if (mAltitudeValue.isValid())
{
Track track = mIT.getRecordingTrackApp();
if (track == null)
{
track = mIT.getSpurTrackApp();
}
if (track != null)
{
mAltitudeLoss = (int)track.mTrackStatistic.getLossAltitudeWithOffset();
}
else
{
mNewAltitudeValue = mAltitudeValue.getIntValue();
// Trace with old 100: a new value of 85 is below 90, so the loss grows by 15 and the baseline
// becomes 85. A new 95 is not above 95, so the baseline stays. A new 97 moves the baseline up to
// 97, and nothing is added.
if ((mOldAltitudeValue != UNDEFINED) && ((mOldAltitudeValue - HeightThreshold) > mNewAltitudeValue))
{
mAltitudeLoss += (mOldAltitudeValue - mNewAltitudeValue);
mOldAltitudeValue = mNewAltitudeValue;
}
else if ((mOldAltitudeValue == UNDEFINED) || ((mOldAltitudeValue + HeightThreshold) < mNewAltitudeValue))
{
mOldAltitudeValue = mNewAltitudeValue;
}

}
if (mAltitudeLoss != UNDEFINED)
{
mUpdateValueInt = mAltitudeLoss;
}
else
{
mUpdateValueInt = 0;
}
}
valueChanged();
}

public override void reset()
{
base.reset();
mAltitudeLoss = 0;
mInfiniteCounter = 0;
mOldAltitudeValue = UNDEFINED;
mNewAltitudeValue = UNDEFINED;
}

public override int getCategory()
{
return CATEGORY_TRACK;
}
}
}
