/*
 * Reads terrain heights from elevation tiles and queues tiles for loading. A lookup turns a
 * coordinate into map pixels and finds the tile file for that pixel. It keeps the last tile's
 * bytes in mBuf and its name in mMapName, and reads big-endian signed 16-bit samples stored in
 * rows of width plus one. requestTile adds names to mQueue under lock(this) and schedules run on
 * the Executor. run walks a snapshot of the queue twice, first without and then with network
 * downloads.
 */
namespace pelvabex.map {

  public class ElevationMap : java.lang.ObjectJava, java.lang.Runnable {
    /// <summary>
    /// Task id handed to Executor.exec when a tile is requested.
    /// </summary>
    public const int TASK_ID = 18;

    public MapDescriptor mMap;
    public string mMapPath;
    public string mMapName;
    public MapDescriptor.Details mDetails;
    public byte[] mBuf;
    /// <summary>
    /// Pending tile names; every change happens under lock(this), and each name is queued at most
    /// once.
    /// </summary>
    public pelvabex.util.VectorNS mQueue;
    /// <summary>
    /// Set by breakAll. The next key check in processItemsInQueue clears it and ends that pass,
    /// even when no pass was running at the time.
    /// </summary>
    public bool mBreak;
    /// <summary>
    /// Incremented for each newly queued name and decremented for each name removed after loading.
    /// </summary>
    public int mSize;

    private void initMembers() {
      mQueue = new pelvabex.util.VectorNS();
    }
    public ElevationMap(MapDescriptor map) {
      initMembers();
      init(map);
    }
    public virtual void init(MapDescriptor map) {
      mMap = map;
      mDetails = mMap.getDetail();
      mMapPath = mMap.getMapPath(MapDescriptorBase.IncludePkFileInPath);
    }
    /// <summary>
    /// Only tracks with more than one point that lie inside the map are changed. A point is
    /// overwritten when its stored altitude is at most 0 or the four surrounding samples differ by
    /// less than 40. For example, a stored 520 with a spread of 12 is replaced, while a stored 520
    /// with a spread of 55 is kept. An exception ends the whole pass, leaving later points
    /// unchanged.
    /// </summary>
    public virtual void setAltitude(pelvabex.track.Track t) {
      try {
        if (t != null) {
          pelvabex.util.VectorNS pts = t.getTrackPoints();
          int l = pts.size();
          if (l > 1 && mMap.containsLocation(pts)) {
            for(int zz = 0; zz < l; zz++) {

              pelvabex.location.Coordinate c = (pelvabex.location.Coordinate)pts.elementAt(zz);
              float alt = c.getAltitude();
              int[] altValue = getAltitudeAndHeightDiff(c);
              int a = altValue[0];
              int hd = altValue[1];
              if ((alt <= 0) || (hd < 40)) {
                c.setAltitude(a);
              }
            }
          }
        }
      } catch (System.Exception x) {
        System.ExceptionEx.printStackTrace(x);
      }
    }
    /// <summary>
    /// Returns 0 on any failure, which looks the same as a real height of 0.
    /// </summary>
    public virtual int getAltitude(pelvabex.location.Coordinate c) {
      try {
        float[] xy = mMap.toXyPointFloat(c);
        int[] altValue = getAltitude(xy[0], xy[1], true);

        return altValue[0];
      } catch (System.Exception x) {
        System.ExceptionEx.printStackTrace(x);
    }
      return 0;
    }
    /// <summary>
    /// Returns null on failure; otherwise it returns the height and the spread of the four samples.
    /// </summary>
    public virtual int[] getAltitudeAndHeightDiff(pelvabex.location.Coordinate c) {
      try {
        float[] xy = mMap.toXyPointFloat(c);
        return getAltitude(xy[0], xy[1], true);
      } catch (System.Exception x) {
        System.ExceptionEx.printStackTrace(x);
      }
      return null;
    }
    /// <summary>
    /// Reads without network requests and returns 0 silently on failure.
    /// </summary>
    public virtual int getLocalAltitude(pelvabex.location.Coordinate c) {
      try {
        float[] xy = mMap.toXyPointFloat(c);
        int[] altValue = getAltitude(xy[0], xy[1], false);

        return altValue[0];
      } catch (System.Exception) {
      }
      return 0;
    }

    public virtual int getAltitude(int x, int y) {
      return getAltitude(x, y, true);
    }
    /// <summary>
    /// Starts from sentinels of plus and minus one million, so an empty array returns {1000000,
    /// -1000000}.
    /// </summary>
    public virtual int[] getMinMaxHeight(int[] values) {
      int minVal = 1000000, maxVal = -1000000;
      for (int i = 0; i < values.Length; i++) {
        if(values[i] < minVal)
          minVal = values[i];

        if(values[i] > maxVal)
          maxVal = values[i];
      }
      return new int[]{ minVal, maxVal};
    }

