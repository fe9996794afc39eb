/*
 * Download entry for one location database file. It holds a name, a description and a path under
 * the local download base, and download fetches that path through NetContentLoader.
 */
using java.util;
using java.lang;
using java.io;

using pelvabex.io;
using pelvabex.util;

namespace pelvabex.plugins.Download
{
    public class LocationDBItem : java.lang.ObjectJava, IDownloadableItem
    {
		public string mName;
        public string mDesc;
        public string mLocalUrl;
        public LocationDBItem(string name, string desc, string local_url)
        {
            mName = name;
            mDesc = desc;
            mLocalUrl = local_url;
        }
        public virtual string getLocalUrl()
        {
            return mLocalUrl;
        }

		public virtual string getName()
        {
            return mName;
        }
        public virtual string getDescription()
        {
            return null;
        }
        public virtual void download(ProgressListener progress)
        {
            // Progress goes straight to 100 once downloadFile returns, and no intermediate values
            // are reported.
            NetContentLoader.getInstance().downloadFile(mLocalUrl);
            if (progress != null)
            {
                progress.onStatusChanged(100);
            }
        }		
     }
}
