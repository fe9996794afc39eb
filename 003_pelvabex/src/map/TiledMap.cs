namespace pelvabex.map
{
	using System;
	using Image = javax.microedition.lcdui.Image;
	using pelvabex.io;
	using pelvabex.util;

	/// <summary>
	/// Tile cache and loader under MapBase. A tiled map (TiledColumns/Rows set) is cut into tile
	/// images named by the descriptor; the views for an anchor are the whole tiles that the view
	/// rectangle touches, placed on the screen in its middle (mSize is then the cache size). A map that is one
	/// image gives a single region view of that image (mSize 0). In blocking mode getViews loads
	/// missing tiles at once; in non-blocking mode a loader thread fetches them and tells the
	/// listener, and the views show no image until then.
	/// </summary>
	public class TiledMap : java.lang.ObjectJava, java.lang.Runnable
	{
		/// <summary>
		/// Map size in pixels.
		/// </summary>
		public int mWidth;
		public int mHeight;
		/// <summary>
		/// Size of the view buffer the views must cover.
		/// </summary>
		public int mViewWidth;
		public int mViewHeight;
		/// <summary>
		/// Size of one tile image (of the whole image for a single-image map).
		/// </summary>
		public int mImageWidth;
		public int mImageHeight;
		/// <summary>
		/// Number of tiles kept in the cache; 0 for a single-image map.
		/// </summary>
		public int mSize;
		public bool mNonBlocking;
		public bool mMulti;
		public MapDescriptor mDesc;
		public MapDescriptor.Details mDetails;
		public TileListener mListener;
		public SealDecryptStream.DecryptStreamContext mDecryptContext;

		public java.util.Hashtable mTiles = new java.util.Hashtable();
		public java.util.Vector mQueue = new java.util.Vector();
		public java.util.Hashtable mFailed = new java.util.Hashtable();
		public java.lang.Thread mLoader;
		public bool mLoading;
		public int[] mLastRange;
		/// <summary>
		/// The views last handed out; a tile that arrives later is put into its view.
		/// </summary>
		public TiledView[] mViews;
		public object mLock = new object();

		public TiledMap(int width, int height, bool multi, bool nonBlocking, MapDescriptor desc)
		{
			mViewWidth = width;
			mViewHeight = height;
			initMap(multi, nonBlocking, desc);
		}

		/// <summary>
		/// Binds another map and empties the cache.
		/// </summary>
		public virtual void initMap(bool multi, bool nonBlocking, MapDescriptor desc)
		{
			clear();
			lock (mLock)
			{
				mMulti = multi;
				mNonBlocking = nonBlocking;
				mDesc = desc;
				mDetails = desc.getDetail();
				mDecryptContext = desc.newDecryptStreamContext();
				mWidth = desc.mMapWidth;
				mHeight = desc.mMapHeight;
				mImageWidth = mDetails.mTiledWidth;
				mImageHeight = mDetails.mTiledHeight;
			}
			initSize(mViewWidth, mViewHeight, false);
		}

		/// <summary>
		/// A new view size; the cache holds the tiles of one view plus a ring around it.
		/// </summary>
		public virtual void initSize(int viewWidth, int viewHeight, bool keepTiles)
		{
			lock (mLock)
			{
				mViewWidth = viewWidth;
				mViewHeight = viewHeight;
				if (mMulti && mImageWidth > 0 && mImageHeight > 0)
				{
					mSize = (viewWidth / mImageWidth + 3) * (viewHeight / mImageHeight + 3);
				}
				else
				{
					mSize = 0;
				}
				if (!keepTiles)
				{
					mTiles.clear();
					mQueue.removeAllElements();
				}
			}
		}

		public virtual void setTiledListener(TileListener listener)
		{
			mListener = listener;
		}

		/// <summary>
		/// Switches between blocking and non-blocking loading; only tiled maps load in the
		/// background.
		/// </summary>
		public virtual bool setBlockingMode(bool blocking)
		{
			if (!mMulti)
				return false;
			mNonBlocking = !blocking;
			return true;
		}

		public virtual bool isSingle()
		{
			return !mMulti;
		}

		public virtual bool isLoading()
		{
			lock (mLock)
			{
				return mLoading || mQueue.size() > 0;
			}
		}

		/// <summary>
		/// Whether a tile of the last requested view is still missing.
		/// </summary>
		public virtual bool hasToLoad()
		{
			int[] r = mLastRange;
			if (r == null)
				return false;
			return countMissing(r, false) > 0;
		}

		/// <summary>
		/// Whether tiles of the view at (x, y) are missing; with queue set they are queued for the
		/// loader.
		/// </summary>
		public virtual bool hasToLoad(int x, int y, bool queue)
		{
			if (mDesc == null)
				return false;
			return countMissing(getRange(x, y), queue) > 0;
		}

		/// <summary>
		/// Column and row range {c0, r0, c1, r1} of the tiles under the view at (x, y).
		/// </summary>
		public virtual int[] getRange(int x, int y)
		{
			if (!mMulti)
				return new int[] { 0, 0, 0, 0 };
			int tw = mImageWidth, th = mImageHeight;
			int c0 = Math.Max(0, x) / tw;
			int r0 = Math.Max(0, y) / th;
			int c1 = Math.Max(0, x + mViewWidth - 1) / tw;
			int r1 = Math.Max(0, y + mViewHeight - 1) / th;
			int maxC = (mWidth - 1) / tw;
			int maxR = (mHeight - 1) / th;
			return new int[] { Math.Min(c0, maxC), Math.Min(r0, maxR), Math.Min(c1, maxC), Math.Min(r1, maxR) };
		}

		public virtual int countMissing(int[] r, bool queue)
		{
			int missing = 0;
			for (int row = r[1]; row <= r[3]; row++)
			{
				for (int col = r[0]; col <= r[2]; col++)
				{
					string k = key(col, row);
					lock (mLock)
					{
						if (mTiles.containsKey(k) || mFailed.containsKey(k))
							continue;
					}
					missing++;
					if (queue)
						enqueue(col, row);
				}
			}
			return missing;
		}

		public static string key(int col, int row)
		{
			return col + "_" + row;
		}

		/// <summary>
		/// The views for the view rectangle whose top left corner is (x, y) in map pixels. The given
		/// array is reused when it has the right length.
		/// </summary>
		public virtual TiledView[] getViews(int x, int y, TiledView[] views)
		{
			if (mDesc == null)
				return null;
			if (!mMulti)
				return getSingleView(x, y, views);
			int[] r = getRange(x, y);
			mLastRange = r;
			// The views are placed on the screen, which lies in the middle of the view buffer
			// (a square buffer reaches past the short sides of an oblong screen).
			int sx = x + Math.Max(0, mViewWidth - MapComponentAdapter.mWidth) / 2;
			int sy = y + Math.Max(0, mViewHeight - MapComponentAdapter.mHeight) / 2;
			// The views cover the whole view also past the map's edges; those get no image.
			int[] vr = { floorDiv(x, mImageWidth), floorDiv(y, mImageHeight), floorDiv(x + mViewWidth - 1, mImageWidth), floorDiv(y + mViewHeight - 1, mImageHeight) };
			int n = (vr[2] - vr[0] + 1) * (vr[3] - vr[1] + 1);
			if (views == null || views.Length != n)
				views = new TiledView[n];
			int i = 0;
			for (int row = vr[1]; row <= vr[3]; row++)
			{
				for (int col = vr[0]; col <= vr[2]; col++)
				{
					TiledView v = views[i];
					if (v == null)
					{
						v = new TiledView();
						views[i] = v;
					}
					v.mCol = col;
					v.mRow = row;
					v.mX = 0;
					v.mY = 0;
					v.mWidth = mImageWidth;
					v.mHeight = mImageHeight;
					v.mXPosition = col * mImageWidth - sx;
					v.mYPosition = row * mImageHeight - sy;
					v.mAnchor = (row == vr[1] ? 0 : 2) + (col == vr[0] ? 0 : 1);
					bool inMap = col >= 0 && row >= 0 && col * mImageWidth < mWidth && row * mImageHeight < mHeight;
					v.mImage = inMap ? getTile(col, row) : null;
					i++;
				}
			}
			evict(r);
			mViews = views;
			return views;
		}

		public static int floorDiv(int a, int b)
		{
			return a >= 0 ? a / b : -((-a + b - 1) / b);
		}

		/// <summary>
		/// One region of the single map image, clipped to the image.
		/// </summary>
		public virtual TiledView[] getSingleView(int x, int y, TiledView[] views)
		{
			Image img = getTile(0, 0);
			mLastRange = new int[] { 0, 0, 0, 0 };
			if (views == null || views.Length != 1)
				views = new TiledView[1];
			TiledView v = views[0] != null ? views[0] : new TiledView();
			views[0] = v;
			int iw = img != null ? img.getWidth() : mWidth;
			int ih = img != null ? img.getHeight() : mHeight;
			v.mX = Math.Max(0, Math.Min(x, iw));
			v.mY = Math.Max(0, Math.Min(y, ih));
			v.mWidth = Math.Min(mViewWidth, iw - v.mX);
			v.mHeight = Math.Min(mViewHeight, ih - v.mY);
			v.mXPosition = 0;
			v.mYPosition = 0;
			v.mAnchor = TiledView.TOP_LEFT;
			v.mImage = img;
			return views;
		}

		/// <summary>
		/// The cached tile; a missing one is loaded now in blocking mode and queued otherwise.
		/// </summary>
		public virtual Image getTile(int col, int row)
		{
			string k = key(col, row);
			lock (mLock)
			{
				Image img = (Image)mTiles.get(k);
				if (img != null || mFailed.containsKey(k))
					return img;
			}
			if (mNonBlocking)
			{
				enqueue(col, row);
				return null;
			}
			return loadAndStore(col, row);
		}

		public virtual Image loadAndStore(int col, int row)
		{
			MapDescriptor desc = mDesc;
			Image img = null;
			try
			{
				img = loadTile(desc, col, row);
			}
			catch (Exception e)
			{
				Log.logErrorNoUi("TiledMap: tile " + col + "," + row, e);
			}
			lock (mLock)
			{
				if (desc == mDesc)
				{
					if (img != null)
						mTiles.put(key(col, row), img);
					else
						mFailed.put(key(col, row), "");
				}
			}
			return img;
		}

		/// <summary>
		/// Reads one tile through FileDB with the map's decrypt stream (patched or sealed tiles,
		/// plain files or .pk packages; net tiles are fetched from their URL) and hands the image to
		/// the tile post-processors (overlays). Tile (col, row) covers the pixels from col * width;
		/// post-processors count columns and rows from 1.
		/// </summary>
		public virtual Image loadTile(MapDescriptor desc, int col, int row)
		{
			MapDescriptor.Details det = desc.getDetail();
			string fileName = desc.getImageName(col, row);
			string url = det.getImageRemoteUrl(col, row);
			int fileMode = desc.isPackageMode() ? 2 : 16;
			FileInputStream stream = null;
			try
			{
				stream = FileDB.getFile(fileName, url, desc.getDecryptStream(mDecryptContext), fileMode, det.mMapVersion, (IoErrorInfo)null);
				if (stream == null || stream.isEmpty())
					return null;
				byte[] data = stream.readFully();
				Image img = Image.createImage(data, 0, data.Length);
				TiledMapPostprocessorManager pp = TiledMapPostprocessorManager.getInstance();
				if (pp.isPostProcessorSet())
				{
					Image mutable = Image.createImage(img.getWidth(), img.getHeight());
					mutable.getGraphics().drawImage(img, 0, 0, 0);
					img = pp.postProcess(desc, 1f, col + 1, row + 1, mutable);
				}
				return img;
			}
			finally
			{
				if (stream != null)
					stream.close();
			}
		}

		public virtual void enqueue(int col, int row)
		{
			lock (mLock)
			{
				for (int i = 0; i < mQueue.size(); i++)
				{
					int[] q = (int[])mQueue.elementAt(i);
					if (q[0] == col && q[1] == row)
						return;
				}
				mQueue.addElement(new int[] { col, row });
				if (mLoader == null)
				{
					mLoader = new java.lang.Thread(this, "TiledMap");
					mLoader.start();
				}
			}
		}

		/// <summary>
		/// Loader thread: fetches the queued tiles, puts each into its view and tells the listener
		/// after each one; it ends when the queue is empty.
		/// </summary>
		public virtual void run()
		{
			for (;;)
			{
				int[] q;
				lock (mLock)
				{
					if (mQueue.size() == 0)
					{
						mLoader = null;
						mLoading = false;
						System.Threading.Monitor.PulseAll(mLock);
						return;
					}
					q = (int[])mQueue.elementAt(0);
					mQueue.removeElementAt(0);
					mLoading = true;
				}
				MapDescriptor desc = mDesc;
				Image img = loadAndStore(q[0], q[1]);
				TiledView[] views = desc == mDesc ? mViews : null;
				for (int i = 0; img != null && views != null && i < views.Length; i++)
				{
					if (views[i] != null && views[i].mCol == q[0] && views[i].mRow == q[1])
						views[i].mImage = img;
				}
				TileListener l = mListener;
				if (l != null)
					l.notifyTiled();
			}
		}

		/// <summary>
		/// Blocks until the loader has fetched every queued tile.
		/// </summary>
		public virtual void waitForAll()
		{
			lock (mLock)
			{
				while (mLoader != null)
					System.Threading.Monitor.Wait(mLock, 100);
			}
		}

		/// <summary>
		/// Drops cached tiles outside the view range and its ring once the cache is full.
		/// </summary>
		public virtual void evict(int[] r)
		{
			lock (mLock)
			{
				if (mTiles.size() <= mSize)
					return;
				java.util.Vector drop = new java.util.Vector();
				java.util.Enumeration en = mTiles.keys();
				while (en.hasMoreElements())
				{
					string k = (string)en.nextElement();
					int sep = k.IndexOf('_');
					int col = int.Parse(k.Substring(0, sep));
					int row = int.Parse(k.Substring(sep + 1));
					if (col < r[0] - 1 || col > r[2] + 1 || row < r[1] - 1 || row > r[3] + 1)
						drop.addElement(k);
				}
				for (int i = 0; i < drop.size(); i++)
					mTiles.remove(drop.elementAt(i));
			}
		}

		/// <summary>
		/// Empties the cache, so the tiles are read again.
		/// </summary>
		public virtual void clear()
		{
			lock (mLock)
			{
				mTiles.clear();
				mFailed.clear();
				mQueue.removeAllElements();
				mLastRange = null;
				mViews = null;
			}
		}

		/// <summary>
		/// Frees the tiles when the map is closed or replaced.
		/// </summary>
		public virtual void finalizes()
		{
			clear();
		}
	}
}
