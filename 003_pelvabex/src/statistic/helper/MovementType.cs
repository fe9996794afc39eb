/*
 * Classifies movement as walking, biking or driving from the mean of recent positive speed
 * readings. It registers with the statistic provider when constructed, starts as WALKING, and
 * reclassifies on every statistic change notification.
 */
using java;
using pelvabex.track;
using pelvabex.util;

namespace pelvabex.statistic.helper {

public class MovementType : java.lang.ObjectJava, IStatisticListener, IMovementType {
public const int WALKING = 1;
public const int BIKING = 2;
public const int DRIVING = 3;
public const int ERROR = 4;
public const float THRESHOLD_WALKING = 15f; 
public const float THRESHOLD_BIKING = 30f;
public const float THRESHOLD_DRIVING = 130f;
public float mUpdate;
public int mMovementType;
public IStatisticProvider mStatisticProvider;
public RingBuffer mWindowMovement;
public const int WINDOWSIZE_MOVEMENT = 30;
public pelvabex.statistic.values.StatisticValueSpeed mStatisticSpeed;
private void initMembers(){
mUpdate = 0f;
mMovementType = -1;
mStatisticProvider = null;
mWindowMovement = null;
mStatisticSpeed = null;
}
public MovementType() {
initMembers();
mStatisticProvider = StatisticProvider.getInstance();
mStatisticProvider.addListener(this);
mWindowMovement = new RingBuffer(WINDOWSIZE_MOVEMENT);
mMovementType = WALKING;
mStatisticSpeed = (pelvabex.statistic.values.StatisticValueSpeed) mStatisticProvider.getStatistcValue(pelvabex.statistic.values.StatisticValueSpeed.KEY);
if (mStatisticSpeed == null) {
Log.println("ERROR: "+getClass().getName()+", no StatisticValueSpeed available!");
}
}
public virtual  void notifyStatisticValueChange(int reason) {
mUpdate = mStatisticSpeed.getFloatValue();
// Zero or negative speeds are not recorded, so standing still leaves the window, and with it the
// classification, unchanged.
if (mUpdate > 0) {
mWindowMovement.insertElement(mUpdate);
}
mUpdate = mWindowMovement.calcMean();
// Example: a mean of 22 is not below 15 but is below 30, so the result is BIKING; a mean of 30 or
// more gives DRIVING.
if (mUpdate < THRESHOLD_WALKING) {
mMovementType = WALKING;
} else if (mUpdate < THRESHOLD_BIKING) {
mMovementType = BIKING;
} else {
mMovementType = DRIVING;
}
}
public virtual  int getMovementType() {
return mMovementType;
}
}
}
