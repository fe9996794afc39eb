/*
 * Keeps static heading state: each location fix is turned into a rated course and a smoothed
 * compass heading, a magnetometer reading can be blended in, and an orientation code is picked
 * from the heading. evalCompass(ILocation) is the entry point; it fills a three-slot ring of
 * points, courses and dis/bearing rows, rates the sample with eval, then passes the rating to
 * evalCourse and evalCompass(int,int) before advancing pos and calling calcOrientation. All state
 * is static, so every caller shares one heading stream. Getters add a 90, 180 or 270 degree offset
 * for the current orientation when mUseOrientationOffset is set.
 */
using System;
using java.lang;
using pelvabex.location;

namespace pelvabex.location
{
    public class Compass : ObjectJava
    {
        /// <summary>The unrotated orientation (no offset): north is up.</summary>
        public const int NORTH = 4;
        public const int ORIENTATION_360 = NORTH;
        /// <summary>
        /// Serves both as a 30 degree angle tolerance and, in checkDis, as a plain threshold of 30
        /// on dis values; ANGLE_TOL2 is the looser 45 degree tolerance.
        /// </summary>
        public const int ANGLE_TOL = 30;
        public const int ANGLE_TOL2 = 45;
        public const int BEST_EVAL = 1;
        public const int NORM_EVAL = 2;
        public const int ERR_EVAL = 3;
        /// <summary>
        /// Ring of the last three accepted coordinates. After each accepted fix pos advances and
        /// the coordinate is stored at points[pos], so at the start of a call points[pos] is the
        /// newest, points[(pos + 2) % 3] the middle and points[(pos + 1) % 3] the oldest.
        /// </summary>
        public static Coordinate[] points = new Coordinate[3];
        public static String[] COMPASS_POINTS = new String[] { "N", "O", "S", "W" };
        public static int pos;
        /// <summary>
        /// Ring of ten candidate compass values written at sPos; evalCompass(int,int) takes the
        /// mean of its largest cluster.
        /// </summary>
        public static int[] sCom = new int[10];
        public static int sPos;
        /// <summary>
        /// Course per slot; getPos(0) is the slot being filled, getPos(1) the previous sample and
        /// getPos(2) the one before.
        /// </summary>
        public static int[] angle = new int[3];
        /// <summary>
        /// dis[pos][i] holds the calMagicDiv result and dis_angle[pos][i] the bearing from stored
        /// point (pos + i + 1) % 3 to the new coordinate, so column 0 refers to the oldest point
        /// and column 2 to the newest. Entries are overwritten only when calMagicDiv is positive,
        /// otherwise older values remain.
        /// </summary>
        public static int[][] dis = SystemJava.ArrayInit<int>(3, 3);
        public static int[][] dis_angle = SystemJava.ArrayInit<int>(3, 3);
        public static float dCourse;
        public static int lpp;
        /// <summary>
        /// Upper bound on the summed sub-ratings that still earns rating 3 in eval; evalCourse sets
        /// it to 8, 10 or 12.
        /// </summary>
        public static int qLevel = 12;
        public static int course;
        public static int compass;
        public static int directCourse;
        public static int mPreGeomagneticCourse;
        public static int mGeomagneticCourse;
        /// <summary>
        /// Counters kept by evalCourse: ok grows with good ratings and must exceed 6 before
        /// evalCompass(int,int) collects values; ng is raised by rating 4 and lowered by ratings 1
        /// and 2, and while it is positive ratings 3 and 4 fall back to lpp; lo counts consecutive
        /// ratings of 3 or 4.
        /// </summary>
        public static int ng = 1;
        public static int ok;
        public static int lo;
        public static bool mEnableCompass;
        public static bool disCourse;
        public static Coordinate mPrevPoint;
        public static long mLastUpdatePointTime;
        /// <summary>
        /// Orientation code: 4 is unrotated, while 5, 6 and 7 give offsets of 180, 270 and 90
        /// degrees in getOrientationOffset.
        /// </summary>
        public static int mOrientation = 4;
        public static bool mUseOrientationOffset = false;
        public static bool mGeomagnetic;
        public static bool mOrientationModeAlwaysRotate;
        public static int mOrientationMode;
        /// <summary>
        /// Saturating counter from 0 to 3: each fix with speed of at least 0.2 raises it and each
        /// slower fix lowers it; any value above 0 is treated as moving.
        /// </summary>
        public static int mHasSpeed;
        public static bool hasDirection;
        /// <summary>
        /// Incremented by every reset call.
        /// </summary>
        public static int ccc;
        
