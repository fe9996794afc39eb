/*
 * Reads an XML file of UserObject elements with a SAX parser during construction and turns them
 * into line overlays. Each UserObject carries an ID attribute and Point, Elevation, Name and Type
 * children; the handler collects these into the loader's shared fields, and each finished object
 * is filed under its ID. After parsing, every ID becomes one LineOverlay whose points follow file
 * order and whose line style is looked up by the first object's type; readNext then returns the
 * overlays one by one. Types seen are counted and can be listed through getAllUsedTypes.
 */
using System;
namespace  pelvabex.map.overlay.importexport
{

	using FileIo = pelvabex.io.FileIo;

	using IDrawingStyleDefinitions = pelvabex.map.overlay.style.IDrawingStyleDefinitions;
	using DrawingStyleDefinitions = pelvabex.map.overlay.style.DrawingStyleDefinitions;
	using LineStyle = pelvabex.map.overlay.style.LineStyle;
	using Coordinate = pelvabex.location.Coordinate;
	using ICoordinateConverter = pelvabex.location.ICoordinateConverter;
	using Double = java.lang.DoubleJava;
	using Integer = java.lang.Integer;
	using Long = java.lang.Long;
	using StringBuffer = java.lang.StringBuffer;
	using InputStream = java.io.InputStream;
	using OutputStream = java.io.OutputStream;

	using Attributes = org.xml.sax.Attributes;
	using DefaultHandler = org.xml.sax.helpers.DefaultHandler;
	using SAXParser = javax.xml.parsers.SAXParser;
	using SAXParserFactory = javax.xml.parsers.SAXParserFactory;

	public class OeamtcLoader : java.lang.ObjectJava, IOverlayReader
	{

		public class UserObject : java.lang.ObjectJava
		{

			public long mId;
			public string mName;
			public string mType;
			public Coordinate mPoint;

			public override string ToString()
			{
				return mId + " " + mPoint + " " + mType;
			}

		}

		/// <summary>
		/// Source of line styles, looked up by UserObject type in toOverlay.
		/// </summary>
		public IDrawingStyleDefinitions mStyles;
		/// <summary>
		/// Optional; when set, each Point's lon/lat pair is replaced by its converted values.
		/// </summary>
		public ICoordinateConverter mCoordinateConverter;
		/// <summary>
		/// Text collected by characters since the last start tag; startElement resets it to null.
		/// </summary>
		public StringBuffer curChars;
		public UserObject curUserObject;

		/// <summary>
		/// Position of the UserObject being parsed; reset to zero at each UserObject start, so an
		/// object without Point or Elevation gets 0 for those values.
		/// </summary>
		public double mLat;
		public double mLon;
		public double mAlt;
		public java.util.Vector<AOverlay> mOverlays;
		public java.util.Enumeration<AOverlay> mCurrentEnumeration;

		/// <summary>
		/// Objects grouped by ID in the order they were found; each list becomes one overlay.
		/// </summary>
		public java.util.Hashtable<Long, java.util.Vector<UserObject>> mObjectsHash;
		/// <summary>
		/// Number of objects per Type text, filled by onUserObjectFound.
		/// </summary>
		public java.util.Hashtable<string, Integer> mObjectTypes;

		private void initMembers()
		{
			curChars = null;
			mOverlays = new java.util.Vector<AOverlay>();
			mObjectsHash = new java.util.Hashtable<Long, java.util.Vector<UserObject>>();
			mObjectTypes = new java.util.Hashtable<string, Integer>();
		}

		public OeamtcLoader(IDrawingStyleDefinitions styles, string fileName, ICoordinateConverter coordinateConverter)
		{
			initMembers();
			mStyles = styles;
			mCoordinateConverter = coordinateConverter;

			FileIo fileIo;

			fileIo = new FileIoAnonymousInnerClassHelper(fileName, this);
			// Parsing happens here, inside the constructor, through FileIo, whose process override
			// forwards the stream to fill.
			fileIo.process();
		}

public class FileIoAnonymousInnerClassHelper : FileIo
{
	private readonly OeamtcLoader outerInstance;

	public FileIoAnonymousInnerClassHelper(string fileName, OeamtcLoader outerInstance) : base(fileName)
	{
		this.outerInstance = outerInstance;
	}

	public FileIoAnonymousInnerClassHelper(string fileName, int p1, OeamtcLoader outerInstance) : base(fileName, p1)
	{
		this.outerInstance = outerInstance;
	}

