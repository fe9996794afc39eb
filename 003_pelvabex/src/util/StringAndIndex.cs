/*
 * Pairs a string with an int index so both can be passed or returned together; ToString prints
 * both.
 */
using java.lang;

namespace pelvabex.util
{
    public class StringAndIndex : ObjectJava
	{
public string mString;
public int mIndex;
public StringAndIndex(string str, int idx)
{
mString = str;
mIndex = idx;
}
public override string ToString()
{
return "s=" + mString + " i=" + mIndex;
}
}

}
