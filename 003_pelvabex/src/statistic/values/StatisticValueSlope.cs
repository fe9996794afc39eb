/*
 * Computes slope as a whole number of degrees from the altitude and distance deltas of two other
 * statistic values, which it fetches from the provider on every update. The constructor logs an
 * error when its key is below the altitude key.
 */
using pelvabex.location;
using pelvabex.util;
using pelvabex.apps.common;
using pelvabex.track;
using pelvabex.statistic;

using java.lang;
using System;
namespace pelvabex.statistic.values
{
public class StatisticValueSlope : AStatisticValue
{
/// <summary>
/// Instance field that hides the static base field with the same name; the constructor assigns it.
/// </summary>
public IStatisticProvider mStatisticProvider;
public int mKeyAltitude;
public int mKeyDistance;
public double mDeltaAltitude;
public double mDeltaDistance;
public int mSlope;
public double mK;
private void initMembers()
{
mStatisticProvider = null;
mKeyAltitude = UNDEFINED;
mKeyDistance = UNDEFINED;
mDeltaAltitude = UNDEFINED_FLOAT;
mDeltaDistance = UNDEFINED_FLOAT;
mSlope = 0;
mK = UNDEFINED_FLOAT;
}

public static int KEY = -3000000;
public static string NAME = "Slope";
public static string DESCRIPTION = "Current Altitude";

public StatisticValueSlope(int _key) : base(_key, NAME, DESCRIPTION)
{
initMembers();
KEY = _key;
mStatisticProvider = StatisticProvider.getInstance();
mKeyAltitude = StatisticValueAltitude.KEY;
mKeyDistance = StatisticValueDistanceStart.KEY;
if (KEY < mKeyAltitude)
{
Log.logError("EEROR: StatisticValue has a dependence to another value but has a false position in the vector! : " + NAME);
}
}

public override void update(pelvabex.location.ILocation _location, int state)
{
// The provider's entries are cast to their concrete types, so each key must map to an instance of
// that class.
mDeltaAltitude = ((StatisticValueAltitude)
mStatisticProvider.getStatistcValue(mKeyAltitude)).
getDeltaAltitude();

mDeltaDistance = ((StatisticValueDistanceStart)
mStatisticProvider.getStatistcValue(mKeyDistance)).
getDeltaDistance();

// If either delta is unset, the previous slope stays.
if (mDeltaAltitude == UNDEFINED_FLOAT || mDeltaDistance == UNDEFINED_FLOAT)
{
return;
}

// A zero altitude change sets 0 without calling valueChanged.
if (mDeltaAltitude == 0)
{
mSlope = 0;
return;
}

mK = mDeltaAltitude / mDeltaDistance;
mSlope = (int) (MathUtil.atan(mK) * 180 / java.lang.Math.PI);
valueChanged();
}

public override string getFromatedValue()
{
return java.lang.StringJava.valueOf(mSlope);
}

public override int getIntValue()
{
return mSlope;
}

/// <summary>
/// The slope is read only through getIntValue or the text; the float is always 0.
/// </summary>
public override float getFloatValue()
{
return 0;
}
}
}
