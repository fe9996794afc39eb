// Java's text forms of numbers and objects (Double.toString, String.valueOf), used by the java.lang replacements.
using System.Globalization;
using System.Text;

namespace java.lang
{
    internal static class JavaText
    {
        internal static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Double.toString: shortest digits that read back the same; plain between 1e-3 and 1e7, else d.dddEn.</summary>
        internal static string ofDouble(double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d) || d == 0)
                return format(d, "0");
            string r = null;
            for (int p = 15; p <= 17; p++)
            {
                r = d.ToString("E" + (p - 1), Inv);
                if (double.Parse(r, Inv) == d)
                    break;
            }
            return format(d, r);
        }

        internal static string ofFloat(float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f) || f == 0)
                return format(f, "0");
            string r = null;
            for (int p = 6; p <= 9; p++)
            {
                r = f.ToString("E" + (p - 1), Inv);
                if (float.Parse(r, Inv) == f)
                    break;
            }
            return format(f, r);
        }

        private static string format(double d, string r)
        {
            if (double.IsNaN(d)) return "NaN";
            if (double.IsPositiveInfinity(d)) return "Infinity";
            if (double.IsNegativeInfinity(d)) return "-Infinity";
            if (d == 0) return 1 / d < 0 ? "-0.0" : "0.0";
            bool neg = r.StartsWith("-", System.StringComparison.Ordinal);
            if (neg) r = r.Substring(1);
            int exp = 0;
            int e = r.IndexOfAny(new[] { 'E', 'e' });
            if (e >= 0)
            {
                exp = int.Parse(r.Substring(e + 1), NumberStyles.AllowLeadingSign, Inv);
                r = r.Substring(0, e);
            }
            int dot = r.IndexOf('.');
            string digits = dot < 0 ? r : r.Substring(0, dot) + r.Substring(dot + 1);
            int point = (dot < 0 ? r.Length : dot) + exp;
            int lead = 0;
            while (lead < digits.Length && digits[lead] == '0') lead++;
            digits = digits.Substring(lead);
            point -= lead;
            digits = digits.TrimEnd('0');
            string sign = neg ? "-" : "";
            if (digits.Length == 0) return sign + "0.0";
            double abs = System.Math.Abs(d);
            var sb = new StringBuilder(sign);
            if (abs >= 1e-3 && abs < 1e7)
            {
                if (point <= 0)
                    sb.Append("0.").Append('0', -point).Append(digits);
                else if (point >= digits.Length)
                    sb.Append(digits).Append('0', point - digits.Length).Append(".0");
                else
                    sb.Append(digits, 0, point).Append('.').Append(digits, point, digits.Length - point);
            }
            else
            {
                sb.Append(digits[0]).Append('.');
                sb.Append(digits.Length > 1 ? digits.Substring(1) : "0");
                sb.Append('E').Append((point - 1).ToString(Inv));
            }
            return sb.ToString();
        }

        /// <summary>String.valueOf(Object): "null" for null, Java's forms for boxed numbers and booleans.</summary>
        internal static string ofObject(object o)
        {
            if (o == null) return "null";
            if (o is string s) return s;
            if (o is double d) return ofDouble(d);
            if (o is float f) return ofFloat(f);
            if (o is bool b) return b ? "true" : "false";
            if (o is System.IFormattable fm) return fm.ToString(null, Inv);
            // Other objects give ToString(), not Java's toString(), so an ObjectJava subclass that
            // overrides only toString() prints without that override, unlike Java's
            // String.valueOf.
            return o.ToString();
        }
    }
}
