namespace pelvabex.map
{
	using System;
	using StringBuffer = java.lang.StringBuffer;
	using pelvabex.location;
	using pelvabex.util;
	using Application = pelvabex.apps.common.Application;

	/// <summary>
	/// An atlas: one map per zoom level, read from an "atlas.mf" manifest. Besides the keys of
	/// MapDescriptorBase it lists its levels as "mapName0", "mapName1", ... (the sub folder of the
	/// level's "map.mf", 0 being the most detailed level) with the text "mapType0", ... shown in
	/// the zoom list. The static part is the catalogue of all installed maps and atlases.
	/// </summary>
	public class MapAtlas : MapDescriptorBase
	{
		public const string MAP_NAME = "mapName";
		public const string MAP_TYPE_NAME = "mapType";
		public const string DISABLE_DEMO_MODE = "DisableDemoMode";
		public const string BLOCK_OVERVIEW_LEVELS = "BlockOverviewMapLevels";

		/// <summary>
		/// getMaps flag: reload the net descriptors from the net before listing them.
		/// </summary>
		public const int TYPE_ONLINE = 0x20;
		/// <summary>
		/// getMaps flag and manifest type bit: height (elevation) maps.
		/// </summary>
		public const int TYPE_HEIGHT = 0x80;

		public MapReference[] mMapReferences = new MapReference[0];
		public int mCurrentMapIdx;
		public bool mMapsResolved;
		public bool mDisableDemoMode;
		public bool mBlockOverviewMapLevels;

		/// <summary>
		/// Reads the manifest file; its folder becomes the atlas path. A path inside the net folder
		/// gives a net atlas.
		/// </summary>
		public MapAtlas(string file_name) : base(file_name.indexOf("/net/") == -1 ? TYPE_ATLAS : TYPE_NET_ATLAS)
		{
			this.load(true, file_name);
			setMapPath(pelvabex.io.FileIo.getDirectoryFromPath(file_name) + '/');
		}

		/// <summary>
		/// Built from stored bytes (getBytes); rs_id identifies the record.
		/// </summary>
		public MapAtlas(byte[] data, int rs_id) : base(TYPE_ATLAS)
		{
			this.load(false, data, "");
			mRsId = rs_id;
		}

		public override void load(bool full, MyHashtable properties, string dbg_file_name)
		{
			base.load(full, properties, dbg_file_name);
			java.util.Vector refs = new java.util.Vector();
			for (int i = 0; ; i++)
			{
				// getString gives "" for a missing key: the first empty name ends the list
				string name = properties.getString(MAP_NAME + i);
				if (name.Length == 0)
					break;
				string type = properties.getString(MAP_TYPE_NAME + i);
				refs.addElement(new MapReference(this, type.Length != 0 ? type : name, name));
			}
			mMapReferences = new MapReference[refs.size()];
			for (int i = 0; i < mMapReferences.Length; i++)
				mMapReferences[i] = (MapReference)refs.elementAt(i);
			mMapsResolved = false;
			mDisableDemoMode = properties.getBool(DISABLE_DEMO_MODE);
			mBlockOverviewMapLevels = properties.getBool(BLOCK_OVERVIEW_LEVELS);
		}

		public override string ToString(bool full)
		{
			StringBuffer b = new StringBuffer(512);
			b.append(base.ToString(full));
			for (int i = 0; i < mMapReferences.Length; i++)
			{
				b.append("\n").append(MAP_NAME + i).append("=").append(mMapReferences[i].mMapName);
				b.append("\n").append(MAP_TYPE_NAME + i).append("=").append(mMapReferences[i].mMapType);
			}
			b.append("\n").append(DISABLE_DEMO_MODE).append("=").append(mDisableDemoMode ? "true" : "false");
			b.append("\n").append(BLOCK_OVERVIEW_LEVELS).append("=").append(mBlockOverviewMapLevels ? "true" : "false");
			return b.ToString();
		}