    public virtual int[] getAltitude(float fx, float fy, bool useNet) {
      int x = pelvabex.location.MapProjectionBase.round(fx), y = pelvabex.location.MapProjectionBase.round(fy);

      string fn = mDetails.getImageNameFromXY(mMapPath, x, y, true);
      // For strings, != compares contents, so a lookup in the same tile reuses mBuf without
      // reading the file again.
      if((mMapName != fn) || (mBuf == null)) {
        // Mode 16 is passed to FileDB only when the caller allows the network and the application
        // has it; otherwise 0 is passed.
        int requestMode = useNet && pelvabex.apps.common.Application.hasNet() ? 16 : 0;
        pelvabex.io.FileInputStream f = (pelvabex.io.FileInputStream)pelvabex.io.FileDB.getFile(fn, null, requestMode);
        if(f == null)
          throw new System.Exception("File Not found!");

        mBuf = f.readFully();
        mMapName = fn;
      }

      // Weights for bilinear blending. With fx 10.3 and fy 5.0, x is 10, dx is 0.3 and ndx is 0.7,
      // so alt1 = a1*0.7 + a2*0.3.
      float dx = fx - x, ndx = 1 - dx;
      float dy = fy - y, ndy = 1 - dy;
      int w = mMap.getDetail().mTiledWidth;
      // Samples tx+1 and ty+1 stay inside one tile because each row stores w+1 values.
      int tx = x % w, ty = y % w;
      int a1 = getTileAltValue(tx, ty, w);
      int a2 = getTileAltValue(tx + 1, ty, w);
      int a3 = getTileAltValue(tx, ty + 1, w);
      int a4 = getTileAltValue(tx + 1, ty + 1, w);

      float alt1 = a1 * ndx + a2 * dx;
      float alt2 = a3 * ndx + a4 * dx;
      float alt = alt1 * ndy + alt2 * dy;

      int[] minmaxValues = getMinMaxHeight(new int[]{a1, a2, a3, a4});

      // The second value is the height spread among the four samples that setAltitude tests.
      return new int[]{(int)alt, minmaxValues[1] - minmaxValues[0]};
    }
    public virtual int getAltValue(int x, int y, int w) {
      // Wraps map coordinates into the tile that holds them; neighbours at the tile edge are read
      // with getTileAltValue instead.
      x %= w;
      y %= w;
      // Byte offset of a sample. For w 256, x 3 and y 2 it is (2*257+3)*2 = 1034.
      int v = (y * (w + 1) + x) * 2;
      // The sbyte cast sign-extends the high byte, so bytes FF 38 read as -256 | 56 = -200.
      int alt = ((sbyte)mBuf[v + 0] << 8) | (mBuf[v + 1] & 0xff);
      return alt;
    }

    private int getTileAltValue(int x, int y, int w) {
      int v = (y * (w + 1) + x) * 2;
      return ((sbyte)mBuf[v + 0] << 8) | (mBuf[v + 1] & 0xff);
    }

    /// <summary>
    /// Reads the single sample at the pixel, with no interpolation, and loads the tile the same way
    /// as the float overload.
    /// </summary>
    public virtual int getAltitude(int x, int y, bool useNet) {
      string fn = mDetails.getImageNameFromXY(mMapPath, x, y, true);
      if((mMapName != fn) || (mBuf == null)) {
        int requestMode = useNet && pelvabex.apps.common.Application.hasNet() ? 16 : 0;
        pelvabex.io.FileInputStream f = (pelvabex.io.FileInputStream)pelvabex.io.FileDB.getFile(fn, null, requestMode);
        if(f == null)
          throw new System.Exception("File Not found!");

        mBuf = f.readFully();
        mMapName = fn;
      }
      int w = mMap.getDetail().mTiledWidth;
      return getAltValue(x, y, w);
    }