	public FileIoAnonymousInnerClassHelper(string fileName, int p1, int p2, OeamtcLoader outerInstance) : base(fileName, p1, p2)
	{
		this.outerInstance = outerInstance;
	}

	public FileIoAnonymousInnerClassHelper(string fileName, int p1, object p2, OeamtcLoader outerInstance) : base(fileName, p1, p2)
	{
		this.outerInstance = outerInstance;
	}

	public override void process(InputStream istream, OutputStream os, object context)
	{
		outerInstance.fill(istream);
	}
}

public class FileIoAnonymousInnerClassHelper2 : FileIo
{
	private readonly OeamtcLoader outerInstance;

	public FileIoAnonymousInnerClassHelper2(string fileName, OeamtcLoader outerInstance) : base(fileName)
	{
		this.outerInstance = outerInstance;
	}

	public FileIoAnonymousInnerClassHelper2(string fileName, int p1, OeamtcLoader outerInstance) : base(fileName, p1)
	{
		this.outerInstance = outerInstance;
	}

	public FileIoAnonymousInnerClassHelper2(string fileName, int p1, int p2, OeamtcLoader outerInstance) : base(fileName, p1, p2)
	{
		this.outerInstance = outerInstance;
	}

	public FileIoAnonymousInnerClassHelper2(string fileName, int p1, object p2, OeamtcLoader outerInstance) : base(fileName, p1, p2)
	{
		this.outerInstance = outerInstance;
	}

	public override void process(InputStream istream, OutputStream os, object context)
	{
		outerInstance.fill(istream);
	}
}

		public virtual AOverlay readNext()
		{
			// Created on the first call and kept, so successive calls walk mOverlays once; null
			// marks the end.
			if (mCurrentEnumeration == null)
			{
				mCurrentEnumeration = mOverlays.elements();
			}
			if (mCurrentEnumeration.hasMoreElements())
			{
				return mCurrentEnumeration.nextElement();
			}
			return null;
		}

		public virtual void close()
		{
		}

		public virtual void onUserObjectFound(UserObject userObject)
		{

			java.util.Vector<UserObject> v = mObjectsHash.get((Long)userObject.mId);
			if (v == null)
			{
				v = new java.util.Vector<UserObject>();
				mObjectsHash.put((Long)userObject.mId, v);
			}

			string type = userObject.mType;
			Integer i = mObjectTypes.get(type);
			// Example: a second object of type "road" raises its count from 1 to 2; a new type
			// starts at 1.
			int value = i != null ? i.intValue() : 0;
			value++;
			mObjectTypes.put(type, (Integer)value);

			v.addElement(userObject);
		}

		public virtual AOverlay toOverlay(java.util.Vector<UserObject> items)
		{
			int numPoints = items.size();
			if (numPoints > 0)
			{
				if (numPoints == 1)
				{
					// A single object still yields a one-point line after this message.
					System.Console.WriteLine("Single Point????");
				}

				string type = (items.elementAt(0)).mType;

				OverlayCoordinate[] coords = new OverlayCoordinate[numPoints];
				for (int i = 0; i < numPoints; i++)
				{
					UserObject item = (items.elementAt(i));
					coords[i] = new OverlayCoordinate(item.mPoint);
				}

				LineOverlay ret = new LineOverlay();
				// The first object's name becomes the overlay's info text.
				ret.mInfo = (items.elementAt(0)).mName;
				ret.mPoints = coords;
				// Only the first object's type decides the style; types of later objects in the
				// same group are not consulted.
				LineStyle ls = DrawingStyleDefinitions.getLineStyleThrow(mStyles, type);
				ret.mLineStyle = ls;
				return ret;
			}
			return null;
		}

		public virtual void onParseFinished()
		{

			// Overlays are added in hashtable key order, which need not match the order of IDs in
			// the file.
			java.util.Enumeration<Long> en = mObjectsHash.keys();
			while (en.hasMoreElements())
			{
				Long id = en.nextElement();
				java.util.Vector<UserObject> v = mObjectsHash.get(id);
				AOverlay item = toOverlay(v);
				if (item != null)
				{
					mOverlays.addElement(item);
				}
			}

		}
		
		public virtual string getAllUsedTypes()
		{

			StringBuffer sb = new StringBuffer();

			// Types come out in hashtable order joined with ", ", e.g. "A, B"; the result is empty
			// when no object was found.
			java.util.Enumeration<string> en = mObjectTypes.keys();
			while (en.hasMoreElements())
			{
				string type = en.nextElement();
				if (sb.Length() > 0)
				{
					sb.append(", ");
				}
				sb.append(type);
			}
			return sb.ToString();
		}

