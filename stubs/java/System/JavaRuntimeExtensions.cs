// Replaces Java members that the converted code calls on .NET types (string, Exception, double) and the raw
// Enumeration's nextElement; in the global namespace so that every file sees them.
public static class JavaRuntimeExtensions
{
    /// <summary>nextElement of a raw java.util.Enumeration: every Enumeration&lt;T&gt; of a reference type is an Enumeration&lt;object&gt;.</summary>
    public static object nextElement(this java.util.Enumeration e)
    {
        var typed = e as java.util.Enumeration<object>;
        if (typed != null)
            return typed.nextElement();
        System.Reflection.MethodInfo m = e.GetType().GetMethod("nextElement", System.Type.EmptyTypes);
        try
        {
            return m.Invoke(e, null);
        }
        catch (System.Reflection.TargetInvocationException ex)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            throw;
        }
    }

    public static string getMessage(this System.Exception e) { return System.ExceptionEx.getMessage(e); }
    public static void printStackTrace(this System.Exception e) { System.ExceptionEx.printStackTrace(e); }

    public static double doubleValue(this double d) { return d; }

    public static char charAt(this string s, int index) { return System.StringEx.charAt(s, index); }
    public static bool startsWith(this string s, string prefix) { return System.StringEx.startsWith(s, prefix); }
    public static bool endsWith(this string s, string suffix) { return System.StringEx.endsWith(s, suffix); }
    public static bool equalsIgnoreCase(this string s, object other) { return System.StringEx.equalsIgnoreCase(s, other); }
    public static byte[] getBytes(this string s) { return System.StringEx.getBytes(s); }
    public static byte[] getBytes(this string s, string charsetName) { return System.StringEx.getBytes(s, charsetName); }
    public static int hashCode(this string s) { return System.StringEx.hashCode(s); }
    public static int indexOf(this string s, string str) { return System.StringEx.indexOf(s, str); }
    public static int indexOf(this string s, char ch) { return System.StringEx.indexOf(s, ch); }
    public static int indexOf(this string s, int ch) { return System.StringEx.indexOf(s, ch); }
    public static int indexOf(this string s, char ch, int fromIndex) { return System.StringEx.indexOf(s, ch, fromIndex); }
    public static int lastIndexOf(this string s, char ch) { return System.StringEx.lastIndexOf(s, ch); }
    public static int lastIndexOf(this string s, char ch, int fromIndex) { return System.StringEx.lastIndexOf(s, ch, fromIndex); }
    public static string substring(this string s, int beginIndex) { return System.StringEx.substring(s, beginIndex); }
    public static string substring(this string s, int beginIndex, int endIndex) { return System.StringEx.substring(s, beginIndex, endIndex); }
    public static string toLowerCase(this string s) { return System.StringEx.toLowerCase(s); }
    public static string trim(this string s) { return System.StringEx.trim(s); }
}
