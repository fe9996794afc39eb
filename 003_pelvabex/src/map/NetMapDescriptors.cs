/*
 * Keeps one shared set of map and atlas descriptors, built from the file list of a content
 * package. On first use, either getter triggers createAndLoad, which asks NetContentLoader for the
 * package path and calls load. load fills both arrays in one pass, so the other getter then finds
 * its array ready.
 */
using System;
using java.lang;
using java.util;
using pelvabex.io;
using pelvabex.util;

namespace pelvabex.map
{
	public class NetMapDescriptors: ObjectJava
	{
        public static NetMapDescriptors mInstance = null;

        public virtual  MapDescriptorBase[] getMapDescriptors()
        {
            if (mMapDescriptors == null) createAndLoad();
            return mMapDescriptors;
        }

        public virtual MapDescriptorBase[] getMapAtlas()
        {
            if (mMapAtlasDescriptors == null) createAndLoad();
            return mMapAtlasDescriptors;
        }

        public MapDescriptorBase[] mMapAtlasDescriptors;
        public MapDescriptorBase[] mMapDescriptors;

        /// <summary>
        /// Construction errors are logged and rethrown as a RuntimeException carrying the original
        /// message.
        /// </summary>
        public static  NetMapDescriptors getInstance()
        {
            if (mInstance == null)
            {
                try
                {
                    mInstance = new NetMapDescriptors();
                }
                catch (Exception ex)
                {
                    Log.logErrorNoUi("Creating NetMapDescriptors()", ex);
                    throw new RuntimeException("NetMapDescriptors: " + ex.Message);
                }
            }
            return NetMapDescriptors.mInstance;
        }

        /// <summary>
        /// Drops the instance, so the next getInstance creates a new one that loads its descriptors
        /// again.
        /// </summary>
        public static void initStatic()
        {
            mInstance = null;
        }

        public virtual void createAndLoad()
        {
            String pkfile = NetContentLoader.getInstance().getPropertiesPkFileFullPath(NetContentLoader.ExtractFromResource);
            load(pkfile);
        }

        public virtual void load(String pkfile)
        {
            pelvabex.util.VectorNS atlases_db = new pelvabex.util.VectorNS();
            pelvabex.util.VectorNS maps_db = new pelvabex.util.VectorNS();

            // Reads the package's @files list. The loop below skips index 0, and every other line
            // is joined to pkfile without an added separator.
            java.util.Vector lines = pelvabex.io.FileIo.file2LinesFromEnd(pkfile + "/@files", -1);
            int count = lines.size();

            for (int i_line = 1; i_line < count; i_line++)
            {
                String file = (String)lines.elementAt(i_line);

                String f = pkfile + file;
                // Lines ending in map.mf become map descriptors and lines ending in atlas.mf
                // become atlases; all other lines are ignored.
                if (StringEx.endsWith(file, "map.mf"))
                {
                    MapDescriptor descMap = new MapDescriptor(f, false);
                    maps_db.addElement(descMap);
                }
                else if (StringEx.endsWith(file, "atlas.mf"))
                {
                    MapAtlas descAtlas = new MapAtlas(f);
                    atlases_db.addElement(descAtlas);
                }
            }

            mMapAtlasDescriptors = MapDescriptorBase.convert(atlases_db);
            mMapDescriptors = MapDescriptorBase.convert(maps_db);
        }
    }
}
