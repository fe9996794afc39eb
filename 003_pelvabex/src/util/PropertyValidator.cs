/*
 * Abstract validator: subclasses implement validateValue and can store an explanation with
 * setLastErrorInfo for callers to read after a failed check.
 */
using java.lang;
namespace pelvabex.util
{
    public abstract class PropertyValidator : ObjectJava
	{
public string mLastErrorInfo;

public abstract bool validateValue(string value);

public virtual string getLastErrorInfo()
{
return mLastErrorInfo;
}
public virtual void setLastErrorInfo(string error_info)
{
mLastErrorInfo = error_info;
}

}
}
