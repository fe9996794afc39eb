/*
 * Reads a map manifest (key=value properties) into a descriptor and, on demand, into a nested
 * Details object that holds tile layout, projection, encryption and licensing data. Construction
 * does a light load (size and reference sections); getDetail later runs a full load from
 * getFilePath when Details is still null, and most other methods reach the projection or tile info
 * through it. Static reload methods walk directories recursively, light-loading every manifest
 * they find and collecting atlas manifests along the way. canOpen checks licence and device key
 * before a map is shown, and newDecryptStreamContext/getDecryptStream pick a plain patch stream or
 * a sealed stream from the encryption mode.
 */
namespace pelvabex.map
{
	using System;
	using System.Text;
	using pelvabex.location;

	using FileIo = pelvabex.io.FileIo;
	using NetContentLoader = pelvabex.io.NetContentLoader;
	using pelvabex.io;
	using SealDecryptStream = pelvabex.io.SealDecryptStream;
	using ApplicationKey = pelvabex.apps.common.ApplicationKey;
	using StringTable = pelvabex.lang.StringTable; 
	using ContentId = pelvabex.license.ContentId;
	using ILicense = pelvabex.license.ILicense;
	using LicenseManager = pelvabex.license.LicenseManager;
	using ReferenceSection = pelvabex.location.ReferenceSection;
	using VectorNS = pelvabex.util.VectorNS;
	using DirectoryManager = pelvabex.util.DirectoryManager;
	using MyHashtable = pelvabex.util.MyHashtable;
	using Log = pelvabex.util.Log;
	using StringHelper = pelvabex.util.StringHelper;
        using Icons = pelvabex.util.Icons;
	using FileConnection = javax.microedition.io.@file.FileConnection;
      
	/// <summary>
	/// The descriptor always holds size and reference sections; Details is filled only by a full
	/// load, either requested at construction or triggered by the first getDetail call.
	/// </summary>
	public class MapDescriptor : MapDescriptorBase, IMapDescriptor
	{
		public const int RESTRICTION_MAX_MAP_WIDTH = 0;

		public const int RESTRICTION_MAX_MAP_HEIGHT = 0;


		// -----------------------------------------------
		// ENCRYPTION_MODE
		// -----------------------------------------------  
		public const int ENCRYPTION_MODE_NO = 0;

		/// <summary>
		/// Values of Details.mEncryptionMode. newDecryptStreamContext and getDecryptStream switch
		/// on the literal numbers 0, 1, 3, 4 and 5, so renumbering these constants does not change
		/// those switches.
		/// </summary>
		public const int ENCRYPTION_MODE_HANDY_SPEC = 1;

		public const int ENCRYPTION_MODE_USER_SPEC = 2;	
	
		public const int ENCRYPTION_MODE_LICENSE = 3;
	
		public const int ENCRYPTION_MODE_PROF = 4;	

		public const int ENCRYPTION_MODE_NO_NO_PATCH = 5;

		public const int MAP_MODE_LEGACY = 0;

		public const int MAP_MODE_UTM = 1;

		/// <summary>
		/// reload matches this name as a substring of directory entries, and getFilePath appends it
		/// to mMapPath to find the manifest for a full load.
		/// </summary>
		public const string MAP_MANIFEST = "map.mf";

		/// <summary>
		/// Only looked for in a directory that has no map.mf; its full URL is collected for the
		/// caller.
		/// </summary>
		public const string ATLAS_MANIFEST = "atlas.mf";

		public const string X_CAL = "XCal";

		public const string Y_CAL = "YCal";

		public const string MAP_NAME = "MapName";

		public const string MAP_PREFIX = "MapPrefix";

		public const string MAP_PATH = "MapPath";

		public const string MAP_WIDTH = "MapWidth";

		public const string MAP_HEIGHT = "MapHeight";

		/// <summary>
		/// The three corner keys are read only for file-format version 2 or lower; newer files use
		/// RefSection0, RefSection1 and so on.
		/// </summary>
		public const string REF_POINT_TOP_LEFT_LAT = "RefPointTopLeftLat";

		public const string REF_POINT_TOP_LEFT_LON = "RefPointTopLeftLon";

		public const string REF_POINT_TOP_RIGHT_LAT = "RefPointTopRightLat";

		public const string REF_POINT_TOP_RIGHT_LON = "RefPointTopRightLon";

		public const string REF_POINT_BOTTOM_RIGHT_LAT = "RefPointBottomRightLat";

		public const string REF_POINT_BOTTON_RIGHT_LON = "RefPointBottomRightLon";

		public const string TILED_COL = "TiledColumns";

		public const string TILED_ROW = "TiledRows";

		public const string TILED_WIDTH = "TiledWidth";

		public const string TILED_HEIGHT = "TiledHeight";

		public const string TILED_DELIMITER = "TiledDelimiter";

		public const string CONTENT_KEY_ID = "ContentKeyId";

		public const string CONTENT_ID = "ContentId";

		public const string LICENSE_ID = "LicenseId";

		public const string REMOTEKEY_NR = "Remotekeynr";

		public const string MAP_VERSION = "MapVersion";

		/// <summary>
		/// Required from file-format version 9 and compared by getRelatedMap to find which related
		/// map covers a tile.
		/// </summary>
		public const string TILED_COL_START = "TiledColumnsStart";

		public const string TILED_ROW_START = "TiledRowsStart";

