/*
 * Converts between pixel positions and latitude/longitude using four two-variable polynomials read
 * from a 37-entry parameter array. The entry at index 0 is not read. The next 36 entries are
 * parsed as four blocks of nine coefficients: x,y to latitude, x,y to longitude, and
 * latitude,longitude to x and to y. Results in pixels are rounded to integers.
 */
using System;
using javax.microedition.io;
using javax.microedition.lcdui;
using pelvabex.location;
using java.io;
using pelvabex.util;
namespace pelvabex.location {
	public class PolynomProjection:MapProjectionBase {
		public class QuadraticPolynomInterpolation2D: java.lang.ObjectJava {
			public double[] mCoeff;
			void initMembers() {
				mCoeff=null;
			}
			public QuadraticPolynomInterpolation2D(double[] coefficients) {
				initMembers();
				mCoeff=coefficients;
			}
			public virtual double getValue(double x,double y) {
				// Evaluates the terms in order: constant, x, y, x², y², xy, x²y, xy² and x²y².
				// With coefficients 1,2 and the rest zero, and x=3, the value is 1+2*3 = 7.
				return  mCoeff[0]+mCoeff[1]*x+mCoeff[2]*y+mCoeff[3]*x*x+mCoeff[4]*y*y+mCoeff[5]*x*y+mCoeff[6]*x*x*y+mCoeff[7]*x*y*y+mCoeff[8]*x*x*y*y;
			}
		}
		public PolynomProjection.QuadraticPolynomInterpolation2D mXy2Lat;
		public PolynomProjection.QuadraticPolynomInterpolation2D mXy2Lon;
		public PolynomProjection.QuadraticPolynomInterpolation2D mLatLon2X;
		public PolynomProjection.QuadraticPolynomInterpolation2D mLatLon2Y;
		/// <summary>
		/// Parses nine entries starting at offset. With offset 28 it reads entries 28 to 36, the
		/// last of a 37-entry array.
		/// </summary>
		public virtual double[] getCoefficients(string[] parts,int offset) {
			double[] coeff=new double[9];
			if(parts.Length<9+offset) {
				throw new java.lang.IllegalArgumentException("Not enough parts!");
			}
			for(int i=offset;i<offset+9;i++) {
				coeff[i-offset]=java.lang.DoubleJava.parseDouble(parts[i]);
			}
			return coeff;
		}
		public PolynomProjection(string[] parameters,ReferenceSection[] reference_sections):base(reference_sections) {
			// Exactly 37 entries are required, and a null array fails the same way.
			if(parameters==null||parameters.Length!=37) {
				throw new System.Exception("PolynomProjection requires 37 parameters, UTM and 4x9 polynomial coefficients!");
			}
			mXy2Lat=new PolynomProjection.QuadraticPolynomInterpolation2D(getCoefficients(parameters,1));
			mXy2Lon=new PolynomProjection.QuadraticPolynomInterpolation2D(getCoefficients(parameters,10));
			mLatLon2X=new PolynomProjection.QuadraticPolynomInterpolation2D(getCoefficients(parameters,19));
			mLatLon2Y=new PolynomProjection.QuadraticPolynomInterpolation2D(getCoefficients(parameters,28));
		}
		public override int[] toXyPoint(Coordinate point) {
			return  new int[]{MapProjectionBase.round(this.mLatLon2X.getValue(point.getLatitude(),point.getLongitude())),MapProjectionBase.round(this.mLatLon2Y.getValue(point.getLatitude(),point.getLongitude()))};
		}
		/// <summary>
		/// The caller's array is reused when given, so repeated projections need not allocate a new
		/// one.
		/// </summary>
		public override int[] toXyPoint(Coordinate point,int[] xy) {
			if(xy==null) {
				xy=new int[2];
			}
			xy[0]=MapProjectionBase.round(this.mLatLon2X.getValue(point.getLatitude(),point.getLongitude()));
			xy[1]=MapProjectionBase.round(this.mLatLon2Y.getValue(point.getLatitude(),point.getLongitude()));
			return  xy;
		}
		/// <summary>
		/// The height is set to 0, and the integer pixel values go into the polynomials as doubles.
		/// </summary>
		public override Coordinate toCoordinate(int x,int y) {
			return  new Coordinate(this.mXy2Lat.getValue(x,y),this.mXy2Lon.getValue(x,y),0.0f);
		}
		public override double[] ll2xy(double lat,double lon) {
			return  null;
		}
		public override double[] xy2ll(double E,double N) {
			return  null;
		}
	}
}
