/*
 * Pairs a pixel position in an image with a world coordinate and, unless told not to, its UTM
 * conversion, so two points can be compared both by pixel distance and by world distance.
 */
using System;
using java.lang;
using pelvabex.location;

namespace pelvabex.location
{
    public class ReferencePoint : ObjectJava
    {
        public int mImageX;
        public int mImageY;
        public Coordinate mWorldCoordinate;
        public UTMPoint mWorldCoordinateUtm;

        public ReferencePoint(int px, int py, Coordinate world_coord)
            : this(px, py, world_coord, true)
        {
        }

        public ReferencePoint(int px, int py, Coordinate world_coord, bool calc_utm)
        {
            this.mImageX = px;
            this.mImageY = py;
            this.mWorldCoordinate = world_coord;
            if (calc_utm)
            {
                // The zone argument is passed as 0 and latitude and longitude are narrowed to
                // float. When calc_utm is false, mWorldCoordinateUtm stays null and distanceWorld
                // would throw on such a point.
                this.mWorldCoordinateUtm = UTMUtils.LLtoUTM(0, (float)world_coord.getLatitude(), (float)world_coord.getLongitude());
            }
        }

        public virtual double distanceWorld(ReferencePoint other)
        {
            return this.mWorldCoordinateUtm.distance(other.mWorldCoordinateUtm);
        }

        public virtual double distanceImage(ReferencePoint other)
        {
            int dx = other.mImageX - this.mImageX;
            int dy = other.mImageY - this.mImageY;
            // Euclidean pixel distance; dx 3 and dy 4 give 5.
            return MathJava.sqrt(dx * dx + dy * dy);
        }

        public override String ToString()
        {
            if (this.mWorldCoordinate == null)
            {
                return "mWorldCoordinate==null";
            }
            return this.mImageX + "," + this.mImageY + "," + this.mWorldCoordinate.ToString(3);
        }
    }
}
