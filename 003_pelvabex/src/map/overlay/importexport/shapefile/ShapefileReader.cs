/*
 * Reads a shapefile one record at a time and can pair each record with the next row of a dBase
 * attribute file. The constructor reads the 100-byte file header, so the reader then sits at the
 * first record. Each readNextContent reads a record header, picks the record class by shape type
 * and lets that class fill itself from the buffer. Points pass through the optional coordinate
 * converter, which must be set before a record is read to affect it. An empty remaining buffer
 * yields null, and an unknown shape type throws FormatException.
 */
using System;

namespace pelvabex.map.overlay.importexport.shapefile
{
	public class ShapefileReader:java.lang.ObjectJava
	{
		/// <summary>
		/// File-level header, filled once by the constructor.
		/// </summary>
		public ShapefileReader.Header mHeader;
		
		public pelvabex.io.ByteBufferReader mByteReader;
		public pelvabex.location.ICoordinateConverter mCoordinateConverter;
		/// <summary>
		/// Null when no attribute buffer was given; the records then carry no attributes.
		/// </summary>
		public DbasefileReader mDbaseReader;
		
		private void  initMembers()
		{
			mHeader = new ShapefileReader.Header();
		}
		
		public ShapefileReader(pelvabex.io.IByteBuffer byteBuffer, pelvabex.io.IByteBuffer dBaseDataReader)
		{
			initMembers();
			mByteReader = new pelvabex.io.ByteBufferReader(byteBuffer);
			mHeader.read(mByteReader);
			if (dBaseDataReader != null)
			{
				mDbaseReader = new DbasefileReader(dBaseDataReader);
			}
		}
		
		/// <summary>
		/// Records and dBase rows are paired purely by order, so the two readers advance in step,
		/// one row per record.
		/// </summary>
		public virtual AContentRecord readNextContent()
		{
			if (mByteReader.isEndOfBuffer())
				return null;
			ContentRecordHeader contentRecordHeader = new ContentRecordHeader();
			contentRecordHeader.read(mByteReader);
			AContentRecord contentRecord = createContentRecord(contentRecordHeader);
			if (contentRecord == null)
			{
				// Only types 0, 1, 3 and 8 are handled; any other type stops the reading here.
				throw new System.FormatException("unsupported shape type: " + contentRecordHeader);
			}
			contentRecord.fill(mByteReader, mCoordinateConverter);
			if (mDbaseReader != null)
			{
				contentRecord.mAttributes = mDbaseReader.readNextRecord();
			}
			return contentRecord;
		}
		
		public virtual void  setCoordinateConverter(pelvabex.location.ICoordinateConverter converter)
		{
			mCoordinateConverter = converter;
		}

		public static AContentRecord createContentRecord(ContentRecordHeader contentRecordHeader)
		{
			switch (contentRecordHeader.mShapeType)
			{
				
				case 0: 
					// Null Shape
					return new ShapefileReader.NullShape(contentRecordHeader);
				
				case 1: 
					// Point
					return new ShapefileReader.PointRecord(contentRecordHeader);
				
				case 3: 
					// PolyLine
					return new ShapefileReader.PolyLineRecord(contentRecordHeader);
				
				case 8: 
					// MultiPoint
					return new ShapefileReader.MultiPointRecord(contentRecordHeader);
				
				default: 
					return null;
				
			}
		}
		
		
		/// <summary>
		/// Base for one record; by the time fill runs, the header has already consumed the shape
		/// type, so fill reads the content that follows it.
		/// </summary>
		public abstract class AContentRecord:java.lang.ObjectJava
		{
			public ContentRecordHeader mHeader;
			public DbasefileReader.Record mAttributes;

			protected AContentRecord(ContentRecordHeader contentRecordHeader)
			{
				mHeader = contentRecordHeader;
			}
			
			public abstract void  fill(pelvabex.io.ByteBufferReader byteReader, pelvabex.location.ICoordinateConverter converter);
			
			/// <summary>
			/// The object id is taken from the first attribute column.
			/// </summary>
			virtual public int getObjectId()
			{
				if (mAttributes != null)
				{
					return mAttributes.getInteger(0);
				}
				return - 1;
			}
			
			virtual public System.String getAllFieldValues(System.String sep)
			{
				if (mAttributes != null)
				{
					return mAttributes.getAllFieldValues(sep);
				}
				return null;
			}
			
			/// <summary>
			/// The field is looked up by name; without attributes the result is null.
			/// </summary>
			virtual public System.String getStringAttribute(System.String fieldName)
			{
				if (mAttributes != null)
				{
					return mAttributes.getString(mAttributes.getFieldIndexThrow(fieldName));
				}
				return null;
			}

			virtual public int getIntegerAttribute(System.String fieldName)
			{
				if (mAttributes != null)
				{
					return mAttributes.getInteger(mAttributes.getFieldIndexThrow(fieldName));
				}
				// -1 is also the result when no attributes are attached, so it can't be told apart
				// from a stored -1.
				return - 1;
			}

