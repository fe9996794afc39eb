/*
 * Loads map tile images in the background while keeping at most MAX_TILES loaded images in the
 * queue. Callers add tiles with requestTile, which also schedules run through Executor. run scans
 * the shared queue under this object's monitor and waits while the cap is reached. Its first pass
 * loads only tiles whose file already exists locally, and its second pass loads the rest, handing
 * FileDB the remote URL too. Tiles that leave the queue during a load are cleaned up afterwards,
 * and MapTile.cleanUp schedules run again when the cap was reached. breakAll and breakTile shrink
 * the queue, and init picks how strongly images are subsampled.
 */
using java.io;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.io;
using pelvabex.location;
using pelvabex.util;

namespace pelvabex.map
{
    public class TextureMap : java.lang.ObjectJava, java.lang.Runnable
    {
        /// <summary>
        /// Identifier passed to Executor.exec both by requestTile and by MapTile.cleanUp, so both
        /// schedule under the same task id.
        /// </summary>
        public const int TASK_ID = 19;
        /// <summary>
        /// Cap on queued tiles holding an image: run waits in 100 ms steps while countText reaches
        /// it, and cleanUp reschedules run when it was reached.
        /// </summary>
        public const int MAX_TILES = 4;

        /// <summary>
        /// Pending tiles in request order, with level 3 requests inserted at the front; every
        /// access in this class is made while holding the lock on this, and breakAll empties it.
        /// </summary>
        public VectorNS mQueue;
        /// <summary>
        /// Set when requestTile inserts a tile at the head; run then restarts its scan at index 0
        /// and clears the flag.
        /// </summary>
        public bool bPrioElement;
        /// <summary>
        /// Set by breakAll; only the second pass of run checks it, before each tile, then clears it
        /// and returns.
        /// </summary>
        public bool mBreak;

        /// <summary>
        /// Mode forwarded to FileDB.getFile: 2 when the first map is in package mode, otherwise 16.
        /// </summary>
        public int mFileMode;
        /// <summary>
        /// Subsampling factor for ImageUtil.getImageSubSample, ending up as 1, 2 or 4; only at 1 do
        /// images pass through the postprocessor.
        /// </summary>
        public int mTextureSamples;
        public int[] xy;
        /// <summary>
        /// Descriptors indexed by tile zoom level z, filled from the atlas in init.
        /// </summary>
        public MapDescriptor[] mMaps;

        private void initMembers()
        {
            mQueue = new VectorNS();
            bPrioElement = false;
            xy = new int[2];
        }

        public TextureMap(MapAtlas atlas)
        {
            initMembers();
            init(atlas);
        }

        /// <summary>
        /// Reads every descriptor from the atlas and picks mTextureSamples from total memory, CPU
        /// speed and the longer screen side. For example, memory 500000, a max frequency of 500000
        /// (proz 500) and an 800x480 screen give 2. If the first map's tiles are 256 wide, that is
        /// halved to 1.
        /// </summary>
        public virtual void init(MapAtlas atlas)
        {
            mMaps = new MapDescriptor[atlas.size()];
            if (mMaps.Length > 0)
            {
                for (int i = 0; i < mMaps.Length; i++)
                {
                    mMaps[i] = atlas.getMapDescriptor(i);
                }
                mMaps[0].getMapPath(MapDescriptorBase.IncludePkFileInPath);
                mFileMode = mMaps[0].isPackageMode() ? 2 : 16;
            }

            int mem = PhoneInfo.getMemTotal();

            float proz = 0;
            proz = PhoneInfo.getFrequMax() / 1000.0f;
            // A zero frequency reading falls back to BogoMips, which is then compared against the
            // same thresholds.
            if (proz == 0)
            {
                proz = PhoneInfo.getCpuBogoMips();
            }

            int h = GuiMaster.This.getHeight();
            int w = GuiMaster.This.getWidth();
            // Using the longer side makes the choice independent of orientation.
            int screendim = h > w ? h : w;

            // Below 240000 memory the coarsest factor 4 is used regardless of CPU and screen.
            if (mem < 240000)
            {
                mTextureSamples = 4;
            }
            else
            {
                if (proz >= 799 && screendim > 512)
                {
                    mTextureSamples = 1;
                }
                else
                {
                    if (proz >= 299 && screendim > 256)
                    {
                        mTextureSamples = 2;
                    }
                    else
                    {
                        mTextureSamples = 4;
                    }
                }
            }
            // Tiles of 256 pixels or less lose one sampling step, so 4 becomes 2 and 2 becomes 1,
            // while 1 stays.
            MapDescriptor detailMap = atlas.getMapDescriptor(0);
            int imgDim = detailMap.getDetail().mTiledWidth;
            if (imgDim <= 256 && mTextureSamples > 1)
            {
                mTextureSamples >>= 1;
            }
            Log.println("CPU-MAXFREQU:" + proz + " MEM:" + mem + " TEX:" + imgDim + " SAMP: " + mTextureSamples);
        }