		public const string TILED_COL_END = "TiledColumnsEnd";

		public const string TILED_ROW_END = "TiledRowsEnd";

		public const string PROJECTION = "Projection";

		public const string TILE_INFO = "TileInfo";

		/// <summary>
		/// Read only from file-format version 5; older files derive the mode from ContentKeyId in
		/// load.
		/// </summary>
		public const string ENCRYPTION_MODE_ID = "EncryptionMode";
	
		/// <summary>
		/// is3dAllowed grants 3D to any atlas whose name starts with one of these five prefixes.
		/// </summary>
		public const string KompasPraefix = "Kompass";

		public const string AustriaPraefix = "Österreich";

		public const string GermanyPraefix = "Deutschland";

		public const string OpenStreetMapPraefix = "OpenStreetMap";

		public const string OpenCycleMapPraefix = "OpenCycleMap";

		/// <summary>
		/// Null until load runs. A version 2 or lower file yields exactly one section built from
		/// three corners; version 3 or higher yields one per consecutive RefSectionN key, and zero
		/// sections is rejected.
		/// </summary>
		public ReferenceSection[] mReferenceSections;

		/// <summary>
		/// Cache filled by getPath on its first call and returned unchanged afterwards.
		/// </summary>
		public string mPath;

		public int mMapWidth;

		public int mMapHeight;

		public int mMapZoomIndex;

		public MapAtlas mAtlas;

		/// <summary>
		/// Created on the first addRelatedMap call; duplicates are filtered with contains, which
		/// relies on Equals.
		/// </summary>
		public pelvabex.util.VectorNS<MapDescriptor> mRelatedMaps;

		/// <summary>
		/// Null after a light load; getDetail fills it on first access.
		/// </summary>
		public Details Detail;

		private void initMembers()
		{
			mReferenceSections = null;
			mMapZoomIndex = -1;
		}

		/// <summary>
		/// Joins the descriptor's base directory with the tile path from Details, forces a trailing
		/// slash, then lets Details strip a pk-file part and ask the tile info for the name.
		/// </summary>
		public virtual string getImageName(int col, int row)
		{
			var detail = getDetail();
			return detail.getImageName(StringHelper.ensureSlashAtTheEnd(mMapPath + detail.mMapPath), col, row);
		}

		public virtual void setAtlas(MapAtlas atlas)
		{
			mAtlas = atlas;
		}

		/// <summary>
		/// Tiles come from a package file when the tile path in Details ends with ".pk"; this can
		/// trigger a full load.
		/// </summary>
		public virtual bool isPackageMode()
		{
			return getDetail().mMapPath.endsWith(".pk");
		}

		/// <summary>
		/// The base gets 13 when the path contains "/net/" and 1 otherwise. The manifest is loaded
		/// first, and only then is the map path set to the manifest's directory plus a slash.
		/// </summary>
		public MapDescriptor(string file_name, bool load_full) : base(file_name.indexOf("/net/") == -1 ? 1 : 13)
		{
			initMembers();
			this.load(load_full, file_name);
			setMapPath(FileIo.getDirectoryFromPath(file_name) + '/');
		}

		public MapDescriptor(string file_name) : this(file_name, true)
		{
		}

		/// <summary>
		/// Loads only the light part from stored bytes with an empty debug name; Details is filled
		/// later through getDetail, which reads the manifest at getFilePath.
		/// </summary>
		public MapDescriptor(byte[] data, int rs_id) : base(1)
		{
			initMembers();
			this.load(false, data, "");
			mRsId = rs_id;
		}

