/*
 * Reports the remaining distance along the opened track as the total track length minus the track
 * length at the current location; the value is invalid while no track is open.
 */
namespace pelvabex.statistic.values;

using pelvabex.track;

using pelvabex.lang;
using pelvabex.apps.common;
using pelvabex.location;


public class StatisticValueDistanceTarget : AStatisticValue {
  public static int KEY = -3000000;
  public static new string NAME = StringTable.mValueTarget_Name;
  public static new string DESCRIPTION = StringTable.mValueTarget_Desc;
  public const int SCALE = 1000;

  public Track mCurrentTrack;
  public int mNewNearestPoint;
  public int mOldNearestPoint;

  private void initMembers() {
    mCurrentTrack = null;
    mNewNearestPoint = AStatisticValue.UNDEFINED;
    mOldNearestPoint = AStatisticValue.UNDEFINED;
  }

  public StatisticValueDistanceTarget(int _key) : base(_key, NAME, DESCRIPTION, SCALE, "statistic_distance_end.png") {
    initMembers();
    // KEY is static, so each new instance replaces it for all instances.
    KEY = _key;
  }

  public override void update(ILocation _location, int state) {
    if (_location != null) {
      // A null location is ignored, leaving the previous value in place.
      update(_location.getLocation(), state);
    }
  }

  public override void update(Coordinate _location, int state) {
    mCurrentTrack = Application.getInstance().getTrack().getOpenedTrackApp();
    if (mCurrentTrack == null) {
      // With no open track, the value is marked invalid with 0 and valueChanged is skipped.
      mIsValid = INVALID;
      mUpdateValueInt = 0;
      return;
    }

    int targetitem = (int) mCurrentTrack.mTrackStatistic.getTrackLength()
                     -mCurrentTrack.mTrackStatistic.getTrackLength(_location);
    // While mUpdateValueInt still holds UNDEFINED it becomes 0 instead of the distance, so the
    // distance shows from the following update on.
    if (mUpdateValueInt != AStatisticValue.UNDEFINED) {
      mUpdateValueInt = targetitem;
    }
    else {
      mUpdateValueInt = 0;
    }

    mIsValid = VALID;

    valueChanged();
  }

  public override void reset() {
    base.reset();
  }
} // end public class StatisticValueDistanceTarget extends AStatisticValue {