			virtual public double getDoubleAttribute(System.String fieldName)
			{
				if (mAttributes != null)
				{
					return mAttributes.getDouble(mAttributes.getFieldIndexThrow(fieldName));
				}
				return - 1;
			}
		}
		
		public class NullShape:AContentRecord
		{
			public const int Type = 0;
			public NullShape(ContentRecordHeader contentRecordHeader):base(contentRecordHeader)
			{
			}
			/// <summary>
			/// A null shape has no content beyond its shape type, so nothing is read.
			/// </summary>
			public override void  fill(pelvabex.io.ByteBufferReader byteReader, pelvabex.location.ICoordinateConverter converter)
			{
				// nothing to do
			}
		}
		
		public class PointRecord:AContentRecord
		{
			public const int Type = 1;
			public Point mPoint;
			
			private void  initMembers()
			{
				mPoint = new Point();
			}
			
			public PointRecord(ContentRecordHeader contentRecordHeader):base(contentRecordHeader)
			{
				initMembers();
			}
			public override void  fill(pelvabex.io.ByteBufferReader byteReader, pelvabex.location.ICoordinateConverter converter)
			{
				mPoint.fill(byteReader, converter);
			}
		}
		
		public class PolyLineRecord:AContentRecord
		{
			public const int Type = 3;
			/// <summary>
			/// Start index into mPoints of each part; a part ends where the next part starts, or at
			/// the end of the array.
			/// </summary>
			public int[] mParts;
			public Point[] mPoints;

			public PolyLineRecord(ContentRecordHeader contentRecordHeader):base(contentRecordHeader)
			{
			}
			public override void  fill(pelvabex.io.ByteBufferReader byteReader, pelvabex.location.ICoordinateConverter converter)
			{
				// skip Box
				byteReader.skip(32);
				
				// Counts are checked before any array is allocated, and the sum uses long so large
				// counts can't overflow; e.g. 2 parts and 10 points need 44 + 8 + 160 = 212 bytes,
				// which a content length of 106 words (212 bytes) just allows.
				int numParts = byteReader.readInt(pelvabex.io.ByteBufferReader.LittleEndian);
				int numPoints = byteReader.readInt(pelvabex.io.ByteBufferReader.LittleEndian);
				// shape type, box, counts, part indexes and points must fit into the record content
				if (numParts < 0 || numPoints < 0 || 44L + 4L * numParts + 16L * numPoints > mHeader.mContentLength)
				{
					throw new System.FormatException("invalid PolyLine record: " + mHeader);
				}
				mParts = new int[numParts];
				
				for (int i = 0; i < numParts; i++)
				{
					mParts[i] = byteReader.readInt(pelvabex.io.ByteBufferReader.LittleEndian);
				}
				
				mPoints = new Point[numPoints];
				
				for (int i = 0; i < numPoints; i++)
				{
					mPoints[i] = new Point();
					mPoints[i].fill(byteReader, converter);
				}
			}

			/// <summary>
			/// With mParts {0, 4} and 10 points, this prints "#0,4" followed by points 0 to 3, then
			/// "#4,6" followed by points 4 to 9.
			/// </summary>
			public override System.String ToString()
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append("(" + this.getObjectId() + ")PolyLineRecord,");
				for (int i = 0; i < mParts.Length; i++)
				{
					// start with 2nd segment, frist index is not needed, but now we need number of points to end
					int partEndI = (i < (mParts.Length - 1)) ? mParts[i + 1] : mPoints.Length;
                    sb.Append("#");
                    sb.Append(mParts[i] + ",");
                    sb.Append(System.Convert.ToString(partEndI - mParts[i]));
					for (int j = mParts[i]; j < partEndI; j++)
					{
						sb.Append(mPoints[j].ToString());
					}
				}
				return sb.ToString();
			}
		}
		
		public class MultiPointRecord:AContentRecord
		{
			public const int Type = 8;
			public Point[] mPoints;
			
			public MultiPointRecord(ContentRecordHeader contentRecordHeader):base(contentRecordHeader)
			{
			}
			public override void  fill(pelvabex.io.ByteBufferReader byteReader, pelvabex.location.ICoordinateConverter converter)
			{
				// skip Box
				byteReader.skip(32);
				// The same check for multipoints: e.g. 3 points need 40 + 48 = 88 bytes of
				// content.
				int numPoints = byteReader.readInt(pelvabex.io.ByteBufferReader.LittleEndian);
				// shape type, box, count and points must fit into the record content
				if (numPoints < 0 || 40L + 16L * numPoints > mHeader.mContentLength)
				{
					throw new System.FormatException("invalid MultiPoint record: " + mHeader);
				}
				mPoints = new Point[numPoints];
				// read all points
				for (int i = 0; i < numPoints; i++)
				{
					mPoints[i] = new Point();
					mPoints[i].fill(byteReader, converter);
				}
			}

