using java.util;
using java.lang;

using System;
using pelvabex.gui;
using pelvabex.map;
using pelvabex.location;
using pelvabex.io;
using pelvabex.util;
using pelvabex.track;

using pelvabex.apps.common;

namespace pelvabex.map
{
    /// <summary>
    /// Static map helpers; the heading state in mPrevPoint, mT and mLastUpdatePointTime is shared
    /// by all callers.
    /// </summary>
    public class MapUtil : java.lang.ObjectJava
    {
		public static pelvabex.location.Coordinate mPrevPoint;
        public static long mLastUpdatePointTime = 0;
        public static float[] mT = new float[2];
        /// <summary>
        /// Angle in whole degrees from (x, y) to (xx, yy) in the range 0..359; e.g. a delta of (0,
        /// -1) gives -90 from atan2 and so 270.
        /// </summary>
        public static int getAngle(int x, int y, int xx, int yy)
        {
            int x2 = xx - x;
            int y2 = yy - y;
			int angle = (int)MathJava.toDegrees(MathUtil.atan2(y2, x2));
			if (angle >= 0)
			{
				return angle;
			}
            return 360 + angle;
        }
        public static void initStatic()
        {
            mPrevPoint = null;
            // mT is reset to a fresh candidate array here.
            mT = new float[2];
        }
		
		/// <summary>
        /// calculate map area in km^2 between 2 coordinates with covers diagonal edges
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static double getArea(Coordinate p1, Coordinate p2)
        {
            if (p1 != null && p2 != null)
            {
                Coordinate p3 = new Coordinate(p1.getLatitude(), p2.getLongitude(), 0);
                Coordinate p4 = new Coordinate(p2.getLatitude(), p1.getLongitude(), 0);
                double length = p1.distance(p3);
                double width = p1.distance(p4);
                return (length * width) / 1000000;
            }
            return 0;
        }
        /// <summary>
        /// Richtung cal.
        /// </summary>
        /// <returns></returns>
        public static double getDirection(Coordinate point)
        {
            double direction = -1.0;
            if (point == null)
            {
                return direction;
            }
            if (mPrevPoint == null)
            {
                // The first call only seeds the previous point, so there is no heading yet.
                mPrevPoint = point;
            }
            long now = SystemJava.currentTimeMillis();
            if (mPrevPoint.hasDiv(point))
            {
                // The azimuth is turned by 270 degrees, e.g. 90 becomes 0.
                float tmp = (mPrevPoint.azimuthTo(point) + 270) % 360;
                // A new heading within 15 degrees of the last one is averaged with it; one near
                // the candidate in mT[1] is averaged and confirmed; otherwise it is only kept as a
                // candidate. The averaging does not wrap, so 350 and 5 never match.
                if (mT[0] + 15 > tmp && mT[0] - 15 < tmp)
                {
                    direction = ((tmp + mT[0]) / 2);
                    mT[0] = tmp;
                }
                else if (mT[1] + 15 > tmp && mT[1] - 15 < tmp)
                {
                    direction = ((tmp + mT[1]) / 2);
                    mT[0] = tmp;
                    mT[1] = tmp;
                }
                else
                {
                    mT[1] = tmp;
                }

                mPrevPoint = point;
                mLastUpdatePointTime = now;
            }

            // With no position change for over 40 seconds the heading goes back to unknown.
            if (now - mLastUpdatePointTime > 40000)
            {
                direction = -1;
            }
            return direction;
        }



        /// <summary>
        /// diese Methode holt die kleinste Distanz herraus
        /// </summary>
        /// <param name="tp_prev"></param>
        /// <param name="tp_cur"></param>
        /// <param name="tp_next"></param>
        /// <param name="posXY"></param>
        public static int getNearestDis(TrackPoint tp_prev, TrackPoint tp_cur, TrackPoint tp_next, int[] posXY)
        {
            // Squared pixel distance from tp_cur to the segment from tp_next to tp_prev; posXY is
            // not written.
            return ptSegDistSq(tp_next.mPixelPosX, tp_next.mPixelPosY, tp_prev.mPixelPosX, tp_prev.mPixelPosY, tp_cur.mPixelPosX, tp_cur.mPixelPosY);

        }


