/*
 * Converts between geographic coordinates and grid cells of a fixed size, measured from the first
 * point of the inherited reference section. A longitude offset becomes x and a latitude offset
 * becomes y, each divided by the cell size taken from the constructor's third parameter.
 * toCoordinate goes back by multiplying. ll2xy and xy2ll return null here.
 */
using java.lang;

namespace pelvabex.location
{
    public class GeoProjection:MapProjectionBase
    {
        public double mCelSize;

        /// <summary>
        /// Exactly three parameters are required, but only the third is read: the size of one cell.
        /// </summary>
        public GeoProjection(System.String[] parameters, ReferenceSection[] reference_sections):base(reference_sections)
        {
            if (parameters == null || parameters.Length != 3)
            {
                throw new System.Exception("GeoProjection requires 3 parameters!");
            }
            mCelSize = java.lang.DoubleJava.parseDouble(parameters[2]);
        }
        
        public override int[] toXyPoint(Coordinate point)
        {
            return toXyPoint(point, null, 1);
        }
        
        public override int[] toXyPoint(Coordinate point, int[] xy)
        {
            return toXyPoint(point, xy, 1);
        }

        public override float[] toXyPointFloat(Coordinate point)
        {
            // Index 2 is read as well as index 0, so the reference section needs at least three
            // points.
            ReferencePoint orig = mRefsection.mRefPoints[0];
            ReferencePoint other = mRefsection.mRefPoints[2];
            
            double x = System.MathJava.abs(point.getLongitude() - orig.mWorldCoordinate.getLongitude()) / mCelSize;
            double y = System.MathJava.abs(point.getLatitude() - orig.mWorldCoordinate.getLatitude()) / mCelSize;
            
            return new float[]{(float)x,(float)y};
        }
        
        public override int[] toXyPoint(Coordinate point, int[] xy, int div)
        {
            ReferencePoint orig = mRefsection.mRefPoints[0];
            ReferencePoint other = mRefsection.mRefPoints[2];
            
            // div shrinks the cell. With origin longitude 10.0, point longitude 10.5, cell size
            // 0.25 and div 2, x = 0.5 / 0.125 = 4, where div 1 gives 2. The offset is taken as an
            // absolute value.
            double x = System.MathJava.abs(point.getLongitude() - orig.mWorldCoordinate.getLongitude()) / (mCelSize / div);
            double y = System.MathJava.abs(point.getLatitude() - orig.mWorldCoordinate.getLatitude()) / (mCelSize / div);
            
            // An array passed in by the caller is filled in place and returned, so no new array is
            // created for that point.
            if (xy == null)
            {
                xy = new int[]{round(x), round(y)};
            }
            else
            {
                xy[0] = round(x);
                xy[1] = round(y);
            }
            return xy;
        }
        
        public override Coordinate toCoordinate(int x, int y)
        {
            ReferencePoint orig = mRefsection.mRefPoints[0];
            ReferencePoint other = mRefsection.mRefPoints[2];
            
            // Moves y cells south and x cells east of the origin. Origin 50.0/10.0, cell 0.25, x
            // 2, y 4 gives latitude 49.0, longitude 10.5 and altitude 0.
            return new Coordinate(orig.mWorldCoordinate.getLatitude() - y * mCelSize, orig.mWorldCoordinate.getLongitude()+ x * mCelSize, 0f);
        }
        
        public override double[] ll2xy(double lat, double lon)
        {
            return null;
        }
        
        public override double[] xy2ll(double E, double N)
        {
            return null;
        }
    }
}