        /// <summary>
        /// While mHasSpeed is 0 or less and the magnetometer is enabled, returns the smoothed
        /// magnetometer course, otherwise getCompass. Both add the orientation offset when enabled,
        /// e.g. course 100 in orientation 6 gives (100 + 270) % 360 = 10.
        /// </summary>
        public static int getGeomagnetic()
        {
            if (mHasSpeed <= 0 && mGeomagnetic)
            {
                if (!mUseOrientationOffset)
                {
                    return mGeomagneticCourse;
                }
                return (mGeomagneticCourse + getOrientationOffset(mOrientation)) % 360;
            }
            else
            {
                return getCompass();
            }
        }
        
        /// <summary>
        /// Adds the orientation offset modulo 360 only when mUseOrientationOffset is set;
        /// getDirectCourseNoOffset always returns the raw value.
        /// </summary>
        public static int getDirectCourse()
        {
            if (!mUseOrientationOffset)
            {
                return directCourse;
            }
            return (directCourse + getOrientationOffset(mOrientation)) % 360;
        }
        
        public static int getDirectCourseNoOffset()
        {
            return directCourse;
        }
        
        public static int getCourse()
        {
            if (!mUseOrientationOffset)
            {
                return course;
            }
            return (course + getOrientationOffset(mOrientation)) % 360;
        }
        
        public static int getCompass()
        {
            if (!mUseOrientationOffset)
            {
                return compass;
            }
            return (compass + getOrientationOffset(mOrientation)) % 360;
        }
        
        public static int getOrientation()
        {
            return mOrientation;
        }

        /// <summary>
        /// Averages each reading with the previous raw reading across the 0/360 wrap by moving the
        /// previous value down 360 when the two are more than 180 apart. With previous 350 and new
        /// 10, diff is 340, previous becomes -10 and the result is ((10 - 10) / 2 + 360) % 360 = 0;
        /// previous 10 and new 350 likewise gives 0. The raw reading, not the average, is kept for
        /// the next call.
        /// </summary>
        public static void setGeomagnetic(float c)
        {
            int newCourse = (int)c;
            // A previous reading of 0 counts as none, so the new value is taken unaveraged.
            if (mPreGeomagneticCourse > 0)
            {
                int diff = mPreGeomagneticCourse - newCourse;
                if (diff < -180)
                {
                    mPreGeomagneticCourse -= 360;
                }
                if (diff > 180)
                {
                    mPreGeomagneticCourse -= 360;
                }
                mGeomagneticCourse = ((newCourse + mPreGeomagneticCourse) / 2 + 360) % 360;
            }
            else
            {
                mGeomagneticCourse = newCourse;
            }
            mPreGeomagneticCourse = newCourse;
        }
        
        /// <summary>
        /// Does nothing when LocationProvider.This is null. Enabling switches the magnetometer on
        /// and sets mGeomagnetic only when hasOrientation is true, yet sets mOrientationMode to 1
        /// either way; disabling switches it off and sets the mode to 0.
        /// </summary>
        public static void setGeomagnetic(bool enable)
        {
            if (LocationProvider.This != null)
            {
                if (enable)
                {
                    if (LocationProvider.This.hasOrientation())
                    {
                        LocationProvider.This.enableMagnetic(enable);
                        mGeomagnetic = enable;
                    }
                    mOrientationMode = 1;
                }
                else
                {
                    LocationProvider.This.enableMagnetic(enable);
                    mGeomagnetic = enable;
                    mOrientationMode = 0;
                }
            }
        }
        
