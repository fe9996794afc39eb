/*
 * Static helpers for track files and track geometry: naming and renaming track files, copying
 * points, packing altitude and distance into graph ints, and mapping section headers to type codes
 * 1 and 2. The altitude profile is built by calcAndSimplifyPoints(track, clear), which fills
 * mSimplifyPoints with distance/altitude pairs and cumulative lengths. simplifyPoints then thins
 * the profile and recomputes gain and loss, and adjustDistanceWithAltitude rescales point lengths
 * and fills mGraph. trim and filterTrackPoints prune the newest points of a track, and the static
 * buffers pixel_pos, posxy, count and removeSequenz are shared by all callers.
 */
using System;
using pelvabex.statistic.helper;
using pelvabex.util;
using pelvabex.map;
using java.lang;
using java.util;

namespace pelvabex.track
{
    public class TrackUtil : java.lang.ObjectJava
    {
        /// <summary>
        /// Scratch output for fillPixelPos, shared by every call.
        /// </summary>
        public static int[] pixel_pos = new int[2];
        /// <summary>
        /// count and removeSequenz remember the middle points trim has removed in the current run,
        /// at most 10 of them.
        /// </summary>
        public static int count = 0;
        public static int[] posxy = new int[3];

        public static TrackPoint[] removeSequenz = new TrackPoint[10];

        /// <summary>
        /// Returns the track directory with a trailing slash plus the doc property, or null when
        /// there are no properties or doc is empty.
        /// </summary>
        public static string getFullPathDocumentUrl(Track track)
        {
            if (track.getProperties() != null)
            {
                String documentFile = track.getProperties().getString("doc");
                if (documentFile != null && documentFile.Length > 0)
                {
                    return StringHelper.ensureSlashAtTheEnd(track.getDirectory()) + documentFile;
                }
            }
            return null;
        }

        public static string getDefaultTrackName()
        {
            // The reversed date string is copied into a buffer so its colons can be replaced in
            // place.
            StringBuffer date = new StringBuffer(DateHelper.date2stringReverse(new Date()));
            for (int i = 0; i < date.Length(); i++)
            {
                int c = date.charAt(i);
                if (c == ':')
                {
                    date.setCharAt(i, '_');
                }
            }
            return date.ToString();
        }

        /// <summary>
        /// Only names ending in trk with a track length above 10 are renamed. The stem runs up to
        /// the first '#', or to the last '.' when there is no '#', so an earlier detail suffix is
        /// replaced rather than repeated.
        /// </summary>
        public static void renameTrackWithDetail(Track track, bool force)
        {
            String name = track.getName();
            if (name.endsWith("trk") && track.mTrackStatistic.mTrackLength > 10)
            {
                int pos = name.indexOf('#');
                int ext = name.lastIndexOf('.');
                if (pos != -1)
                {
                    // Track is already renamed! So exit.                
                    if (force)
                    {
                        return;
                    }
                }
                if (pos == -1)
                {
                    pos = ext;
                }
                if (pos == -1)
                {
                    return;
                }
                String p = name.substring(0, pos);
                String e = name.substring(ext);
                pos = p.lastIndexOf('/');
                if (pos == -1)
                {
                    return;
                }
                // n is the bare file name after the last '/'; a name without any slash is left
                // alone.
                String n = p.substring(pos + 1);
                // Worked suffix: 12345 length, 5400 s and 230 gain give duration 90, min 30, std
                // 1, lenInM 12 and lenDm 34, so the result is '#12km34#230m#1h30' plus the
                // extension.
                int duration = (int)track.mTrackStatistic.getTrackDurationSeconds() / 60;
                int min = duration % 60;
                int std = duration / 60;
                int lenInM = (int)track.mTrackStatistic.mTrackLength / 1000;
                int lenDm = (int)track.mTrackStatistic.mTrackLength % 1000 / 10;
                String d = "#" + lenInM + "km" + lenDm + "#" + (int)track.mTrackStatistic.mAltitudeGain + "m#" + std + "h" + min + e;    
                n = n + d;
                // The file is renamed to the bare new name and the track to the full path. A
                // failing rename is swallowed and leaves the track name unchanged.
                try
                {
                    pelvabex.io.FileIo.rename(name, n);
                    track.setName(p + d);
                }
                catch (System.Exception)
                {
                }
            }
        }

