/*
 * Converts world coordinates to pixel positions by handing each point to one of the reference
 * sections held by the base class. The reverse conversion and the ll2xy and xy2ll conversions
 * return null.
 */
using pelvabex.util;

namespace pelvabex.location
{
    public class LegacyProjection : MapProjectionBase
    {
        public LegacyProjection(string[] parameters, ReferenceSection[] reference_sections)
            : base(reference_sections)
        {
        }

        public override Coordinate toCoordinate(int x, int y)
        {
            return null;
        }

        public override int[] toXyPoint(Coordinate point)
        {
            return toXyPoint(point, null);
        }

        /// <summary>
        /// Fills and returns the supplied xy array, so a caller can reuse one buffer; a null xy
        /// gets a new two-element array.
        /// </summary>
        public override int[] toXyPoint(Coordinate point, int[] xy)
        {
            if (mRefsections == null)
            {
                return null;
            }

            if (xy == null)
            {
                xy = new int[2];
            }

            // A single section is used directly, with no distance check.
            if (mRefsections.Length == 1)
            {
                return mRefsections[0].toXyPoint(point, xy);
            }
            // A section wins only if its summed difference is below 100000; if none is, bestIdx
            // stays -1 and null is returned.
            double best = 100000;
            int bestIdx = -1;

            for (int i = 0; i < mRefsections.Length; i++)
            {
                ReferenceSection section = mRefsections[i];

                // A section's centre is the mean of its first and third reference points. For
                // latitudes 10 and 12 and longitudes 20 and 24 the centre is (11, 22), and a point
                // at (11.5, 21) scores 0.5 + 1 = 1.5.
                double lat = ((double)section.mRefPoints[0].mWorldCoordinate.getLatitude()
                        + (double)section.mRefPoints[2].mWorldCoordinate.getLatitude()) / 2;
                double lon = ((double)section.mRefPoints[0].mWorldCoordinate.getLongitude()
                            + (double)section.mRefPoints[2].mWorldCoordinate.getLongitude()) / 2;

                double xChk = (double)point.getLatitude() - lat;
                double yChk = (double)point.getLongitude() - lon;
                double check = System.MathJava.abs(xChk) + System.MathJava.abs(yChk);
                
                if (check < best)
                {
                    best = check;
                    bestIdx = i;
                }
            }
            if (bestIdx >= 0)
            {
                return mRefsections[bestIdx].toXyPoint(point, xy);
            }
            
            return null;
        }

        public override double[] ll2xy(double lat, double lon)
        {
            return null;
        }

        public override double[] xy2ll(double E, double N)
        {
            return null;
        }
    }// End class
}