		/// <summary>
		/// The manifest path of a level: "&lt;atlas folder&gt;&lt;mapName&gt;/map.mf".
		/// </summary>
		public virtual string getLevelManifest(MapReference mr)
		{
			return StringHelper.combinePath(StringHelper.ensureSlashAtTheEnd(mMapPath) + mr.mMapName, MapDescriptor.MAP_MANIFEST);
		}

		/// <summary>
		/// Loads the map of every level (light) on first use. Each map knows its atlas and its zoom
		/// index, which the licence check of the map anchor reads.
		/// </summary>
		public virtual MapReference[] getMapReferences()
		{
			if (!mMapsResolved)
			{
				for (int i = 0; i < mMapReferences.Length; i++)
				{
					MapReference mr = mMapReferences[i];
					if (mr.getMap() == null)
					{
						mr.setMap(new MapDescriptor(getLevelManifest(mr), false));
					}
					mr.getMap().mMapZoomIndex = i;
				}
				mMapsResolved = true;
			}
			return mMapReferences;
		}

		public virtual int size()
		{
			return mMapReferences.Length;
		}

		public override MapDescriptor getMapDescriptor()
		{
			return getMapDescriptor(mCurrentMapIdx);
		}

		public virtual MapDescriptor getMapDescriptor(int idx)
		{
			return getMapReferences()[idx].getMap();
		}

		public virtual int getCurrentMapIdx()
		{
			return mCurrentMapIdx;
		}

		/// <summary>
		/// Indexes outside the levels are moved to the nearest level, so 999999 selects the
		/// coarsest one.
		/// </summary>
		public virtual void setCurrentMapIdx(int idx)
		{
			int max = mMapReferences.Length - 1;
			mCurrentMapIdx = idx > max ? max : idx;
			if (mCurrentMapIdx < 0)
				mCurrentMapIdx = 0;
		}

		/// <summary>
		/// Steps the level by d (negative = more detailed); false when it is already at the end.
		/// </summary>
		public virtual bool incCurrentMapIndex(int d)
		{
			int old = mCurrentMapIdx;
			setCurrentMapIdx(mCurrentMapIdx + d);
			return old != mCurrentMapIdx;
		}

		/// <summary>
		/// The display text of the current level.
		/// </summary>
		public virtual string getCurrentMapName()
		{
			if (mCurrentMapIdx < mMapReferences.Length)
				return mMapReferences[mCurrentMapIdx].mMapType;
			return "";
		}

		/// <summary>
		/// Keeps the current level when it covers the coordinate, otherwise takes the most detailed
		/// level that does.
		/// </summary>
		public virtual void setMapIndex(Coordinate coord)
		{
			if (coord == null || size() == 0)
				return;
			if (getMapDescriptor().containsLocation(coord))
				return;
			int idx = containsLocationIdx(coord);
			if (idx >= 0)
				setCurrentMapIdx(idx);
		}

		/// <summary>
		/// The most detailed level that covers the coordinate, -1 when none does.
		/// </summary>
		public virtual int containsLocationIdx(Coordinate coord)
		{
			if (coord == null)
				return -1;
			MapReference[] refs = getMapReferences();
			for (int i = 0; i < refs.Length; i++)
			{
				if (refs[i].getMap().containsLocation(coord))
					return i;
			}
			return -1;
		}

		public override bool containsLocation(Coordinate location)
		{
			return containsLocationIdx(location) >= 0;
		}

		public virtual bool containsLocation(VectorNS locations)
		{
			MapReference[] refs = getMapReferences();
			for (int i = 0; i < refs.Length; i++)
			{
				if (refs[i].getMap().containsLocation(locations))
					return true;
			}
			return false;
		}

		public override int[] containsPosition(Coordinate pos)
		{
			return getMapDescriptor().containsPosition(pos);
		}

		/// <summary>
		/// Every level must be openable; the first refusal is returned.
		/// </summary>
		public override int canOpen(StringBuffer ret_info)
		{
			MapReference[] refs = getMapReferences();
			if (refs.Length == 0)
				return OPEN_FAILED;
			for (int i = 0; i < refs.Length; i++)
			{
				int rc = refs[i].getMap().canOpen(ret_info);
				if (rc != OPEN_OK)
					return rc;
			}
			return OPEN_OK;
		}

