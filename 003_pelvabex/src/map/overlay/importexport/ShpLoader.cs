/*
 * Reads a shapefile record by record and turns each record into map overlays. A sibling .dbf file
 * supplies attributes when it exists. A sibling .prop.mf properties file, when present, names the
 * attribute fields that give each overlay its name and its line style. The constructor opens both
 * buffers and sets up the ShapefileReader. readNext then pulls one content record at a time and
 * passes it to toOverlays. It hands back the resulting overlays one per call from an internal
 * buffer.
 */
using System;
using java.lang;
using java.io;
using pelvabex.util;
using pelvabex.io;
using pelvabex.map;
using pelvabex.location;
using pelvabex.map.overlay;
using pelvabex.map.overlay.style;
namespace pelvabex.map.overlay.importexport
{
	
	
	public class ShpLoader:ObjectJava, IOverlayReader
	{
		/// <summary>
		/// Runs first in the constructor. Both field names start as null, so toOverlays skips the
		/// name and type lookups when no properties file is found. The empty buffer with index 0
		/// makes the first readNext fetch a record.
		/// </summary>
		private void  initMembers()
		{
			ObjectNameField = null;
			ObjectTypeField = null;
			mOverlaysOfCurrentShape = new VectorNS<AOverlay>();
			mOverlaysOfCurrentShapeIndex = 0;
		}

        /// <summary>
        /// FileIo subclass whose process override loads the stream it receives into the table
        /// passed at construction. It ignores the output stream and context; the constructors only
        /// forward their FileIo arguments.
        /// </summary>
        public class PropertiesReader : FileIo
        {
            private MyHashtable props;

            public PropertiesReader(System.String fileName, MyHashtable props)
                : base(fileName)
            {
                this.props = props;
            }

            public PropertiesReader(System.String fileName, int mode, MyHashtable props)
                : base(fileName, mode)
            {
                this.props = props;
            }

            public PropertiesReader(System.String fileName, int mode, int options, MyHashtable props)
                : base(fileName, mode, options)
            {
                this.props = props;
            }

            public PropertiesReader(System.String fileName, int mode, System.Object context, MyHashtable props)
                : base(fileName, mode, context)
            {
                this.props = props;
            }

            public override void process(InputStream istream, OutputStream os, System.Object context)
            {
                props.load(istream);
            }
        }

        /// <summary>
        /// Behaves exactly like PropertiesReader: the stream it receives is loaded into the
        /// supplied table.
        /// </summary>
        public class PropertiesReaderAlt : FileIo
        {
            private MyHashtable props;

            public PropertiesReaderAlt(System.String fileName, MyHashtable props)
                : base(fileName)
            {
                this.props = props;
            }

            public PropertiesReaderAlt(System.String fileName, int mode, MyHashtable props)
                : base(fileName, mode)
            {
                this.props = props;
            }

            public PropertiesReaderAlt(System.String fileName, int mode, int options, MyHashtable props)
                : base(fileName, mode, options)
            {
                this.props = props;
            }

            public PropertiesReaderAlt(System.String fileName, int mode, System.Object context, MyHashtable props)
                : base(fileName, mode, context)
            {
                this.props = props;
            }

            public override void process(InputStream istream, OutputStream os, System.Object context)
            {
                props.load(istream);
            }
        }
		
		public IDrawingStyleDefinitions mStyleDefintions;
		public pelvabex.location.ICoordinateConverter mCoordinateConverter;
		public pelvabex.map.overlay.importexport.shapefile.ShapefileReader mShapefileReader;
		public System.String ObjectNameField;
		public System.String ObjectTypeField;
		/// <summary>
		/// Overlays built from the most recently read record; mOverlaysOfCurrentShapeIndex is the
		/// position of the next one readNext returns.
		/// </summary>
		public VectorNS<AOverlay> mOverlaysOfCurrentShape;
		public int mOverlaysOfCurrentShapeIndex;
		
		public ShpLoader(IDrawingStyleDefinitions styles, System.String shpFile, pelvabex.location.ICoordinateConverter coordinateConverter)
		{
			initMembers();
			mStyleDefintions = styles;
			mCoordinateConverter = coordinateConverter;

            System.String dbf = pelvabex.io.FileIo.removeExt(shpFile) + ".dbf";
			ByteBufferFromFile bufferDbf = null;

            // Without a .dbf beside the .shp, the reader is given null as its attribute buffer.
            if (pelvabex.io.FileIo.existsDirect(dbf))
            {
                bufferDbf = new ByteBufferFromFile(dbf);
            }
			
			mShapefileReader = new pelvabex.map.overlay.importexport.shapefile.ShapefileReader(new ByteBufferFromFile(shpFile), bufferDbf);
			// The converter is set before any record is read, so every record is read with it.
			mShapefileReader.setCoordinateConverter(coordinateConverter);
			
			System.String propsFile = FileIo.removeExt(shpFile) + ".prop.mf";
			// Both keys are read through getThrow. Any exception from loading or lookup is
			// rethrown as a plain Exception whose message has the properties file path appended.
			if (FileIo.existsDirect(propsFile))
			{
				try
				{
					MyHashtable props = new MyHashtable();
					new PropertiesReader(propsFile, props).process();
					ObjectNameField = props.getThrow("ObjectNameField");
					ObjectTypeField = props.getThrow("ObjectTypeField");
				}
				catch (System.Exception e)
				{
					throw new System.Exception(ExceptionEx.getMessage(e) + " in File \"" + propsFile + "\"");
				}
			}
		}
		
