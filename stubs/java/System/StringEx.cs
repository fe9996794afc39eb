// Replaces the java.lang.String instance methods as the converter left them (static helpers taking the string),
// with Java's rules: ordinal comparison, substring(begin, end), trim of chars <= ' ', Java's hashCode.
namespace System
{
    public static class StringEx
    {
        public static int Length(string s)
        {
            return s.Length;
        }

        public static char charAt(string s, int index)
        {
            if (index < 0 || index >= s.Length)
                throw new java.lang.StringIndexOutOfBoundsException(index);
            return s[index];
        }

        /// <summary>Difference of the first differing chars, else of the lengths.</summary>
        public static int compareTo(string s, string other)
        {
            int n = Math.Min(s.Length, other.Length);
            for (int i = 0; i < n; i++)
            {
                if (s[i] != other[i])
                    return s[i] - other[i];
            }
            return s.Length - other.Length;
        }

        public static bool contains(string s, string part)
        {
            return s.IndexOf(part, StringComparison.Ordinal) >= 0;
        }

        public static bool startsWith(string s, string prefix)
        {
            return s.StartsWith(prefix, StringComparison.Ordinal);
        }

        public static bool startsWith(string s, string prefix, int offset)
        {
            if (offset < 0 || offset > s.Length - prefix.Length)
                return false;
            return string.CompareOrdinal(s, offset, prefix, 0, prefix.Length) == 0;
        }

        public static bool endsWith(string s, string suffix)
        {
            return s.EndsWith(suffix, StringComparison.Ordinal);
        }

        public static bool equalsIgnoreCase(string s, object other)
        {
            string o = other as string;
            return o != null && o.Length == s.Length && string.Equals(s, o, StringComparison.OrdinalIgnoreCase);
        }

        public static byte[] getBytes(string s)
        {
            return java.lang.Charsets.defaultCharset.GetBytes(s);
        }

        public static byte[] getBytes(string s, string charsetName)
        {
            return java.lang.Charsets.forName(charsetName).GetBytes(s);
        }

        public static int indexOf(string s, string str)
        {
            return s.IndexOf(str, StringComparison.Ordinal);
        }

        public static int indexOf(string s, char ch)
        {
            return s.IndexOf(ch);
        }

        public static int indexOf(string s, int ch)
        {
            // Unlike Java's indexOf(int), a code point above U+FFFF is cut to its low 16 bits here
            // instead of being searched for as a surrogate pair.
            return s.IndexOf((char)ch);
        }

        /// <summary>A negative fromIndex counts as 0, one past the end finds nothing, as in Java.</summary>
        public static int indexOf(string s, string str, int fromIndex)
        {
            if (fromIndex < 0) fromIndex = 0;
            if (fromIndex > s.Length) return str.Length == 0 ? s.Length : -1;
            return s.IndexOf(str, fromIndex, StringComparison.Ordinal);
        }

        public static int indexOf(string s, char ch, int fromIndex)
        {
            if (fromIndex < 0) fromIndex = 0;
            if (fromIndex >= s.Length) return -1;
            return s.IndexOf(ch, fromIndex);
        }

        public static int indexOf(string s, int ch, int fromIndex)
        {
            return indexOf(s, (char)ch, fromIndex);
        }

        public static int lastIndexOf(string s, char ch)
        {
            return s.LastIndexOf(ch);
        }

        public static int lastIndexOf(string s, int ch)
        {
            // As with indexOf(int), a supplementary code point is truncated to one char, where
            // Java would match its surrogate pair.
            return s.LastIndexOf((char)ch);
        }

        public static int lastIndexOf(string s, char ch, int fromIndex)
        {
            if (fromIndex < 0) return -1;
            if (fromIndex >= s.Length) fromIndex = s.Length - 1;
            return s.Length == 0 ? -1 : s.LastIndexOf(ch, fromIndex);
        }

        public static int lastIndexOf(string s, string str)
        {
            return s.LastIndexOf(str, StringComparison.Ordinal);
        }

        public static string replace(string s, char oldChar, char newChar)
        {
            return s.Replace(oldChar, newChar);
        }

        public static string substring(string s, int beginIndex)
        {
            if (beginIndex < 0 || beginIndex > s.Length)
                throw new java.lang.StringIndexOutOfBoundsException(beginIndex);
            return s.Substring(beginIndex);
        }

        /// <summary>Java's substring: from beginIndex up to, not including, endIndex.</summary>
        public static string substring(string s, int beginIndex, int endIndex)
        {
            if (beginIndex < 0)
                throw new java.lang.StringIndexOutOfBoundsException(beginIndex);
            if (endIndex > s.Length)
                throw new java.lang.StringIndexOutOfBoundsException(endIndex);
            if (beginIndex > endIndex)
                throw new java.lang.StringIndexOutOfBoundsException(endIndex - beginIndex);
            return s.Substring(beginIndex, endIndex - beginIndex);
        }

        public static char[] toCharArray(string s)
        {
            return s.ToCharArray();
        }

        public static string toLowerCase(string s)
        {
            // Lowers with invariant rules, where Java's toLowerCase() follows the default locale,
            // so results can differ, for example in a Turkish locale.
            return s.ToLowerInvariant();
        }

        public static string toUpperCase(string s)
        {
            // ToUpperInvariant maps each char to one char, so "ß" stays "ß" where Java gives "SS";
            // Java also follows the default locale here.
            return s.ToUpperInvariant();
        }

        /// <summary>Java's trim: drops leading and trailing chars up to ' ' (controls included), nothing else.</summary>
        public static string trim(string s)
        {
            int start = 0, end = s.Length;
            while (start < end && s[start] <= ' ') start++;
            while (end > start && s[end - 1] <= ' ') end--;
            return start == 0 && end == s.Length ? s : s.Substring(start, end - start);
        }

        /// <summary>Java's String.hashCode: s[0]*31^(n-1) + ... + s[n-1].</summary>
        public static int hashCode(string s)
        {
            int h = 0;
            foreach (char c in s)
                h = unchecked(31 * h + c);
            return h;
        }
    }
}
