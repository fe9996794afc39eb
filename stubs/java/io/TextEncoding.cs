// Part of the java.io replacement: the platform's default character encoding (UTF-8) used by
// PrintStream, InputStreamReader and OutputStreamWriter when no encoding is named.
namespace java.io
{
    internal static class TextEncoding
    {
        public static readonly System.Text.Encoding Default = new System.Text.UTF8Encoding(false);

        /// <summary>Encoding for a Java charset name; unknown names throw IOException.</summary>
        public static System.Text.Encoding forName(string name)
        {
            try
            {
                return System.Text.Encoding.GetEncoding(name);
            }
            catch (System.ArgumentException)
            {
                throw new IOException("Unsupported encoding: " + name);
            }
        }
    }
}
