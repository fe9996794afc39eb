/*
 * Maps FTP reply codes to message templates and formats complete reply text. The constructor fills
 * the inherited hashtable with keys made of PREFIX plus a code, some with a ".COMMAND" suffix for
 * command-specific text. getResponse calls getMessage, which tries the command-specific key, then
 * the plain code, then the empty string. getMessage replaces {CMD}, {ARG} and numeric {n}
 * placeholders through getParam. processNewLine then prefixes the code and turns embedded newlines
 * into the multi-line reply form, ending with CRLF.
 */
using System;
using java.lang;
using java.util;
using java.io;

namespace onyx.ftp.server
{
    /// <summary>
    /// Inherits put and get from Hashtable, so entries can still be changed after construction.
    /// </summary>
    public class FtpStatus : Hashtable
    {
        // message string prefix
        public const string PREFIX = "FtpServer.status.";

        // empty string
        public const string EMPTY = "";

        // carriage return + line feed
        public const string CRLF = "\r\n";

        // constants			
        public const string CMD = "CMD";
        public const string ARG = "ARG";

        public FtpStatus()
            : base()
        {
            // Keys are built by left-to-right string concatenation: PREFIX + 110 gives
            // "FtpServer.status.110", and PREFIX + 200 + ".CWD" gives "FtpServer.status.200.CWD".
            put(PREFIX + 110, "Restart marker reply");
            put(PREFIX + 120, "Service ready in {0} minutes");
            put(PREFIX + 125, "Data connection already open; transfer starting");
            put(PREFIX + 150, "File status okay; about to open data connection");
            // {CMD} is filled from the request's command; numbered forms such as {0} come from the
            // args array.
            put(PREFIX + 200, "Command {CMD} okay");
            put(PREFIX + 200 + ".CWD", "Directory changed to {0}");
            put(PREFIX + 200 + ".CDUP", "Directory changed to {0}");
            put(PREFIX + 202, "Command {CMD} not implemented, superfluous at this site");
            put(PREFIX + 211, "System status, or system help reply");
            // Texts with \n become multi-line replies in processNewLine.
            put(PREFIX + 211 + ".STAT", "FtpServer\nConnected to {0}\nConnected from {1}\nLogged in as {2}\nEnd of status");
            put(PREFIX + 212, "Directory status");
            put(PREFIX + 213, "File status");
            put(PREFIX + 213 + ".SIZE", "{0}");
            put(PREFIX + 213 + ".MDTM", "{0}");
            put(PREFIX + 214, "The following commands are implemented.\nABOR  APPE  CDUP  CWD   DELE  HELP  LIST  MDTM\nMKD   MODE  NLST  NOOP  PASS  PASV  PORT  PWD\nQUIT  REST  RETR  RMD   RNFR  RNTO  SITE  SIZE\nSTAT  STOR  STOU  STRU  SYST  TYPE  USER\nEnd of help");
            put(PREFIX + 214 + ".ABOR", "Syntax: ABOR");
            put(PREFIX + 214 + ".APPE", "Syntax: APPE <sp> <pathname>");
            put(PREFIX + 214 + ".CDUP", "Syntax: CDUP");
            put(PREFIX + 214 + ".CWD", "Syntax: CWD <sp> <pathname>");
            put(PREFIX + 214 + ".DELE", "Syntax: DELE <sp> <pathname>");
            put(PREFIX + 214 + ".HELP", "Syntax: HELP [<sp> <string>]");
            put(PREFIX + 214 + ".LIST", "Syntax: LIST [<sp> <pathname>]");
            put(PREFIX + 214 + ".MDTM", "Syntax: MDTM <sp> <pathname>");
            put(PREFIX + 214 + ".MKD", "Syntax: MKD <sp> <pathname>");
            put(PREFIX + 214 + ".MODE", "Syntax: MODE <sp> <mode-code>");
            put(PREFIX + 214 + ".NLST", "Syntax: NLST [<sp> <pathname>]");
            put(PREFIX + 214 + ".NOOP", "Syntax: NOOP");
            put(PREFIX + 214 + ".PASS", "Syntax: PASS <sp> <password>");
            put(PREFIX + 214 + ".PASV", "Syntax: PASV");
            put(PREFIX + 214 + ".PORT", "Syntax: PORT <sp> <host-port>");
            put(PREFIX + 214 + ".PWD", "Syntax: PWD");
            put(PREFIX + 214 + ".QUIT", "Syntax: QUIT");
            put(PREFIX + 214 + ".REST", "Syntax: REST <sp> <marker>");
            put(PREFIX + 214 + ".RETR", "Syntax: RETR <sp> <pathname>");
            put(PREFIX + 214 + ".RMD", "Syntax: RMD <sp> <pathname>");
            put(PREFIX + 214 + ".RNFR", "Syntax: RNFR <sp> <pathname>");
            put(PREFIX + 214 + ".RNTO", "Syntax: RNTO <sp> <pathname>");
            put(PREFIX + 214 + ".SITE", "Syntax: SITE <sp> <string>");
            put(PREFIX + 214 + ".STOR", "Syntax: STOR <sp> <pathname>");
            put(PREFIX + 214 + ".STOU", "Syntax: STOU");
            put(PREFIX + 214 + ".SYST", "Syntax: SYST");
            put(PREFIX + 214 + ".TYPE", "Syntax: TYPE <sp> <type-code>");
            put(PREFIX + 214 + ".USER", "Syntax: USER <sp> <username>");
            put(PREFIX + 214 + ".UNKNOWN", "Unknown command {0}");
            put(PREFIX + 215, "UNIX Type: FtpServer");
            put(PREFIX + 220, "Service ready for new user");
            put(PREFIX + 221, "Service closing control connection");
            put(PREFIX + 221 + ".QUIT", "Goodbye");
            put(PREFIX + 225, "Can't open data connection");
            put(PREFIX + 226, "Closing data connection");
            put(PREFIX + 227 + ".PASV", "Entering Passive Mode ({0})");
            put(PREFIX + 230, "User logged in, proceed");
            put(PREFIX + 250, "Requested file action okay, completed");
            put(PREFIX + 250 + ".STOU", "Requested file action okay, completed. Generated file: {0}");
            put(PREFIX + 257 + ".MKD", "\"{0}\" created");
            put(PREFIX + 257 + ".PWD", "\"{0}\" is current directory");
            put(PREFIX + 257 + ".PWD", "\"{0}\" is current directory");
            put(PREFIX + 257 + ".RMD", "\"{0}\" deleted");
            put(PREFIX + 331, "User name okay, need password for {ARG}");
            put(PREFIX + 331 + ".ANONYMOUS", "Guest login ok, send your complete e-mail address as password");
            put(PREFIX + 332, "Need account for login");
            put(PREFIX + 350, "Requested file action pending further information");
            put(PREFIX + 350 + ".REST", "Restarting at {ARG}. Send STORE or RETRIEVE to initiate transfer");
            put(PREFIX + 421, "Service not available, closing control connection");
            put(PREFIX + 425, "Can't open data connection");
            put(PREFIX + 426, "Connection closed; transfer aborted");
            put(PREFIX + 431 + ".CWD", "No such directory");
            put(PREFIX + 450, "Requested file action not taken");
            put(PREFIX + 451, "Requested action aborted. Local error in processing");
            put(PREFIX + 452, "Requested action not taken");
            put(PREFIX + 500, "Syntax error, command {CMD} unrecognized");
            put(PREFIX + 501, "Syntax error in parameters or arguments");
            put(PREFIX + 501 + ".REST", "\"{ARG}\" is not a valid argument");
            put(PREFIX + 501 + ".MLST", "\"{ARG}\" is not a valid pathname");
            put(PREFIX + 501 + ".MLSD", "\"{ARG}\" is not a valid directory");
            put(PREFIX + 502, "Command {CMD} not implemented");
            put(PREFIX + 503, "Bad sequence of commands");
            put(PREFIX + 504, "Command {CMD} not implemented for that parameter");
            put(PREFIX + 521 + ".MKD", "\"{0}\" already exists");
            put(PREFIX + 530, "Access denied");
            put(PREFIX + 532, "Need account for storing files");
            put(PREFIX + 550, "Requested action not taken");
            put(PREFIX + 550 + ".RETR", "File {ARG} unavailable");
            put(PREFIX + 550 + ".APPE", "File {ARG} unavailable");
            put(PREFIX + 550 + ".SIZE", "File {ARG} unavailable");
            put(PREFIX + 550 + ".MDTM", "File {ARG} unavailable");
            put(PREFIX + 552, "Requested file action aborted");
            put(PREFIX + 553, "Requested action not taken");
        }

