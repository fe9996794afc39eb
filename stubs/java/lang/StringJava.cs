// Replaces the java.lang.String constructors and static valueOf methods as the converter left them (StringJava).
namespace java.lang
{
    public static class StringJava
    {
        public static string createString(byte[] bytes)
        {
            return Charsets.defaultCharset.GetString(bytes);
        }

        public static string createString(byte[] bytes, int offset, int length)
        {
            return Charsets.defaultCharset.GetString(bytes, offset, length);
        }

        public static string createString(byte[] bytes, string charsetName)
        {
            return Charsets.forName(charsetName).GetString(bytes);
        }

        public static string createString(byte[] bytes, int offset, int length, string charsetName)
        {
            return Charsets.forName(charsetName).GetString(bytes, offset, length);
        }

        public static string createString(char[] chars)
        {
            // A null array gives an empty string here, where Java's String(char[]) constructor
            // throws NullPointerException.
            return new string(chars);
        }

        public static string createString(char[] chars, int offset, int count)
        {
            return new string(chars, offset, count);
        }

        public static string valueOf(object obj) { return JavaText.ofObject(obj); }
        public static string valueOf(string s) { return s ?? "null"; }
        public static string valueOf(int i) { return i.ToString(JavaText.Inv); }
        public static string valueOf(long l) { return l.ToString(JavaText.Inv); }
        public static string valueOf(double d) { return JavaText.ofDouble(d); }
        public static string valueOf(float f) { return JavaText.ofFloat(f); }
        public static string valueOf(bool b) { return b ? "true" : "false"; }
        public static string valueOf(char c) { return c.ToString(); }
        /// <summary>
        /// A null array gives an empty string here, where Java's String.valueOf(char[]) throws
        /// NullPointerException.
        /// </summary>
        public static string valueOf(char[] data) { return new string(data); }
    }

    /// <summary>Java charset names to .NET encodings; the platform default is UTF-8.</summary>
    public static class Charsets
    {
        public static readonly System.Text.Encoding defaultCharset = new System.Text.UTF8Encoding(false);

        public static System.Text.Encoding forName(string name)
        {
            if (name == null)
                throw new NullPointerException();
            string n = name.Replace("_", "-").ToUpperInvariant();
            switch (n)
            {
                case "UTF-8":
                case "UTF8":
                    return defaultCharset;
                case "ISO-8859-1":
                case "ISO8859-1":
                case "LATIN1":
                case "ISO-LATIN-1":
                    return System.Text.Encoding.GetEncoding(28591);
                case "US-ASCII":
                case "ASCII":
                    return System.Text.Encoding.ASCII;
                case "UTF-16BE":
                    return new System.Text.UnicodeEncoding(true, false);
                case "UTF-16LE":
                    return new System.Text.UnicodeEncoding(false, false);
                case "UTF-16":
                    return new System.Text.UnicodeEncoding(true, true);
            }
            // An unknown name throws .NET's ArgumentException here, not Java's
            // UnsupportedCharsetException or UnsupportedEncodingException.
            return System.Text.Encoding.GetEncoding(name);
        }
    }
}
