/*
 * Holds the German sharp s and umlaut letters, plus a few fixed strings, as constants, and tests
 * whether a character is one of those letters.
 */
namespace pelvabex.lang {
    /// <summary>
    /// String table constants.
    /// </summary>
    public class StringTableFix : java.lang.ObjectJava {
        public const char mSs = 'ß';
        public const char mAe = 'Ä';
        public const char mae = 'ä';
        public const char mOe = 'Ö';
        public const char moe = 'ö';
        public const char mUe = 'Ü';
        public const char mue = 'ü';
        public const string mApemapProName = "ape@map Pro";
        public const string mApemapProNameShort = "ape@map Pro";
        /// <summary>
        /// Lowercase text forms of the two boolean values.
        /// </summary>
        public const string mTrue = "true";
        public const string mFalse = "false";

        /// <summary>
        /// Check if isUmlaut
        /// </summary>
        public static bool isUmlaut(char ch) {
            // Only the seven constant characters (ß and the upper and lower Ä, Ö, Ü) return true;
            // any other character, including the plain base letters, returns false.
            switch (ch) {
                case mSs: return true;
                case mAe: return true;
                case mae: return true;
                case mOe: return true;
                case moe: return true;
                case mUe: return true;
                case mue: return true;
                default: return false;
            }
        }
    }
}