        public static bool hasGeomagnetic()
        {
            return mGeomagnetic;
        }
        
        public static void setOrientation(int orientation)
        {
            mOrientation = orientation;
        }
        
        public static void enableCompass(bool enable)
        {
            mEnableCompass = enable;
            calcOrientation();
        }
        
        public static bool hasCompass()
        {
            return mEnableCompass;
        }
        
        public static void setOrientationAlways(bool alwaysRotate)
        {
            mOrientationModeAlwaysRotate = alwaysRotate;
        }

        public static void setOrientationMode(int mode)
        {
            mOrientationMode = mode;
            calcOrientation();
        }

        public static bool shouldRotateMap()
        {
            return mOrientationMode > 0;
        }

        public static void setShouldRotateMap(bool geomagnetic)
        {
            setGeomagnetic(geomagnetic);
        }
        
        /// <summary>
        /// Picks mOrientation from compass with hysteresis: each current state has its own bounds
        /// for leaving, so a heading near a boundary does not flip back and forth. Example: from 4,
        /// compass 100 switches to 6; from 6 it returns to 4 only at 315 or more or 35 or less.
        /// With the compass disabled, or with mode 0 and no always-rotate flag, the result is 4;
        /// codes other than 4 to 7 are left unchanged.
        /// </summary>
        public static void calcOrientation()
        {
            if (!mEnableCompass)
            {
                mOrientation = 4;
                return;
            }
            if (mOrientationMode != 0 || mOrientationModeAlwaysRotate)
            {
                switch (mOrientation)
                {
                    default:
                        return;
                    // The open intervals leave exactly 55, 135, 225 and 305 in orientation 4.
                    case 4:
                        if (compass > 55 && compass < 135)
                        {
                            mOrientation = 6;
                            return;
                        }
                        if (compass < 305 && compass > 225)
                        {
                            mOrientation = 7;
                            return;
                        }
                        if (compass < 225 && compass > 135)
                        {
                            mOrientation = 5;
                        }
                        return;
                    case 6:
                        if (compass >= 315 || compass <= 35)
                        {
                            mOrientation = 4;
                            return;
                        }
                        if (compass >= 145 && compass <= 225)
                        {
                            mOrientation = 5;
                            return;
                        }
                        if (compass >= 225 && compass <= 315)
                        {
                            mOrientation = 7;
                        }
                        return;
                    case 7:
                        if (compass >= 325 || compass < ANGLE_TOL2)
                        {
                            mOrientation = 4;
                            return;
                        }
                        if (compass >= 135 && compass <= 215)
                        {
                            mOrientation = 5;
                            return;
                        }
                        if (compass >= ANGLE_TOL2 && compass <= 135)
                        {
                            mOrientation = 6;
                        }
                        return;
                    case 5:
                        if (compass >= 315 || compass <= ANGLE_TOL2)
                        {
                            mOrientation = 4;
                            return;
                        }
                        if (compass >= ANGLE_TOL2 && compass <= 125)
                        {
                            mOrientation = 6;
                            return;
                        }
                        if (compass >= 235 && compass <= 315)
                        {
                            mOrientation = 7;
                        }
                        return;
                }
            }
            mOrientation = 4;
        }
        
        /// <summary>
        /// Clears the dis rows, the point ring and the candidate buffer and seeds angle, compass
        /// and directCourse with startAngle, so rating restarts from empty slots; ok, ng and lo are
        /// not touched.
        /// </summary>
        public static void reset(int startAngle)
        {
            dis = SystemJava.ArrayInit<int>(3, 3);
            dis_angle = SystemJava.ArrayInit<int>(3, 3);
            pos = 0;
            sPos = 0;
            for (int i = 0; i < 10; ++i)
            {
                sCom[i] = 0;
            }
            for (int j = 0; j < 3; ++j)
            {
                points[j] = null;
                angle[j] = startAngle;
                compass = startAngle;
                directCourse = startAngle;
            }
            ++ccc;
        }
        
