/*
 * Maps between pixel positions on a map image and world coordinates using three reference points:
 * top-left, top-right and bottom-right. Both constructors fill those points, take the UTM zone
 * from the top-left one, then run normalization to derive pixel-per-unit scale factors and
 * calcAlpha to derive the map's rotation; calcAlpha depends on the factors, so that order must
 * hold. toCoordinate turns a pixel into a coordinate through the top-left point's UTM values,
 * scale and rotation. toXyPoint goes the other way using distances to the two top points and the
 * law of cosines.
 */
using System;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.location
{
	public class ReferenceSection : java.lang.ObjectJava {
		
		public int mUtmZone;
		/// <summary>
		/// Indexed by TOP_LEFT, TOP_RIGHT and BOTTOM_RIGHT; each holds image x/y plus a world
		/// coordinate.
		/// </summary>
		public ReferencePoint[] mRefPoints = new ReferencePoint[3];
		/// <summary>
		/// Pixels per world unit, taken along the top-left to bottom-right diagonal.
		/// </summary>
		public double mPFactor;
		public double mCFactorX;
		public double mCFactorY;
		/// <summary>
		/// World distance from top-left to top-right; toXyPoint uses it as the base side of its
		/// triangle.
		/// </summary>
		public double mEdge;
		public double mSinAlpha;
		public double mCosAlpha;
		public const int TOP_LEFT = 0;
		public const int TOP_RIGHT = 1;
		public const int BOTTOM_RIGHT = 2;

		private void  initMembers()
		{
			mUtmZone = 0;
			mRefPoints = new ReferencePoint[3];
		}
		
		/// <summary>
		/// x, y and coords must each have at least three entries, given in top-left, top-right,
		/// bottom-right order.
		/// </summary>
		public ReferenceSection(int[] x, int[] y, Coordinate[] coords)
		{
			initMembers();
			
			for (int i = 0; i < 3; i++)
			{
				mRefPoints[i] = new ReferencePoint(x[i], y[i], coords[i]);
			}
			mUtmZone = mRefPoints[0].mWorldCoordinateUtm.zone_number;
			
			normalization();
			calcAlpha();
		}
		 
		public ReferenceSection(System.String str)
		{
			
			initMembers();

            // Expects exactly 12 fields, four per point in the order x, y, easting, northing; any
            // other count throws.
            System.String[] sT = pelvabex.util.StringHelper.split(str, 44, 99);
			if (sT.Length != 12)
			{
				throw new System.Exception("Invalid ReferenceSection \"" + str + "\"");
			}
			
			for (int i = 0; i < 3; i++)
			{
				int ind = i * 4;
				int x = java.lang.IntegerJava.parseInt(sT[ind++].Trim());
				int y = java.lang.IntegerJava.parseInt(sT[ind++].Trim());
				double easting = System.DoubleEx.doubleValue(java.lang.DoubleJava.valueOf(sT[ind++].Trim()));
				double northing = System.DoubleEx.doubleValue(java.lang.DoubleJava.valueOf(sT[ind++].Trim()));
				mRefPoints[i] = new ReferencePoint(x, y, new Coordinate(easting, northing, 0f));
			}
			mUtmZone = mRefPoints[0].mWorldCoordinateUtm.zone_number;
			
			normalization();
			calcAlpha();
		}
		
		public virtual void  calcAlpha()
		{
			// The right-hand edge (top-right to bottom-right) is compared in image space and in
			// UTM space to find how far the map is turned.
			int dx2 = mRefPoints[ReferenceSection.BOTTOM_RIGHT].mImageX - mRefPoints[ReferenceSection.TOP_RIGHT].mImageX;
			int dy2 = mRefPoints[ReferenceSection.BOTTOM_RIGHT].mImageY - mRefPoints[ReferenceSection.TOP_RIGHT].mImageY;
			
			double x_m = dx2 / (mPFactor * mCFactorX);
			double y_m = dy2 / (mPFactor * mCFactorY);
			
			double dEast = mRefPoints[ReferenceSection.BOTTOM_RIGHT].mWorldCoordinateUtm.easting - mRefPoints[ReferenceSection.TOP_RIGHT].mWorldCoordinateUtm.easting;
			double dNorth = mRefPoints[ReferenceSection.BOTTOM_RIGHT].mWorldCoordinateUtm.northing - mRefPoints[ReferenceSection.TOP_RIGHT].mWorldCoordinateUtm.northing;
			
			// Cross product of the image-edge vector and the UTM-edge vector over the squared
			// image-edge length. Example: image edge (0, 10) and UTM delta (-10, 0) give (0·0 −
			// (−10)·10) / 100 = 1.
			mSinAlpha = ((x_m * dNorth) - (dEast * y_m)) / (x_m * x_m + y_m * y_m);
			// Taken as a square root, so the cosine is never negative.
			mCosAlpha = System.Math.Sqrt(1.0 - mSinAlpha * mSinAlpha);
		}
		
		public virtual bool containsPoint(int x, int y)
		{
			// Tests only the box spanned by top-left and bottom-right, edges inclusive; the
			// top-right point is not used.
			if (x >= mRefPoints[ReferenceSection.TOP_LEFT].mImageX && x <= mRefPoints[ReferenceSection.BOTTOM_RIGHT].mImageX && y >= mRefPoints[ReferenceSection.TOP_LEFT].mImageY && y <= mRefPoints[ReferenceSection.BOTTOM_RIGHT].mImageY)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Returns null for pixels outside containsPoint.
		/// </summary>
		public virtual Coordinate toCoordinate(int x, int y)
		{
            if (containsPoint(x, y))
            {
                // x-sections from ref-point 1
                int dx = x - mRefPoints[ReferenceSection.TOP_LEFT].mImageX;
                int dy = y - mRefPoints[ReferenceSection.TOP_LEFT].mImageY;

                // millimeter on map
                double x_m = dx / (mPFactor * mCFactorX);
                double y_m = dy / (mPFactor * mCFactorY);

                // transform coordinate using alpha angle (rotation) 
                double E = x_m * mCosAlpha - y_m * mSinAlpha;
                double N = x_m * mSinAlpha + y_m * mCosAlpha;

                // create UTM point
                UTMPoint utm_point = new UTMPoint((float)(mRefPoints[ReferenceSection.TOP_LEFT].mWorldCoordinateUtm.northing - N), (float)(mRefPoints[ReferenceSection.TOP_LEFT].mWorldCoordinateUtm.easting + E), mRefPoints[ReferenceSection.TOP_LEFT].mWorldCoordinateUtm.zone_number, mRefPoints[ReferenceSection.TOP_LEFT].mWorldCoordinateUtm.zone_letter);
                return UTMUtils.UTMtoLL(0, utm_point);
            }
            return null;
		}
		
		public virtual int[] toXyPoint(Coordinate point)
		{
			return toXyPoint(point, null);
		}
		
		/// <summary>
		/// Reuses p when it is given, so callers can avoid allocating; otherwise it allocates a new
		/// two-element array.
		/// </summary>
		public virtual int[] toXyPoint(Coordinate point, int[] p)
		{
			p = (p == null)?new int[2]:p;
			
			double c = mEdge;
			double a = mRefPoints[ReferenceSection.TOP_LEFT].mWorldCoordinate.distance(point);
			double b = mRefPoints[ReferenceSection.TOP_RIGHT].mWorldCoordinate.distance(point);
			
			// Law of cosines for the angle at the top-left point, between the top edge (c) and the
			// line to the point (a).
			double betaCos = (a * a + c * c - b * b) / (2 * a * c);
			
			// a·cos is the distance along the top edge and a·sin is the distance across it; both
			// are scaled to pixels and truncated by the int cast. Abs folds points lying left of
			// or above top-left back to the positive side.
			p[0] = (int) (System.Math.Abs(betaCos * a) * mPFactor * mCFactorX) + mRefPoints[ReferenceSection.TOP_LEFT].mImageX;
			p[1] = (int) (System.Math.Abs(System.Math.Sin(MathUtil.acos(betaCos)) * a) * mPFactor * mCFactorY) + mRefPoints[ReferenceSection.TOP_LEFT].mImageY;
			
			return p;
		}
		
		public virtual void  normalization()
		{
			double m1 = mRefPoints[ReferenceSection.TOP_LEFT].mWorldCoordinate.distance(mRefPoints[ReferenceSection.BOTTOM_RIGHT].mWorldCoordinate);
			double p1 = mRefPoints[ReferenceSection.TOP_LEFT].distanceImage(mRefPoints[ReferenceSection.BOTTOM_RIGHT]);
			double p1x = mRefPoints[ReferenceSection.TOP_LEFT].distanceImage(mRefPoints[ReferenceSection.TOP_RIGHT]);
			double p1y = mRefPoints[ReferenceSection.TOP_RIGHT].distanceImage(mRefPoints[ReferenceSection.BOTTOM_RIGHT]);
			
			double m2 = mRefPoints[ReferenceSection.TOP_LEFT].mWorldCoordinate.distance(mRefPoints[ReferenceSection.TOP_RIGHT].mWorldCoordinate);
			double m3 = mRefPoints[ReferenceSection.TOP_RIGHT].mWorldCoordinate.distance(mRefPoints[ReferenceSection.BOTTOM_RIGHT].mWorldCoordinate);
			
			double c = m1;
			// Cosine of the angle at top-left between the diagonal (c) and the top edge (m2).
			double betaCos = (c * c + m2 * m2 - m3 * m3) / (2 * c * m2);
			
			mEdge = m2;
			
			// Must be set before the two CFactor lines, which divide by it.
			mPFactor = p1 / m1;
			
			// Ratio of the measured pixel span to the span predicted from the diagonal's
			// projection. Each axis is corrected separately, so an image stretched unevenly still
			// maps correctly.
			mCFactorY = p1y / (System.Math.Abs(System.Math.Sin(MathUtil.acos(betaCos)) * c) * mPFactor);
			mCFactorX = p1x / (System.Math.Abs(betaCos * c) * mPFactor);
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(mRefPoints[ReferenceSection.TOP_LEFT].ToString());
			sb.Append(", ");
			sb.Append(mRefPoints[ReferenceSection.TOP_RIGHT].ToString());
			sb.Append(", ");
			sb.Append(mRefPoints[ReferenceSection.BOTTOM_RIGHT].ToString());
			return sb.ToString();
		}
	}
}