        // new line message
        public virtual string processNewLine(string msg, int status)
        {
            // if no new line return the string
            if (msg.indexOf('\n') == -1)
            {
                // Single-line form, e.g. status 550 gives "550 Requested action not taken\r\n".
                return status + " " + msg + CRLF;
            }

            // new lines are present, new line chars are replaced by CRLF
            StringBuffer sb = new StringBuffer(256);
            // Multi-line form: the first line gets "code-", middle lines are copied as-is, the
            // last line gets "code ". Example: status 211 and "A\nB\nC" give "211-A\r\nB\r\n211
            // C\r\n".
            try
            {
                byte[] bytes = msg.getBytes();
                pelvabex.io.BufferedReader2 reader = new pelvabex.io.BufferedReader2(new InputStreamReader(new java.io.ByteArrayInputStream(bytes)));
                sb.append(StringJava.valueOf(status));
                sb.append('-');
                // Reads one line ahead so the loop knows which line is the last and needs the code
                // prefix.
                for (string line = reader.readLine(), nextLine = ""; line != null; line = nextLine)
                {
                    nextLine = reader.readLine();
                    if (nextLine != null)
                    {
                        sb.append(line);
                        sb.append(CRLF);
                    }
                    else
                    {
                        sb.append(StringJava.valueOf(status));
                        sb.append(' ');
                        sb.append(line);
                        sb.append(CRLF);
                    }
                }
                reader.close();
            }
            catch (IOException)
            {
            }
            // After an IOException, whatever was built so far is returned.
            return sb.ToString();
        }

