/*
 * Lists the location databases offered for download by reading an index file, index.mf in the
 * locationdb folder under the loader's local base path, which is downloaded anew each time.
 * Entries item0, item1 and so on each give a name, a description and a url, and each becomes a
 * LocationDBItem that points into that folder. Reading stops at the first index with no name, and
 * entries whose url could leave the folder are skipped.
 */
using System;

using java.util;
using java.lang;
using java.io;

using pelvabex.io;
using pelvabex.util;

namespace pelvabex.plugins.Download
{
    
    public class LocationDbProvider : java.lang.ObjectJava, IDownloadableItemProvider
    {
		public string mName;
        public LocationDbProvider(string name)
        {
            mName = name;
        }
        public virtual string getName()
        {
			return mName;
        }
        public virtual IDownloadableItem[] getDownloadableItems()
        {
            MyHashtable index = null;
            string destDir = null;
            string location_index_file;
            byte[] content;
            try
            {
				destDir = FileIo.combinePath(NetContentLoader.getInstance().getLocalBasePath(), "locationdb");
                
                location_index_file = FileIo.combinePath(destDir, "index.mf");
                content = NetContentLoader.getInstance().downloadFileForceDownload(location_index_file);
                index = new MyHashtable();
                index.load(new ByteArrayInputStream(content));
            }
            catch (System.Exception e)
            {
                // Any failure to fetch or parse the index returns null, and an empty index does
                // too.
                System.ExceptionEx.printStackTrace(e);
                return null;
            }
            VectorNS items = new VectorNS();
            if (index != null && index.size() > 0)
            {
				int i = 0;
                bool go = true;
                do
                {
                    string prefix = ((string)("item" + i));
                    string name = index.getString(prefix + ".name");
                    string desc = index.getString(prefix + ".desc");
                    string url = index.getString(prefix + ".url");

                    string local_url = FileIo.combinePath(destDir, url);
                    if (StringEx.Length(name) > 0)
                    {
                        // A skipped entry still advances i, so the entries after it are still
                        // read.
                        if (isRelativeInsideDir(url))
                        {
                            LocationDBItem item = new LocationDBItem(name, desc, local_url);
                            items.addElement(item);
                        }
                    }
                    else
                    {
                        // The first missing name ends the list, so item0, item1 and item3 yield
                        // only the first two.
                        go = false;
                    }
                    i++;
                } while (go);

                IDownloadableItem[] result = new IDownloadableItem[items.size()];
                items.copyInto(((pelvabex.plugins.Download.IDownloadableItem[])(result)));
                return result;
            }
            return null;
        }

        private static bool isRelativeInsideDir(string url)
        {
            if (url == null)
            {
                return true;
            }
            // Rooted paths, file: urls in any letter case and any .. segment split on either slash
            // are rejected; for example maps/de.db passes while a/../../x fails.
            if (url.Length > 0 && (url[0] == '/' || url[0] == '\\'))
            {
                return false;
            }
            if (url.StartsWith("file:", System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            string[] parts = url.Split('/', '\\');
            foreach (string part in parts)
            {
                if (part == "..")
                {
                    return false;
                }
            }
            return true;
        }
    }
}
