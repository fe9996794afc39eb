/*
 * Abstract contract for deciding whether a map anchor point may be shown, plus the text that
 * explains a refusal.
 */
using pelvabex.map;

namespace pelvabex.apps.common {

public abstract class AMapAnchorChecker : java.lang.ObjectJava {
  public abstract bool isMapAnchorValid (bool demoMode, IMapDescriptor map, int zoomlevelIdx, int anchorx, int anchory);
  public abstract string getInfoText ();
}
}
