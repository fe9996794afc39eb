using System;
using java.lang;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.track
{
    /// <summary>
    /// One point of a track: a coordinate with a time stamp (mTimeStamp in seconds, getTimeStamp in
    /// milliseconds), the cumulative track length at this point, its pixel position on the opened
    /// map and optional meta info (waypoint text, document link, commands such as a new segment).
    /// </summary>
    public class TrackPoint : Coordinate
    {
        public const string CMD_NEW_SEGMENT = "#CMDNewSegment";
        public const string DOC_PREFIX = "doc=";

        /// <summary>seconds since 1970, 0 when unknown</summary>
        public long mTimeStamp;
        public int mTrackAltLength;
        public int mPixelPosX;
        public int mPixelPosY;
        public TrackPointMetaInfo mMetaInfo;

        public TrackPoint() : base(0, 0, NOT_SET_F)
        {
        }

        /// <param name="c">position (and altitude) of the point</param>
        /// <param name="metaText">waypoint text, parts separated by ';' or null</param>
        /// <param name="trackPath">file of the track the point belongs to, or null</param>
        public TrackPoint(Coordinate c, string metaText, string trackPath) : base(0, 0, NOT_SET_F)
        {
            if (c != null)
            {
                transferValues(c);
                if (c is TrackPoint)
                {
                    TrackPoint tp = (TrackPoint)c;
                    mTimeStamp = tp.mTimeStamp;
                    mTrackAltLength = tp.mTrackAltLength;
                    mPixelPosX = tp.mPixelPosX;
                    mPixelPosY = tp.mPixelPosY;
                }
            }
            if (metaText != null)
            {
                setMetaInfoString(metaText);
                mMetaInfo.mTrackPath = trackPath;
            }
        }

        public TrackPoint(Coordinate c, string metaText, string trackPath, long timeStampSeconds) : this(c, metaText, trackPath)
        {
            mTimeStamp = timeStampSeconds;
        }

        public static TrackPoint createCommandItem(string command)
        {
            TrackPoint tp = new TrackPoint();
            tp.mMetaInfo = TrackPointMetaInfo.createCommandMetaInfo(command);
            return tp;
        }

        /// <summary>milliseconds since 1970</summary>
        public virtual long getTimeStamp()
        {
            return mTimeStamp * 1000;
        }

        /// <summary>takes milliseconds since 1970</summary>
        public virtual void setTimeStamp(long timeMillis)
        {
            mTimeStamp = timeMillis / 1000;
        }

        public virtual java.util.Date getDate()
        {
            return new java.util.Date(getTimeStamp());
        }

        /// <summary>pixel distance to another point on the opened map</summary>
        public virtual int calcDis(TrackPoint other)
        {
            long dx = mPixelPosX - other.mPixelPosX;
            long dy = mPixelPosY - other.mPixelPosY;
            return (int)System.Math.Sqrt(dx * dx + dy * dy);
        }

        public virtual void setPixelXYPos(int x, int y)
        {
            mPixelPosX = x;
            mPixelPosY = y;
        }

        public virtual bool hasMetaInfo()
        {
            return mMetaInfo != null;
        }

        public virtual TrackPointMetaInfo getMetaInfo()
        {
            return mMetaInfo;
        }

        public virtual void setMetaInfo(TrackPointMetaInfo info)
        {
            mMetaInfo = info;
        }

        public virtual void setMetaInfoString(string text)
        {
            string path = mMetaInfo != null ? mMetaInfo.mTrackPath : null;
            mMetaInfo = new TrackPointMetaInfo(StringHelper.split(text, ';', -1), 0);
            mMetaInfo.mTrackPath = path;
        }

        public virtual string getMetaInfoItem(int nr)
        {
            return mMetaInfo != null ? mMetaInfo.getItem(nr) : null;
        }

        /// <summary>The text of the point without its document link; empty without meta info.</summary>
        public virtual string getMetaInfoText()
        {
            if (mMetaInfo == null)
            {
                return "";
            }
            java.lang.StringBuffer buf = new java.lang.StringBuffer();
            for (int i = 0; i < mMetaInfo.getItemCount(); i++)
            {
                string part = mMetaInfo.getItem(i);
                if (part == null || part.StartsWith(DOC_PREFIX, StringComparison.Ordinal))
                {
                    continue;
                }
                if (buf.Length() > 0)
                {
                    buf.append(" ");
                }
                buf.append(part);
            }
            return buf.ToString();
        }

        public virtual bool hasMetaInfoDocumentUrl()
        {
            return getMetaInfoDocumentUrl() != null;
        }

        /// <summary>The document named by a "doc=" part, relative to the track's folder.</summary>
        public virtual string getMetaInfoDocumentUrl()
        {
            if (mMetaInfo != null)
            {
                for (int i = 0; i < mMetaInfo.getItemCount(); i++)
                {
                    string part = mMetaInfo.getItem(i);
                    if (part != null && part.StartsWith(DOC_PREFIX, StringComparison.Ordinal) && part.Length > DOC_PREFIX.Length)
                    {
                        return part.Substring(DOC_PREFIX.Length);
                    }
                }
            }
            return null;
        }

        public virtual bool isNewSegmentSeparator()
        {
            return mMetaInfo != null && (mMetaInfo.mFlags & TrackPointMetaInfo.FlagCommand) != 0
                && CMD_NEW_SEGMENT.Equals(mMetaInfo.getItem(0));
        }

        /// <summary>Writes the point as a line of the [points] section: lat;lon;alt;time[;meta...].</summary>
        public virtual string toLine()
        {
            java.lang.StringBuffer buf = new java.lang.StringBuffer();
            buf.append(getLatitude().ToString("R", System.Globalization.CultureInfo.InvariantCulture)).append(";");
            buf.append(getLongitude().ToString("R", System.Globalization.CultureInfo.InvariantCulture)).append(";");
            buf.append(getAltitude().ToString("R", System.Globalization.CultureInfo.InvariantCulture)).append(";");
            buf.append(mTimeStamp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (mMetaInfo != null)
            {
                buf.append(";").append(mMetaInfo.ToString());
            }
            return buf.ToString();
        }

        /// <summary>Reads a line written by toLine; returns null for an empty line.</summary>
        public static TrackPoint fromLine(string line, string trackPath)
        {
            string[] parts = StringHelper.split(line, ';', -1);
            if (parts.Length < 2)
            {
                return null;
            }
            System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
            TrackPoint tp = new TrackPoint();
            tp.setLatitude(double.Parse(parts[0], inv));
            tp.setLongitude(double.Parse(parts[1], inv));
            if (parts.Length > 2 && parts[2].Length > 0)
            {
                tp.setAltitude(float.Parse(parts[2], inv));
            }
            if (parts.Length > 3 && parts[3].Length > 0)
            {
                tp.mTimeStamp = long.Parse(parts[3], inv);
            }
            if (parts.Length > 4)
            {
                tp.mMetaInfo = TrackPointMetaInfo.create(parts, 4);
                tp.mMetaInfo.mTrackPath = trackPath;
            }
            return tp;
        }
    }
}