		public virtual void fill(InputStream istr)
		{

			SAXParserFactory factory = SAXParserFactory.newInstance();
			try
			{
				// Turns off loading of external general and parameter entities; a factory that
				// rejects these features throws, which is ignored so parsing still proceeds.
				factory.setFeature("http://xml.org/sax/features/external-general-entities", false);
				factory.setFeature("http://xml.org/sax/features/external-parameter-entities", false);
			}
			catch (Exception)
			{
			}
			SAXParser parser = factory.newSAXParser();
			OeamtcLoader oeamtcLoader = this;
			// The handler writes straight into this loader's fields, and onParseFinished then adds
			// to mOverlays, so each fill call appends to earlier results.
			parser.parse(istr, new DefaultHandlerAnonymousInnerClassHelper(oeamtcLoader));

			onParseFinished();

		}

public class DefaultHandlerAnonymousInnerClassHelper : DefaultHandler
{
	private OeamtcLoader oeamtcLoader;

	public DefaultHandlerAnonymousInnerClassHelper(OeamtcLoader oeamtcLoader)
	{
		this.oeamtcLoader = oeamtcLoader;
	}

	public override void startElement(string uri, string localName, string qName, Attributes attributes)
	{
		if (qName.Equals("UserObject"))
		{
			oeamtcLoader.mLat = 0;
			oeamtcLoader.mLon = 0;
			oeamtcLoader.mAlt = 0;
			oeamtcLoader.curUserObject = new UserObject();
			// Parsed outside any catch, so an ID that Long.valueOf cannot read ends the whole
			// parse with its exception.
			oeamtcLoader.curUserObject.mId = Long.valueOf(attributes.getValue("ID"));
		}
		if (oeamtcLoader.curUserObject != null)
		{
			// Point and Elevation only count inside a UserObject; a repeated Point overwrites the
			// previous one.
			if (qName.Equals("Point"))
			{
				oeamtcLoader.mLat = Double.valueOf(attributes.getValue("lat"));
				oeamtcLoader.mLon = Double.valueOf(attributes.getValue("lon"));
				if (oeamtcLoader.mCoordinateConverter != null)
				{
					// The converter takes lon then lat and returns x in [0] and y in [1], stored
					// back as lon and lat.
					double[] coord = oeamtcLoader.mCoordinateConverter.convertCoordinate(oeamtcLoader.mLon, oeamtcLoader.mLat);
					oeamtcLoader.mLon = coord[0];
					oeamtcLoader.mLat = coord[1];
				}
			}
			else if (qName.Equals("Elevation"))
			{
				oeamtcLoader.mAlt = Double.valueOf(attributes.getValue("MSL"));
			}
		}
		// Clearing here means the text read at endElement is only what followed the most recent
		// start tag, e.g. "Foo" for <Name>Foo</Name>.
		oeamtcLoader.curChars = null;
	}

	public override void endElement(string uri, string localName, string qName)
	{
		try
		{
			if (qName.Equals("UserObject"))
			{
				if (oeamtcLoader.curUserObject != null)
				{
					// Altitude is narrowed to float for the Coordinate.
					oeamtcLoader.curUserObject.mPoint = new Coordinate(oeamtcLoader.mLat, oeamtcLoader.mLon, (float)oeamtcLoader.mAlt);
					oeamtcLoader.onUserObjectFound(oeamtcLoader.curUserObject);
				}
				// Cleared so Point or Elevation elements between objects are ignored.
				oeamtcLoader.curUserObject = null;
			}
			else if (qName.Equals("Name"))
			{
				// Name or Type with no text, or outside a UserObject, throws on a null reference;
				// the catch below prints it and parsing continues.
				oeamtcLoader.curUserObject.mName = oeamtcLoader.curChars.ToString();
			}
			else if (qName.Equals("Type"))
			{
				oeamtcLoader.curUserObject.mType = oeamtcLoader.curChars.ToString();
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("ERROR: " + e);
			System.ExceptionEx.printStackTrace(e);
			Console.WriteLine("curUserObject: " + oeamtcLoader.curUserObject);
		}
	}

	public override void characters(char[] ch, int start, int Length)
	{
		if (oeamtcLoader.curChars == null)
		{
			oeamtcLoader.curChars = new StringBuffer();
		}
		// SAX may split one element's text over several calls, so pieces are appended rather than
		// replaced.
		oeamtcLoader.curChars.append(new string(ch, start, Length));
	}
}

	}

}