        /// <summary>
        /// diese Methode rechen die nahste Position über den Lot.
        /// </summary>
        /// <param name="x_pos"></param>
        /// <param name="y_pos"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="posXY"></param>
        public static void getNearestPos(int x_pos, int y_pos, TrackPoint a, TrackPoint b, int[] posXY)
        {
            // Picks the nearest point on segment a-b to (x_pos, y_pos), stepping along the axis
            // where the segment is longer so the slope k stays within -1..1 and is never divided
            // by zero. Returns (-1, -1) in posXY when a and b are the same object.
            double ksub_x = a.mPixelPosX - b.mPixelPosX;
            double ksub_y = a.mPixelPosY - b.mPixelPosY;
            if (a == b)
            {
                posXY[0] = -1;
                posXY[1] = -1;
            }
            else if (MathJava.abs(ksub_x) >= MathJava.abs(ksub_y))
            {
                getNearestPosX(x_pos, y_pos, a, b, ksub_y / ksub_x, posXY);
            }
            else
            {
                getNearestPosY(x_pos, y_pos, a, b, ksub_x / ksub_y, posXY);
            }
        }

        /// <summary>
        /// Diese Methode ist zu suchen die kürzeste Distanz zwischen P1 und P2. P(x-k*(a-c), y-k(b-d)), 
        /// dean a, b ist die Koordinaten von P1, c und d ist es von P2, x, y ist die Punkt die angelegt
        /// wurde. Jetzt sehen wir nur auf die X Abschluss.
        /// </summary>
        /// <param name="a">Punkt 1 die TrackPoint-Daten</param>
        /// <param name="b">Punkt 2 die TrackPoint-Daten</param>
        /// <param name="k">ki</param>
        /// <param name="posXY">retun the x, y values</param>
        public static int getNearestPosX(int xk, int yk, TrackPoint a, TrackPoint b, double k, int[] posXY)
        {
            int start;
            int end;
            int pixel_x;
            int pixel_y;
            int nDis;
            int nextPosX;
            int nextPosY;
            int dis;
            //das Minimum ist es von a.getPixelPosX(-1) und im Moment Position x

            //Min, Max ist zu holen.
            if (a.mPixelPosX > b.mPixelPosX)
            {
                start = b.mPixelPosX;
                pixel_x = a.mPixelPosX;
                nDis = MathUtil.calcDis(xk, yk, b.mPixelPosX, b.mPixelPosY);
                end = a.mPixelPosX;
                nextPosX = b.mPixelPosX;
                nextPosY = b.mPixelPosY;
            }
            else
            {
                start = a.mPixelPosX;
                pixel_x = b.mPixelPosX;
                nDis = MathUtil.calcDis(xk, yk, a.mPixelPosX, a.mPixelPosY);
                end = b.mPixelPosX;
                nextPosX = a.mPixelPosX;
                nextPosY = a.mPixelPosY;
            }
            posXY[0] = nextPosX;
            posXY[1] = nextPosY;
            bool falg = true;
            while (pixel_x - start > 1)
            {
                //Die Y Koordinaten ist es zu rechen. Y = k(X - Ak) + Ay
                pixel_y = (int)((end - nextPosX) * k) + nextPosY;
                dis = MathUtil.calcDis(end, pixel_y, xk, yk);
                if (dis < nDis)
                {
                    nDis = dis;
                    posXY[0] = end;
                    posXY[1] = pixel_y;
                    if (falg)
                    {
                        falg = false;
                    }
                    else
                    {
                        falg = true;
                    }
                }
                if (falg)
                {
                    end = (start + pixel_x) >> 1;
                    pixel_x = end;
                }
                else
                {
                    end = (start + pixel_x) >> 1;
                    start = end;
                }
            }
            return nDis;

        }