		/// <summary>
		/// Scale of the given map relative to each level (see MapDescriptor.getDiff).
		/// </summary>
		public virtual float[] getRelativeMapScales(MapDescriptor desc)
		{
			MapReference[] refs = getMapReferences();
			float[] scales = new float[refs.Length];
			for (int i = 0; i < refs.Length; i++)
				scales[i] = (float)desc.getDiff(refs[i].getMap());
			return scales;
		}

		public virtual bool shouldDisableDemoMode()
		{
			return mDisableDemoMode;
		}

		public virtual bool shouldBlockOverviewMapLevels()
		{
			return mBlockOverviewMapLevels;
		}

		/// <summary>
		/// An atlas with 3D material allows the 3D view.
		/// </summary>
		public virtual bool is3dAllowed()
		{
			return is3dMap();
		}

		public override int hashCode()
		{
			return mMapNickName != null ? stringHash(mMapNickName) : 0;
		}

		public override int GetHashCode()
		{
			return hashCode();
		}

		public override bool Equals(object o)
		{
			return (o is MapAtlas) && mMapNickName != null && mMapNickName.Equals(((MapAtlas)o).mMapNickName);
		}

		////////////////////////////////////////////////////////////////////
		//  C A T A L O G U E
		////////////////////////////////////////////////////////////////////

		public static MapDescriptorBase[] getMaps(int flags)
		{
			return getMaps(flags, null);
		}

		/// <summary>
		/// The installed maps (TYPE_MAP) and atlases (TYPE_ATLAS) of the maps and atlas folders; with
		/// TYPE_NET, or without it when the net properties package is already on the phone, also the
		/// net maps of that package (TYPE_ONLINE reads that package again). TYPE_LIC keeps only maps
		/// that can be opened, TYPE_3D only maps with 3D material, TYPE_HEIGHT only height maps. Maps
		/// that are a level of an atlas (local or net) are not listed alone. Descriptors that fail to
		/// load are left out and their errors appended to errors.
		/// </summary>
		public static MapDescriptorBase[] getMaps(int flags, StringBuffer errors)
		{
			java.util.Vector maps = new java.util.Vector();
			java.util.Vector atlasFiles = new java.util.Vector();
			scanLocal(errors, maps, atlasFiles);

			VectorNS result = new VectorNS();
			java.util.Vector atlases = new java.util.Vector();
			for (int i = 0; i < atlasFiles.size(); i++)
			{
				string file = (string)atlasFiles.elementAt(i);
				try
				{
					MapAtlas atlas = new MapAtlas(file);
					atlas.resolveFrom(maps);
					atlases.addElement(atlas);
				}
				catch (Exception e)
				{
					appendError(errors, file, e);
				}
			}
			if ((flags & TYPE_ATLAS) != 0)
			{
				for (int i = 0; i < atlases.size(); i++)
					result.addElement(atlases.elementAt(i));
			}
			if ((flags & TYPE_MAP) != 0)
			{
				for (int i = 0; i < maps.size(); i++)
				{
					MapDescriptor m = (MapDescriptor)maps.elementAt(i);
					if (!isLevelOf(m, atlases))
						result.addElement(m);
				}
			}
			if ((flags & TYPE_NET) != 0 || pelvabex.io.FileIo.exists(pelvabex.io.NetContentLoader.getInstance().getLocalBasePath() + pelvabex.io.NetContentLoader.PROPERTIES_PK_FILE))
			{
				try
				{
					if ((flags & TYPE_ONLINE) != 0)
						NetMapDescriptors.initStatic();
					NetMapDescriptors net = NetMapDescriptors.getInstance();
					MapDescriptorBase[] netAtlases = net.getMapAtlas();
					if ((flags & TYPE_ATLAS) != 0)
						addAll(result, netAtlases);
					if ((flags & TYPE_MAP) != 0)
					{
						java.util.Vector na = new java.util.Vector();
						for (int i = 0; i < netAtlases.Length; i++)
							na.addElement(netAtlases[i]);
						MapDescriptorBase[] netMaps = net.getMapDescriptors();
						for (int i = 0; i < netMaps.Length; i++)
						{
							if (!isLevelOf((MapDescriptor)netMaps[i], na))
								result.addElement(netMaps[i]);
						}
					}
				}
				catch (Exception e)
				{
					appendError(errors, "net", e);
				}
			}

			VectorNS filtered = new VectorNS();
			for (int i = 0; i < result.size(); i++)
			{
				MapDescriptorBase m = (MapDescriptorBase)result.elementAt(i);
				try
				{
					if ((flags & TYPE_3D) != 0 && !m.is3dMap())
						continue;
					if ((flags & TYPE_HEIGHT) != 0 && (m.mType & TYPE_HEIGHT) == 0)
						continue;
					if ((flags & TYPE_LIC) != 0 && m.canOpen(null) != OPEN_OK)
						continue;
					filtered.addElement(m);
				}
				catch (Exception e)
				{
					appendError(errors, m.getName(), e);
				}
			}
			return convert(filtered);
		}

