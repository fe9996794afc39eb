/*
 * Map anchor checker that turns each license's bounding box into a rectangle in the map's pixel
 * coordinates and accepts an anchor inside any of them. The constructor reads the map's demo and
 * overview flags, looks up all licenses for the map's content id and builds one rectangle per
 * license. isMapAnchorValid first applies the demo-mode and zoom-level shortcuts, then tests the
 * rectangles with inclusive bounds. When no licenses are found, the array is empty and every
 * anchor that reaches the rectangle test is refused.
 */
using pelvabex.license;
using pelvabex.lang;
using pelvabex.location;
using pelvabex.map;

namespace pelvabex.apps.common {

public class MapAnchorCheckerCommercialMaps : AMapAnchorChecker {
  public class Rectangle : java.lang.ObjectJava {
    public int mMinX, mMinY, mMaxX, mMaxY;

    public Rectangle (int minx, int miny, int maxx, int maxy)
    {
      mMinX = minx;
      mMinY = miny;
      mMaxX = maxx;
      mMaxY = maxy;
    }
  }
  public Rectangle[] Rectangles ;
  public bool mDemoModeDisabled;
  public bool mShouldBlockOverviewMapLevels;
  public MapAnchorCheckerCommercialMaps (ILicenseManager licMgr, IMapDescriptor map)
  {
    if (map != null) // maybe tile map
    {
      mDemoModeDisabled = map.shouldDisableDemoMode();
      mShouldBlockOverviewMapLevels = map.shouldBlockOverviewMapLevels();
    }
    ILicense[] licenses = licMgr.findLicenseMulti(map.getContentId().mContentId);
    if (licenses != null)
    {
      Rectangles = new Rectangle[licenses.Length];
      for (int i = 0 ; i < licenses.Length; i++)
      {
        ILicense lic = licenses[i];
        BoundingBox bb = lic.getBoundingBox();
        // A license without an area replaces the whole array with one rectangle covering 0 to
        // 2000000000 on both axes, and the break stops the loop, so rectangles built earlier are
        // dropped.
        if (bb == null)
        {
          // treat license w/o area as valid worldwide
          Rectangles = new Rectangle[]{new Rectangle(0, 0, 2000000000, 2000000000)};
          break;
        }
        // The top latitude is raised by 0.23 and the bottom latitude lowered by 0.23, while
        // longitudes are unchanged: a box from 47.0 down to 46.0 becomes 47.23 down to 45.77
        // before projection.
        double shrinkDegFac = 0.23;
        Coordinate topLeft =new Coordinate(
            bb.getTopLeft().getLatitude() + shrinkDegFac,
            bb.getTopLeft().getLongitude(), 0);
        Coordinate bottomRight = new Coordinate(
            bb.getBottomRight().getLatitude() - shrinkDegFac,
            bb.getBottomRight().getLongitude(), 0);
        int[] tl = map.toXyPoint(topLeft, null);
        int[] br = map.toXyPoint(bottomRight, null);
        // swiss over the north
        if (br[0] < tl[0] || br[1] < tl[1])
        {
          br[0] = 2000000000;
          br[1] = 2000000000;
        }
        Rectangles[i] = new Rectangle(tl[0], tl[1], br[0], br[1]);
      }
    }
    else
    {
      Rectangles = new Rectangle[0];
    }
  }
  public override bool isMapAnchorValid (bool demoMode, IMapDescriptor map, int zoomlevelIdx, int anchorx, int anchory)
  {
    if (demoMode && !mDemoModeDisabled)
      return true ;
    // Unless the map blocks overview levels, zoom indices 4 and above pass without any area check.
    if (!mShouldBlockOverviewMapLevels && zoomlevelIdx >= 4)
      return true ;
    // looking for license which is able to display this map anchor point
    for (int i = 0 ; i < Rectangles.Length; i++)
    {
      Rectangle rect = Rectangles[i];
      if (rect.mMinX <= anchorx && anchorx <= rect.mMaxX &&
          rect.mMinY <= anchory && anchory <= rect.mMaxY)
        return true ;
    }
    return false ;
  }
  public override string getInfoText ()
  {
    return StringTable.mMissingMapLicense;
  }
}
}
