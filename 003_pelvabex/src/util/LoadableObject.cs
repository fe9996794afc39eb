namespace pelvabex.util {
    using pelvabex.lang;

    using javax.microedition.io.file;
    using System;
    using pelvabex.io;

    /// <summary>
    /// Base for descriptors stored as "key=value" text; MAP_DESCRIPTOR_SIZE is only the starting
    /// size of the property table.
    /// </summary>
    public abstract class LoadableObject : java.lang.ObjectJava {
        public const int MAP_DESCRIPTOR_SIZE = 20;
        public const String MAP_PATH = "MapPath";
        public string mMapPath;
        
        public abstract string getName();
        
        public virtual void setMapPath(string path) {
            path = onyx.platform.Platform.correctPath(path);
            mMapPath    = path;
        }
        
        /// <summary>
        /// Runtime errors are rethrown with the file name added, so a bad descriptor can be traced
        /// back to its source.
        /// </summary>
        public virtual void load(bool full, MyHashtable properties,
                string dbg_file_name) {
            try {
                string path = properties.getString(MAP_PATH);
                if (StringEx.Length(path) > 0) {
                    // Only consider the value from the properties file if the mMapPath has not been set previously.
                    // If the value has been set previously, it had been set somewhere else in our code.
                    // If the user moved the map to a new location, the properties file might not know about it.
                    // (e.g. the "currently open map" moved but the open map file points to the old location)
                    if (mMapPath == null || StringEx.Length(mMapPath) == 0) {
                        setMapPath(path);
                    }
                }
            } catch (java.lang.RuntimeException e) {
                throw new Exception("LoadableObject(\"" + dbg_file_name + "\") "
                    + ExceptionEx.getMessage(e));
            }
        }
        
        public virtual void transferValues(LoadableObject lo) {
            setMapPath(lo.mMapPath);
        }
        
        public virtual void load(bool full, java.io.InputStream dis, String dbg_file_name){
             MyHashtable properties = new MyHashtable(MAP_DESCRIPTOR_SIZE);
             properties.load(dis);
             load(full, properties, dbg_file_name);
        }
        
        /// <summary>
        /// The FileConnection may be a folder, so the map path is built again after loading. A path
        /// with a '.' counts as a file; otherwise the name is appended.
        /// </summary>
        public virtual void load(bool full, javax.microedition.io.file.FileConnection fc) {
            if (fc == null) {
                throw new WmException(StringTable.mError_0112);
            }
            String id = fc.getURL();
            if (!fc.exists()) {
                throw new WmException(StringTable.mError_0113, id);
            }
            java.io.InputStream dis = null;
            try {
                dis = fc.openInputStream();
                if (dis == null)
                    throw new WmException(StringTable.mError_0114, id);
                load(full, dis, id);
            } catch (Exception e) {
                throw new WmException(StringTable.mError_0115+ExceptionEx.getMessage(e), id);
            } finally {
                if (dis != null)
                    dis.close();
            }
            string path = fc.getPath();
            String fileURL;
            //fc.getPath() returnes alway the complete path with a "dir" wether the fc is a directory or not!
            String fullName = StringEx.indexOf(path,(char)'.') >= 0 ?
                fc.getPath() : fc.getPath() + fc.getName();
            if (StringEx.charAt(fullName, 0) == '/') {
                fileURL = "file://"  + fullName;
            } else {
                fileURL = "file:///"  + fullName;
            }
            setMapPath(fileURL);
        }
        
        public virtual void load(bool full, String file_name) {
            if (file_name == null) {
                throw new WmException(StringTable.mError_0116);
            }
            load(full, FileIo.getFileData(file_name), file_name);
        }
        
        public virtual void load(bool full, byte[] data, String dbg_file_name) {
            load(full, new java.io.ByteArrayInputStream(data), dbg_file_name);
        }
        
        public virtual string ToString(bool full) {
            return "MapPath=" + mMapPath + "\n";
        }
        
        /// <summary>
        /// Falls back to the default encoding if ISO8859_1 isn't supported.
        /// </summary>
        public virtual byte[] getBytes(bool full) {
            try {
                return StringEx.getBytes(ToString(full), "ISO8859_1");
            } catch (Exception) {
                return StringEx.getBytes(ToString(full));
            }
        }
        
        /// <summary>
        /// Keys are lower-cased names, so names that differ only in case overwrite each other and
        /// the last one wins.
        /// </summary>
        public static java.util.Hashtable array2hash(LoadableObject[] array) {
            if (array == null) return null;
            java.util.Hashtable ret = new java.util.Hashtable();
            for (int i = 0; i < array.Length; i++) {
                ret.put(StringEx.toLowerCase(array[i].getName()), array[i]);
            }
            return ret;
        }
    }
}