		/// <summary>
		/// Version 7 and later yield 1, older versions 0; the result is passed to PatchInputStream
		/// for unencrypted maps.
		/// </summary>
		public virtual int getPatchMode()
		{
			if (mVersion >= 7)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// With includePkFile the Details tile path is appended to the base path. If
		/// NetContentLoader returns a replacement path with the pk-file part removed, that
		/// replacement is returned instead.
		/// </summary>
		public override string getMapPath(bool includePkFile)
                {
			string path = null;
			var det = getDetail();
			if (includePkFile)
			{
                                    path = mMapPath + det.mMapPath;
			}
			else
			{
                                    path = mMapPath;
			}
                        string pkfile_from_path = NetContentLoader.requestRemovePropertiesPkFileFromPath(path);
                        if (pkfile_from_path != null)
                        {
                                    path = pkfile_from_path;
                        }

			return path;
		}

		/// <summary>
		/// A failed lazy load is rethrown as a RuntimeException carrying the localized load-error
		/// text and the cause's message. The full load also re-reads the light fields from the
		/// manifest.
		/// </summary>
		public virtual Details getDetail()
		{
			if (Detail == null)
			{
				try
				{
					this.load(true, getFilePath());
				}
				catch (Exception e)
				{
					throw new java.lang.RuntimeException(StringTable.mMapLoadRuntimeErr + "\n" + e.Message);
				}
			}
			return Detail;
		}

		public virtual string getPath()
		{
			if (mPath == null)
			{
				// Built once from the base path plus the Details tile path, always ending in a
				// slash.
				mPath = mMapPath + getDetail().mMapPath;
				mPath = (mPath.endsWith("/")) ? mPath : (mPath + "/");
			}
			return mPath;
		}

		public static MapDescriptorBase getMap(int map_rs_id)
		{
			// Returns the first descriptor loaded from record store kind 1 for the given id.
			return loadRS(1, map_rs_id)[0];
		}

		public virtual void addRelatedMap(MapDescriptor rmap)
		{
			if (mRelatedMaps == null)
			{
				mRelatedMaps = new pelvabex.util.VectorNS<MapDescriptor>();
				mRelatedMaps.addElement(rmap);
			}
			else
			{
				if (!mRelatedMaps.contains(rmap))
				{
					mRelatedMaps.addElement(rmap);
				}
			}
		}
        
		/// <summary>
		/// Returns the first related map whose tile range strictly encloses col and row; a tile on
		/// a range border matches none. Each candidate may run its own full load through getDetail.
		/// </summary>
		public virtual MapDescriptor getRelatedMap(int col, int row)
		{
			if (mRelatedMaps != null)
			{
				for (int i = 0; i < mRelatedMaps.elementCount; i++)
				{
					MapDescriptor rmap = mRelatedMaps.elementAt(i);
					Details det = rmap.getDetail();
					if (det.mTiledColumnsStart < col && det.mTiledRowsStart < row && det.mTiledColumnsEnd > col && det.mTiledRowsEnd > row)
					{
						return rmap;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Compares ground distance spanned by the same 100 pixels along x from the origin in both
		/// maps. If 100 px cover 500 m here and 250 m in the other map, the result is 2.0.
		/// </summary>
		public virtual double getDiff(MapDescriptor to)
		{
			MapProjectionBase mp = getDetail().mMapProjection;
			MapProjectionBase to_mp = to.getDetail().mMapProjection;

			Coordinate coord = mp.toCoordinate(0, 0);
			Coordinate coord2 = mp.toCoordinate(100, 0);
			double from_distance = coord.distance(coord2);

			coord = to_mp.toCoordinate(0, 0);
			coord2 = to_mp.toCoordinate(100, 0);
			double to_distance = coord.distance(coord2);

			return from_distance / to_distance;
		}

		/// <summary>
		/// On any failure the error is logged with the pixel and map name and null is returned.
		/// </summary>
		public virtual Coordinate toCoordinate(int x, int y)
		{
			try
			{
				return getDetail().mMapProjection.toCoordinate(x, y);
			}
			catch (Exception e)
			{
				e.printStackTrace();
				pelvabex.util.Log.logErrorNoUi("toCoordinate() x=" + x + " y" + y + " " + getDetail().mMapName, e);
			}
			return null;
		}

		/// <summary>
		/// On failure a new zeroed two-element array is returned rather than any caller-supplied
		/// array.
		/// </summary>
		public virtual int[] toXyPoint(Coordinate point)
		{
			try
			{
				return getDetail().mMapProjection.toXyPoint(point);
			}
			catch (Exception ies)
			{
				pelvabex.util.Log.logErrorNoUi("toXyPoint() ", ies);
				return new int[2];
			}
		}

		/// <summary>
		/// Passes the caller's array to the projection; on failure a new zeroed array is returned,
		/// not xy.
		/// </summary>
		public virtual int[] toXyPoint(Coordinate point, int[] xy)
		{
			try
			{
				return getDetail().mMapProjection.toXyPoint(point, xy);
			}
			catch (Exception ies)
			{
				pelvabex.util.Log.logErrorNoUi("toXyPoint() ", ies);
				return new int[2];
			}
		}

		public virtual int[] toXyPoint(Coordinate point, int[] xy, int div)
		{
			try
			{
				return getDetail().mMapProjection.toXyPoint(point, xy, div);
			}
			catch (Exception ies)
			{
				pelvabex.util.Log.logErrorNoUi("toXyPoint() ", ies);
				return new int[2];
			}
		}

		/// <summary>
		/// On failure the error is logged and a new zeroed two-element array is returned.
		/// </summary>
		public virtual float[] toXyPointFloat(Coordinate point)
		{
			try
			{
				return getDetail().mMapProjection.toXyPointFloat(point);
			}
			catch (Exception e)
			{
				e.printStackTrace();
				Log.logErrorNoUi("toXyPoint() " + e);
			}
			return new float[2];
		}

		public virtual int hashCode()
		{
			// The nickname hash is XORed with height and width. Equals also compares this value,
			// so two maps that share a nickname but differ in size normally compare unequal.
			int hc = mMapNickName.GetHashCode();
			return hc ^ mMapHeight ^ mMapWidth;
		}

		public override bool Equals(object desc)
		{
			return (desc is MapDescriptor) && ((MapDescriptor)desc).mMapNickName.Equals(mMapNickName) && (hashCode() == ((MapDescriptor)desc).hashCode());
		}

		/// <summary>
		/// The base class loads first, and mVersion is read only after that. Light fields are read
		/// every time; the Details part only when full is true.
		/// </summary>
		public override void load(bool full, MyHashtable properties, string dbg_file_name)
		{
			base.load(full, properties, dbg_file_name);
			// Used only to label error messages; falls back to the nickname when no file name is
			// given.
			string file_name = ((dbg_file_name != null) ? dbg_file_name : "");
			if (file_name.Equals("") && mMapNickName != null)
				file_name = mMapNickName;
			try
			{
				// Width and height are required; a missing or bad value ends in the catch below
				// and is rethrown with the file name.
				mMapWidth = properties.getIntThrow(MAP_WIDTH);
				mMapHeight = properties.getIntThrow(MAP_HEIGHT);
				// Old format: the three corners become one section whose pixel points are (0,0),
				// (width,0), (width,height). For a 1000x800 map these are x {0,1000,1000} and
				// y {0,0,800}.
				if (mVersion <= 2)
				{
					Coordinate tl = new Coordinate(properties.getThrow(REF_POINT_TOP_LEFT_LAT), properties.getThrow(REF_POINT_TOP_LEFT_LON));
					Coordinate tr = new Coordinate(properties.getThrow(REF_POINT_TOP_RIGHT_LAT), properties.getThrow(REF_POINT_TOP_RIGHT_LON));
					Coordinate br = new Coordinate(properties.getThrow(REF_POINT_BOTTOM_RIGHT_LAT), properties.getThrow(REF_POINT_BOTTON_RIGHT_LON));
					mReferenceSections = new ReferenceSection[]{new ReferenceSection(new int[]{0, mMapWidth, mMapWidth}, new int[]{0, 0, mMapHeight}, new Coordinate[]{tl, tr, br})};
				}
				// Sections are read as RefSection0, RefSection1, … and reading stops at the first
				// absent key. If a file holds RefSection0 and RefSection2, only one section is
				// loaded.
				if (mVersion >= 3)
				{
					java.util.Vector vec = new java.util.Vector();
					for (int i = 0;; ++i)
					{
						string str = (string)properties.get("RefSection" + i);
						if (str == null)
							break;
						vec.addElement(new ReferenceSection(str));
					}
					mReferenceSections = new ReferenceSection[vec.size()];
					for (int i = 0; i < mReferenceSections.Length; ++i)
						mReferenceSections[i] = (ReferenceSection) vec.elementAt(i);
					if (mReferenceSections.Length <= 0)
						throw new Exception("No Reference Section found!");
				}
			}
			catch (java.lang.RuntimeException e)
			{
				throw new Exception("MapDescriptor1(\"" + file_name + "\") " + e.Message);
			}

			// A light load ends here and leaves Detail untouched.
			if (!full)
				return;

			// An existing Details object is reused, so a later full load overwrites its fields in
			// place.
			if (Detail == null)
				Detail = new Details();
			try
			{
				Detail.mMapName = properties.getThrow(MAP_NAME).ToString();
				Detail.mMapPrefix = properties.getThrow(MAP_PREFIX).ToString();
				Detail.mMapPath = properties.getThrow(MAP_PATH).ToString();
				
				// Files from version 4 name a projection; a GeoProjection also sets bit 16 in
				// mType. Older files get the default projection made from the reference sections
				// alone.
				if (mVersion >= 4)
				{
					var projection = properties.getThrow(PROJECTION);
					Detail.mMapProjection = MapProjectionBase.create(projection, mReferenceSections);
					if ((Detail.mMapProjection is GeoProjection)) {
						mType |= 16;
					}
				}
				else
				{
					Detail.mMapProjection = MapProjectionBase.create(null, mReferenceSections);
				}
				// Tile grid and tile size are required; delimiter, content key id and map version
				// are optional and are read with getInt.
				Detail.mTiledColumns = properties.getIntThrow(TILED_COL);
				Detail.mTiledRows = properties.getIntThrow(TILED_ROW);
				Detail.mTiledWidth = properties.getIntThrow(TILED_WIDTH);
				Detail.mTiledHeight = properties.getIntThrow(TILED_HEIGHT);
				Detail.mTiledDelimiter = properties.getInt(TILED_DELIMITER);
				Detail.mContentKeyId = properties.getInt(CONTENT_KEY_ID);
				Detail.mMapVersion = properties.getInt(MAP_VERSION);
				// Before version 5, a non-zero content key id implies HANDY_SPEC. Otherwise the
				// field keeps its value, which for a fresh Details is 0, ENCRYPTION_MODE_NO.
				if (mVersion >= 5)
				{
					Detail.mEncryptionMode = properties.getInt(ENCRYPTION_MODE_ID);
				}
				else if (Detail.mContentKeyId != 0)
				{
					Detail.mEncryptionMode = MapDescriptor.ENCRYPTION_MODE_HANDY_SPEC;
				}
				// Blank content and licence ids are ignored, so mContentId keeps the placeholder
				// set by Details.initMembers. The licence id is stored as bytes decoded from hex.
				if (mVersion >= 6)
				{
					string content_id = properties.getString(CONTENT_ID);
					if (content_id != null && content_id.Trim().Length > 0)
					{
						Detail.mContentId = new ContentId(content_id);
					}
					string license_id = properties.getString(LICENSE_ID);
					if (license_id != null && license_id.Trim().Length > 0)
					{
						Detail.mLicenseId = StringHelper.hex2bytes(license_id);
					}
					Detail.mRemotekeynr = properties.getInt(REMOTEKEY_NR);
				}
				if (mVersion >= 9)
				{
					Detail.mTiledColumnsStart = properties.getIntThrow(TILED_COL_START);
					Detail.mTiledRowsStart = properties.getIntThrow(TILED_ROW_START);
					Detail.mTiledColumnsEnd = properties.getIntThrow(TILED_COL_END);
					Detail.mTiledRowsEnd = properties.getIntThrow(TILED_ROW_END);
				}
				
				
				// Metres per pixel: a GeoProjection supplies its cell size. Otherwise the ground
				// distance between pixels (0,0) and (0,mMapWidth) is divided by the width; 2000 m
				// over a width of 1000 gives 2.0.
				if (Detail.mMapProjection is GeoProjection) {
					Detail.mPixelMeterFactor = ((GeoProjection)Detail.mMapProjection).mCelSize;
				} else {
					var p0 = Detail.mMapProjection.toCoordinate(0, 0);
					var p1 = Detail.mMapProjection.toCoordinate(0, mMapWidth);
					var dist_m_w = p0.distance(p1); // meters on world
					Detail.mPixelMeterFactor = dist_m_w / mMapWidth;
				}
				

			    // Tile info is created last and receives this descriptor, after every other
			    // Details field has been set.
			    var tile_info_header = properties.getString(MapDescriptor.TILE_INFO);
				Detail.mMapTileInfo = MapTileInfoBase.create(this, tile_info_header);
			}
			catch (java.lang.RuntimeException e)
			{
				throw new Exception("MapDescriptor2(\"" + file_name + "\") " + e.Message);
			}
		}

                /// <summary>
                /// Returns the size as whole kilometres, each truncated; 12345 m and 8900 m give
                /// "12x8km". Returns null for a GeoProjection, a missing projection or any failure.
                /// </summary>
                public virtual string getKmStr()
                {
			var mp = getDetail().mMapProjection;
                        if (!(mp is GeoProjection) && (mp != null))
                        {
                                try
                                {
                                    var p0 = mp.toCoordinate(0, 0);
                                    var p1 = mp.toCoordinate(0, mMapWidth);
                                    var p2 = mp.toCoordinate(mMapHeight, 0);
                                    return (((int)p0.distance(p1)) / 1000) + "x" + (((int)p0.distance(p2)) / 1000) + "km";
                                }
                                catch (Exception)
                                {
                                }
                        }
                        return null;
                }

                /// <summary>
                /// An icon name is tried only if it holds a dot after its first character. The map
                /// directory is tried first, then its parent: for base path ".../maps/x/" the
                /// second try is ".../maps/" plus the icon name. Otherwise "l_map.png" is returned.
                /// </summary>
                public virtual string getMapIconName()
		{
                        if (mMapIconName.indexOf(".") > 0)
                        {
				string path = mMapPath + mMapIconName;
				if (Icons.getIcon(path, false) != null) {
					return path;
				}
				int last_slash_pos = mMapPath.lastIndexOf('/');
				if (last_slash_pos != -1) {
					path = mMapPath.substring(0, last_slash_pos);
					last_slash_pos = path.lastIndexOf('/') + 1;
					// Skips the parent lookup when the stripped path has no slash past index 0.
					if (last_slash_pos > 1) {
						path = mMapPath.substring(0, last_slash_pos) + mMapIconName;
						if (Icons.getIcon(path, false) != null) {
							return path;
						}
					}
				}			      
                        }
                        return "l_map.png";
                }

		/// <summary>
		/// Without a base path only the bare manifest name is returned.
		/// </summary>
		public virtual string getFilePath()
		{
			if (mMapPath != null)
			{
				return StringHelper.combinePath(mMapPath, MAP_MANIFEST);
			}
			return MAP_MANIFEST;
		}

		public override void load(bool full, FileConnection fc)
		{
			base.load(full, fc);
			setMapPath("file://" + fc.getPath());
		}

		/// <summary>
		/// Writes the light fields, and with full also some Details fields, as manifest lines. A
		/// version of 2 or lower is raised to 3 on the object itself, because the RefSection lines
		/// written here are read back only for version 3 and up.
		/// </summary>
		public override string ToString(bool full)
		{
			StringBuilder str = new StringBuilder(512);
			if (mVersion <= 2)
				mVersion = 3;
			str.Append(base.ToString(full));
			str.Append("\n");
			str.Append(MAP_WIDTH); // use old properties for compatibility reasons
			str.Append("=");
			str.Append(mMapWidth);
			str.Append("\n");
			str.Append(MAP_HEIGHT);
			str.Append("=");
			str.Append(mMapHeight);
			str.Append("\n");
			if (mReferenceSections != null)
			{
				for (int i = 0; i < mReferenceSections.Length; ++i)
				{
					str.Append("RefSection" + i);
					str.Append("=");
					str.Append(mReferenceSections[i].ToString());
					str.Append("\n");
				}
			}
			if (!full)
				return str.ToString();
			// This may trigger a full load. The tile path, projection and encryption fields are
			// not written.
			Details d = getDetail();
			str.Append("\n");
			str.Append(MAP_NAME);
			str.Append("=");
			str.Append(d.mMapName);
			str.Append("\n");
			str.Append(MAP_PREFIX);
			str.Append("=");
			str.Append(d.mMapPrefix);
			str.Append("\n");
			str.Append(TILED_COL);
			str.Append("=");
			str.Append(d.mTiledColumns);
			str.Append("\n");
			str.Append(TILED_ROW);
			str.Append("=");
			str.Append(d.mTiledRows);
			str.Append("\n");
			str.Append(TILED_WIDTH);
			str.Append("=");
			str.Append(d.mTiledWidth);
			str.Append("\n");
			str.Append(TILED_HEIGHT);
			str.Append("=");
			str.Append(d.mTiledHeight);
			return str.ToString();
		}

		/// <summary>
		/// A directory containing map.mf contributes only that manifest, and its subdirectories are
		/// not scanned. Otherwise the atlas manifest is recorded and entries without a dot, or
		/// whose name contains map.mf, are visited recursively. A manifest file is light-loaded; a
		/// load failure is appended to error_string after a blank line, or dropped if error_string
		/// is null.
		/// </summary>
		public static void reload(string root, java.lang.StringBuffer error_string, java.util.Vector ds, java.util.Vector ds_atlas_files)
		{
			object o = javax.microedition.io.Connector.open(root, javax.microedition.io.Connector_Fields.READ);
			FileConnection fc = (FileConnection) o;
			if (fc.exists())
			{
				if (fc.isDirectory())
				{
					string map_manifest_name = fc.getURL() + MAP_MANIFEST;
					if (DirectoryManager.doesFileExist(map_manifest_name))
					{
						reload(map_manifest_name, error_string, ds, ds_atlas_files);
					}
					else
					{
						string atlas_manifest_name = fc.getURL() + ATLAS_MANIFEST;
						if (ds_atlas_files != null && DirectoryManager.doesFileExist(atlas_manifest_name))
						{
							ds_atlas_files.addElement(atlas_manifest_name);
						}

						// The second argument to list asks for hidden entries as well.
						java.util.Enumeration en = fc.list("*", true);
						while (en.hasMoreElements())
						{
							string file_name = en.nextElement().ToString();
							// no dot in file name (directory) or "map.mf" at the end
							if (file_name.indexOf('.') == -1 || file_name.indexOf(MAP_MANIFEST) != -1)
							{
								string url = fc.getURL() + file_name;
								reload(url, error_string, ds, ds_atlas_files); // recursive call
							}
						}
					}
				}
				else if (fc.getName().indexOf(MAP_MANIFEST) != -1)
				{
					try
					{
						string url = fc.getURL();
						MapDescriptorBase map = new MapDescriptor(url, false);
						ds.addElement(map);
					}
					catch (Exception e)
					{
						if (!(error_string is null))
						{
							error_string.append("\n\n");
							error_string.append(e.Message);
						}
					}
				}
			}

			fc.close();
		}

		public static bool isLogicalPath(string path)
		{
			return path.indexOf(':', 5) > 0;
		}

		/// <summary>
		/// Scans root first, then "maps/" under each file-system root's application path. A root is
		/// skipped when its logical-path kind differs from root's or when it equals root, and
		/// errors per root are only logged.
		/// </summary>
		public static MapDescriptorBase[] reload(string root, java.lang.StringBuffer error_string, java.util.Vector ds_atlas_files, bool online)
		{
			java.util.Vector vec = new java.util.Vector();
			reload(root, error_string, vec, ds_atlas_files);
			bool is_logical_path = isLogicalPath(root);

			DirectoryManager.DirectoryItem[] roots = DirectoryManager.getFileSystemRoots();
			for (int i = 0; i < roots.Length; i++)
			{
				try
				{
					if (roots[i].mAppPath != null)
					{
						string root2 = StringHelper.ensureSlashAtTheEnd(roots[i].mAppPath) + "maps/";
                        if (is_logical_path != isLogicalPath(root2)) {
                    			continue;
                        }
						if (root2.Equals(root))
						{
							continue;
						}
						reload(root2, error_string, vec, ds_atlas_files);
					}
				}
				catch (Exception e)
				{
					Log.println("E = " + e.ToString());
				}
			}
			MapDescriptorBase[] dds = convert(vec);
			return dds;
		}

		public static MapDescriptorBase[] load()
		{
			// Loads every stored descriptor of record store kind 1.
			return loadRS(1);
		}

		public override MapDescriptor getMapDescriptor()
		{
			return this;
		}

		/// <summary>
		/// Returns 0 when the map may open, 2 when a required licence is missing, and 1 when the
		/// device content key is unavailable or does not match. Licence mode, professional mode
		/// with key numbers 0, 2 or 3, and mode 5 return 0 before any key check.
		/// </summary>
		public override int canOpen(java.lang.StringBuffer ret_info)
		{
			Details details = getDetail();
			int sealMarkerResult = 1;

			if (details.mEncryptionMode == ENCRYPTION_MODE_LICENSE)
			{
				try
				{
					ILicense license = LicenseManager.me().findLicense(details.mContentId.mContentId);
					if (license == null)
					{
						return 2;
                    }
				}
				catch (Exception)
				{
					return 2;
				}
				sealMarkerResult = 0;
			}

			if (details.mEncryptionMode == ENCRYPTION_MODE_PROF)
			{
				// Accepts key numbers 0 through 3 except 1. Any other value is only logged, and
				// the content key check below decides.
				if (!(details.mRemotekeynr == 1) && (0 <= details.mRemotekeynr) && (details.mRemotekeynr <= 3))
				{
					sealMarkerResult = 0;
				}
				else
				{
					Log.logErrorNoUi("EncryptionMode: ENCRYPTION_MODE_PROF with remotekeynr not \"0,2,3\" ist not implemented yet! " + details.mRemotekeynr);
				}
			}

			if (details.mEncryptionMode == ENCRYPTION_MODE_NO_NO_PATCH)
			{
				// no patch and no container
				sealMarkerResult = 0;
			}

			if (sealMarkerResult == 0)
			{
				return sealMarkerResult;
			}

			// Maps without a content key id need no device key.
			if (details.mContentKeyId == 0)
			{
				return 0;
			}

			ApplicationKey.KeyPair kp = null;
			try
			{
				// The device key for this map's key number must carry the same id as the manifest;
				// on failure, or on a mismatch, a message is appended to ret_info when it is
				// given.
				kp = ApplicationKey.createContentKey(null, details.mRemotekeynr);
			}
			catch (Exception)
			{
				Log.logErrorNoUi("Could not create ContentKey!");
				if (ret_info != null)
				{
					ret_info.append(StringTable.mError_0118);
				}
				return 1;
			}
			if (kp.KeyId != details.mContentKeyId)
			{
				Log.logErrorNoUi("ContentkeyId (device): " + kp.KeyId);
				Log.logErrorNoUi("mContentKeyId(device): " + details.mContentKeyId);
				if (ret_info != null)
				{
					ret_info.append(StringTable.mError_0117);
				}
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Returns the pixel only when it lies strictly inside the map: with a width of 1000, x of
		/// 0 or 1000 is rejected. Otherwise, or on failure, the result is null.
		/// </summary>
		public override int[] containsPosition(Coordinate pos)
		{
			int[] point = null;
			try
			{
				point = getDetail().mMapProjection.toXyPoint(pos);
				if (point != null)
				{
					if (point[0] > 0 && point[1] > 0 && mMapWidth > point[0] && mMapHeight > point[1])
					{
						return point;
					}
				}
			}
			catch (Exception e)
			{
				e.printStackTrace();
				pelvabex.util.Log.logErrorNoUi("toXyPoint() " + e);
			}
			return null;
		}

		/// <summary>
		/// Tests against the box of each section's first and third reference points. No sections
		/// means no known bounds, so the result is true.
		/// </summary>
		public virtual bool contains3DLocation(Coordinate location)
		{
			if (mReferenceSections != null && mReferenceSections.Length >= 1)
			{
				for (int i = 0; i < mReferenceSections.Length; i++)
				{
					ReferenceSection refsec = mReferenceSections[i];
					if ((location).contains(refsec.mRefPoints[0].mWorldCoordinate, refsec.mRefPoints[2].mWorldCoordinate))
					{
						return true;
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Like contains3DLocation, but the test uses all three reference points of each section.
		/// </summary>
		public override bool containsLocation(Coordinate location)
		{
			if (mReferenceSections != null && mReferenceSections.Length >= 1)
			{
				for (int i = 0; i < mReferenceSections.Length; i++)
				{
					ReferenceSection refsec = mReferenceSections[i];
					if ((location).contains(refsec.mRefPoints[0].mWorldCoordinate, refsec.mRefPoints[1].mWorldCoordinate, refsec.mRefPoints[2].mWorldCoordinate))
					{
						return true;
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Samples every 32nd point when there are more than 32, and always checks the last one.
		/// For 100 points this tests indices 0, 32, 64 and 96, then 99. At least one element is
		/// expected.
		/// </summary>
		public virtual bool containsLocation(VectorNS locations)
		{
			int n = locations.size();
			int step_width = 1;
			if (n > 32)
			{
				step_width = 32; // should be 2**n
			}
			object[] elements = locations.getAllElements();
			for (int i = 0; i < n; i += step_width)
			{
				if (containsLocation((Coordinate)(elements[i])))
				{
					return true;
				}
			}
			return containsLocation((Coordinate) locations.elementAt(n - 1));
		}

		public virtual ContentId getContentId()
		{
			return getDetail().mContentId;
		}

		public virtual bool isOsmMap()
		{
			return (getDetail().mMapTileInfo is MapTileInfoOsm);
		}

		/// <summary>
		/// Modes 1, 3 and 4 get a context built from the mode, the content id bytes and the key id;
		/// only mode 4 passes the key number. Modes 0 and 5, and any other value, give null.
		/// </summary>
		public virtual SealDecryptStream.DecryptStreamContext newDecryptStreamContext()
		{
			var me = this;
			Details details = me.getDetail();
			switch (details.mEncryptionMode)
			{
				case 0:
					return null;
				case 1:
					return new SealDecryptStream.DecryptStreamContext(1, details.mContentId.mContentId, details.mContentKeyId, 0);
				case 3:
					return new SealDecryptStream.DecryptStreamContext(3, details.mContentId.mContentId, details.mContentKeyId, 0);
				case 4:
					return new SealDecryptStream.DecryptStreamContext(4, details.mContentId.mContentId, details.mContentKeyId, details.mRemotekeynr);
				case 5:
					return null;
				default:
					return null;
			}
		}

		/// <summary>
		/// Modes 0 and 5 read through a PatchInputStream using getPatchMode; modes 1, 3 and 4 use a
		/// SealDecryptStream with the same arguments as newDecryptStreamContext plus the given
		/// context. Any other mode gives null.
		/// </summary>
		public virtual FileInputStream getDecryptStream(SealDecryptStream.DecryptStreamContext context)
		{
			var me = this;
			Details details = me.getDetail();
			switch (details.mEncryptionMode)
			{
			case 0:
				return new PatchInputStream(me.getPatchMode());
			case 1:
				return new SealDecryptStream(1, details.mContentId.mContentId, details.mContentKeyId, 0, context);
			case 3:
				return new SealDecryptStream(3, details.mContentId.mContentId, details.mContentKeyId, 0, context);
			case 4:
				return new SealDecryptStream(4, details.mContentId.mContentId, details.mContentKeyId, details.mRemotekeynr, context);
			case 5:
				return new PatchInputStream(me.getPatchMode());
			default:
				return null;
			}
		}

		public virtual bool shouldDisableDemoMode()
		{
			// Defers to the atlas; a map without an atlas never disables demo mode.
			return (mAtlas != null && mAtlas.shouldDisableDemoMode());
		}
        
		public virtual bool shouldBlockOverviewMapLevels()
		{
			return (mAtlas != null && mAtlas.shouldBlockOverviewMapLevels());
		}
		
		/// <summary>
		/// A map without an atlas is denied. Atlas names with a listed prefix are allowed outright;
		/// any other atlas decides for itself.
		/// </summary>
		public virtual bool is3dAllowed()
		{
			if (mAtlas != null)
			{
				string atlas_name = mAtlas.getName();
				if (atlas_name.startsWith(KompasPraefix) || atlas_name.startsWith(AustriaPraefix) || atlas_name.startsWith(GermanyPraefix) || atlas_name.startsWith(OpenStreetMapPraefix) || atlas_name.startsWith(OpenCycleMapPraefix))
				{
					return true;
				}
				return mAtlas.is3dAllowed();
			}
			return false;
		}
		
		/// <summary>
		/// Metres per pixel as computed during the full load; calling this can trigger that load.
		/// </summary>
		public virtual double getPixel2MeterFactor() {
			return getDetail().mPixelMeterFactor;
		}
		
		/// <summary>
		/// Data filled only by a full load; getDetail creates and loads it on demand.
		/// </summary>
		public class Details : java.lang.ObjectJava
		{
			public string mMapName; // Anzuzeigender Name der Karte

			public string mMapPrefix; // zB. "UKG", "DTK" etc..

			public string mMapPath; // Pfad und URL zu den Tiles

			public int mTiledColumns; // Anzahl der Spalten

			public int mTiledRows; // Anzahl der Zeilen

			public int mTiledWidth; // Breite eines Tiles in Pixels

			public int mTiledHeight; // Höhe eines Tiles in Pixels

			public int mTiledDelimiter; // Trennzeichen zwischen prefix-col-row

			/// <summary>
			/// signature of contents (RSA public key based - 64bit)
			/// </summary>
			public int mContentKeyId;

			/// <summary>
			/// One of the ENCRYPTION_MODE_* constants, chosen in load from the file version and the
			/// content key id.
			/// </summary>
			public int mEncryptionMode;

			public ContentId mContentId;

			public byte[] mLicenseId;

			public int mRemotekeynr;

			public float mXCal; // obsolete

			public float mYCal; // obsolete

			public int mMapVersion = 0;

			// file-format version >= 3
			public MapProjectionBase mMapProjection = null;

			/// <summary>
			/// Null until a full load ends; every getImageName overload and getImageRemoteUrl go
			/// through it.
			/// </summary>
			public MapTileInfoBase mMapTileInfo = null;

			/// <summary>
			/// Set from version 9 files; getRelatedMap needs a tile to lie strictly between start
			/// and end.
			/// </summary>
			public int mTiledColumnsStart;

			public int mTiledRowsStart;

			public int mTiledColumnsEnd;

			public int mTiledRowsEnd;

			public double mPixelMeterFactor;
			
			/// <summary>
			/// Starts with a placeholder ContentId built from null bytes, so mContentId is not null
			/// until load replaces it; both calibration factors start at 1.
			/// </summary>
			private void initMembers()
			{
				mContentId = new ContentId((byte[]) null);
				mXCal = 1;
				mYCal = 1;
			}

			public virtual int toCol(int x)
			{
				// Integer division; x = 700 with 256-pixel tiles gives column 2.
				return x / mTiledWidth;
			}

			public virtual int toRow(int y)
			{
				return y / mTiledHeight;
			}

			public virtual string getImageNameFromXY(string path, int x, int y, bool addExt)
			{
				// Converts a pixel to its tile first; (700, 300) with 256 by 256 tiles names tile
				// column 2, row 1.
				return getImageName(path, x / mTiledWidth, y / mTiledHeight, addExt);
			}

			public virtual string getImageName(int col, int row)
			{
				return getImageName(null, col, row, true);
			}

			public virtual string getImageName(int col, int row, bool addExt)
			{
				return getImageName(null, col, row, addExt);
			}

			public virtual string getImageName(string path, int col, int row)
			{
				return getImageName(path, col, row, true);
			}

			public virtual string getImageName(string path, int col, int row, bool addExt)
			{
				// Only a non-null path is passed to NetContentLoader, which may return the path
				// with its pk-file part removed.
				if (path != null) {
                    var pkfile_from_path = NetContentLoader.requestRemovePropertiesPkFileFromPath(path);
                    if (pkfile_from_path != null)
                    {
                        path = pkfile_from_path;
                    }
				}
				return mMapTileInfo.getImageName(path, col, row, addExt);
			}

			public virtual string getImageRemoteUrl(int col, int row)
			{
				// The remote URL comes entirely from the tile info object.
				return mMapTileInfo.getImageUrl(col, row);
			}

			public Details()
			{
				initMembers();
			}
		}
	}
}