		/// <summary>
		/// Refills the buffer only when it is exhausted. Example: a polyline record with 3 parts
		/// yields 3 overlays; this call returns overlay 0 and the next two calls return 1 and 2.
		/// The fourth call clears the buffer and reads the next record. Returns null when
		/// readNextContent returns null.
		/// </summary>
		public virtual AOverlay readNext()
		{
			if (mOverlaysOfCurrentShapeIndex >= mOverlaysOfCurrentShape.size())
			{
				mOverlaysOfCurrentShapeIndex = 0;
				mOverlaysOfCurrentShape.clear();
				pelvabex.map.overlay.importexport.shapefile.ShapefileReader.AContentRecord record = mShapefileReader.readNextContent();
				if (record != null)
				{
					toOverlays(record, mOverlaysOfCurrentShape);
					if (mOverlaysOfCurrentShape.size() > mOverlaysOfCurrentShapeIndex)
					{
						AOverlay ret = (AOverlay) mOverlaysOfCurrentShape.elementAt(mOverlaysOfCurrentShapeIndex);
						mOverlaysOfCurrentShapeIndex++;
						return ret;
					}
				}
				return null;
			}
			
			AOverlay ret2 = (AOverlay) mOverlaysOfCurrentShape.elementAt(mOverlaysOfCurrentShapeIndex);
			mOverlaysOfCurrentShapeIndex++;
			return ret2;
		}
		
		/// <summary>
		/// Empty; nothing is released here.
		/// </summary>
		public virtual void close()
		{
		}
		
		/// <summary>
		/// Appends to retOverlays, or to a new vector when it is null, and returns that vector.
		/// Every overlay built from one record shares its name, its info text (all field values
		/// joined by newlines) and its style.
		/// </summary>
		public virtual VectorNS<AOverlay> toOverlays(pelvabex.map.overlay.importexport.shapefile.ShapefileReader.AContentRecord content, VectorNS<AOverlay> retOverlays)
		{
			if (retOverlays == null)
				retOverlays = new VectorNS<AOverlay>();
			System.String objectName = ObjectNameField != null?content.getStringAttribute(ObjectNameField):null;
			System.String objectType = ObjectTypeField != null?content.getStringAttribute(ObjectTypeField):null;
			System.String info = content.getAllFieldValues("\n");
			if (content is pelvabex.map.overlay.importexport.shapefile.ShapefileReader.PolyLineRecord)
			{
				pelvabex.map.overlay.importexport.shapefile.ShapefileReader.PolyLineRecord record = (pelvabex.map.overlay.importexport.shapefile.ShapefileReader.PolyLineRecord) content;
				// mParts holds the start index in mPoints of each part. A part ends where the next
				// one starts, and the last part ends at the point count. Example: mParts {0,4}
				// with 7 points gives part 0 as points 0..3 (plen 4) and part 1 as points 4..6
				// (plen 3).
				for (int i = 0; i < record.mParts.Length; i++)
				{
					int p0 = record.mParts[i];
					int p1 = i < record.mParts.Length - 1?record.mParts[i + 1]:record.mPoints.Length;
					int plen = p1 - p0;
					LineOverlay overlay = new LineOverlay();
					overlay.mPoints = new OverlayCoordinate[plen];
					
					for (int p = p0; p < p1; p++)
					{
						// The record's Y value is taken as latitude and X as longitude, and the
						// altitude is set to 0.
						double lat = record.mPoints[p].mY;
						double lon = record.mPoints[p].mX;
						overlay.mPoints[p - p0] = new OverlayCoordinate(new Coordinate(lat, lon, (float) 0));
					}
					
					overlay.mName = objectName;
					overlay.mInfo = info;
					if (objectType != null)
					{
						// The style is looked up in the definitions by the record's type
						// attribute; with no type field configured, the overlay keeps its default
						// style.
						overlay.mLineStyle = DrawingStyleDefinitions.getLineStyleThrow(mStyleDefintions, objectType);
					}
					retOverlays.addElement(overlay);
				}
				return retOverlays;
			}
			
			if (content is pelvabex.map.overlay.importexport.shapefile.ShapefileReader.PointRecord)
			{
				pelvabex.map.overlay.importexport.shapefile.ShapefileReader.PointRecord record = (pelvabex.map.overlay.importexport.shapefile.ShapefileReader.PointRecord) content;
				double lat = record.mPoint.mY;
				double lon = record.mPoint.mX;
				
				EllipseOverlay overlay = new EllipseOverlay();
				overlay.mPoints = new OverlayCoordinate[1];
				overlay.mPoints[0] = new OverlayCoordinate(new Coordinate(lat, lon, (float) 0));
				// Point records become a single-point ellipse of fixed size 20 by 20.
				overlay.mWidth = 20;
				overlay.mHeight = 20;
				overlay.mName = objectName;
				overlay.mInfo = info;
				if (objectType != null)
				{
					overlay.mLineStyle = DrawingStyleDefinitions.getLineStyleThrow(mStyleDefintions, objectType);
				}
				retOverlays.addElement(overlay);
				return retOverlays;
			}
			// Any record class other than polyline or point stops reading with an exception that
			// names the class.
			throw new System.Exception("Unsupported shape \"" + content.getClass().getName());
		}
	}
}
