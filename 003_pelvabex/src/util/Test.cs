/*
 * Prints test results to the console as numbered, aligned lines ending in OK or ERR. tprint
 * reports one result through printEx and then advances the shared counter mTestCount, so the first
 * test is numbered 0. printEx wraps long text into 60-column pieces with indented continuation
 * lines, and tstartsub prints an underlined section heading.
 */
namespace pelvabex.util
{
    using System;
    using PrintStream = java.io.PrintStream;
    using String = java.lang.StringJava;

    public class Test : java.lang.ObjectJava
    {
        public const int ERR = 0;

        public const int OK = 1;

        public const int mLineLength = 60;

        static Test()
        {

        }

        public static string formatNumber(int number, int len)
        {
            // Left-pads the decimal number with spaces to len characters; 7 with len 3 becomes "
            // 7".
            return padEx(((java.lang.Integer)new java.lang.Integer(number)).ToString(), len, true, "                ");
        }

        public static void printEx(int state, int cnt, string str, int max_lenE)
        {
            // max_len is the cut point for this line; max_lenE is the full column width used for
            // padding.
            int max_len = max_lenE;
            str = global::System.StringEx.trim(str);
            string blanks = "";
            // A newline before the limit ends the line there. The rest then starts at the newline,
            // which the next call's trim removes.
            int idx = global::System.StringEx.indexOf(str, '\n', 0);
            if (idx >= 0 && idx < max_len)
            {
                max_len = idx;
            }

            int len = str.Length;
            if (len > max_len)
            {
                len = max_len;
            }

            // Blanks pad the shown text to max_lenE, so the OK or ERR column lines up even for
            // short or cut lines.
            if (len < max_lenE)
            {
                for (int ii = len; ii < max_lenE; ii++)
                {
                    blanks = blanks + " ";
                }
            }

            // cnt 0 marks the first line, which carries the counter, the text and the status;
            // later lines are indented six spaces and carry no status.
            if (cnt == 0)
            {
                ((PrintStream)global::System.SystemJava.out2).print(" ");
                ((PrintStream)global::System.SystemJava.out2).print(pelvabex.util.Test.formatNumber(pelvabex.util.Test.mTestCount, 3) + ": " + global::System.StringEx.substring(str, 0, len) + blanks);
                if (state == OK)
                {
                    ((PrintStream)global::System.SystemJava.out2).println(" " + "OK");
                }
                else
                {
                    ((PrintStream)global::System.SystemJava.out2).println(" " + "ERR");
                }
            }
            else
            {
                ((PrintStream)global::System.SystemJava.out2).println("      " + global::System.StringEx.substring(str, 0, len) + blanks);
            }

            // Text past the cut is printed by recursion with cnt + 1; 130 characters at width 60
            // give lines of 60, 60 and 10.
            if (str.Length > max_len)
            {
                pelvabex.util.Test.printEx(state, cnt + 1, global::System.StringEx.substring(str, max_len), max_lenE);
            }
        }

        /// <summary>
        /// Returns str unchanged when it already has len characters or more. Otherwise it takes the
        /// first len minus length characters of pad_str and places them before str (left) or after
        /// it.
        /// </summary>
        public static string padEx(string str, int len, bool left, string pad_str)
        {
            int rest = len - str.Length;
            if (rest > 0)
            {
                string new_str = global::System.StringEx.substring(pad_str, 0, rest);
                if (left)
                {
                    return new_str + str;
                }
                else
                {
                    return str + new_str;
                }
            }

            return str;
        }

        /// <summary>
        /// Shared by all calls; incremented after each result is printed.
        /// </summary>
        public static int mTestCount;

        public static void tprint(int result, string text)
        {
            pelvabex.util.Test.printEx(result, 0, text, mLineLength);
            pelvabex.util.Test.mTestCount++;
        }

        /// <summary>
        /// true prints as OK (1) and false as ERR (0).
        /// </summary>
        public static void tprint(bool result, string text)
        {
            if (result)
            {
                pelvabex.util.Test.printEx(1, 0, text, mLineLength);
            }
            else
            {
                pelvabex.util.Test.printEx(0, 0, text, mLineLength);
            }

            pelvabex.util.Test.mTestCount++;
        }

        /// <summary>
        /// Prints the heading and a dash line of the same length, and always returns true.
        /// </summary>
        public static bool tstartsub(string text)
        {
            ((PrintStream)global::System.SystemJava.out2).println(" " + text);
            ((PrintStream)global::System.SystemJava.out2).print(" ");
            for (int ii = 0; ii < text.Length; ii++)
            {
                ((PrintStream)global::System.SystemJava.out2).print("-");
            }

            ((PrintStream)global::System.SystemJava.out2).println("");
            return true;
        }
    }
}
