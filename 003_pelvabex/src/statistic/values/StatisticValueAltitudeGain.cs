/*
 * Statistic value for accumulated altitude gain, built on the altitude statistic. Before
 * statistics start, it shows the gain stored with the opened track. After that, it uses the
 * recording or spur track's gain, or, with no such track, counts climbs itself from altitude
 * readings. It then notifies listeners through valueChanged.
 */
using java;
using pelvabex.apps.common;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.statistic.values {

public class StatisticValueAltitudeGain : AStatisticValue {
public static int KEY = -3000000;
public static string NAME = StringTable.mValueGaiAltitude_Name;
public static string DESCRIPTION = StringTable.mValueGaiAltitude_Desc;
public const int HeightThreshold = 10;
public AStatisticValue mAltitudeValue;
public int mNewAltitudeValue;
public int mOldAltitudeValue;
public int mAltitudeGain;
public int mInfiniteCounter;
private void initMembers(){
mAltitudeValue = null;
mNewAltitudeValue = UNDEFINED;
mOldAltitudeValue = UNDEFINED;
mAltitudeGain = 0;
mInfiniteCounter = 0;
}
public StatisticValueAltitudeGain(int _key): base(_key, NAME, DESCRIPTION, "statistic_hohe_gain.png") {initMembers();
KEY = _key;
// A key below the altitude key is logged and the altitude lookup is skipped; update retries the
// lookup later.
if (KEY < StatisticValueAltitude.KEY) {
Log.logErrorNoUi("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : "+NAME);
return;
}
mAltitudeValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueAltitude.KEY);
}
public override  void update(pelvabex.location.ILocation _location, int state) {
IStatisticProvider theStatisticProvider = StatisticProvider.getInstance();
ITrack iTrack = Application.getInstance().getTrack();
// Runs only while mUpdateValueInt is still undefined, so the opened track's stored gain is loaded
// once.
if (!theStatisticProvider.isStarted() && mUpdateValueInt == UNDEFINED) {
pelvabex.track.Track openTrack = iTrack.getOpenedTrackApp();
if (openTrack != null) {
mUpdateValueInt = (int) openTrack.mTrackStatistic.mAltitudeGain;
return;
}
}
if (mAltitudeValue == null) {
mAltitudeValue = StatisticProvider.getInstance().getStatistcValue(StatisticValueAltitude.KEY);
if (mAltitudeValue == null) {
Log.logErrorNoUi("ERROR: "+getClass().getName()+", no instance of StatisticValueAltitude!");
return ;
}
}
if (mAltitudeValue.isValid()) {
pelvabex.track.Track track = iTrack.getRecordingTrackApp();
if (track == null) {
track = iTrack.getSpurTrackApp();
}
if (track != null) {
mAltitudeGain = (int) track.mTrackStatistic.getGainAltitudeWithOffset();
}
else {

mNewAltitudeValue = mAltitudeValue.getIntValue();
// Ten-unit hysteresis: gain counts only when altitude exceeds the reference by more than 10, and
// the reference drops only when altitude falls more than 10 below it. Example: with reference 100,
// a reading of 115 adds 15 and moves the reference to 115; 108 then does nothing; 104 moves the
// reference to 104.
if ((mOldAltitudeValue != UNDEFINED) && ((mOldAltitudeValue + HeightThreshold) < mNewAltitudeValue)) {
mAltitudeGain += (mNewAltitudeValue - mOldAltitudeValue);
mOldAltitudeValue = mNewAltitudeValue;
} else if ((mOldAltitudeValue == UNDEFINED) || ((mOldAltitudeValue - HeightThreshold) > mNewAltitudeValue)) {
mOldAltitudeValue = mNewAltitudeValue;
}
}
if (mAltitudeGain != UNDEFINED) {
mUpdateValueInt = mAltitudeGain;
} else {
mUpdateValueInt = 0;
}
}
valueChanged();

}
public override  void reset() {
base.reset();
mAltitudeGain = 0;
mInfiniteCounter = 0;
mOldAltitudeValue = UNDEFINED;
mNewAltitudeValue = UNDEFINED;
}
public override  int getCategory() {
return 2;
}
}
}
