// Stands in for javax.microedition.midlet.MIDlet (Java ME): the application object, and the start that a phone's launcher does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using javax.microedition.lcdui;

namespace javax.microedition.midlet
{
    public abstract class MIDlet : java.lang.ObjectJava
    {
        private static Dictionary<string, string> sNextProperties = new Dictionary<string, string>();
        private static readonly ManualResetEvent sDestroyed = new ManualResetEvent(false);

        private readonly Dictionary<string, string> mProperties;

        protected MIDlet()
        {
            mProperties = sNextProperties;
        }

        public abstract void startApp();

        public abstract void pauseApp();

        public abstract void destroyApp(bool unconditional);

        /// <summary>A property of the application's properties file, or null.</summary>
        public string getAppProperty(string key)
        {
            string v;
            return key != null && mProperties.TryGetValue(key, out v) ? v : null;
        }

        /// <summary>There is no browser or phone to hand the URL to: it is written to standard error; false (no need to exit first).</summary>
        public bool platformRequest(string url)
        {
            Console.Error.WriteLine("platformRequest: " + url);
            return false;
        }

        /// <summary>Ends run: the window closes.</summary>
        public void notifyDestroyed()
        {
            sDestroyed.Set();
        }

        /// <summary>
        /// The start: reads the application properties ("key: value" or "key=value" lines; # starts a comment)
        /// from propertiesFile (relative to the program's folder; the variable MIDLET_PROPERTIES overrides it),
        /// creates the MIDlet class, calls startApp, and returns once notifyDestroyed was called (closing the
        /// window calls destroyApp(true) and then notifyDestroyed).
        /// </summary>
        public static void run(Type midletClass, string propertiesFile)
        {
            string path = Environment.GetEnvironmentVariable("MIDLET_PROPERTIES");
            if (string.IsNullOrEmpty(path))
                path = propertiesFile;
            sNextProperties = readProperties(path);
            string name;
            if (sNextProperties.TryGetValue("MIDlet-Name", out name))
                DisplayWindow.sAppName = name;
            sDestroyed.Reset();
            var m = (MIDlet)Activator.CreateInstance(midletClass, true);
            DisplayWindow.sOnClose = () =>
            {
                DisplayWindow.safe(() => m.destroyApp(true));
                m.notifyDestroyed();
            };
            try
            {
                m.startApp();
                sDestroyed.WaitOne();
            }
            finally
            {
                DisplayWindow.shutdown();
            }
        }

        private static Dictionary<string, string> readProperties(string path)
        {
            var props = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(path))
                return props;
            if (!Path.IsPathRooted(path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            foreach (string raw in File.ReadAllLines(path, System.Text.Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#' || line[0] == '!')
                    continue;
                int colon = line.IndexOf(':'), eq = line.IndexOf('=');
                int sep = colon < 0 ? eq : eq < 0 ? colon : Math.Min(colon, eq);
                if (sep <= 0)
                    continue;
                props[line.Substring(0, sep).Trim()] = line.Substring(sep + 1).Trim();
            }
            return props;
        }
    }
}