        /// <summary>
        /// Diese Methode ist zu suchen die kürzeste Distanz zwischen a und b. P(x-k*(a-c), y-k(b-d)), 
        /// dean a, b ist die Koordinaten von a, c und d ist es von b, a und b ist die Point die angelegt
        /// wurde. Jetzt sehen wir nur auf die Y Abschluss.
        /// </summary>
        /// <param name="a">Punkt 1 die TrackPoint-Daten</param>
        /// <param name="b">Punkt 2 die TrackPoint-Daten</param>
        /// <param name="k">ki</param>
        /// <param name="posXY">retun the x, y values</param>
        public static int getNearestPosY(int xk, int yk, TrackPoint a, TrackPoint b, double k, int[] posXY)
        {
            int start;
            int end;
            int pixel_x;
            int pixel_y;
            int nDis;
            int nextPosX;
            int nextPosY;
            int dis;
            //das Minimum ist es von a.getPixelPosY(-1) und im Moment Position y
            //Min, Max ist zu holen.
            if (a.mPixelPosY > b.mPixelPosY)
            {
                start = b.mPixelPosY;
                pixel_y = a.mPixelPosY;
                nDis = MathUtil.calcDis(xk, yk, b.mPixelPosX, b.mPixelPosY);
                end = a.mPixelPosY;
                nextPosX = b.mPixelPosX;
                nextPosY = b.mPixelPosY;
            }
            else
            {
                start = a.mPixelPosY;
                pixel_y = b.mPixelPosY;
                nDis = MathUtil.calcDis(xk, yk, a.mPixelPosX, a.mPixelPosY);
                end = b.mPixelPosY;
                nextPosX = a.mPixelPosX;
                nextPosY = a.mPixelPosY;
            }
            posXY[0] = nextPosX;
            posXY[1] = nextPosY;
            bool falg = true;
            while (pixel_y - start > 1)
            {
                //Die X Koordinaten ist es zu rechen. X = (Y - Ay)/k + Ax
                pixel_x = (int)((end - nextPosY) * k) + nextPosX;
                dis = MathUtil.calcDis(pixel_x, end, xk, yk);
                if (dis < nDis)
                {
                    nDis = dis;
                    posXY[0] = pixel_x;
                    posXY[1] = end;
                    if (falg)
                    {
                        falg = false;
                    }
                    else
                    {
                        falg = true;
                    }
                }
                if (falg)
                {
                    end = (start + pixel_y) >> 1;
                    pixel_y = end;
                }
                else
                {
                    end = (start + pixel_y) >> 1;
                    start = end;
                }
            }
            return nDis;
        }
        /// <summary>
        /// Squared distance from (px, py) to segment (x1, y1)-(x2, y2), in ints; large coordinates
        /// can overflow the products. When the point lies beyond either end, the distance to that
        /// end is used.
        /// </summary>
        public static int ptSegDistSq(int x1, int y1, int x2, int y2, int px, int py)
        {
            x2 -= x1;
            y2 -= y1;
            px -= x1;
            py -= y1;

            int dot = px * x2 + py * y2;
            int projlen;
            if (dot <= 0)
            {
                projlen = 0;
            }
            else
            {
                px = x2 - px;
                py = y2 - py;
                dot = px * x2 + py * y2;
                if (dot <= 0)
                {
                    projlen = 0;
                }
                else
                {
                    // Squared length of the projection onto the segment, subtracted below to leave
                    // the squared distance to the line.
                    projlen = (dot * dot) / (x2 * x2 + y2 * y2);
                }
            }

            int lenSq = px * px + py * py - projlen;
            // Integer rounding can make the result slightly negative, so it is clamped to 0.
            if (lenSq < 0)
            {
                lenSq = 0;
            }

            return (lenSq);
        }

        public static void createSampleMap()
        {
        }

        /// <summary>
        /// diese Methode erkenn zwischen einer Bewegung  und einer Aktion.
        /// </summary>
        /// <param name="last_posX">die letzte X Koordinate </param>
        /// <param name="last_posY">die letztw Y Koordinate </param>
        /// <param name="x">die aktuell X Koordinate </param>
        /// <param name="y">die aktuell Y Koordinate </param>
        /// <param name="threshold">der Ablichtkeitswert</param>
        /// <returns>true: das ist Aktion, false: das ist Bewegung</returns>
        public static bool checkPointerDistance(int last_posX, int last_posY,
            int x, int y, int threshold)
        {
            if (MathJava.abs(last_posX - x) < threshold
                && MathJava.abs(last_posY - y) < threshold)
            {
                return true;
            }
            return false;
        }
    }
}
