// Stand-in for the phone's storage and devices: the environment variables that place them on this machine.
using System;
using System.IO;

namespace javax.microedition.io
{
    internal static class Settings
    {
        /// <summary>JAVAME_ROOT: the phone's storage (default: ~/javame, or ./javame without a home).</summary>
        public static string getRoot()
        {
            string root = Environment.GetEnvironmentVariable("JAVAME_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                string home = Environment.GetEnvironmentVariable("HOME");
                if (string.IsNullOrEmpty(home)) home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                if (string.IsNullOrEmpty(home)) home = Directory.GetCurrentDirectory();
                root = Path.Combine(home, "javame");
            }
            return Path.GetFullPath(root);
        }

        /// <summary>file:/// maps to JAVAME_ROOT/files; each subfolder is a file system root.
        /// An empty one gets the root "root1".</summary>
        public static string getFilesDir()
        {
            string dir = Path.Combine(getRoot(), "files");
            if (dir != mCheckedFilesDir || !Directory.Exists(dir))
            {
                if (!Directory.Exists(dir) || Directory.GetDirectories(dir).Length == 0)
                {
                    Directory.CreateDirectory(Path.Combine(dir, "root1"));
                }
                mCheckedFilesDir = dir;
            }
            return dir;
        }

        private static string mCheckedFilesDir;

        /// <summary>Record stores are files in JAVAME_ROOT/rms.</summary>
        public static string getRmsDir()
        {
            string dir = Path.Combine(getRoot(), "rms");
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>JAVAME_PROXY host:port (default 127.0.0.1:8080): where every host that is not this machine is reached.</summary>
        public static string getProxy()
        {
            string p = Environment.GetEnvironmentVariable("JAVAME_PROXY");
            return string.IsNullOrEmpty(p) ? "127.0.0.1:8080" : p;
        }

        /// <summary>JAVAME_NMEA: the NMEA file that the Bluetooth GPS and the serial port stream (default JAVAME_ROOT/gps.nmea; missing: no device).</summary>
        public static string getNmeaFile()
        {
            return get("JAVAME_NMEA", "gps.nmea");
        }

        /// <summary>JAVAME_GPS_FIXES: the fixes that the phone's own GPS reports (default JAVAME_ROOT/gps-fixes.txt; missing: no such device).</summary>
        public static string getGpsFixesFile()
        {
            return get("JAVAME_GPS_FIXES", "gps-fixes.txt");
        }

        /// <summary>JAVAME_SMS_INBOX (default JAVAME_ROOT/sms/inbox).</summary>
        public static string getSmsInbox()
        {
            string d = get("JAVAME_SMS_INBOX", Path.Combine("sms", "inbox"));
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>JAVAME_SMS_OUTBOX (default JAVAME_ROOT/sms/outbox).</summary>
        public static string getSmsOutbox()
        {
            string d = get("JAVAME_SMS_OUTBOX", Path.Combine("sms", "outbox"));
            Directory.CreateDirectory(d);
            return d;
        }

        private static string get(string name, string defaultUnderRoot)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return Path.GetFullPath(string.IsNullOrEmpty(v) ? Path.Combine(getRoot(), defaultUnderRoot) : v);
        }
    }
}