			public override System.String ToString()
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append("MultiPoint,");
				for (int i = 0; i < mPoints.Length; i++)
				{
					sb.Append(mPoints[i].ToString());
				}
				return sb.ToString();
			}
		}
		
		public class Point:java.lang.ObjectJava
		{
			public double mX;
			public double mY;

			/// <summary>
			/// Reads x and then y as little-endian doubles; with a converter both are replaced by
			/// the converted pair.
			/// </summary>
			virtual public void  fill(pelvabex.io.ByteBufferReader byteReader, pelvabex.location.ICoordinateConverter converter)
			{
				mX = byteReader.readDouble(pelvabex.io.ByteBufferReader.LittleEndian);
				mY = byteReader.readDouble(pelvabex.io.ByteBufferReader.LittleEndian);
				if (converter != null)
				{
					double[] newCoord = converter.convertCoordinate(mX, mY);
					mX = newCoord[0];
					mY = newCoord[1];
				}
			}

			public override System.String ToString()
			{
				return "(" + this.mX + ", " + this.mY + ")";
			}
		}
		
		/// <summary>
		/// Reads the 8-byte big-endian record header and then the little-endian shape type that
		/// starts the content, so mContentLength includes these 4 bytes.
		/// </summary>
		public class ContentRecordHeader:java.lang.ObjectJava
		{
			public int mRecordNumber;
			public int mContentLength;
			public int mShapeType;

			virtual public void  read(pelvabex.io.ByteBufferReader byteReader)
			{
				mRecordNumber = byteReader.readInt(pelvabex.io.ByteBufferReader.BigEndian);
				// The length is stored in 16-bit words, so 106 words become 212 bytes.
				mContentLength = byteReader.readInt(pelvabex.io.ByteBufferReader.BigEndian) * 2; // x2 because we get words
				mShapeType = byteReader.readInt(pelvabex.io.ByteBufferReader.LittleEndian);
			}
			
			virtual public void  show()
			{
				((java.io.PrintStream) System.SystemJava.out2).println("mRecordNumber    : " + mRecordNumber);
				((java.io.PrintStream) System.SystemJava.out2).println("mContentLength   : " + mContentLength);
				((java.io.PrintStream) System.SystemJava.out2).println("mShapeType       : " + mShapeType);
			}
		
			public override System.String ToString()
			{
				return "Nr." + mRecordNumber + ", " + mContentLength + ", t: " + mShapeType;
			}
		}
		
		/// <summary>
		/// Reads the 100-byte main header: 4 + 20 + 4 + 4 + 4 + 32 bytes here, and the last 32
		/// bytes are skipped.
		/// </summary>
		public class Header:java.lang.ObjectJava
		{
			public int mVersion;
			public int mFileLength;
			public int mShapeType;
			public double mMinX;
			public double mMinY;
			public double mMaxX;
			public double mMaxY;

			virtual public void  read(pelvabex.io.ByteBufferReader byteReader)
			{
				// The first big-endian int is read and discarded, then 20 bytes are skipped to
				// reach the file length.
				byteReader.readInt(pelvabex.io.ByteBufferReader.BigEndian);// skip a few bytes.
				byteReader.skip(20);
				mFileLength = byteReader.readInt(pelvabex.io.ByteBufferReader.BigEndian) * 2; // x2 because we get words
				mVersion = byteReader.readInt(pelvabex.io.ByteBufferReader.LittleEndian);
				mShapeType = byteReader.readInt(pelvabex.io.ByteBufferReader.LittleEndian);
				mMinX = byteReader.readDouble(pelvabex.io.ByteBufferReader.LittleEndian);
				mMinY = byteReader.readDouble(pelvabex.io.ByteBufferReader.LittleEndian);
				mMaxX = byteReader.readDouble(pelvabex.io.ByteBufferReader.LittleEndian);
				mMaxY = byteReader.readDouble(pelvabex.io.ByteBufferReader.LittleEndian);
				// Skips the Z and M ranges, four doubles that this reader does not keep.
				byteReader.skip(32); // skip unused parts
			}
			
			virtual public void  show()
			{
				((java.io.PrintStream) System.SystemJava.out2).println("mVersion    : " + mVersion);
				((java.io.PrintStream) System.SystemJava.out2).println("mFileLength : " + mFileLength);
				((java.io.PrintStream) System.SystemJava.out2).println("mShapeType  : " + mShapeType);
				((java.io.PrintStream) System.SystemJava.out2).println("mMinX       : " + mMinX);
				((java.io.PrintStream) System.SystemJava.out2).println("mMinY       : " + mMinY);
				((java.io.PrintStream) System.SystemJava.out2).println("mMaxX       : " + mMaxX);
				((java.io.PrintStream) System.SystemJava.out2).println("mMaxY       : " + mMaxY);
			}
		}
	}
}
