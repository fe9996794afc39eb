/*
 * Keeps a track's points, way points, bounding box, statistics and file path, and moves them
 * between memory and a .trk text file or a .gpx import. Loading parses the data and passes each
 * point through addPoint into TrackData; finishPoints then rebuilds the segment start/end markers
 * and the simplified profile. While recording, GPS points go through addTrackPoint, which applies
 * a pending segment break, runs the optional filter and autosaves every AUTOSAVE_POINTS points.
 * Pause and resume keep a pause timestamp and a running total of paused seconds, and resume asks
 * for a new segment. The methods that change the point list lock on the instance, and toText takes
 * the same lock while it writes the points.
 */
using System;
using java.lang;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.map;
using pelvabex.util;

namespace pelvabex.track
{
    /// <summary>
    /// A track: its points (with segment separators), way points, statistics and the file it lives
    /// in. The .trk file is a text file with a "[track]" section of name=value properties and a
    /// "[points]" section with one point per line (lat;lon;alt;time[;meta...], see TrackPoint).
    /// A recording track takes GPS points through addTrackPoint, can be paused and is saved now and
    /// then while recording.
    /// </summary>
    public class Track : ObjectJava
    {
        /// <summary>points between two automatic saves while recording</summary>
        public const int AUTOSAVE_POINTS = 10;

        /// <summary>
        /// File path of the track. When it is null, save throws and neither autosave nor
        /// stopRecording writes anything. Saving a .gpx track changes it to the .trk path.
        /// </summary>
        public string mTrackName;
        /// <summary>
        /// Display name. load fills it from the "name" property and toText writes it back under
        /// that key. getPrintName falls back to the file name without its extension.
        /// </summary>
        public string mPrintName;
        public TrackData mTrackData;
        public TrackStatistic mTrackStatistic;
        public VectorNS mGraph = new VectorNS();
        public MapDescriptor mMapDescriptor;
        public Lock SEM = new Lock();

        public bool mHandMade;
        public float mSpeedErr = 70f;
        /// <summary>
        /// Incremented for every point handed to addPoint or addTrackPoint, before
        /// addQualifiedPoint decides what to do with it.
        /// </summary>
        public int mAllPoints;
        public bool mMinimized;
        public bool mNeedLic;
        public bool mEditable;
        public bool mPreviewed;
        public int mTypeIdx;

        public TrackPoint mMinAltTrackPoint;
        public TrackPoint mMaxAltTrackPoint;
        public Coordinate mCurrentLengthCoordinate;
        public TrackPoint mCurrentLengthTrackPoint;
        public TrackPoint mCurrentViewTrackPoint;
        public TrackPoint mDirectionPoint;

        public bool mRecording;
        public bool mSpur;
        public bool mFilter;
        public bool mMirror;
        /// <summary>
        /// Set by startSegment and cleared by the next point in addTrackPoint, so the break applies
        /// to one point only.
        /// </summary>
        public bool mStartNewSegment;
        public bool mMinimize;
        /// <summary>
        /// Recording timestamps are in milliseconds. A paused timestamp of 0 means "not paused",
        /// and the pause total is in whole seconds.
        /// </summary>
        public long mRecordingStartTimeStamp;
        public long mRecordingPausedTimeStamp;
        public long mRecordingPauseDurationSeconds;
        public TrackPoint mCurrentRecTrackPoint;
        /// <summary>
        /// Counts recorded points since the last autosave and goes back to 0 when it reaches
        /// AUTOSAVE_POINTS.
        /// </summary>
        public int mPointsSinceSave;

        /// <summary>An empty track; a recording track starts its recording time now.</summary>
        public Track(bool recording) : this(recording, (string)null)
        {
        }

        /// <summary>An empty track bound to a file name; nothing is read.</summary>
        public Track(bool recording, string file)
        {
            // init runs first, because it creates the TrackData and TrackStatistic that every
            // other member uses.
            init(recording, 0);
            mTrackName = file;
        }

