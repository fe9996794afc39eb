/*
 * Map anchor checker that accepts every anchor point and has an empty info text.
 */
using pelvabex.map;

namespace pelvabex.apps.common {

public class MapAnchorCheckerFreeOnlineMaps : AMapAnchorChecker {
  public override bool isMapAnchorValid (bool demoMode, IMapDescriptor map, int zoomlevelIdx, int anchorx, int anchory)
  {
    return true ;
  }
  public override string getInfoText ()
  {
    return "";
  }
}
}
