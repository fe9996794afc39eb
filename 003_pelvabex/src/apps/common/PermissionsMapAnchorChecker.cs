/*
 * Wraps a map-specific AMapAnchorChecker and reports whether an anchor is blocked, which is the
 * inverse of the inner checker's verdict. The inner checker is cached together with the map
 * reference and zoom index, and it is rebuilt by createChecker whenever either of them changes or
 * after reset. createChecker picks the checker type from the map's content id. If building the
 * checker throws, the anchor counts as blocked.
 */
using pelvabex.license;
using pelvabex.map;
using pelvabex.util;

namespace pelvabex.apps.common {

public class PermissionsMapAnchorChecker : java.lang.ObjectJava {
  public IMapDescriptor mMap;
  public AMapAnchorChecker mChecker;
  public ILicenseManager mLicMgr;
  /// <summary>
  /// -1 matches no real zoom index, so the first call always builds a checker.
  /// </summary>
  public int mLastZoomlevelIdx;

  public PermissionsMapAnchorChecker (ILicenseManager licMgr)
  {
    initMembers();
    mLicMgr = licMgr;
  }
  public virtual string getInfoText ()
  {
    if (mChecker != null)
      return mChecker.getInfoText();
    // Before any checker has been built, a fixed German message is returned.
    return "Keine Information!";
  }
  public virtual void reset ()
  {
    mChecker = null;
  }

  private void initMembers ()
  {
    mLastZoomlevelIdx = -1;
  }

  public virtual bool isMapAnchorBlocked (bool isDemoModeActive, IMapDescriptor map, int zoomlevelIdx, int anchorx, int anchory)
  {
    // The map is compared by reference. Because a zoom change also rebuilds the checker, a
    // commercial checker reprojects all its license rectangles on every zoom step.
    if (map != mMap || mMap == null || mChecker == null || mLastZoomlevelIdx != zoomlevelIdx)
    {
      try
      {
        mChecker = createChecker(mLicMgr, map);
        mMap = map;
        mLastZoomlevelIdx = zoomlevelIdx;
      }
      catch (System.Exception e)
      {
        System.ExceptionEx.printStackTrace(e);
        Log.logErrorNoUi("isMapAnchorValid.createChecker " + map);
        // Returning true means that a failure to build a checker blocks the anchor. mMap and
        // mChecker keep their previous values, so the next call tries again.
        return true;
      }
    }
    bool isBlocked = !mChecker.isMapAnchorValid(isDemoModeActive, map, zoomlevelIdx, anchorx, anchory);
    return isBlocked ;
  }

  public static AMapAnchorChecker createChecker (ILicenseManager licMgr, IMapDescriptor map)
  {
    byte[] contentId = map.getContentId().mContentId;
    // An empty or null content id means either an OSM map, which is free, or a map gated by the
    // general license.
    if (contentId == null || contentId.Length == 0)
    {
      if (map.isOsmMap())
      {
        return new MapAnchorCheckerFreeOnlineMaps();
      }
      else
      {
        return new MapAnchorCheckerVollversion(licMgr);
      }
    }
    else if (StringHelper.Equals(contentId, ILicenseManagerImpl.ContentIdFreeOnlineMaps.mContentId, contentId.Length))
    {
      return new MapAnchorCheckerFreeOnlineMaps();
    }
    else
    {
      // commercial
      return new MapAnchorCheckerCommercialMaps(licMgr, map);
    }
  }
}
}
