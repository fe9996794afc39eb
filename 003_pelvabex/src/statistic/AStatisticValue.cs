/*
 * Base for statistic values. Each subclass turns updates into a scaled integer in mUpdateValueInt,
 * and readers get it back as text, as an int, or as a float divided by mScale. The constructor
 * reads a property stored under the value's name into mInits, and updateProperty writes mInits
 * back under that name. valueChanged notifies the single registered listener only when the value
 * differs from the one last reported. While mUpdateValueInt equals UNDEFINED there is no value,
 * and the getters return a placeholder string or zero.
 */
using java.lang;

using System;

using pelvabex.util;
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.track;

namespace pelvabex.statistic
{
public abstract class AStatisticValue : ObjectJava
{
public const int CATEGORY_LIFE = 1;
public const int CATEGORY_TRACK = 2;

public const string ERROR_MESSAGE1 = "EEROR: StatisticValue has a dependence to another value but has a false position in the vector!";
public const string ERROR_MESSAGE2 = "ERROR: No key value was assigned to the StatisticValue!";
public const string ERROR_MESSAGE3 = "ERROR: Couldn't get wanted statistic value instance!";
/// <summary>
/// Sentinel for "not set", compared against mUpdateValueInt, mKey and subclass fields.
/// </summary>
public const int UNDEFINED = -3000000;
public const float UNDEFINED_FLOAT = -3000000;
public static long UNDEFINED_LONG = -3000000;

public static bool ENABLED = true;
public static bool DISABLED = false;

public static bool VALID = true;
public static bool INVALID = false;

public const int STOPPED = 0;
public const int AVAILABLE = 1;
public const int PAUSE = 2;
public const int INIT = 3;
public const int DIRECT_SET = 4;

/// <summary>
/// Returned by getFromatedValue while no value has been stored.
/// </summary>
public string UNKNOWN_VALUE_STRING = "   --:--   ";

/// <summary>
/// Shared by all instances; a subclass field with the same name hides it.
/// </summary>
public static IStatisticProvider mStatisticProvider = StatisticProvider.getInstance();

public static int mCurIndex = 0;

public bool mIsValid;
public pelvabex.util.ParameterHash mInits;
/// <summary>
/// Divisor applied on read: a stored 1234 with scale 100 reads as 12.34.
/// </summary>
public int mScale;
public int mUpdateValueInt;
public int mPreUpdateValueInt;
public string mDescription;
public string mName;
public string mShortName;
public bool mIsEnabled;
public int mKey;
public javax.microedition.lcdui.Image mIcon;
public IStatisticListener mListener;
public abstract void update(pelvabex.location.ILocation _location, int state);
private void initMembers()
{
mIsValid = false;
mScale = 1;
mUpdateValueInt = UNDEFINED;
mKey = UNDEFINED;
}

/// <summary>
/// Chains to the three-argument constructor and only then loads the icon.
/// </summary>
protected AStatisticValue(int _key, string _name, string _description,
string _icon)
: this(_key, _name, _description)
{
mIcon = pelvabex.util.Icons.getIcon(_icon);
}
protected AStatisticValue(int _key, string _name, string _descritpion, int _scale,
string _icon)
: this(_key, _name, _descritpion)
{
// This is set after the chained constructor has run initMembers, so it overrides the default of 1.
mScale = _scale;
mIcon = pelvabex.util.Icons.getIcon(_icon);
}
protected AStatisticValue(int _key, string _name, string _description)
{
initMembers();
mKey = _key;
mName = _name;
mDescription = _description;
mIsEnabled = ENABLED;
mIsValid = VALID;
// The short name is the first piece the split returns, or the full name if the split returns
// nothing.
string[] splitName = pelvabex.util.StringHelper.split(mName, 40, 99);
if (splitName.Length > 0)
{
mShortName = splitName[0];
}
else
{
mShortName = mName;
}
// A missing key is only logged, and construction continues.
if (_key == UNDEFINED)
{
Log.logErrorNoUi(ERROR_MESSAGE2 + " : " + _name);
}
try
{
// If anything in this block throws, mInits stays null, and updateProperty then fails inside its
// own try and writes nothing.
string tmp = pelvabex.util.PropertyManagerMe.getInstance().getProperty(getName());
if (tmp != null)
{
// A stored value starting with true or false is blanked in the store, but mInits is still built
// from the text already read.
if (StringEx.startsWith(tmp, "true") || StringEx.startsWith(tmp, "false"))
{
pelvabex.util.PropertyManagerMe.getInstance().setProperty(getName(), "");
}
}
mInits = new ParameterHash(tmp);
}
catch (System.Exception)
{
}
}

public virtual void update(Coordinate coordinate, int state)
{
}

public virtual void updateProperty()
{
try
{
string mInitsStr = mInits.ToString();
pelvabex.util.PropertyManagerMe.getInstance().setProperty(getName(), mInitsStr);
}
catch (System.Exception)
{
}
}

public virtual void setListener(IStatisticListener listener)
{
mListener = listener;
}
public virtual IStatisticListener getListener()
{
return mListener;
}
public virtual void valueChanged()
{
if (mListener != null)
{
// mPreUpdateValueInt starts at 0, so a first value of 0 sends no notification.
if (mUpdateValueInt != mPreUpdateValueInt)
{
mPreUpdateValueInt = mUpdateValueInt;
mListener.notifyStatisticValueChange(0);
}
}
}

/// <summary>
/// Scaled values keep at most two decimals by cutting, not rounding. For example, 12345 with scale
/// 1000 gives "12.345", which becomes "12.34". If the text has no dot, a dot is added, followed by
/// as many zeros as mScale has digits minus one: three zeros for 1000.
/// </summary>
public virtual string getFromatedValue()
{
if (mUpdateValueInt != UNDEFINED)
{
if (mScale > 1)
{
string str = java.lang.StringJava.valueOf((float) mUpdateValueInt / (float) mScale);
int idx = StringEx.indexOf(str, '.');
int count = StringEx.Length(java.lang.StringJava.valueOf(mScale)) - 1;
if (idx != -1)
{
if ((StringEx.Length(str) - idx) > 2)
{
str = StringEx.substring(str, 0, idx + 3);
}
}
else
{
str += ".";
for (int i = 0; i < count; i++)
{
str += "0";
}
}
return str;
}
else
{
return java.lang.StringJava.valueOf(mUpdateValueInt);
}
}
return UNKNOWN_VALUE_STRING;
}
public virtual int getIntValue()
{
if (mUpdateValueInt != UNDEFINED)
{
if (mScale > 1)
{
// Integer division truncates: 1299 with scale 100 gives 12.
return mUpdateValueInt / mScale;
}
else
{
return mUpdateValueInt;
}
}
// An unset value also reads as 0, so it looks the same as a real zero.
return 0;
}

public virtual float getFloatValue()
{
if (mUpdateValueInt != UNDEFINED)
{
if (mScale > 1)
{
return (float) mUpdateValueInt / (float) mScale;
}
else
{
return mUpdateValueInt;
}
}
return 0;
}

public virtual void reset()
{
// mPreUpdateValueInt is not cleared, so the next notification still compares against the last
// value reported.
mUpdateValueInt = UNDEFINED;
mIsValid = VALID;
}
public virtual string getDescription()
{
return mDescription;
}
public virtual string getName()
{
return mName;
}
public virtual string getShortName()
{
return mShortName;
}
public virtual bool isEnabled()
{
return mIsEnabled;
}
public virtual bool isValid()
{
return mIsValid;
}
public virtual int getScale()
{
return mScale;
}
public virtual int getKey()
{
return mKey;
}
public virtual javax.microedition.lcdui.Image getImage()
{
return mIcon;
}

/// <summary>
/// Returns true only when the state actually changes.
/// </summary>
public virtual bool enable(bool _state)
{
if (mIsEnabled == _state)
{
return false;
}
mIsEnabled = _state;
return true;
}

/// <summary>
/// Subclasses override this, for example to report CATEGORY_TRACK.
/// </summary>
public virtual int getCategory()
{
return CATEGORY_LIFE;
}

public override string ToString()
{
java.lang.StringBuffer _res = new java.lang.StringBuffer();
_res.append("name   :").append(mName).append("\n");
_res.append("short  :").append(mShortName).append("\n");
_res.append("desc   :").append(mDescription).append("\n");
_res.append("enabled:").append(mIsEnabled).append("\n");
return _res.ToString();
}

}

}
