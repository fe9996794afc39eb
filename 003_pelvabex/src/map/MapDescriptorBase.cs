/*
 * Describes a map or atlas by version, type flags, nickname, icon and per-map settings. It reads
 * these from a key=value property table and keeps them in the device record store. load fills the
 * fields after LoadableObject has set the path, and ToString(bool) writes the same keys back out.
 * The getBytes form of that text is what saveRS puts into a record, whose id is kept in mRsId.
 * loadRS reads records back, and create builds a MapAtlas or MapDescriptor from each one. Per-map
 * settings such as the pre-scale live in mInits and are mirrored to PropertyManagerMe under the
 * nickname through updateProperty.
 */
namespace pelvabex.map {
    using System;
    using StringBuffer=java.lang.StringBuffer;
    using pelvabex.lang;
    using location;
    using pelvabex.io;
    using Image=javax.microedition.lcdui.Image;
    using RecordComparator=javax.microedition.rms.RecordComparator;
    using RecordEnumeration=javax.microedition.rms.RecordEnumeration;
    using RecordFilter=javax.microedition.rms.RecordFilter;
    using RecordStore=javax.microedition.rms.RecordStore;
    using pelvabex.util;
    using pelvabex.location;

    public abstract class MapDescriptorBase : LoadableObject {
         // open status
        public const int OPEN_OK = 0;
        public const int OPEN_FAILED = 1;
        public const int OPEN_NO_LICENSE = 2;
        public const int OPEN_EXPIRED = 3;

        // type flags
        public const int TYPE_MAP = 0x01;
        public const int TYPE_ATLAS = 0x02;
        public const int TYPE_NET = 0x04;
        public const int TYPE_LIC = 0x08; //only display downloadable maps where a license is available
        public const int TYPE_3D=0x010;//only maps with 3D material (=elevation)

        /// <summary>
        /// Combined masks, e.g. TYPE_NET_MAP is 0x05 and TYPE_NET_LIC_MAP is 0x08|0x01|0x04 = 0x0D,
        /// the same as TYPE_LIC|TYPE_MAP|TYPE_NET.
        /// </summary>
        public const int TYPE_NET_MAP = TYPE_NET | TYPE_MAP;
        public const int TYPE_NET_ATLAS = TYPE_NET | TYPE_ATLAS;
        public const int TYPE_NET_LIC_MAP = 0x08 | 0x1 | 0x04;
        public const int TYPE_NET_LIC_ATLAS = 0x08 | 0x02 | 0x04;

        // map properties
        public const String REC_STORE_NAME_ATLAS = "GPS_ATLAS";
        public const String REC_STORE_NAME_MAP = "GPS_MAPS";
        public const String VERSION = "Version";
        public const String MAP_TYPE = "Type";
        public const String MAP_NICK_NAME = "MapNickName";
        public const String MAP_ICON = "MapIcon";
        public const String MAP_PRE_SCALE = "MapBigScale";
        public const String RELATED_MAP_NAME = "MapRelatedName";
        public int mVersion;
        public int mType;
        public String mMapNickName;
        public String mMapIconName;
        public String mRelatedMapName;
        /// <summary>
        /// Record id in the record store; -1 until a record is added, and saveRS(int, ...) replaces
        /// it with the id of the newly written record.
        /// </summary>
        public int mRsId = -1;
        public Image mMapIcon;
        public int mUsageCount = 0;
        public Coordinate mMatchedPosition;

        //Map specific properties e.g. box,...
        public ParameterHash mInits;

        /// <summary>
        /// Readable argument values for the includePkFile flag of getMapPath.
        /// </summary>
        public static bool IncludePkFileInPath = true;
        public static bool DontIncludePkFileInPath = false;

        public abstract MapDescriptor getMapDescriptor();
        public abstract int canOpen(StringBuffer ret_info);
        public abstract int[] containsPosition(Coordinate pos);
        public abstract bool containsLocation(Coordinate location);

        private void initMembers() {
            mType = TYPE_MAP;
        }
        /// <summary>
        /// The type passed here overwrites the TYPE_MAP default from initMembers and stays unless
        /// load later finds a Type property.
        /// </summary>
        public MapDescriptorBase(int type) {
            initMembers();
            mType = type;
        }

        public override String getName() {
            return mMapNickName;
        }
        