        // property value by key - return null if not found
        public virtual string getProperty(string name)
        {
            // Returns null when the key is absent, which getMessage relies on for its fallbacks.
            return (string)this.get(name);
        }

        // get message
        public virtual string getMessage(int status, FtpRequest cmdLine, string[] args)
        {
            string msgStr = PREFIX + status;
            string preKey = msgStr;
            if (cmdLine != null)
            {
                // Example: status 257 with command PWD looks up "FtpServer.status.257.PWD"; status
                // 200 with NOOP finds no such key and falls back to "FtpServer.status.200".
                preKey = preKey + '.' + cmdLine.getCommand();
            }
            string msg = getProperty(preKey);
            if (msg == null)
                msg = getProperty(msgStr);

            if (msg == null)
                msg = EMPTY;
            // substitute special parameters
            int posStart = 0;
            // Both searches start at the same position, so a '}' before the first '{' or a missing
            // brace returns the template unchanged.
            int posBeg = msg.indexOf('{', posStart);
            if (posBeg == -1)
                return msg;

            int posEnd = msg.indexOf('}', posStart);
            if ((posEnd == -1) || (posBeg > posEnd))
                return msg;

            StringBuffer sb = new StringBuffer();
            sb.append(msg.substring(posStart, posBeg));
            // Each pass replaces one {...} and copies the literal text up to the next '{'. The
            // loop ends when no '{' remains or the next '}' is missing or comes first; the
            // remaining text is then appended verbatim. Example: "Command {CMD} okay" with NOOP
            // gives "Command NOOP okay".
            while (true)
            {
                string intStr = msg.substring(posBeg + 1, posEnd);
                sb.append(getParam(cmdLine, args, intStr));
                posStart = posEnd + 1;
                posBeg = msg.indexOf('{', posStart);
                if (posBeg == -1)
                {
                    sb.append(msg.substring(posStart));
                    break;
                }
                posEnd = msg.indexOf('}', posStart);
                if ((posEnd == -1) || (posBeg > posEnd))
                {
                    sb.append(msg.substring(posStart));
                    break;
                }
                sb.append(msg.substring(posStart, posBeg));
            }
            return sb.ToString();
        }

        // returns the indexed string parameter
        public virtual string getParam(FtpRequest cmdLine, string[] elms, string intStr)
        {
            // CMD and ARG resolve only when a request is given; without one they fall through to
            // the numeric path, where parsing fails and the result is empty.
            if (cmdLine != null)
            {
                if (intStr.Equals(CMD))
                {
                    return cmdLine.getCommand();
                }
                else if (intStr.Equals(ARG))
                {
                    return cmdLine.getArgument();
                }
            }

            // Numeric placeholders need args: with args {"/home"}, {0} gives "/home", while {1},
            // {-1} or a non-number give the empty string.
            if (elms == null)
            {
                return EMPTY;
            }
            else
            {
                int num = 0;
                try
                {
                    num = IntegerJava.parseInt(intStr);
                }
                catch (NumberFormatException)
                {
                    return EMPTY;
                }
                if ((num < 0) || (num >= elms.Length))
                {
                    return EMPTY;
                }
                else
                {
                    return elms[num];
                }
            }
        }

        // get formatted message - this message is followed by CRLF
        public virtual string getResponse(int status, FtpRequest cmd, string[] args)
        {
            // Example: status 257 with a PWD request and args {"/"} gives "257 \"/\" is current
            // directory\r\n".
            string msg = getMessage(status, cmd, args);
            return processNewLine(msg, status);
        }
    }
}