        /// <summary>
        /// With the magnetometer on and the device stationary, the magnetometer course overwrites
        /// compass and is returned. Once moving, the magnetometer course is returned until
        /// minRotAngle(directCourse, mGeomagneticCourse) is below 45; then the buffers are reset to
        /// that course and the fix-based compass is returned until mHasSpeed drops to 0 again.
        /// Without the magnetometer compass is returned as is.
        /// </summary>
        public static int getEvalCompass()
        {
            if (mGeomagnetic)
            {
                if (mHasSpeed > 0)
                {
                    if (minRotAngle(directCourse, mGeomagneticCourse) < ANGLE_TOL2 || hasDirection)
                    {
                        if (!hasDirection)
                        {
                            hasDirection = true;
                            reset(mGeomagneticCourse);
                        }
                        return compass;
                    }
                    return mGeomagneticCourse;
                }
                else
                {
                    hasDirection = false;
                    compass = mGeomagneticCourse;
                    return mGeomagneticCourse;
                }
            }
            return compass;
        }
        
        /// <summary>
        /// Snaps the heading to a multiple of div, keeping preAngle while the heading is within
        /// three quarters of div of it. Sectors are half a step wide; sector s maps to step s / 2 +
        /// s % 2, and the first and last sectors map to 0. With div 90, half is 45 and lastSector
        /// 7: heading 100 is sector 2, giving 90; heading 140 is sector 3, giving 180, but with
        /// preAngle 90 the window (22.5, 157.5) holds 140 and 90 is kept. setCompass -1 means use
        /// getEvalCompass.
        /// </summary>
        public static int getRotationAngle(int div, int preAngle, int setCompass)
        {
            float quarter = div / 4f;
            float half = div / 2f;
            int lastSector = (int)(360f / half) - 1;
            int step = 0;
            int current = (setCompass != -1) ? setCompass : getEvalCompass();
            int sector = (int)(current / half);
            if (sector != 0 && sector != lastSector)
            {
                step = sector / 2 + sector % 2;
            }
            float lower = preAngle - half - quarter;
            if (lower < 0f)
            {
                lower = 360f + lower;
            }
            float upper = preAngle + half + quarter;
            if (current > lower && current < upper)
            {
                return preAngle;
            }
            return step * div;
        }
        
        public static String getOrientationPoint(int index)
        {
            if (mUseOrientationOffset)
            {
                switch (mOrientation)
                {
                    case 7:
                        index += 3;
                        return COMPASS_POINTS[(index % 4)];
                    case 5:
                        index += 2;
                        return COMPASS_POINTS[(index % 4)];
                    case 6:
                        ++index;
                        return COMPASS_POINTS[(index % 4)];
                }
            }
            return COMPASS_POINTS[(index % 4)];
        }
        
        public static int getOrientationOffset(int orientation)
        {
            if (mUseOrientationOffset)
            {
                int value = orientation;
                switch (value)
                {
                    case 7:
                        return 90;
                    case 5:
                        return 180;
                    case 6:
                        return 270;
                }
            }
            return 0;
        }
        
        public static int getOrientationAngle(int degrees)
        {
            if (mUseOrientationOffset)
            {
                switch (mOrientation)
                {
                    case 7:
                        return (90 + degrees) % 360;
                    case 5:
                        return (180 + degrees) % 360;
                    case 6:
                        return (270 + degrees) % 360;
                }
            }
            return degrees;
        }
        