        /// <summary>
        /// Copies the path (through the base), the version, type, nickname, icon name and loaded
        /// icon from md; mRelatedMapName, mRsId, mInits and mUsageCount are left as they are.
        /// </summary>
        public virtual void transferValues(MapDescriptorBase md) {
            base.transferValues(md);
            mVersion = md.mVersion;
            mType = md.mType;
            mMapNickName = md.mMapNickName;
            mMapIconName = md.mMapIconName;
            mMapIcon = md.mMapIcon;
        }
        
        /// <summary>
        /// Asks NetContentLoader for the path with the properties pk file removed; when it answers
        /// null, mMapPath is returned unchanged.
        /// </summary>
        public virtual String getMapPath(bool includePkFile) {
            string text = mMapPath;
            string replace_text = NetContentLoader.requestRemovePropertiesPkFileFromPath(text);
            if (replace_text != null) {
                return replace_text;
            }
            return text;
        }
        

        /// <summary>
        /// The base call runs first so the MapPath entry is applied; after it, Version, MapNickName
        /// and MapIcon are required, and getThrow raises if one is missing.
        /// </summary>
        public override void load(bool full, MyHashtable properties,
                String dbg_file_name) {
            base.load(full, properties, dbg_file_name);
            String fn = dbg_file_name != null ? dbg_file_name : "";
            try {
                mVersion = properties.getIntThrow(VERSION);
                mMapNickName = properties.getThrow(MAP_NICK_NAME).ToString();
                mMapIconName = properties.getThrow(MAP_ICON).ToString();
                // From version 9 an atlas must also name its related map; lower versions and plain
                // maps leave mRelatedMapName untouched.
                if (mVersion >= 9) {
                    if (this is MapAtlas) {
                        mRelatedMapName = properties.getThrow(RELATED_MAP_NAME).ToString();
                    }
                }
                // Type is optional: without it the type from the constructor is kept.
                if (properties.containsKey(MAP_TYPE)) {
                    mType = properties.getIntThrow(MAP_TYPE);
                }
                // The nickname names the descriptor in the error message when no debug file name
                // was given.
                if (fn.Equals("")) fn = mMapNickName;
                // Per-map settings are stored in PropertyManagerMe under the nickname; a stored
                // value that begins with true or false is reset to an empty string there.
                string mi_prop = PropertyManagerMe.getInstance().getProperty(getName());
                if (mi_prop != null) {
                    if (mi_prop.StartsWith("true") || mi_prop.StartsWith("false")) {
                        //purge invalid data
                        PropertyManagerMe.getInstance().setProperty(getName(), "");
                    }
                }
                // mInits is built from mi_prop as it was read, which is null when nothing is
                // stored under the nickname.
                mInits = new ParameterHash(mi_prop);
            }
            catch(java.lang.RuntimeException e) {
                // Runtime errors are rethrown with the descriptor name in front, e.g.
                // MapDescriptor("Alps") followed by the original message.
                throw new Exception("MapDescriptor(\"" + fn + "\") "
                    + ExceptionEx.getMessage(e));
            }
        }
        
        /// <summary>
        /// Writes the base MapPath line, then one key=value line per field with the same keys load
        /// reads, so getBytes of this text is the record format; the last line, MapIcon, has no
        /// trailing newline.
        /// </summary>
        public override String ToString(bool full) {
            String prolog = base.ToString(full);
            
            StringBuffer b = new StringBuffer(512);
            b.append(prolog);
            b.append(VERSION);
            b.append("=");
            b.append(mVersion);
            b.append("\n");
            b.append(MAP_TYPE);
            b.append("=");
            b.append(mType);
            b.append("\n");
            b.append(MAP_NICK_NAME);
            b.append("=");
            b.append(mMapNickName);
            b.append("\n");
            b.append(RELATED_MAP_NAME);
            b.append("=");
            b.append(mRelatedMapName);
            b.append("\n");
            b.append(MAP_ICON);
            b.append("=");
            b.append(mMapIconName);
            return b.ToString();
        }



        /// <summary>
        /// Stores the scale as text in mInits and writes all of mInits back to PropertyManagerMe at
        /// once, so no separate save is needed.
        /// </summary>
        public virtual void setPreScale(int s) {
            mInits.put(MAP_PRE_SCALE, s + "");
            updateProperty();
        }

