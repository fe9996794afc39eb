// Stand-in for the phone's GPS (JSR-179 javax.microedition.location): LocationProvider, Criteria and LocationListener; the provider reports the fixes listed in the JAVAME_GPS_FIXES file, and without that file there is no such device.
//
// File: one fix per line, "latitude longitude [altitude [speed [course [horizontal accuracy [vertical accuracy]]]]]"
// (degrees, metres, m/s, degrees, metres; separated by spaces, tabs, commas or semicolons; '.' as the decimal point).
// Empty lines, lines starting with '#' and lines that are not numbers are skipped. The fixes are reported in order,
// one per interval, stamped with the time they are reported; after the last one the provider is temporarily
// unavailable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace javax.microedition.location
{
    public class Criteria
    {
        private bool mCostAllowed = true;

        /// <summary>Whether the position may cost the user (network assistance).</summary>
        public void setCostAllowed(bool costAllowed)
        {
            mCostAllowed = costAllowed;
        }
    }

    public interface LocationListener
    {
        void locationUpdated(LocationProvider provider, Location location);
        void providerStateChanged(LocationProvider provider, int newState);
    }

    public abstract class LocationProvider
    {
        public const int AVAILABLE = 1;
        public const int TEMPORARILY_UNAVAILABLE = 2;
        public const int OUT_OF_SERVICE = 3;

        internal LocationProvider()
        {
        }

        /// <summary>The provider of the fixes file; null when there is no such file (no GPS on this phone).</summary>
        public static LocationProvider getInstance(Criteria criteria)
        {
            string file = javax.microedition.io.Settings.getGpsFixesFile();
            if (!File.Exists(file)) return null;
            return new FileLocationProvider(FileLocationProvider.readFixes(file));
        }

        public abstract int getState();

        /// <summary>
        /// Sets the one listener (null removes it). interval is the seconds between fixes (-1: the default, 1 s;
        /// 0: state changes only); timeout and maxAge are not used by this provider.
        /// </summary>
        public abstract void setLocationListener(LocationListener listener, int interval, int timeout, int maxAge);
    }

    internal class FileLocationProvider : LocationProvider
    {
        private readonly List<Location> mFixes;
        private readonly object mLock = new object();
        private int mState;
        // each listener set starts a new reporting round; an older round ends at its next step
        private int mRound;

        internal FileLocationProvider(List<Location> fixes)
        {
            mFixes = fixes;
            mState = fixes.Count > 0 ? AVAILABLE : TEMPORARILY_UNAVAILABLE;
        }

        internal static List<Location> readFixes(string file)
        {
            List<Location> fixes = new List<Location>();
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] parts = line.Split(new char[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                double[] v = new double[7];
                for (int i = 0; i < v.Length; i++) v[i] = double.NaN;
                bool ok = parts.Length >= 2 && parts.Length <= v.Length;
                for (int i = 0; ok && i < parts.Length; i++)
                {
                    ok = double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
                }
                if (!ok || v[0] < -90 || v[0] > 90 || v[1] < -180 || v[1] >= 180) continue;
                QualifiedCoordinates c = new QualifiedCoordinates(v[0], v[1], (float)v[2], (float)v[5], (float)v[6]);
                // the time is set when the fix is reported
                fixes.Add(new Location(c, (float)v[3], (float)v[4], 0, Location.MTE_SATELLITE | Location.MTY_TERMINALBASED | Location.MTA_UNASSISTED));
            }
            return fixes;
        }

        public override int getState()
        {
            lock (mLock) return mState;
        }

        public override void setLocationListener(LocationListener listener, int interval, int timeout, int maxAge)
        {
            int round;
            lock (mLock)
            {
                round = ++mRound;
                Monitor.PulseAll(mLock);
            }
            if (listener == null) return;
            int intervalMs = interval < 0 ? 1000 : interval * 1000;
            Thread t = new Thread(delegate () { report(listener, intervalMs, round); });
            t.IsBackground = true;
            t.Start();
        }

        private void report(LocationListener listener, int intervalMs, int round)
        {
            if (intervalMs == 0) return;
            foreach (Location fix in mFixes)
            {
                lock (mLock)
                {
                    if (mRound != round) return;
                }
                Location now = new Location(fix.getQualifiedCoordinates(), fix.getSpeed(), fix.getCourse(), System.SystemJava.currentTimeMillis(), fix.getLocationMethod());
                listener.locationUpdated(this, now);
                lock (mLock)
                {
                    if (mRound == round) Monitor.Wait(mLock, intervalMs);
                    if (mRound != round) return;
                }
            }
            lock (mLock)
            {
                if (mRound != round || mState == TEMPORARILY_UNAVAILABLE) return;
                mState = TEMPORARILY_UNAVAILABLE;
            }
            listener.providerStateChanged(this, TEMPORARILY_UNAVAILABLE);
        }
    }
}