    public virtual void notifyTile(string[] fn) {
      for (int i = 0; i < fn.Length; i++)
        ((java.io.PrintStream)System.SystemJava.out2).println("notifyTile" + fn[i]);
    }
    public virtual void run() {
      // The first pass settles tiles that already exist locally; the second pass downloads the
      // rest.
      processItemsInQueue(true);
      processItemsInQueue(false);
    }
    public virtual void processItemsInQueue(bool dont_connect_to_net) {
      pelvabex.util.VectorNS v = null;
      lock (this) {
        // Works on a copy, so requestTile and breakTile can change mQueue while the loop runs.
        v = (pelvabex.util.VectorNS)mQueue.clone();
      }
      int sz = v.size();
      for (int q = 0; q < sz; q++) {
        if (mBreak) {
          mBreak = false;
          return;
        }
        string key = v.elementAt(q).ToString();
        javax.microedition.io.@file.FileConnection con = null;
        // Each key stands for a .npg file and a .loc file that are checked in turn.
        string[] loadedOk = new string[]{key + ".npg", key + ".loc"};
        for (int j = 0; j < loadedOk.Length; j++) {
          try {
            con = (javax.microedition.io.@file.FileConnection)javax.microedition.io.Connector.open(loadedOk[j],
                javax.microedition.io.Connector.READ);
            if (!pelvabex.io.FileIo.exists(loadedOk[j], con)) {
              if (dont_connect_to_net) {
                // A null first entry keeps the key queued for the network pass.
                loadedOk[j] = null;
              } else {
                // Only paths that contain "/navbr/net/" after their first character are
                // downloaded; others keep their name and count as settled.
                if (System.StringEx.indexOf(loadedOk[j], "/navbr/net/") > 0) {
                  try {
                    int kb = j == 0 ? 132000 : 0;
                    byte[] result = pelvabex.io.NetContentLoader.getInstance().downloadFile(loadedOk[j], kb, 0);
                    // An "ERROR " prefix marks a failed file, yet the key is still removed and
                    // reported to notifyTile.
                    if (result == null)
                      loadedOk[j] = "ERROR " + loadedOk[j];
                  } catch(java.lang.InterruptedException) {
                    // An interrupt clears the whole queue and ends the pass.
                    mQueue.removeAllElements();
                    loadedOk[j] = "ERROR " + loadedOk[j];
                    return;
                  } catch (System.Exception x) {
                    pelvabex.util.Log.logErrorNoUi("Laden fehlgeschlagen", x);
                    loadedOk[j] = "ERROR " + loadedOk[j];
                    System.ExceptionEx.printStackTrace(x);
                  }
                }
              }
            }
          } catch (System.Exception) {
            try {
              if (con != null)
                con.close();
            } catch (System.Exception) {
            }
            // A failure to open stops checking the key's remaining files, which keep their initial
            // names.
            break;
          } finally {
            try {
              if (con != null)
                con.close();
            } catch (System.Exception) {
            }
            con = null;
          }

        }

        // The key leaves the queue once its .npg entry is non-null: present, downloaded, failed,
        // or not a network path.
        if(loadedOk[0] != null) {
          lock (this) {
            mQueue.removeElement(key);
          }
          --mSize;
          notifyTile(loadedOk);
        }
      }
    }

    /// <summary>
    /// The pixel is computed by MapDescriptor, and the tile name is chosen with the last flag of
    /// getImageNameFromXY set to false.
    /// </summary>
    public virtual string requestTile(pelvabex.location.Coordinate c) {
      int[] i = mMap.toXyPoint(c);
      return requestTile(i[0], i[1]);
    }
    public virtual string requestTile(int x, int y) {
      return requestTile(mDetails.getImageNameFromXY(mMapPath, x, y, false));
    }
    /// <summary>
    /// Queues the name only once, but schedules run on every call, and returns the name.
    /// </summary>
    public virtual string requestTile(string fn) {

      lock (this) {
        if (!mQueue.contains(fn)) {
          ++mSize;
          mQueue.addElement(fn);
        }
      }
      pelvabex.util.Executor.exec(this, TASK_ID, 0, false);
      return fn;
    }

    public virtual string getTilePath(int x, int y) {
      return mDetails.getImageNameFromXY(mMapPath, x, y, false);
    }
    public virtual bool hasToLoad() {
      return !mQueue.isEmpty();
    }
    /// <summary>
    /// A pass already holding a snapshot still processes the name.
    /// </summary>
    public virtual bool breakTile(string fn) {
      bool removed;
      lock (this) {
        removed = mQueue.removeElement(fn);
      }
      return removed;
    }
    public virtual void breakAll() {
      lock (this) {
        breakAll(false);
      }
    }
    /// <summary>
    /// hardbreak also sets the shared HttpConnectionEx.mBreak flag.
    /// </summary>
    public virtual void breakAll(bool hardbreak) {
      lock (this) {
        mQueue.removeAllElements();
        mBreak = true;
        if (hardbreak) {
          pelvabex.io.HttpConnectionEx.mBreak = true;
        }
      }
    }
  }
}