        public static void transferPoints(Track src, Track dst)
        {
            // The source lock is held for the whole copy and released in finally, also when
            // addTrackPoint throws; the exception is rethrown.
            src.waitForlock();
            try
            {
                VectorNS vn = src.getTrackPoints();
                object[] elementAt = vn.getAllElements();
                int size = vn.size();
                for (int i = 0; i < size; i++)
                {
                   dst.addTrackPoint((TrackPoint)elementAt[i]);
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                src.releaseLock();
            }
        }

        /// <summary>
        /// Packs altitude into bits 17 and up, and length divided by 4 into the low 17 bits.
        /// Example: length 1002 and altitude 300 give 300 &lt;&lt; 17 | 250; toLen returns 1000 and
        /// toAlt returns 300. Lengths keep steps of 4 up to 524284, and altitudes fit in the
        /// remaining 15 signed bits.
        /// </summary>
        public static int toInt(float len, float alt)
        {
            return (int)alt << 17 | ((int)len / 4 & ((1 << 17) - 1));
        }

        /// <summary>
        /// The arithmetic shift restores the altitude including its sign, since the length bits lie
        /// entirely below bit 17.
        /// </summary>
        public static int toAlt(int alt_len)
        {
            return alt_len >> 17;
        }

        /// <summary>
        /// Restores the length in steps of 4; the remainder dropped by toInt stays lost.
        /// </summary>
        public static int toLen(int alt_len)
        {
            return (alt_len & ((1 << 17) - 1)) << 2;
        }

        /// <summary>
        /// Only section types 1 and 2 are valid; any other value throws WmException with the type
        /// as text.
        /// </summary>
        public static void checkType(int type)
        {
            if (type == 1)
            {
                return;
            }
            if (type == 2)
            {
                return;
            }
            throw new pelvabex.util.WmException(pelvabex.lang.StringTable.mError_0085, type.ToString());
        }

        /// <summary>
        /// Header lines starting with [track map to 2 and lines starting with [points map to 1; any
        /// other line throws.
        /// </summary>
        public static int str2sectiontype(string line)
        {
            if (line.startsWith("[track"))
            {
                return 2;
            }
            if (line.startsWith("[points"))
            {
                return 1;
            }
            throw new java.lang.RuntimeException(pelvabex.util.StringHelper.replaceVariables(pelvabex.lang.StringTable.mError_0089, new String[] { line }));
        }

        /// <summary>
        /// Inverse of str2sectiontype; unknown codes throw IllegalArgumentException.
        /// </summary>
        public static string sectiontype2str(int type)
        {
            switch (type)
            {
                case 2: return "[track]";
                case 1: return "[points]";
                default: throw new java.lang.IllegalArgumentException(pelvabex.util.StringHelper.replaceVariables(pelvabex.lang.StringTable.mError_0090, new String[] { type.ToString() }));
            }
        }

        /// <summary>
        /// Projects the point through the map descriptor into the shared pixel_pos buffer and
        /// copies the result into the point. A null point or descriptor leaves the point untouched.
        /// </summary>
        public static void fillPixelPos(TrackPoint tp, pelvabex.map.MapDescriptor desc)
        {
            if (desc != null && tp != null)
            {
                desc.toXyPoint(tp, pixel_pos, 10);
                tp.mPixelPosX = pixel_pos[0];
                tp.mPixelPosY = pixel_pos[1];
            }
        }

        /// <summary>
        /// Walks the simplified profile from its second entry. For each profile point, it advances
        /// through the original points to the first one whose mTrackAltLength reaches the profile
        /// point's distance. It then rescales the lengths of the original points since the previous
        /// match, relative to the first of them, by a factor from point.Length(lastPoint) (1 at
        /// distance 0), and shifts them by the growth accumulated so far.
        /// </summary>
        public static void adjustDistanceWithAltitude(Track track, bool hasNoTrackInfo)
        {
            Tuple2f point = null;
            TrackPoint tp = null;
            VectorNS orgPoints = track.getTrackPoints();
            VectorNS simpPoints = track.mTrackData.mSimplifyPoints;

            int startIndex = 0;
            int endIndex = 0;

            int orgSize = orgPoints.size();
            int simpSize = simpPoints.size();
            int graphSize = 0;
            if (simpSize > 1 && orgSize > 1)
            {
                object[] vpElements = orgPoints.getAllElements();
                object[] spElements = simpPoints.getAllElements();

                int i = 0;
                int j = 0;
                float offSet = 0;

                tp = (TrackPoint)vpElements[i];
                Tuple2f lastPoint = new Tuple2f(tp.mTrackAltLength, tp.getAltitude());

                for (int k = 1; k < simpSize; k++)
                {
                    point = (Tuple2f)spElements[k];

                    // i continues where the previous profile point stopped, and each match starts
                    // the next range after endIndex, so every original point is rescaled at most
                    // once.
                    for (; i < orgSize; i++)
                    {
                        tp = (TrackPoint)vpElements[i];
                        if ((int)point.x <= tp.mTrackAltLength)
                        {
                            float factor = point.x > 0 ? point.Length(lastPoint) : 1;
                            lastPoint = point;
                            endIndex = i;
                            tp = (TrackPoint)vpElements[startIndex];
                            float s = tp.mTrackAltLength;
                            float lastNewLength = 0;
                            for (int l = startIndex; l <= endIndex && l < orgSize; l++)
                            {
                                tp = (TrackPoint)vpElements[l];
                                float tmpLen = (tp.mTrackAltLength - s) * factor;
                                float oldLen = tp.mTrackAltLength;
                                float newlen = s + tmpLen;
                                lastNewLength = newlen - oldLen;
                                tp.mTrackAltLength = (int)newlen;
                                tp.mTrackAltLength += (int)offSet;
                                int alt = (int)tp.getAltitude();
                                alt = alt < 0 ? 0 : alt;

                                // For tracks without stored graph info, an entry is added whenever
                                // the altitude differs by 5 or more from the last recorded one and
                                // the length has grown. Otherwise, only a single entry at length 0
                                // is added to an empty graph. Negative altitudes are clamped to 0
                                // and never recorded.
                                if (hasNoTrackInfo && tp.mTrackAltLength != 0 && alt > 0)
                                {
                                    // Add point with graph information....
                                    if (MathUtil.absInt(alt - j) >= 5 && graphSize < tp.mTrackAltLength)
                                    {
                                        graphSize = tp.mTrackAltLength;
                                        j = alt;
                                        track.mGraph.addElement(new java.lang.Integer(TrackUtil.toInt(graphSize, alt)));
                                    }
                                }
                                else
                                {
                                    if (tp.mTrackAltLength == 0 && track.mGraph.size() == 0 && alt > 0)
                                    {
                                        track.mGraph.addElement(new java.lang.Integer(TrackUtil.toInt(tp.mTrackAltLength, alt)));
                                    }
                                }
                            }

                            // The length change of the segment's last point becomes an offset for
                            // every later segment, which keeps lengths cumulative.
                            offSet += lastNewLength;
                            startIndex = endIndex + 1;
                            i++;
                            break;
                        }
                    }
                }
                // The track length becomes the rescaled length of the last point reached, and
                // graph-building runs end with an entry at that length.
                if (tp != null)
                {
                    track.mTrackStatistic.mTrackLength = tp.mTrackAltLength;
                    if (hasNoTrackInfo)
                    {
                        track.mGraph.addElement(new java.lang.Integer(TrackUtil.toInt(track.mTrackStatistic.mTrackLength, tp.getAltitude())));
                    }
                }
            }
        }

        /// <summary>
        /// Simplifies the existing profile, then rescales lengths and builds the graph.
        /// </summary>
        public static void calcAndSimplifyPoints(Track track)
        {
            simplifyPoints(track);
            adjustDistanceWithAltitude(track, true);
        }

        /// <summary>
        /// Returns the cached profile unless clear is set or the profile is empty.
        /// </summary>
        public static VectorNS calcAndSimplifyPoints(Track track, bool clear)
        {
            VectorNS simpPoints = track.mTrackData.mSimplifyPoints;
            if (clear)
            {
                simpPoints.removeAllElements();
            }
            else if (simpPoints.size() > 0)
            {
                return simpPoints;
            }

            VectorNS orgPoints = track.getTrackPoints();
            int size = orgPoints.size();
            object[] vpElements = orgPoints.getAllElements();
            // Needs at least two points. Each following point adds its ground distance to the
            // running length, which is stored in its mTrackAltLength and in the track length.
            if (size > 1)
            {
                TrackPoint prevPoint = null;
                TrackPoint lastPoint = (TrackPoint)orgPoints.elementAt(0);
                float lowestAltitude = 200000;
                float highestAltitude = 0;
                float lastAlt = 0;
                float lastAlt2 = 0;
                float altitude = 0;
                float totalLen = 0;
                track.mTrackStatistic.mTrackLength = 0;
                for (int i = 1; i < size; i++)
                {
                    prevPoint = (TrackPoint)vpElements[i];
                    altitude = prevPoint.getAltitude();
                    float lastAltt = altitude - lastPoint.getAltitude();

                    float dist = (float)prevPoint.distanceWithoutAltitude(lastPoint);

                    float distIn1m = dist;

                    totalLen += distIn1m;
                    track.mTrackStatistic.mTrackLength += distIn1m;
                    // Only rising steps are considered. Their squared rise accumulates, and a
                    // profile point is added once the sum has grown by 16 since the last one, e.g.
                    // one 4 m climb or four 2 m climbs. Steps with a ratio above 2, zero distance
                    // (the ratio becomes infinite) or altitude 0 or below add nothing.
                    if (lastAltt > 0)
                    {
                        float lastAltRatio = lastAltt / dist;
                        if ((altitude > 0) && (lastAltRatio <= 2) && (lastAltRatio >= 0))
                        {
                            lastAlt += lastAltt * lastAltt;
                            if (lastAlt - lastAlt2 >= 16)
                            {
                                lastAlt2 = lastAlt;
                                simpPoints.addElement(new Tuple2f(totalLen, altitude));
                            }
                        }
                        // The lowest and highest altitude points are tracked among rising steps
                        // only.
                        if (lowestAltitude < 0 || lowestAltitude > altitude)
                        {
                            lowestAltitude = altitude;
                            track.mMinAltTrackPoint = prevPoint;
                        }
                        if (highestAltitude < altitude)
                        {
                            highestAltitude = altitude;
                            track.mMaxAltTrackPoint = prevPoint;
                        }
                    }
                    prevPoint.mTrackAltLength = (int)totalLen;
                    lastPoint = prevPoint;
                }
                // Then simplifies and adjusts through the one-argument overload. The returned
                // reference is the vector read at entry, while simplifyPoints may store a new
                // vector in mSimplifyPoints.
                calcAndSimplifyPoints(track);
            }
            return simpPoints;
        }

        public static void simplifyPoints(Track track)
        {
            // Uses the track's altitude range to pick the simplification tolerance.
            simplifyPoints(track, MathUtil.absInt((int)(track.mTrackData.mMaxAlt - track.mTrackData.mMinAlt)));
        }

        public static void simplifyPoints(Track track, int range)
        {
            VectorNS orgPoints = track.getTrackPoints();
            VectorNS simpPoints = track.mTrackData.mSimplifyPoints;
            int size = simpPoints.size();
            float factor = 10;
            if (size > 1)
            {
                Tuple2f firstElement = (Tuple2f)simpPoints.firstElement();
                Tuple2f lastElement = (Tuple2f)simpPoints.lastElement();
                // Only profiles with more than 20 points on tracks not made by hand are
                // simplified. A range below 125 uses 5, up to 1000 uses 10, and above 1000 uses
                // 30.
                if ((size > 20) && (!track.mHandMade))
                {
                    if (range < 125)
                    {
                        factor = 5;
                    }
                    else
                    {
                        if (range < 500)
                        {
                            factor = 10;
                        }
                        else
                        {
                            if (range > 1000)
                            {
                                factor = 30;
                            }
                        }
                    }
                    track.mTrackData.mSimplifyPoints = SGImplify.simplify(factor, simpPoints);
                    simpPoints = track.mTrackData.mSimplifyPoints;
                }
                // Anchors the profile at distance 0 and at the full track length, using the
                // altitudes of the first and last points from before simplification.
                simpPoints.insertElementAt(new Tuple2f(0, firstElement.y), 0);
                simpPoints.addElement(new Tuple2f(track.mTrackStatistic.mTrackLength, lastElement.y));

                // Gain and loss are summed over the steps of the final profile: altitudes 100,
                // 130, 120 and 150 give gain 60 and loss 10.
                track.mTrackStatistic.mAltitudeGain = 0;
                track.mTrackStatistic.mAltitudeLoss = 0;

                size = track.mTrackData.mSimplifyPoints.size();
                object[] spElements = track.mTrackData.mSimplifyPoints.getAllElements();

                Tuple2f left = (Tuple2f)simpPoints.elementAt(0);
                float oldAlt = left.y;
                for (int i = 1; i < size; i++)
                {

                    left = (Tuple2f)spElements[i];
                    float gain = left.y - oldAlt;
                    if (gain < 0)
                    {
                        track.mTrackStatistic.mAltitudeLoss += (gain) * -1;
                    }
                    oldAlt = left.y;
                }

                left = (Tuple2f)simpPoints.elementAt(0);
                oldAlt = left.y;

                for (int i = 1; i < size; i++)
                {
                    left = (Tuple2f)spElements[i];
                    float gain = left.y - oldAlt;
                    oldAlt = left.y;
                    if (gain > 0)
                    {
                        track.mTrackStatistic.mAltitudeGain += gain;
                    }
                }

            }
        }

        /// <summary>
        /// True when the projection of (x, y) onto the line through the two pixel positions falls
        /// strictly between them. Distance from the line is not checked, so (5, 100) against (0,
        /// 0)–(10, 0) passes. Identical endpoints always give false.
        /// </summary>
        public static bool isPointNearLineSegent(int x, int y, TrackPoint t1, TrackPoint t2)
        {
            int x1 = t1.mPixelPosX;
            int y1 = t1.mPixelPosY;
            int x2 = t2.mPixelPosX;
            int y2 = t2.mPixelPosY;

            int intX = x2 - x1;
            int intY = y2 - y1;

            int intXY = intX * intX + intY * intY;

            int ax = x - x1;
            int ay = y - y1;
            int dotProd = ax * intX + ay * intY;

            return (0 < dotProd) && (dotProd < intXY);
        }

        /// <summary>
        /// Looks at the last three points and removes the middle one when MapUtil.getNearestDis
        /// puts it less than 4 from its neighbours' line; at least four points are needed.
        /// </summary>
        public static bool trim(VectorNS points)
        {
            object[] pointAr = points.getAllElements();
            int m = points.size() - 1;
            // After 10 consecutive removals, the next call only resets the run, which keeps writes
            // to removeSequenz within its 10 slots.
            if (m < 3 || count == 10)
            {
                count = 0;
                return false;
            }
            TrackPoint lastP = (TrackPoint)pointAr[m - 2];
            TrackPoint majorP = (TrackPoint)pointAr[m - 1];
            TrackPoint currP = (TrackPoint)pointAr[m];

            int dist = MapUtil.getNearestDis(lastP, majorP, currP, posxy);

            if (dist < 4)
            {
                // Points removed earlier in this run must also stay within 4 of the line from the
                // older point to the newest one; otherwise the run ends and nothing is removed.
                if (count != 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        dist = MapUtil.getNearestDis(lastP, removeSequenz[i], currP, posxy);
                        if (dist >= 4)
                        {
                            count = 0;
                            return false;
                        }
                    }
                }
                // Points with meta info are kept. Otherwise the middle point is removed, recorded
                // in removeSequenz, and true is returned.
                if (!majorP.hasMetaInfo())
                {
                    points.removeElement(majorP);
                    removeSequenz[count++] = majorP;
                    return true;
                }
            }
            else
            {
                count = 0;
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the point with the smallest non-negative calDoubleDiv value to c.
        /// It returns -1 when c is null, there are fewer than two points, or every value is
        /// negative.
        /// </summary>
        public static int getNearestPoint(pelvabex.location.Coordinate c, VectorNS points)
        {
            int size = points.size();
            double minDistance = double.MaxValue;
            int nearestPoint = -1;
            object[] vpElements = points.getAllElements();
            if (size > 1 && c != null)
            {
                for (int i = 0; i < size; i++)
                {
                    TrackPoint tp = (TrackPoint)(vpElements[i]);
                    double douDist = c.calDoubleDiv(tp);
                    if (douDist >= 0 && douDist < minDistance)
                    {
                        minDistance = douDist;
                        nearestPoint = i;
                    }
                }
            }
            return nearestPoint;
        }

        /// <summary>
        /// Checks the jump between the two newest points; if either has meta info, the method
        /// returns without any change.
        /// </summary>
        public static void filterTrackPoints(TrackData data)
        {
            int size = data.mPoints.size();
            if (size > 1)
            {
                TrackPoint newPoint = (TrackPoint)data.mPoints.elementAt(size - 1);
                TrackPoint oldPoint = (TrackPoint)data.mPoints.elementAt(size - 2);
                if (newPoint.hasMetaInfo() || oldPoint.hasMetaInfo())
                {
                    return;
                }

                // Without positive timestamps on both points, the distance alone is used as the
                // rate.
                long t = newPoint.mTimeStamp > 0 && oldPoint.mTimeStamp > 0 ? newPoint.mTimeStamp - oldPoint.mTimeStamp : 0;

                double ps = t > 0 ? newPoint.calMeterDiv(oldPoint) / t : newPoint.calMeterDiv(oldPoint);

                // A zero rate returns early without counting the point in the sequence counter.
                if (ps == 0)
                {
                    return;
                }

                // A rate above 70, or above 40 right after a rate above 70, counts as a jump.
                // Within the first five points of a sequence, points before it are removed: with 8
                // points and counter 2, indexes 6, 5 and 4 go and the newest stays. With 5 points
                // or fewer, the newest is among those removed. Higher indexes are removed first,
                // so the lower ones stay valid.
                if ((ps > 70) || (data.mPs > 70 && ps > 40))
                {
                    if (data.mSequenceCounter < 5)
                    {
                        for (int i = 1; i <= data.mSequenceCounter + 1; i++)
                        {
                            int index = size > 5 ? size - 1 - i : size - i;
                            if (index >= 0)
                            {
                                TrackPoint mp = (TrackPoint)data.mPoints.elementAt(index);
                                if (!mp.hasMetaInfo())
                                {
                                    data.mNearestPoint = -1;
                                    data.mPoints.removeElementAt(index);
                                }
                            }
                        }
                    }
                    else
                    {
                        data.mPs = ps;
                    }
                    data.mSequenceCounter = 1;
                    return;
                }
                data.mPs = ps;
            }
            // Regular points, and calls with fewer than two points, extend the sequence.
            data.mSequenceCounter++;
        }
    }
}