        public virtual void notifyTile(string[] fn)
        {
            for (int i = 0; i < fn.Length; i++)
            {
                ((PrintStream)System.SystemJava.out2).println("notifyTile" + fn[i]);
            }
        }

        /// <summary>
        /// Counts queued tiles that already hold an image, skipping null entries, by iterating the
        /// element array up to size(). Callers hold the lock on this: run locks it directly, and
        /// cleanUp locks the same object through mMap.
        /// </summary>
        public virtual int countText()
        {
            object[] o = mQueue.getAllElements();
            int end = mQueue.size();
            int cnt = 0;
            for (int pos = 0; pos < end; pos++)
            {
                MapTile tmp = (MapTile)o[pos];
                if (tmp != null && tmp.mImg != null)
                {
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Runs two passes with the same loop shape: the first calls loadImage with lazyLocalLoad
        /// true, the second with false. The queue size is re-read under the lock on each step
        /// because other threads add or remove tiles meanwhile. A pass ends once its index has
        /// reached the end while fewer than MAX_TILES images are held.
        /// </summary>
        public virtual void run()
        {
            MapTile tmp = null;
            int end = mQueue.size();
            int i = 0;
            int cnt = 0;
            try
            {
                // 1. Karten
                for (; i < end; )
                {
                    lock (this)
                    {
                        cnt = countText();
                        end = mQueue.size();
                        // A tile is taken only below the cap. At or above the cap the thread waits
                        // without advancing i, and once the index has passed the queue end the
                        // pass stops.
                        if (end > i && cnt < MAX_TILES)
                        {
                            tmp = (MapTile)mQueue.elementAt(i);
                        }
                        else if (cnt >= MAX_TILES)
                        {
                            // wait releases the monitor, letting cleanUp, breakTile or breakAll
                            // free images so the count drops below the cap.
                            wait(100);
                            continue;
                        }
                        else
                        {
                            break;
                        }

                        // After a priority insert the scan restarts at index 0, so the new head
                        // tile is the next one taken.
                        if (bPrioElement)
                        {
                            i = 0;
                            bPrioElement = false;
                        }
                        else
                        {
                            i++;
                        }
                    }

                    // Loading happens outside the lock, so requestTile and the break methods can
                    // run during file I/O.
                    if (tmp.mImg == null)
                    {
                        loadImage(tmp, true);
                    }
                    lock (this)
                    {
                        // If the tile was removed while it loaded, its new image is released at
                        // once; otherwise it stays queued with its image.
                        if (!mQueue.contains(tmp))
                        {
                            tmp.cleanUp();
                        }
                    }
                }
                // 2. Karten
                for (i = 0; i < end; )
                {
                    // After breakAll has emptied the queue, the first pass also ends on its own,
                    // because the size reads 0.
                    if (mBreak)
                    {
                        mBreak = false;
                        return;
                    }
                    lock (this)
                    {
                        cnt = countText();
                        end = mQueue.size();
                        if (end > i && cnt < MAX_TILES)
                        {
                            tmp = (MapTile)mQueue.elementAt(i);
                        }
                        else if (cnt >= MAX_TILES)
                        {
                            wait(100);
                            continue;
                        }
                        else
                        {
                            break;
                        }

                        if (bPrioElement)
                        {
                            i = 0;
                            bPrioElement = false;
                        }
                        else
                        {
                            i++;
                        }
                    }

                    if (tmp.mImg == null)
                    {
                        loadImage(tmp, false);
                    }
                    lock (this)
                    {
                        if (!mQueue.contains(tmp))
                        {
                            tmp.cleanUp();
                        }
                    }
                }
            }
            catch (java.lang.InterruptedException)
            {
                // An interrupted wait drops every queued tile and its image.
                breakAll();
            }
            catch (System.Exception e)
            {
                // On any other failure the tile in progress is removed and its image released, so
                // it is not picked up again on the next scan; the error is then logged.
                lock (this)
                {
                    if (tmp != null)
                    {
                        tmp = (MapTile)mQueue.removeElementObject(tmp);
                        if (tmp != null)
                        {
                            tmp.cleanUp();
                        }
                    }
                }
                Log.logErrorNoUi("Laden fehlgeschlagen:", e);
            }
        }

        /// <summary>
        /// Turns the tile's pixel position into tile indices of its level's map, loads the file
        /// through FileDB, and stores a decoded, subsampled image in tile.mImg. For example, with
        /// 256-pixel tiles, x 700 and y 300 give tileXPos 2 and tileYPos 1, so image (1, 0) is
        /// requested. A z outside mMaps does nothing.
        /// </summary>
        public virtual void loadImage(MapTile tile, bool lazyLocalLoad)
        {
            int z = tile.z;
            if (mMaps != null && z >= 0 && z < mMaps.Length)
            {
                MapDescriptor map = mMaps[z];
                MapDescriptor.Details det = map.getDetail();
                int tileXPos = tile.x / det.mTiledWidth;
                int tileYPos = tile.y / det.mTiledHeight;
                string fileName = map.getImageName(tileXPos - 1, tileYPos - 1);
                // In the lazy pass a tile whose file is not stored locally is left for the second
                // pass.
                if (lazyLocalLoad && !FileIo.exists(fileName))
                {
                    return;
                }
                string urlStr = det.getImageRemoteUrl(tileXPos - 1, tileYPos - 1);
                pelvabex.io.FileInputStream fileStream = null;
                try
                {
                    // On a version mismatch a reload of the net maps is requested and fileStream
                    // stays null, so this tile gets no image in this call.
                    fileStream = FileDB.getFile(fileName, urlStr, map.getDecryptStream(null), mFileMode, det.mMapVersion, (IoErrorInfo)null);
                }
                catch (InvalidFileVersionException)
                {
                    // Update everything from net
                    Application.getInstance().reloadNetMapsGui(true);
                }
                try
                {
                    if (fileStream != null && !fileStream.isEmpty())
                    {
                        try
                        {
                            javax.microedition.lcdui.Image img = ImageUtil.getImageSubSample(fileStream, mTextureSamples);
                            // Only full-resolution images go through the postprocessor, which
                            // receives scale 1 and the unshifted tile indices.
                            if (mTextureSamples == 1)
                            {
                                img = TiledMapPostprocessorManager.getInstance().postProcess(map, 1f, tileXPos, tileYPos, img);
                            }
                            // A null image leaves the tile unloaded, so countText does not count
                            // it.
                            if (img != null)
                            {
                                onyx.microedition.lcdui.ImageEx.createMipMapBitmaps(img);
                                tile.mImg = img;
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Decoding errors are logged and swallowed; the finally block still
                            // closes the stream.
                            Log.logErrorNoUi("load Image Error TextureMap (" + fileName + ")", e);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Log.logErrorNoUi("load Image Err", e);
                    throw e;
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.close();
                    }
                }
            }
        }

        /// <summary>
        /// Converts the coordinate to a pixel position with the map of level z and queues that
        /// tile; levels at or above mMaps.Length are ignored.
        /// </summary>
        public virtual void requestTile(Coordinate c, int z)
        {
            if (z < mMaps.Length)
            {
                MapDescriptor map = mMaps[z];
                int[] p = map.toXyPoint(c);
                requestTile(p[0], p[1], z);
            }
        }

        /// <summary>
        /// Queues a tile unless an equal one (same x, y, z) is present. Level 3 tiles go to the
        /// front and set bPrioElement. The loader is scheduled on every call, duplicates included.
        /// </summary>
        public virtual void requestTile(int x, int y, int z)
        {
            MapTile tmp = new MapTile(x, y, z, this);
            lock (this)
            {
                if (!mQueue.contains(tmp))
                {
                    if (z == 3)
                    {
                        mQueue.insertElementAt(tmp, 0);
                        bPrioElement = true;
                    }
                    else
                    {
                        mQueue.addElement(tmp);
                    }
                }
            }
            Executor.exec(this, TASK_ID, 0, false, 1000);
        }

        /// <summary>
        /// Returns null when z is not below mMaps.Length.
        /// </summary>
        public virtual Coordinate toCoordinate(int x, int y, int z)
        {
            if (z < mMaps.Length)
            {
                MapDescriptor map = mMaps[z];
                return map.toCoordinate(x, y);
            }
            return null;
        }

        /// <summary>
        /// Builds a coordinate with altitude 0 and returns null when z is not below mMaps.Length.
        /// </summary>
        public virtual int[] toPixel(float lat, float lon, int z)
        {
            if (z < mMaps.Length)
            {
                MapDescriptor map = mMaps[z];
                Coordinate c = new Coordinate(lat, lon, 0f);
                return map.toXyPoint(c);
            }
            return null;
        }

        /// <summary>
        /// True while any tile is queued, whether or not its image is loaded.
        /// </summary>
        public virtual bool hasToLoad()
        {
            return !mQueue.isEmpty();
        }

        /// <summary>
        /// Entfernt die gerade aktuell zuletzt geladene Kachel
        /// </summary>
        public virtual MapTile removeLastTile()
        {
            // Searches from the back for the newest tile with an image and removes it. If no tile
            // has an image, the tile at index 0 is returned and stays queued. An empty queue
            // returns null.
            lock (this)
            {
                MapTile tmp = null;
                int end = mQueue.size();
                if (end > 0)
                {
                    // Holt die letzte erste geladene Datei
                    for (int i = end - 1; i >= 0; i--)
                    {
                        tmp = (MapTile)mQueue.elementAt(i);
                        if (tmp.mImg != null)
                        {
                            break;
                        }
                    }
                    if (tmp.mImg != null)
                    {
                        mQueue.removeElement(tmp);
                    }
                }
                return tmp;
            }
        }

        /// <summary>
        /// Unterbricht alle weiteren Bildschirmkartenladevorgänge
        /// </summary>
        public virtual void breakAll()
        {
            // Passes hardbreak false, so HttpConnectionEx.mBreak is left as it is.
            lock (this)
            {
                breakAll(false);
            }
        }

        /// <summary>
        /// Releases every queued tile's image, empties the queue and sets mBreak for run's second
        /// pass; with hardbreak it also sets the static HttpConnectionEx.mBreak.
        /// </summary>
        public virtual void breakAll(bool hardbreak)
        {
            lock (this)
            {
                mBreak = true;
                int end = mQueue.size();
                for (int pos = 0; pos < end; pos++)
                {
                    MapTile tmp = (MapTile)mQueue.elementAt(pos);
                    if (tmp != null)
                    {
                        tmp.cleanUp();
                    }
                }
                mQueue.removeAllElements();
                if (hardbreak)
                {
                    HttpConnectionEx.mBreak = true;
                }
            }
        }

        /// <summary>
        /// The ownerless probe tile serves only the equality lookup; cleanUp is called on the
        /// instance returned from the queue, which carries its owner.
        /// </summary>
        public virtual void breakTile(int x, int y, int z)
        {
            lock (this)
            {
                MapTile tmp = new MapTile(x, y, z);
                if (mQueue.contains(tmp))
                {
                    tmp = (MapTile)mQueue.removeElementObject(tmp);
                    if (tmp != null)
                    {
                        tmp.cleanUp();
                    }
                }
            }
        }

        /// <summary>
        /// Queue entry for one tile at pixel position x, y and level z. Equality compares only
        /// these three, so contains and remove calls find a tile regardless of its image or owner.
        /// </summary>
        public class MapTile : java.lang.ObjectJava
        {
            public int x;
            public int y;
            public int z;
            public int mTextureID;
            public javax.microedition.lcdui.Image mImg;

            /// <summary>
            /// Owning loader; cleanUp locks it and reschedules its run, so queued tiles need it
            /// set.
            /// </summary>
            public TextureMap mMap;

            public MapTile(int x, int y, int z, TextureMap m) : this(x, y, z)
            {
                mMap = m;
            }

            public MapTile(int x, int y, int z)
            {
                this.x = x;
                this.y = y;
                this.z = z;
            }

            public override bool Equals(object obj)
            {
                MapTile tmp = (MapTile)obj;
                return x == tmp.x && y == tmp.y && z == tmp.z;
            }

            public override string ToString()
            {
                return "(" + x + "," + y + "," + z + ") " + mImg;
            }

            /// <summary>
            /// Releases the image under the owner's lock. The count is taken before the image is
            /// dropped, so if the queue held MAX_TILES images the possibly waiting loader is
            /// scheduled again. Errors are only logged.
            /// </summary>
            public virtual void cleanUp()
            {
                try
                {
                    int cnt;
                    object img;

                    lock (mMap)
                    {
                        cnt = mMap.countText();
                        if (mImg != null)
                        {
                            img = mImg;
                            if (img is onyx.microedition.lcdui.IImageEx)
                            {
                                ((onyx.microedition.lcdui.IImageEx)img).recycle(false);
                            }
                            mImg = null;
                        }
                        if (cnt >= MAX_TILES)
                        {
                            Executor.exec(mMap, TextureMap.TASK_ID, 0, false);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Log.logErrorNoUi("cleanUp ", e);
                }
            }
        }
    }
}