        /// <summary>Reads the track from a .trk file (all points are kept).</summary>
        public Track(string file) : this(false, file, false)
        {
        }

        /// <summary>Reads the track from a .trk file (all points are kept).</summary>
        public Track(string file, bool keepAllPoints) : this(false, file, false)
        {
        }

        /// <summary>
        /// Reads the track from a .trk or .gpx file. A recording track continues the points of the
        /// file; with minimize a long displayed track drops points that lie on a straight line.
        /// </summary>
        public Track(bool recording, string file, bool minimize)
        {
            init(recording, 0);
            // The name is set before reading, because TrackPoint.fromLine receives mTrackName for
            // each parsed line.
            mTrackName = file;
            mMinimize = minimize;
            // The choice between the GPX and the .trk reader depends only on the file name.
            if (pelvabex.track.importexport.TrackImporterGpx.isGpx(file))
            {
                loadGpx(file);
            }
            else
            {
                load(FileIo.getFileData(file));
            }
        }

        /// <summary>Reads the track from a stream holding a .trk file (e.g. the tour.trk of a tour).</summary>
        public Track(bool recording, int type, java.io.InputStream input, bool minimize)
        {
            // type is passed on to the new TrackData; a file-based track always uses 0.
            init(recording, type);
            mMinimize = minimize;
            // The whole stream is buffered first, so load parses one byte array just as it does
            // for a file.
            load(readAll(input));
        }

        /// <summary>
        /// A new TrackData with a back reference to this track, plus a fresh statistic. The
        /// recording start time is taken only for a recording track. initAddQualifiedPoint must run
        /// before the first addQualifiedPoint.
        /// </summary>
        private void init(bool recording, int type)
        {
            mRecording = recording;
            if (recording)
            {
                mRecordingStartTimeStamp = System.SystemJava.currentTimeMillis();
            }
            mTrackData = new TrackData(type);
            mTrackData.mTrack = this;
            mTrackStatistic = new TrackStatistic(this);
            mTrackData.initAddQualifiedPoint();
        }

        /// <summary>
        /// Copies the stream in 4 KB chunks until read returns 0 or less (a Java stream returns -1
        /// at its end). The caller keeps the stream; it is not closed here.
        /// </summary>
        public static byte[] readAll(java.io.InputStream input)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            byte[] buf = new byte[4096];
            int n;
            while ((n = input.read(buf, 0, buf.Length)) > 0)
            {
                ms.Write(buf, 0, n);
            }
            return ms.ToArray();
        }

        //	---------------------------------------------------------------------------- loading

