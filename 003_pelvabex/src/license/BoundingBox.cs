/*
 * Represents a longitude/latitude rectangle with inclusive edges, where the start values are the
 * west and south bounds and the end values the east and north ones. It converts to and from three
 * forms: a four-float binary stream, a comma-separated string in thousandths of a degree, and a
 * readable comma list of the full floats. All three forms keep the order lonStart, latStart,
 * lonEnd, latEnd.
 */
using System;
using pelvabex.location;
using pelvabex.util;
using java.io;
using java.lang;

namespace pelvabex.license
{
	public class BoundingBox : ObjectJava
	{
		public static BoundingBox NoBoundingBox;
		public float mLonStart;
		public float mLatStart;
		public float mLonEnd;
		public float mLatEnd;

		public BoundingBox(float lonStart, float latStart, float lonEnd, float latEnd)
		{
	mLonStart = lonStart;
	mLatStart = latStart;
	mLonEnd = lonEnd;
	mLatEnd = latEnd;
		}

		public virtual Coordinate getTopLeft()
		{
			return new Coordinate(this.mLatEnd, this.mLonStart, 0f);
		}

		public virtual Coordinate getBottomRight()
		{
			return new Coordinate(this.mLatStart, this.mLonEnd, 0f);
		}

		public BoundingBox(string serializedString)
		{
			this.serializeFromString(serializedString);
		}

		/// <summary>
		/// Containment assumes start is no greater than end on both axes, and a point exactly on an
		/// edge counts as inside.
		/// </summary>
		public virtual bool containsLocation(Coordinate loc)
		{
			double latitude = loc.getLatitude();
			double longitude = loc.getLongitude();
			return this.mLonStart <= longitude && longitude <= this.mLonEnd && this.mLatStart <= latitude && latitude <= this.mLatEnd;
		}

		public virtual bool equalsBox(BoundingBox other)
		{
			return this.mLonStart == other.mLonStart && this.mLatStart == other.mLatStart && this.mLonEnd == other.mLonEnd && this.mLatEnd == other.mLatEnd;
		}

		/// <summary>
		/// Reads the four floats in the same order that toStream writes them, so the two must
		/// change together.
		/// </summary>
		public BoundingBox(DataInputStream dis)
		{
			this.mLonStart = dis.readFloat();
			this.mLatStart = dis.readFloat();
			this.mLonEnd = dis.readFloat();
			this.mLatEnd = dis.readFloat();
		}

		public virtual void toStream(DataOutputStream dos)
		{
			dos.writeFloat(this.mLonStart);
			dos.writeFloat(this.mLatStart);
			dos.writeFloat(this.mLonEnd);
			dos.writeFloat(this.mLatEnd);
		}

		/// <summary>
		/// Truncates toward zero, so the string form loses precision: 11.3456 becomes 11345 and
		/// reads back as 11.345.
		/// </summary>
		public static int toDegress1000(float degress)
		{
			return (int)(degress * 1000f);
		}

		public static float fromDegress1000(int degress1000)
		{
			float num = degress1000;
			return num / 1000f;
		}

		public override string ToString()
		{
			return "" + this.mLonStart + "," + this.mLatStart + "," + this.mLonEnd + "," + this.mLatEnd;
		}

		public virtual string serializeToString()
		{
			StringBuffer stringBuffer = new StringBuffer();
			stringBuffer.append(BoundingBox.toDegress1000(this.mLonStart)).append(",");
			stringBuffer.append(BoundingBox.toDegress1000(this.mLatStart)).append(",");
			stringBuffer.append(BoundingBox.toDegress1000(this.mLonEnd)).append(",");
			stringBuffer.append(BoundingBox.toDegress1000(this.mLatEnd));
			return stringBuffer.ToString();
		}

		/// <summary>
		/// Fewer than four comma-separated parts throws, and each part must parse as an integer in
		/// thousandths of a degree.
		/// </summary>
		public virtual void serializeFromString(string str)
		{
			string[] array = StringHelper.split(str, ',', 4);
			if (array.Length < 4)
			{
				throw new System.Exception("BoundingBox: Invalid String \"" + str + "\"!");
			}
			this.mLonStart = BoundingBox.fromDegress1000(IntegerJava.valueOf(array[0]).intValue());
			this.mLatStart = BoundingBox.fromDegress1000(IntegerJava.valueOf(array[1]).intValue());
			this.mLonEnd = BoundingBox.fromDegress1000(IntegerJava.valueOf(array[2]).intValue());
			this.mLatEnd = BoundingBox.fromDegress1000(IntegerJava.valueOf(array[3]).intValue());
		}
	}
}
