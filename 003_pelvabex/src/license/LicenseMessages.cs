/*
 * Keeps a text log of license messages in licensemessages.txt under the application's "app"
 * directory. storeMessage appends one timestamped line beginning "MESSAGE(" through a FileIo
 * subclass. getAllMessages reads the file back, groups lines into blocks that start at such a
 * header, and renders them with <br> breaks. Failures in either direction are logged without UI,
 * and reading returns an error text instead of throwing.
 */
namespace pelvabex.license {
    using System;
    using pelvabex.apps.common;
    using pelvabex.io;
    using pelvabex.util;

    public class LicenseMessages : java.lang.ObjectJava {
        public static void storeMessage(string message) {
            try {
                String filename = LicenseMessages.getLicenseMessageFile();
                // The 515 argument is handed to the FileIo constructor as is; the text written
                // comes from the process override below.
                new MessageAppender(filename, 515, message).process();
            } catch (System.Exception e) {
                Log.logErrorNoUi("storeMessage failed! \"" + message + "\"", e);
            }
        }

        public class MessageAppender : FileIo {
            private string message;

            public MessageAppender(string p0, string message) : base(p0) {
                this.message = message;
            }

            public MessageAppender(string p0, int p1, string message) : base(p0, p1) {
                this.message = message;
            }

            public MessageAppender(string p0, int p1, int p2, string message) : base(p0, p1, p2) {
                this.message = message;
            }

            public MessageAppender(string p0, int p1, object p2, string message) : base(p0, p1, p2) {
                this.message = message;
            }

            public override void process(java.io.InputStream istream, java.io.OutputStream os, object context) {
                java.io.PrintStream ps = new java.io.PrintStream(os);
                // The "MESSAGE(" prefix is what getAllMessages looks for to find where each stored
                // message starts, so both places must use the same text.
                var msg = "MESSAGE(" + DateHelper.date2string(new java.util.Date()) + ") - " + message;
                ps.println(msg);
                ps.flush();
            }
        }

        public static string getAllMessages() {
            try {
                String filename = LicenseMessages.getLicenseMessageFile();
                if (!FileIo.exists(filename)) {
                    return "Keine Nachrichten vorhanden.";
                }
                // The vector is walked from its last element back to its first. Each line is
                // prepended to temp, so a block keeps vector order. Reaching a header line flushes
                // the block to result with an extra blank line.
                var lines = FileIo.file2LinesFromEnd(filename, -1);
                var n = lines.size();
                java.lang.StringBuffer result = new java.lang.StringBuffer();
                java.lang.StringBuffer temp = new java.lang.StringBuffer();
                for (int i = n - 1; i >= 0; i--) {
                    var line = (string) lines.elementAt(i);
                    temp.insert(0, line + "<br>\n");
                    // Example: for the vector ["MESSAGE(a) - x", "more", "MESSAGE(b) - y"], the
                    // result holds the b block first, then "MESSAGE(a) - x<br>\nmore<br>\n". Lines
                    // still in temp when the loop ends, with no header reached, are not returned.
                    if (line.StartsWith("MESSAGE(")) {
                        result.append(temp);
                        result.append("<br>\n");
                        temp = new java.lang.StringBuffer();
                    }
                }
                return result.ToString();
            } catch (System.Exception e) {
                Log.logErrorNoUi("Fehler beim lesen der Lizenz Lizenz-Nachrichten", e);
                return "Fehler beim lesen der Lizenz Lizenz-Nachrichten \"" + e.getMessage() + "\"";
            }
        }

        public static string getLicenseMessageFile() {
            var directory = Application.getInstance().getDirectory("app");
            return FileIo.combinePath(directory, "licensemessages.txt");
        }
    }
}
