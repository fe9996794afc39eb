/*
 * Turns a float, a java.lang.Number or any other value that Convert can handle into a float.
 */
namespace pelvabex.location
{
    /// <summary>Java's Float.floatValue() for the values that FloatJava.valueOf gives.</summary>
    public class FloatEx : java.lang.ObjectJava
    {
        public static float floatValue(float value)
        {
            return value;
        }

        public static float floatValue(object value)
        {
            if (value is java.lang.Number)
            {
                return ((java.lang.Number)value).floatValue();
            }
            // Other values go through Convert.ToSingle with the invariant culture, so a string
            // such as "1.5" parses the same under any locale.
            return System.Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