        /// <summary>
        /// Derives a course from successive points: when hasDiv reports a difference from the
        /// stored point, the azimuth to the new point is kept and the point becomes the new
        /// reference. With no such update in the last 40000 ms the result is -1; because
        /// mLastUpdatePointTime starts at 0, this also holds before the first update.
        /// </summary>
        public static float getCourse(Coordinate point)
        {
            if (mPrevPoint == null)
            {
                mPrevPoint = point;
            }
            long currentTimeMillis = SystemJava.currentTimeMillis();
            if (mPrevPoint.hasDiv(point))
            {
                dCourse = mPrevPoint.azimuthTo(point);
                mPrevPoint = point;
                mLastUpdatePointTime = currentTimeMillis;
            }
            if (currentTimeMillis - mLastUpdatePointTime > 40000L)
            {
                return -1f;
            }
            return dCourse;
        }
        
        /// <summary>
        /// Processes one fix. The course comes from the fix when it is a non-negative number,
        /// otherwise from getCourse, and disCourse records which source was used.
        /// </summary>
        public static void evalCompass(ILocation location)
        {
            if (!mEnableCompass || location == null)
            {
                return;
            }
            Coordinate coordinate = location.getLocation();
            if (coordinate == null || !coordinate.isValid())
            {
                return;
            }
            float newCourse = location.getCourse();
            if (location.getSpeed() >= 0.2f)
            {
                if (mHasSpeed < 3)
                {
                    ++mHasSpeed;
                }
            }
            else
            {
                if (mHasSpeed > 0)
                {
                    mHasSpeed--;
                }
            }
            if (!FloatJava.isNaN(newCourse) && newCourse >= 0f)
            {
                disCourse = false;
            }
            else
            {
                // NaN is mapped to -1 like a stale getCourse result, and eval rejects a sample
                // whose angle is -1.
                if (FloatJava.isNaN(newCourse = getCourse(coordinate)))
                {
                    newCourse = -1f;
                }
                disCourse = true;
            }
            directCourse = (int)newCourse;
            angle[pos] = directCourse;
            // When calMagicDiv against the newest stored point is 0, only directCourse and
            // angle[pos] change; pos does not advance, so the next fix overwrites the same slot.
            if (points[pos] != null && coordinate.calMagicDiv(points[pos]) == 0)
            {
                return;
            }
            // i = 0, 1, 2 visits the oldest, middle and newest stored point in turn.
            for (int i = 0; i < angle.Length; ++i)
            {
                int index = (pos + i + 1) % 3;
                if (points[index] != null)
                {
                    int magicDiv;
                    if ((magicDiv = coordinate.calMagicDiv(points[index])) > 0)
                    {
                        dis[pos][i] = magicDiv;
                        dis_angle[pos][i] = (int)points[index].azimuthTo(coordinate);
                    }
                }
            }
            // eval reads the row just written, evalCourse updates ok before evalCompass(int,int)
            // tests it, and pos advances only after all three so they all see the current slot.
            int rating = eval(location);
            evalCourse(rating, angle[pos]);
            evalCompass(rating, angle[pos]);
            // The coordinate goes into the advanced slot, making it the newest point for the next
            // call.
            pos = (pos = pos + 1) % 3;
            points[pos] = coordinate;

            calcOrientation();
        }

        /// <summary>
        /// Ratings 1 and 2 accept c; rating 1 also stores it in lpp once ok exceeds 3, e.g. from ok
        /// 0 two rating-1 samples raise ok to 4 and the third stores lpp. Ratings 3 and 4 keep c
        /// only while ng is 0, otherwise use lpp; rating 4 sets a positive ok to 0 and otherwise
        /// lowers it further. qLevel becomes 8 after more than two consecutive weak ratings, else
        /// 10 for a derived course or 12 for a reported one.
        /// </summary>
        public static void evalCourse(int eval, int c)
        {
            switch (eval)
            {
                case 1:
                    {
                        if (ok < 0)
                        {
                            ok = 0;
                        }
                        if (ok > 3)
                        {
                            lpp = c;
                            ng = 0;
                        }
                        else
                        {
                            if (ng > 0)
                            {
                                ng--;
                            }
                        }
                        ok += 2;
                        lo = 0;
                        break;
                    }
                case 2:
                    {
                        if (ok < 0)
                        {
                            ok = 0;
                        }
                        if (ok > 3)
                        {
                            ng = 0;
                        }
                        else
                        {
                            if (ng > 0)
                            {
                                ng--;
                            }
                        }
                        ok++;
                        lo = 0;
                        break;
                    }
                case 3:
                    {
                        if (ng > 0)
                        {
                            c = lpp;
                        }
                        ok++;
                        lo++;
                        break;
                    }
                case 4:
                    {
                        if (ng > 0)
                        {
                            c = lpp;
                        }
                        if (ok > 0)
                        {
                            ok = 0;
                        }
                        else
                        {
                            ok--;
                        }
                        ng++;
                        lo++;
                        break;
                    }
            }
            if (disCourse)
            {
                qLevel = ((lo > 2) ? 8 : 10);
            }
            else
            {
                qLevel = ((lo > 2) ? 8 : 12);
            }
            course = c;
        }

