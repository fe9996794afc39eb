using System;

namespace pelvabex.util
{
	/// <summary>
	/// 2D affine transform (rotation about a point) applied to packed x,y float coordinates.
	/// </summary>
	public class AffineTransform : java.lang.ObjectJava
	{
		// x' = m00 x + m01 y + m02, y' = m10 x + m11 y + m12
		public float m00 = 1, m01 = 0, m02 = 0, m10 = 0, m11 = 1, m12 = 0;

		public AffineTransform()
		{
		}

		/// <summary>
		/// Rotation by theta radians about (anchorx, anchory); positive angles turn x towards y.
		/// </summary>
		public virtual void setToRotation(float theta, float anchorx, float anchory)
		{
			double sin = Math.Sin(theta);
			double cos = Math.Cos(theta);
			// exact values for the quarter turns
			if (Math.Abs(sin) < 1e-6) sin = 0;
			if (Math.Abs(cos) < 1e-6) cos = 0;
			m00 = (float) cos;
			m01 = (float) -sin;
			m10 = (float) sin;
			m11 = (float) cos;
			m02 = (float) (anchorx - cos * anchorx + sin * anchory);
			m12 = (float) (anchory - sin * anchorx - cos * anchory);
		}

		/// <summary>
		/// Transforms numPts points (x,y pairs) from src at srcOff to dst at dstOff; src and dst
		/// may be the same array.
		/// </summary>
		public virtual void transform(float[] src, int srcOff, float[] dst, int dstOff, int numPts)
		{
			for (int i = 0; i < numPts; i++)
			{
				float x = src[srcOff + i * 2];
				float y = src[srcOff + i * 2 + 1];
				dst[dstOff + i * 2] = m00 * x + m01 * y + m02;
				dst[dstOff + i * 2 + 1] = m10 * x + m11 * y + m12;
			}
		}
	}
}