        public virtual void load(byte[] data)
        {
            // With null data the track stays empty and finishPoints is not run.
            if (data == null)
            {
                return;
            }
            string text = System.Text.Encoding.UTF8.GetString(data);
            // A UTF-8 byte order mark decodes to U+FEFF; it is removed so that a leading "[" is
            // still recognised as a header.
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            // Lines that come before any section header are ignored, because section 0 matches
            // neither branch.
            int section = 0;
            // Lines are split on '\n' only. The Trim below removes the '\r' of the CRLF lines that
            // toText writes.
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line[0] == '[')
                {
                    // The header decides how the following lines are read. 2 means properties and
                    // 1 means points, the same numbers toText passes to sectiontype2str.
                    section = TrackUtil.str2sectiontype(line);
                    continue;
                }
                if (section == 2)
                {
                    // The line is split at its first '=', so a value may itself contain '='. The
                    // key is trimmed but the value is not, and a line starting with '=' or having
                    // no '=' is dropped.
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        mTrackData.mProperties.put(line.Substring(0, eq).Trim(), line.Substring(eq + 1));
                    }
                }
                else if (section == 1)
                {
                    TrackPoint tp = TrackPoint.fromLine(line, mTrackName);
                    // Lines that fromLine cannot parse return null and are skipped.
                    if (tp != null)
                    {
                        // A recording track passes true, so every point read from its file is kept
                        // as it continues recording.
                        addPoint(tp, mRecording);
                    }
                }
            }
            string name = mTrackData.mProperties.getString("name");
            if (name != null && name.Length > 0)
            {
                mPrintName = name;
            }
            mTrackData.hasNoTrackInfo = true;
            finishPoints();
        }

        /// <summary>
        /// Reads a .gpx file (a name "a#2.gpx" reads its second track); the points then enter the
        /// track as those of a .trk file do, so that its statistics are the same.
        /// </summary>
        public virtual void loadGpx(string file)
        {
            // The importer fills mTrackData.mPoints. That vector is kept in a local, the add state
            // is reset, and each imported point is replayed through addPoint exactly like a .trk
            // line.
            new pelvabex.track.importexport.TrackImporterGpx().load(this, file);
            VectorNS points = mTrackData.mPoints;
            mTrackData.initAddQualifiedPoint();
            for (int i = 0; i < points.size(); i++)
            {
                addPoint((TrackPoint)points.elementAt(i), mRecording);
            }
            mTrackData.hasNoTrackInfo = true;
            finishPoints();
        }

        /// <summary>Start/end points, simplified altitude profile and graph after the points changed.</summary>
        public virtual void finishPoints()
        {
            // Segment markers are rebuilt on every call.
            initStartEndSegment();
            // The profile is computed only while mGraph is still empty and the track has two or
            // more points.
            if (mGraph.size() == 0 && mTrackData.mPoints.size() > 1)
            {
                TrackUtil.calcAndSimplifyPoints(this);
            }
            mTrackStatistic.mTrackDurationSeconds = -1;
        }

        private void addPoint(TrackPoint tp, bool recording)
        {
            mAllPoints++;
            // Only plain GPS points and segment separators widen the bounding box; way points with
            // other meta info do not.
            if (!tp.hasMetaInfo() || tp.isNewSegmentSeparator())
            {
                mTrackData.mTopLeft.topleft(tp);
                mTrackData.mBottomRight.bottomright(tp);
            }
            // Points of a displayed track are trimmed only when it is minimized.
            mTrackData.addQualifiedPoint(tp, recording || !mMinimize);
        }

        //	---------------------------------------------------------------------------- recording

        /// <summary>
        /// Adds a point. While recording, a GPS point becomes the current point, starts a new segment
        /// when one was requested and is filtered if the filter is on; a point with meta info is a way
        /// point.
        /// </summary>
        public virtual void addTrackPoint(TrackPoint tp)
        {
            // This is the same monitor used by toText and the native insert and delete, so a save
            // never sees a half-added point.
            lock (this)
            {
                // A pending break turns the next plain point into a CMD_NEW_SEGMENT separator.
                // With no points yet, the flag is simply dropped, because the first point starts a
                // segment anyway. A way point leaves the flag set for the next GPS point.
                if (mStartNewSegment && !tp.hasMetaInfo() && mTrackData.mPoints.size() > 0)
                {
                    tp.mMetaInfo = TrackPointMetaInfo.createCommandMetaInfo(TrackPoint.CMD_NEW_SEGMENT);
                    mStartNewSegment = false;
                }
                else if (mStartNewSegment && mTrackData.mPoints.size() == 0)
                {
                    mStartNewSegment = false;
                }
                if (!tp.hasMetaInfo() || tp.isNewSegmentSeparator())
                {
                    mTrackData.mTopLeft.topleft(tp);
                    mTrackData.mBottomRight.bottomright(tp);
                    // Only GPS points and separators become the current recording point; way
                    // points never do.
                    if (mRecording)
                    {
                        mCurrentRecTrackPoint = tp;
                    }
                }
                else if (mTrackName != null)
                {
                    // A way point records the path of the track file it belongs to.
                    tp.mMetaInfo.mTrackPath = mTrackName;
                }
                mAllPoints++;
                mTrackData.addQualifiedPoint(tp, mRecording);
                if (mRecording && mFilter)
                {
                    // The filter works on the whole TrackData, and only while recording with the
                    // filter switched on.
                    TrackUtil.filterTrackPoints(mTrackData);
                }
                mCurrentLengthTrackPoint = null;
                // Because of short-circuiting, the counter only advances while recording a named
                // track. The 10th, 20th and later points trigger a save.
                if (mRecording && mTrackName != null && ++mPointsSinceSave >= AUTOSAVE_POINTS)
                {
                    mPointsSinceSave = 0;
                    try
                    {
                        save(0);
                    }
                    catch (System.Exception e)
                    {
                        // A failed autosave is only logged, so recording goes on.
                        Log.logErrorNoUi(StringTable.mError_0091, e);
                    }
                }
            }
        }

        /// <summary>The next GPS point opens a new segment, so a gap is not joined to the last point.</summary>
        public virtual void startSegment()
        {
            mStartNewSegment = true;
        }

        public virtual void startSegment(bool afterPause)
        {
            startSegment();
        }

        public virtual void setFilter(bool filter)
        {
            mFilter = filter;
        }

        public virtual void setSpurTrack(bool spur)
        {
            mSpur = spur;
        }

        public virtual bool isSpurTrack()
        {
            return mSpur;
        }

        public virtual bool isRecordingTrack()
        {
            return mRecording;
        }

        public virtual bool isDynamicallyChangedTrack()
        {
            return mRecording;
        }

        public virtual TrackPoint getCurrentRecTrackPoint()
        {
            // Returns null for a track that is not recording, even if a point was set earlier.
            return mRecording ? mCurrentRecTrackPoint : null;
        }

        /// <summary>Pauses the recording; the paused time does not count to the duration.</summary>
        public virtual void pauseRecording()
        {
            // A second pause keeps the first timestamp, so the pause is measured from its real
            // start.
            if (mRecording && mRecordingPausedTimeStamp == 0)
            {
                mRecordingPausedTimeStamp = System.SystemJava.currentTimeMillis();
            }
        }

        /// <summary>Continues a paused recording; the following points open a new segment.</summary>
        public virtual void resumeRecording()
        {
            if (mRecordingPausedTimeStamp > 0)
            {
                // Adds whole seconds, truncated per pause. For example, a pause of 90 500 ms adds
                // 90.
                mRecordingPauseDurationSeconds += (System.SystemJava.currentTimeMillis() - mRecordingPausedTimeStamp) / 1000;
                mRecordingPausedTimeStamp = 0;
                // The first GPS point after a pause becomes a separator, so the gap is not drawn
                // as a line.
                startSegment();
            }
        }

        /// <summary>Ends the recording and saves the track if it has a file.</summary>
        public virtual void stopRecording()
        {
            if (!mRecording)
            {
                return;
            }
            // The flag is cleared before finishPoints and save, so the final save writes the
            // points as a finished track.
            mRecording = false;
            mRecordingPausedTimeStamp = 0;
            mCurrentRecTrackPoint = null;
            finishPoints();
            if (mTrackName != null)
            {
                // Unlike autosave, an exception from this save reaches the caller.
                save(0);
            }
        }

        public virtual long getRecordingStartTimeStamp()
        {
            return mRecordingStartTimeStamp;
        }

        public virtual long getRecordingPausedTimeStamp()
        {
            return mRecordingPausedTimeStamp;
        }

        public virtual long getRecordingPauseDurationSeconds()
        {
            return mRecordingPauseDurationSeconds;
        }

        //	---------------------------------------------------------------------------- saving

        /// <summary>
        /// Writes the track to its .trk file; a track read from a .gpx is written to the .trk
        /// beside it, which it is then read from, and the .gpx stays as it was.
        /// </summary>
        public virtual void save(int mode)
        {
            // There is no file to write without a name, and a previewed track is never saved; both
            // cases throw.
            if (mTrackName == null)
            {
                throw new WmException(StringTable.mError_0087);
            }
            if (mPreviewed)
            {
                throw new WmException(StringTable.mError_0088);
            }
            if (pelvabex.track.importexport.TrackImporterGpx.isGpx(mTrackName))
            {
                // The name is replaced for good, so later loads and saves use the .trk file and
                // the .gpx file is left as it is.
                mTrackName = FileIo.removeExt(mTrackName) + ".trk";
            }
            string dir = FileIo.getDirectoryFromPath(mTrackName);
            // Missing parent directories are created before writing.
            if (dir != null && dir.Length > 0 && !FileIo.exists(dir))
            {
                FileIo.createDirectoryRecursive(dir);
            }
            // Encoding.UTF8.GetBytes writes no byte order mark; load accepts the file with or
            // without one.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(toText());
            new TrackWriter(mTrackName, data).process();
        }

        public virtual string toText()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Properties come first and points second, which is the order load expects.
            sb.Append(TrackUtil.sectiontype2str(2)).Append("\r\n");
            if (mPrintName != null)
            {
                // This also writes the print name into mProperties, so load finds it again as
                // "name".
                mTrackData.mProperties.put("name", mPrintName);
            }
            // Properties are written in the hashtable's enumeration order, one key=value per line.
            java.util.Enumeration<object> keys = mTrackData.mProperties.keys();
            while (keys.hasMoreElements())
            {
                object key = keys.nextElement();
                sb.Append(key).Append('=').Append(mTrackData.mProperties.get(key)).Append("\r\n");
            }
            sb.Append(TrackUtil.sectiontype2str(1)).Append("\r\n");
            // Only the point lists are written under the lock.
            lock (this)
            {
                VectorNS points = mTrackData.mPoints;
                for (int i = 0; i < points.size(); i++)
                {
                    sb.Append(((TrackPoint)points.elementAt(i)).toLine()).Append("\r\n");
                }
                VectorNS wps = mTrackData.mWaypoints;
                // Way points follow the track points in the same points section, one toLine per
                // point.
                for (int i = 0; i < wps.size(); i++)
                {
                    sb.Append(((TrackPoint)wps.elementAt(i)).toLine()).Append("\r\n");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A FileIo in MODE_WRITE that writes the prepared bytes to the output stream it receives
        /// and flushes it.
        /// </summary>
        public class TrackWriter : FileIo
        {
            private byte[] mData;

            public TrackWriter(string file, byte[] data) : base(file, MODE_WRITE)
            {
                mData = data;
            }

            public override void process(java.io.InputStream istream, java.io.OutputStream ostream, object context)
            {
                ostream.write(mData, 0, mData.Length);
                ostream.flush();
            }
        }

        //	---------------------------------------------------------------------------- points

        public virtual VectorNS getTrackPoints()
        {
            return mTrackData.mPoints;
        }

        public virtual VectorNS getSmartTrackPoints()
        {
            // The simplified list is used when TrackData has one, otherwise the full point list.
            return mTrackData.mSmartPoints != null ? mTrackData.mSmartPoints : mTrackData.mPoints;
        }

        public virtual int getTrackPointCount()
        {
            return mTrackData.mPoints.size();
        }

        public virtual int getPointCount()
        {
            return getTrackPointCount();
        }

        public virtual TrackPoint getTrackPoint(int nr)
        {
            int size = mTrackData.mPoints.size();
            // An out-of-range index throws with the index and the last valid index. For example, 7
            // with 5 points gives "7" and "4".
            if (nr < 0 || nr >= size)
            {
                throw new WmException(StringTable.mError_0086, new string[] { "" + nr, "" + (size - 1) });
            }
            return (TrackPoint)mTrackData.mPoints.elementAt(nr);
        }

        public virtual VectorNS getWayPoints()
        {
            return mTrackData.mWaypoints;
        }

        public virtual TrackPoint getWayPoint(int nr)
        {
            return (TrackPoint)mTrackData.mWaypoints.elementAt(nr);
        }

        public virtual void setWayPoints(VectorNS waypoints)
        {
            mTrackData.mWaypoints = waypoints;
        }

        public virtual bool isSinglePoint()
        {
            // True for an empty track as well as for a track with one point.
            return mTrackData.mPoints.size() <= 1;
        }

        public virtual int indexOfTrackPointFromLast(TrackPoint tp)
        {
            // Searches from the end and returns -1 when the point is not in the list.
            return mTrackData.mPoints.lastIndexOf(tp);
        }

        /// <summary>Adds a point as it is (drawing/editing), without the GPS checks.</summary>
        public virtual void addTrackPointNativ(TrackPoint tp)
        {
            insertTrackPointNativ(tp, mTrackData.mPoints.size());
        }

        public virtual void insertTrackPointNativ(TrackPoint tp, int idx)
        {
            lock (this)
            {
                // The pixel position is computed for the current map and the bounding box is
                // widened before the point is inserted.
                fillPixelPos(tp);
                mTrackData.mTopLeft.topleft(tp);
                mTrackData.mBottomRight.bottomright(tp);
                mTrackData.mPoints.insertElementAt(tp, idx);
                pointsChangedNativ();
            }
        }

        public virtual void delTrackPointNativ(TrackPoint tp)
        {
            lock (this)
            {
                // removeElement removes the first occurrence of the point.
                mTrackData.mPoints.removeElement(tp);
                pointsChangedNativ();
            }
        }

        private void pointsChangedNativ()
        {
            // Recomputes each point's running 2D distance and the total length. For points 100 m
            // and then 50 m apart, this gives 0, 100 and 150, with a length of 150. The nearest
            // display point is reset to -1.
            VectorNS pts = mTrackData.mPoints;
            float len = 0;
            for (int i = 0; i < pts.size(); i++)
            {
                TrackPoint tp = (TrackPoint)pts.elementAt(i);
                if (i > 0)
                {
                    len += (float)tp.distanceWithoutAltitude((TrackPoint)pts.elementAt(i - 1));
                }
                tp.mTrackAltLength = (int)len;
            }
            mTrackStatistic.mTrackLength = len;
            mTrackData.mNearestPoint = -1;
            mCurrentLengthTrackPoint = null;
        }

        /// <summary>Rebuilds the start/end points of the segments from the points.</summary>
        public virtual void initStartEndSegment()
        {
            // Example: points A, B, C and D, where C is a separator, give Start at A, End at B,
            // Start(2) at C and End(2) at D, with a counter of 2. A single point gets only Start
            // and a counter of 1; an empty track gets nothing and a counter of 0.
            VectorNS pts = mTrackData.mPoints;
            VectorNS se = new VectorNS();
            int counter = 0;
            int size = pts.size();
            for (int i = 0; i < size; i++)
            {
                TrackPoint tp = (TrackPoint)pts.elementAt(i);
                if (i == 0)
                {
                    se.addElement(new TrackPoint(tp, StringTable.mNavStart, mTrackName));
                    counter = 1;
                }
                else if (tp.isNewSegmentSeparator())
                {
                    se.addElement(new TrackPoint((TrackPoint)pts.elementAt(i - 1), counter > 1 ? "End(" + counter + ")" : "End", mTrackName));
                    counter++;
                    se.addElement(new TrackPoint(tp, "Start(" + counter + ")", mTrackName));
                }
            }
            if (size > 1)
            {
                se.addElement(new TrackPoint((TrackPoint)pts.elementAt(size - 1), counter > 1 ? "End(" + counter + ")" : "End", mTrackName));
            }
            mTrackData.mSegmentStartEndPoints = se;
            mTrackData.mSegmentCounter = counter;
        }

        //	---------------------------------------------------------------------------- values

        public virtual bool containsAltitudeInfo()
        {
            VectorNS pts = mTrackData.mPoints;
            for (int i = 0; i < pts.size(); i++)
            {
                // Only an altitude above 0 counts as altitude information.
                if (((TrackPoint)pts.elementAt(i)).getAltitude() > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool containsTimestampInfo()
        {
            VectorNS pts = mTrackData.mPoints;
            for (int i = 0; i < pts.size(); i++)
            {
                if (((TrackPoint)pts.elementAt(i)).mTimeStamp > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool hasAltRange()
        {
            // True only when the highest altitude is strictly above the lowest.
            return mMinAltTrackPoint != null && mMaxAltTrackPoint != null
                && mMaxAltTrackPoint.getAltitude() > mMinAltTrackPoint.getAltitude();
        }

        public virtual Coordinate getTopLeft()
        {
            return mTrackData.mTopLeft;
        }

        public virtual Coordinate getBottomRight()
        {
            return mTrackData.mBottomRight;
        }

        public virtual int getNearestPoint(Coordinate c)
        {
            return TrackUtil.getNearestPoint(c, mTrackData.mPoints);
        }

        public virtual int getNearestDisplPoint()
        {
            return mTrackData.mNearestPoint;
        }

        public virtual void setCurrentDisplIdx(bool inverse, int idx)
        {
            mTrackData.mNearestPoint = idx;
            mCurrentLengthTrackPoint = null;
        }

        public virtual TrackPoint getDirectionPoint()
        {
            return mDirectionPoint;
        }

        public virtual void setDirectionPoint(TrackPoint tp)
        {
            mDirectionPoint = tp;
            mCurrentLengthTrackPoint = null;
        }

        /// <summary>Reverses the direction of the track (once per change of the flag).</summary>
        public virtual void setMirror(bool mirror)
        {
            // The flag comparison stops repeated calls with the same value from reversing the
            // points twice.
            if (mirror != mMirror)
            {
                mMirror = mirror;
                mTrackData.mirror();
                mCurrentLengthTrackPoint = null;
                mTrackData.mNearestPoint = -1;
            }
        }

        public virtual MyHashtable getProperties()
        {
            return mTrackData.mProperties;
        }

        public virtual bool isPreviewed()
        {
            return mPreviewed;
        }

        public override int hashCode()
        {
            // The hash code comes from the TrackData, not from the track's own fields.
            return mTrackData.hashCode();
        }

        public virtual void waitForlock()
        {
            // Waits on SEM; pair it with releaseLock.
            SEM.waitForLoadingLock(this);
        }

        public virtual void releaseLock()
        {
            SEM.relaseLoadingLock(this);
        }

        //	---------------------------------------------------------------------------- names

        public virtual string getName()
        {
            return mTrackName;
        }

        public virtual void setName(string name)
        {
            mTrackName = name;
        }

        public virtual string getPrintName()
        {
            if (mPrintName != null)
            {
                return mPrintName;
            }
            // Returns "" for a track without a name, otherwise the file name without its
            // extension.
            return mTrackName == null ? "" : FileIo.removeExt(FileIo.getFileFromPath(mTrackName));
        }

        public virtual void setPrintName(string name)
        {
            mPrintName = name;
        }

        public virtual string getDirectory()
        {
            return mTrackName == null ? null : FileIo.getDirectoryFromPath(mTrackName);
        }

        //	---------------------------------------------------------------------------- map

        public virtual MapDescriptor getMapDescriptor()
        {
            return mMapDescriptor;
        }

        /// <summary>Binds the track to a map and computes the pixel positions of all its points.</summary>
        public virtual void setMapDescriptor(MapDescriptor md)
        {
            mMapDescriptor = md;
            // A null map unbinds the track but leaves the existing pixel positions unchanged.
            if (md == null)
            {
                return;
            }
            VectorNS pts = mTrackData.mPoints;
            for (int i = 0; i < pts.size(); i++)
            {
                // Way points get pixel positions too, so both lists match the new map.
                fillPixelPos((TrackPoint)pts.elementAt(i));
            }
            VectorNS wps = mTrackData.mWaypoints;
            for (int i = 0; i < wps.size(); i++)
            {
                fillPixelPos((TrackPoint)wps.elementAt(i));
            }
        }

        public virtual void fillPixelPos(TrackPoint tp)
        {
            TrackUtil.fillPixelPos(tp, mMapDescriptor);
        }

        /// <summary>
        /// A static form for callers that have a map descriptor but no track.
        /// </summary>
        public static void fillPixelPos(TrackPoint tp, MapDescriptor md)
        {
            TrackUtil.fillPixelPos(tp, md);
        }
    }
}