        /// <summary>
        /// Runs only for ratings below 4 once ok exceeds 6. For each buffered value it counts the
        /// values within 30 of it by plain absolute difference and keeps the integer mean of the
        /// largest group, the first one winning ties. compass changes only when that group holds at
        /// least 5 of the 10 values, and a mean of 0 is taken only if directCourse is 0: after
        /// reset, seven zeros and three 90s give a group of seven with mean 0, which is rejected.
        /// </summary>
        public static void evalCompass(int eval, int newCompass)
        {
            if (eval >= 4 || ok <= 6)
            {
                return;
            }
            int size = 0;
            sCom[sPos] = newCompass;
            sPos = (sPos = sPos + 1) % 10;
            for (int i = 0; i < sCom.Length; ++i)
            {
                int sum = 0;
                int count = 0;
                for (int j = 0; j < sCom.Length; ++j)
                {
                    if (min(sCom[i], sCom[j]) < Compass.ANGLE_TOL)
                    {
                        ++count;
                        sum += sCom[j];
                    }
                }
                if (count > size)
                {
                    newCompass = sum / (size = count);
                }
            }
            if (size >= Compass.sCom.Length / 2 && (newCompass != 0 || directCourse == 0))
            {
                compass = newCompass;
            }
        }
        
        /// <summary>
        /// Rates the current sample from 1 (best) to 4 (rejected) using sub-ratings that each run
        /// from 1 to 5. A sample is considered only when its course is not -1, some dis value for a
        /// newer stored point is below one for an older point, and at least one continuity check
        /// passes. Ratings 1 and 2 need every sub-rating under fixed limits; rating 3 needs
        /// contDistance or disRating below 5 and a sum below qLevel.
        /// </summary>
        public static int eval(ILocation location)
        {
            bool contDistance = checkCont(dis[pos], false);
            bool contPosAngle = checkPosContAngle(angle);
            bool contAngle = checkContAngle(dis_angle[pos]);
            bool shrinking = dis[pos][2] < dis[pos][1] || dis[pos][2] < dis[pos][0] || dis[pos][1] < dis[pos][0];
            int disRating = checkDis(dis[pos], false);
            int posAngleRating = checkPosAngle(angle, true);
            int angleRating = checkAngle(dis_angle[pos], false);
            int courseRating = checkAngle(angle[pos], dis_angle[pos], false);
            int result = 4;
            if (angle[pos] != -1 && shrinking && (contDistance || contPosAngle || contAngle))
            {
                if (disRating < 4 && posAngleRating < 3 && courseRating < 3 && angleRating < 4)
                {
                    result = 1;
                }
                else
                {
                    if (disRating < 5 && posAngleRating < 4 && angleRating < 5 && ((courseRating < 3 || (!disCourse && courseRating < 4))))
                    {
                        result = 2;
                    }
                    else
                    {
                        if (contDistance || disRating < 5)
                        {
                            int total = disRating + posAngleRating + angleRating + courseRating;
                            if (total < qLevel)
                            {
                                result = 3;
                            }
                        }
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Maps an age to a ring slot: 0 gives pos, 1 the previous slot (pos + 2) % 3, 2 the one
        /// before (pos + 1) % 3; any other offset gives pos. With pos 0 these are 0, 2 and 1.
        /// </summary>
        public static int getPos(int offset)
        {
            if (offset == 1)
            {
                return (pos + 2) % 3;
            }
            if (offset == 2)
            {
                return (pos + 1) % 3;
            }
            return pos;
        }
        
        /// <summary>
        /// With ordered false, as eval calls it, true when neither step from index 0 to 1 nor from
        /// 1 to 2 grows by 10 or more: 50, 55, 64 passes, while 50, 60, 62 fails.
        /// </summary>
        public static bool checkCont(int[] values, bool ordered)
        {
            int diff1 = values[0] - values[1];
            int diff2 = values[1] - values[2];
            if (ordered)
            {
                return diff1 < 10 && diff2 < 10;
            }
            return diff1 > -10 && diff2 > -10;
        }
        
        /// <summary>
        /// False only when one step turns 30 degrees or more one way and the other 30 or more the
        /// other way, e.g. rotations -40 and 40; checkPosContAngle applies the same rule to courses
        /// in getPos order.
        /// </summary>
        public static bool checkContAngle(int[] values)
        {
            int rot1 = minRotAngle(values[0], values[1]);
            int rot2 = minRotAngle(values[1], values[2]);
            return (rot1 > -30 && rot2 > -30) || (rot1 < Compass.ANGLE_TOL && rot2 < Compass.ANGLE_TOL);
        }
        
        public static bool checkPosContAngle(int[] values)
        {
            int rot1 = minRotAngle(values[getPos(0)], values[getPos(1)]);
            int rot2 = minRotAngle(values[getPos(1)], values[getPos(2)]);
            return (rot1 > -30 && rot2 > -30) || (rot1 < Compass.ANGLE_TOL && rot2 < Compass.ANGLE_TOL);
        }
        
        /// <summary>
        /// Signed shortest rotation from a1 to a2, positive toward increasing degrees: 10 to 350
        /// gives -20, 350 to 10 gives 20, 10 to 30 gives 20.
        /// </summary>
        public static int minRotAngle(int a1, int a2)
        {
            int sign = 1;
            int diff = a1 - a2;
            if (diff < 0)
            {
                sign = -1;
                diff *= sign;
            }
            if (diff > 180)
            {
                return (360 - diff) * sign;
            }
            return diff * sign * -1;
        }
        
        /// <summary>
        /// Plain absolute difference, with no wrap at 360.
        /// </summary>
        public static int min(int a1, int a2)
        {
            if (a1 <= a2)
            {
                return a2 - a1;
            }
            return a1 - a2;
        }
        
        /// <summary>
        /// Unsigned shortest angle between two headings, 0 to 180; 10 and 350 give 20.
        /// </summary>
        public static int minAngle(int a1, int a2)
        {
            int diff = a1 - a2;
            diff = ((diff < 0) ? (diff * -1) : diff);
            diff = ((diff > 180) ? (360 - diff) : diff);
            return diff;
        }
        
        /// <summary>
        /// Grades how the three courses, taken in getPos order when ordered is true, lie within 30
        /// degrees of each other: 1 when the first is close to both others, 2 only to the second, 3
        /// only to the third, 4 when just the second and third are close, 5 when no pair is.
        /// </summary>
        public static int checkPosAngle(int[] a, bool ordered)
        {
            int first = 0;
            int second = 1;
            int third = 2;
            if (!ordered)
            {
                first = 2;
                third = 0;
            }
            bool closeFirstSecond = minAngle(a[getPos(first)], a[getPos(second)]) <= Compass.ANGLE_TOL;
            bool closeFirstThird = minAngle(a[getPos(first)], a[getPos(third)]) <= Compass.ANGLE_TOL;
            bool closeSecondThird = minAngle(a[getPos(second)], a[getPos(third)]) <= Compass.ANGLE_TOL;
            if (closeFirstSecond && closeFirstThird)
            {
                return 1;
            }
            if (closeFirstSecond)
            {
                return 2;
            }
            if (closeFirstThird)
            {
                return 3;
            }
            if (closeSecondThird)
            {
                return 4;
            }
            return 5;
        }
        
        /// <summary>
        /// Same grading as checkPosAngle but on fixed array indexes; eval passes ordered false, so
        /// the first entry compared is index 2, the bearing from the newest stored point.
        /// </summary>
        public static int checkAngle(int[] a, bool ordered)
        {
            int first = 0;
            int second = 1;
            int third = 2;
            if (!ordered)
            {
                first = 2;
                third = 0;
            }
            bool closeFirstSecond = minAngle(a[first], a[second]) <= Compass.ANGLE_TOL;
            bool closeFirstThird = minAngle(a[first], a[third]) <= Compass.ANGLE_TOL;
            bool closeSecondThird = minAngle(a[second], a[third]) <= Compass.ANGLE_TOL;
            if (closeFirstSecond && closeFirstThird)
            {
                return 1;
            }
            if (closeFirstSecond)
            {
                return 2;
            }
            if (closeFirstThird)
            {
                return 3;
            }
            if (closeSecondThird)
            {
                return 4;
            }
            return 5;
        }
        
        /// <summary>
        /// Grades how well value matches the bearings, from 1 when within 30 of the mean of the
        /// first two, 2 when within 45 of the mean of all three, then 3 and 4 for looser matches
        /// against the second or third entry and pair means, down to 5. Means are integer averages
        /// of the raw degree values.
        /// </summary>
        public static int checkAngle(int value, int[] array, bool ordered)
        {
            int first = 0;
            int second = 1;
            int third = 2;
            if (!ordered)
            {
                first = 2;
                third = 0;
            }
            if (minAngle(value, (array[first] + array[second]) / 2) <= Compass.ANGLE_TOL)
            {
                return 1;
            }
            if (minAngle(value, (array[first] + array[second] + array[third]) / 3) <= Compass.ANGLE_TOL2)
            {
                return 2;
            }
            if (minAngle(value, array[second]) <= Compass.ANGLE_TOL2 || minAngle(value, (array[first] + array[second]) / 2) <= Compass.ANGLE_TOL2 || minAngle(value, (array[second] + array[third]) / 2) <= Compass.ANGLE_TOL)
            {
                return 3;
            }
            if (minAngle(value, array[third]) <= Compass.ANGLE_TOL2 || minAngle(value, (array[first] + array[third]) / 2) <= Compass.ANGLE_TOL2)
            {
                return 4;
            }
            return 5;
        }
        
        /// <summary>
        /// Grades dis values, with o false taking index 2 (newest) first. The newest value must be
        /// within 6000 of the previous slot's, else the grade is 5; then larger values grade
        /// better: 40, 70 and 120 for newest, middle and oldest give 1, while 40 alone above 30
        /// gives 2.
        /// </summary>
        public static int checkDis(int[] d, bool o)
        {
            int index = 0;
            int index2 = 1;
            int index3 = 2;
            if (!o)
            {
                index = 2;
                index3 = 0;
            }
            int delta = d[index] - dis[getPos(1)][index];
            if (delta < 6000 && delta > -6000)
            {
                if (d[index] > Compass.ANGLE_TOL && d[index2] > 60 && d[index3] > 100)
                {
                    return 1;
                }
                if (d[index] > Compass.ANGLE_TOL)
                {
                    return 2;
                }
                if (d[index] > 10 && d[index2] > Compass.ANGLE_TOL && d[index3] > 100)
                {
                    return 3;
                }
                if (d[index] > 10 || (d[index2] > Compass.ANGLE_TOL && d[index3] > 100))
                {
                    return 4;
                }
            }
            return 5;
        }
    }
}