		/// <summary>
		/// Scans the maps folder (and the storage roots' "maps/" folders) and the atlas folder when
		/// it is another one.
		/// </summary>
		public static void scanLocal(StringBuffer errors, java.util.Vector maps, java.util.Vector atlasFiles)
		{
			string mapsDir = Application.getInstance().getDirectory(Application.DIR_MAPS);
			string atlasDir = Application.getInstance().getDirectory(Application.DIR_ATLAS);
			MapDescriptorBase[] found = MapDescriptor.reload(mapsDir, errors, atlasFiles, false);
			for (int i = 0; i < found.Length; i++)
				maps.addElement(found[i]);
			if (atlasDir != null && !atlasDir.Equals(mapsDir))
			{
				try
				{
					MapDescriptor.reload(atlasDir, errors, maps, atlasFiles);
				}
				catch (Exception e)
				{
					appendError(errors, atlasDir, e);
				}
			}
		}

		/// <summary>
		/// Gives each level the already scanned descriptor of its manifest, so a map is loaded
		/// once.
		/// </summary>
		public virtual void resolveFrom(java.util.Vector maps)
		{
			for (int i = 0; i < mMapReferences.Length; i++)
			{
				string manifest = getLevelManifest(mMapReferences[i]);
				for (int j = 0; j < maps.size(); j++)
				{
					MapDescriptor m = (MapDescriptor)maps.elementAt(j);
					if (manifest.Equals(m.getFilePath()))
					{
						mMapReferences[i].setMap(m);
						break;
					}
				}
			}
			getMapReferences();
		}

		/// <summary>
		/// Whether the map is a level of one of the atlases: its manifest is one of their levels'.
		/// </summary>
		public static bool isLevelOf(MapDescriptor m, java.util.Vector atlases)
		{
			for (int i = 0; i < atlases.size(); i++)
			{
				MapAtlas atlas = (MapAtlas)atlases.elementAt(i);
				MapReference[] refs = atlas.mMapReferences;
				for (int j = 0; j < refs.Length; j++)
				{
					if (refs[j].getMap() == m || atlas.getLevelManifest(refs[j]).Equals(m.getFilePath()))
						return true;
				}
			}
			return false;
		}

		public static void addAll(VectorNS v, MapDescriptorBase[] maps)
		{
			if (maps == null)
				return;
			for (int i = 0; i < maps.Length; i++)
				v.addElement(maps[i]);
		}

		public static void appendError(StringBuffer errors, string what, Exception e)
		{
			Log.logErrorNoUi("MapAtlas: " + what, e);
			if (errors != null)
			{
				errors.append("\n\n");
				errors.append(what + ": " + e.Message);
			}
		}

		/// <summary>
		/// Changes when a map or atlas manifest is added, removed or moved in the local folders.
		/// </summary>
		public static int getMapsHash()
		{
			java.util.Vector maps = new java.util.Vector();
			java.util.Vector atlasFiles = new java.util.Vector();
			scanLocal(null, maps, atlasFiles);
			int hash = 0;
			for (int i = 0; i < maps.size(); i++)
				hash += stringHash(((MapDescriptor)maps.elementAt(i)).getFilePath());
			for (int i = 0; i < atlasFiles.size(); i++)
				hash += stringHash((string)atlasFiles.elementAt(i));
			return hash;
		}

