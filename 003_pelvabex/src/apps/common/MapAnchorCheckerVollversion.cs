/*
 * Map anchor checker that restricts zoom by license: zoom indices 0 and 1 always pass, and deeper
 * levels pass only when the license manager reported the license at construction.
 */
using pelvabex.license;
using pelvabex.lang;
using pelvabex.map;

namespace pelvabex.apps.common {

public class MapAnchorCheckerVollversion : AMapAnchorChecker {
  public bool mVollversion;
  /// <summary>
  /// The license is read once, so a later license change takes effect only through a new checker.
  /// </summary>
  public MapAnchorCheckerVollversion (ILicenseManager licMgr)
  {
    mVollversion = licMgr.isApemapLicense();
  }
  public override bool isMapAnchorValid (bool demoMode, IMapDescriptor map, int zoomlevelIdx, int anchorx, int anchory)
  {
    if (zoomlevelIdx > 1 && !mVollversion)
      return false;
    return true;
  }
  public override string getInfoText ()
  {
    return StringTable.mVollversionInfoZoom;
  }
  
}
}