        public virtual int getPreScale() {
            return mInits.getInt(MAP_PRE_SCALE);
        }

        /// <summary>
        /// Serialises mInits and stores it under getName(), the key load reads from; nothing is
        /// written while mInits is null, and any exception is swallowed.
        /// </summary>
        public virtual void updateProperty() {
            try {
                if (mInits != null) {
                    String propVal = mInits.ToString();
                    PropertyManagerMe.getInstance().setProperty(getName(),
                            propVal);
                }
            } catch(Exception) {}
        }
        
        /// <summary>
        /// Base descriptors report no size and, below, no description.
        /// </summary>
        public virtual String getSizeKm() {
            return null;
        }
        
        public virtual String getMapDescription() {
            return null;
        }

        /// <summary>
        /// The name the map lists show and group by: the nickname.
        /// </summary>
        public virtual String getMapName() {
            return getName();
        }

        ////////////////////////////////////////////////////////////////////
        //  S T A T I C   S E C T I O
        ////////////////////////////////////////////////////////////////////
        public static MapDescriptorBase[] convert(java.util.Vector ds) {
            MapDescriptorBase[] ret_arr = new MapDescriptorBase[ds.size()];
            // The bound i is the size read once; every element must be a MapDescriptorBase, or the
            // cast throws.
            for (int i = ds.size(), j = 0; j < i; j++) {
                Object o = ds.elementAt(j);
                ret_arr[j] = (MapDescriptorBase)o;
            }
            return ret_arr;
        }
        public static MapDescriptorBase[] convert(VectorNS ds) {
            MapDescriptorBase[] ret_arr = new MapDescriptorBase[ds.size()];
            for (int i = 0; i < ds.size(); i++) {
                Object o = ds.elementAt(i);
                ret_arr[i] = (MapDescriptorBase)o;
            }
            return ret_arr;
        }

        /// <summary>
        /// Returns a new array with the entries of a1 first and those of a2 after them; neither
        /// argument may be null.
        /// </summary>
        public static MapDescriptorBase[] concat(MapDescriptorBase[] a1,
                MapDescriptorBase[] a2) {
            MapDescriptorBase[] aa = new MapDescriptorBase[a1.Length + a2.Length];
            SystemJava.arraycopy(a1, 0, aa, 0, a1.Length);
            SystemJava.arraycopy(a2, 0, aa, a1.Length, a2.Length);
            return aa;
        }
        
        /// <summary>
        /// Only the exact values TYPE_ATLAS and TYPE_MAP have a store; any other value, including a
        /// combined mask such as TYPE_NET_MAP, yields null.
        /// </summary>
        public static String getRecordStoreName(int type) {
            if (type == TYPE_ATLAS) {
                return REC_STORE_NAME_ATLAS;
            } else if (type == TYPE_MAP) {
                return REC_STORE_NAME_MAP;
            } else return null;
        }
        
        /// <summary>
        /// Same rule as getRecordStoreName: other types return null instead of a descriptor.
        /// </summary>
        public static MapDescriptorBase create(int type, byte[] data, int rs_id) {
            if (type == TYPE_ATLAS) {
                return new MapAtlas(data, rs_id);
            } else if (type == TYPE_MAP) {
                return new MapDescriptor(data, rs_id);
            } else return null;
        }

        /// <summary>
        /// Opens or creates the store for type and builds descriptors from its records: all of them
        /// when rs_id is negative, otherwise only the record with that id, in a one-element array.
        /// </summary>
        public static MapDescriptorBase[] loadRS(int type, int rs_id) {
            String rs_name = getRecordStoreName(type);
            RecordStore rs = null;
            RecordEnumeration re = null;
            MapDescriptorBase[] ret_arr = null;
            try {
                rs = RecordStore.openRecordStore(rs_name, true);
                // No filter and no comparator, so every record in the store is visited.
                re = rs.enumerateRecords(null, null, true);
                if (rs_id < 0) {
                    // The array is sized from the record count before the loop, and each
                    // descriptor gets its own record id so saveRS() can later overwrite that
                    // record.
                    ret_arr = new MapDescriptorBase[rs.getNumRecords()];
                    int i = 0;
                    while (re.hasNextElement()) {
                        int id = re.nextRecordId();
                        ret_arr[i] = create(type, rs.getRecord(id), id);
                        i++;
                    }
                }
                else {
                    ret_arr = new MapDescriptorBase[1];
                    ret_arr[0] = create(type, rs.getRecord(rs_id), rs_id);
                }
            } catch(Exception e) {
                // Errors are only logged: the caller gets null when opening fails, or an array
                // whose tail stays null if reading stops part way.
                Log.logErrorNoUi("Load Descriptor", e);
            } finally {
                // Enumeration and store are released on every path, and Application.gc is called
                // afterwards.
                try {
                    if (re != null)
                        re.destroy();
                } catch(Exception) {}
                try {
                    if (rs != null)
                        rs.closeRecordStore();
                } catch(Exception) {}
                rs = null;
                re = null;
                pelvabex.apps.common.Application.gc();
            }
            return ret_arr;
        }
        