		/// <summary>
		/// Java's string hash, so a stored hash stays valid between runs.
		/// </summary>
		public static int stringHash(string s)
		{
			int h = 0;
			for (int i = 0; i < s.Length; i++)
				h = unchecked(31 * h + s[i]);
			return h;
		}

		public static MapDescriptorBase[] filterMaps(MapDescriptorBase[] maps, Coordinate location)
		{
			VectorNS v = new VectorNS();
			for (int i = 0; i < maps.Length; i++)
			{
				if (location != null && maps[i].containsLocation(location))
					v.addElement(maps[i]);
			}
			return convert(v);
		}

		/// <summary>
		/// Maps that cover at least one of the locations.
		/// </summary>
		public static MapDescriptorBase[] filterMaps(MapDescriptorBase[] maps, VectorNS locations)
		{
			VectorNS v = new VectorNS();
			if (locations.size() > 0)
			{
				for (int i = 0; i < maps.Length; i++)
				{
					bool contains = maps[i] is MapAtlas ? ((MapAtlas)maps[i]).containsLocation(locations)
						: ((MapDescriptor)maps[i]).containsLocation(locations);
					if (contains)
						v.addElement(maps[i]);
				}
			}
			return convert(v);
		}

		public static MapAtlas findAtlasByName(string name, bool reload)
		{
			MapDescriptorBase[] maps = getMaps(reload ? TYPE_ATLAS | TYPE_NET | TYPE_ONLINE : TYPE_ATLAS | TYPE_NET);
			for (int i = 0; i < maps.Length; i++)
			{
				if (maps[i] is MapAtlas && name.Equals(maps[i].getName()))
					return (MapAtlas)maps[i];
			}
			return null;
		}

		public static MapDescriptorBase findMapByNickname(MapDescriptorBase[] maps, string nickname)
		{
			if (maps == null || nickname == null)
				return null;
			for (int i = 0; i < maps.Length; i++)
			{
				if (nickname.Equals(maps[i].mMapNickName))
					return maps[i];
			}
			return null;
		}

		/// <summary>
		/// The map to switch to when the location leaves the current map: the first other map that
		/// covers it. An atlas is set to its covering level whose scale is closest to the current
		/// map.
		/// </summary>
		public static MapDescriptorBase findNextMap(MapDescriptor current, Coordinate location, MapDescriptorBase[] maps)
		{
			if (location == null || maps == null)
				return null;
			for (int i = 0; i < maps.Length; i++)
			{
				MapDescriptorBase m = maps[i];
				if (m is MapAtlas)
				{
					MapAtlas atlas = (MapAtlas)m;
					if (current != null && current.mAtlas != null && atlas.Equals(current.mAtlas))
						continue;
					int best = -1;
					double bestDiff = 0;
					MapReference[] refs = atlas.getMapReferences();
					for (int j = 0; j < refs.Length; j++)
					{
						MapDescriptor level = refs[j].getMap();
						if (!level.containsLocation(location))
							continue;
						double d = current != null ? Math.Abs(Math.Log(current.getDiff(level))) : j;
						if (best < 0 || d < bestDiff)
						{
							best = j;
							bestDiff = d;
						}
					}
					if (best >= 0)
					{
						atlas.setCurrentMapIdx(best);
						return atlas;
					}
				}
				else if (!m.Equals(current) && m.containsLocation(location))
				{
					return m;
				}
			}
			return null;
		}

		/// <summary>
		/// The first height atlas (local or net), null when there is none.
		/// </summary>
		public static MapAtlas getHeightMap()
		{
			MapDescriptorBase[] maps = getMaps(TYPE_HEIGHT | TYPE_ATLAS | TYPE_NET);
			for (int i = 0; i < maps.Length; i++)
			{
				if (maps[i] is MapAtlas)
					return (MapAtlas)maps[i];
			}
			return null;
		}
	}
}