        public static MapDescriptorBase[] loadRS(int type) {
            return loadRS(type, -1);
        }

        /// <summary>
        /// Rewrites the whole store: the old store is deleted (failure to delete is ignored), each
        /// map is appended in array order, and its mRsId becomes the new record id, so ids held
        /// before this call no longer apply. Errors propagate after the store is closed.
        /// </summary>
        public static void saveRS(int type, MapDescriptorBase[] maps) {
            String rs_name = getRecordStoreName(type);
            try {
                RecordStore.deleteRecordStore(rs_name);
            } catch(Exception) {}
            RecordStore rs = RecordStore.openRecordStore(rs_name, true);
            try {
                for (int i = 0; i < maps.Length; i++) {
                    byte[] data = maps[i].getBytes(false);
                    maps[i].mRsId = rs.addRecord(data, 0, data.Length);
                }
            } catch(Exception e) {
                throw e;
            }
            finally {
                rs.closeRecordStore();
            }
        }

        /// <summary>
        /// Updates the record at mRsId in place when the descriptor already has one, otherwise adds
        /// a record and keeps its id; the store is chosen from mType, and failures are rethrown as
        /// WmException.
        /// </summary>
        public virtual void saveRS() {
            RecordStore rs = RecordStore.openRecordStore(getRecordStoreName(mType), true);
            try {
                byte[] dest = getBytes(false);
                if (mRsId != -1) {
                    rs.setRecord(mRsId, dest, 0, dest.Length);
                }
                else {
                    mRsId = rs.addRecord(dest, 0, dest.Length);
                }
            } catch(Exception e) {
                throw new WmException(StringTable.mError_0063 + ExceptionEx.getMessage(e));
            }
            finally {
                try {
                    rs.closeRecordStore();
                }
                catch(Exception) {}
            }
        }
        
        /// <summary>
        /// Keeps the maps the filter accepts in their original order; when none pass, the result is
        /// an empty array.
        /// </summary>
        public static MapDescriptorBase[] filterMaps(MapDescriptorBase[] maps, IMapFilter filter) {
            VectorNS vec = new VectorNS();
            for (int i = 0; i < maps.Length; i++) {
                if (filter.isMapIncluded(maps[i])) {
                    vec.addElement(maps[i]);
                }
            }
            MapDescriptorBase[] mapsReturned = new MapDescriptorBase[vec.size()];
            for (int i = 0; i < mapsReturned.Length; i++) {
                mapsReturned[i] = (MapDescriptorBase)vec.elementAt(i);
            }
            return mapsReturned;
        }


        /// <summary>
        /// Bit test on the type flags, e.g. mType 0x11 (TYPE_MAP|TYPE_3D) gives true and 0x05 gives
        /// false.
        /// </summary>
        public virtual bool is3dMap() {
            bool is3d = (mType & TYPE_3D)>0;
            return is3d;
        }
        public virtual bool isNetMap() {
            bool isNet = (mType & TYPE_NET) > 0;
            return isNet;
        }
        public virtual int getRsId() {
            return mRsId;
        }
        /// <summary>
        /// The record id as text, so a descriptor that was never stored yields "-1".
        /// </summary>
        public virtual String getMapId() {
            return java.lang.StringJava.valueOf(getRsId());
        }
        /// <summary>
        /// Lists and displays show the nickname.
        /// </summary>
        public override String ToString(){
            return getName();
        }
    }
}
