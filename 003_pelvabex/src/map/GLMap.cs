/*
 * Abstract map layer whose drawing and native hooks are empty bodies that ignore their arguments
 * and return zero, false or null. Subclasses supply tile requests and their cancellation, pixel
 * and coordinate conversion, and the altitude text. Each call* method only forwards to its
 * abstract counterpart, so callers reach the subclass through it.
 */
namespace pelvabex.map {
  public abstract class GLMap : onyx.microedition.lcdui.ILayerPos {
    /// <summary>
    /// Both arguments are ignored.
    /// </summary>
    public GLMap(IMapLayer l, object oo) {
    }

    public int getLayerZPosition() {
      return 0;
    }
    /// <summary>
    /// Returns mDestroyed, which destroy and close leave unchanged, so this stays false unless the
    /// field is set directly.
    /// </summary>
    public bool isClosed() {
      return mDestroyed;
    }

    public void initAtlas(MapAtlas atlas, int zoom) {
    }
    public void pause() {
    }
    public void resume() {
    }
    public void close() {
    }
    public void destroy() {
    }
    public int mRot;
    public bool mDestroyed = false;
    /// <summary>
    /// No native view stands behind this map, so it counts as created once it is made.
    /// </summary>
    public bool mCreated = true;
    public double mAccelX = 0;
    public double mAccelY = 0;
    public double mAccelZ = 0;
    public void notifyImageTile(javax.microedition.lcdui.Image img) {
    }

    public int mAzimuth;
    public int mZoom = -1;
    public int mBestDescLevel = 0;

    public virtual byte[] getIcon(string name) {
      return null;
    }
    public abstract void breakTile(string fn);
    public virtual void dbgLog(string strlog) {
      pelvabex.util.Log.println(strlog);
    }
    /// <summary>
    /// Always false; isShown also returns false, so the layer reports itself as neither visible nor
    /// shown.
    /// </summary>
    public bool isVisible() {
      return false;
    }
    /// <summary>
    /// Has a Java-style name and does not override C#'s ToString, so string conversion of a GLMap
    /// does not produce this text.
    /// </summary>
    public string toString() {
      return "GLMap Dummy";
    }
    public abstract void breakTexTileAll();
    public string callRequestTile(int x, int y, long context) {
      return requestTile(x, y, context);
    }
    public abstract string requestTile(int x, int y, long context);
    public abstract bool hL(int license_id, float lat, float lon);
    public void callSetAltitudeTxt(int alt) {
      setAltitudeTxt(alt);
    }
    public abstract void setAltitudeTxt(int alt);
    public float[] callToCoordinate(int x, int y, int z) {
      return toCoordinate(x, y, z);
    }
    public abstract TextureMap.MapTile removeLastTile();
    public abstract void breakTexTile(int x, int y, int z);
    public void callRequestTexTile(int x, int y, int z) {
      requestTexTile(x, y, z);
    }
    public abstract void requestTexTile(int x, int y, int z);
    public int[] callToPixel(float lat, float lon, int z) {
      return toPixel(lat, lon, z);
    }
    public void callBreakTexTile(int x, int y, int z) {
      breakTexTile(x, y, z);
    }
    public void callBreakTexTileAll() {
      breakTexTileAll();
    }
    public abstract float[] toCoordinate(int x, int y, int z);
    public abstract int[] toPixel(float lat, float lon, int z);
    public bool isShown() {
      return false;
    }
    /// <summary>
    /// Discards every argument. The other native* methods likewise do nothing, and their getters
    /// return zero.
    /// </summary>
    public void nativeInitMap(string name, int mapWidth, int mapHeight, int tiledWidth, int tiledHeight, double pixelFactor, double tlLat, double tlLon, double brLat, double brLon) {
    }
    public void nativeInitAtlas(string name, int mapWidth, int mapHeight, int tiledWidth, int tiledHeight, double pixelFactor, double tlLat, double tlLon, double brLat, double brLon, int zoom, int proj_type, string atlas_path) {
    }
    public void nativeSetLocation(int x, int y) {
    }
    public void nativeSetLocationLatLon(float north, float east, int p1, int p2, int p3, int p4) {
    }
    public int nativeGetXLocation() {
      return 0;
    }
    public int nativeGetYLocation() {
      return 0;
    }
    public float nativeGetLocationLat() {
      return 0;
    }
    public float nativeGetLocationLon() {
      return 0;
    }
    public int nativeGetShadowPercent() { return 0; }
    public void nativeSetTrack(float[] latLonTrack, float[] latLonWp, string[] txtWp, int type, int color) { }
    public void nativeCloseTrack() { }
    public int nativeGetCameraHeight() { return 0; }
    public void nativeSetMode(int mode, int value) { }
    public void nativeNotifyTile(string file_map, string file_poi) { }
    /// <summary>
    /// Empty type that carries no data. nativeNotifyImageTile accepts it and does nothing with it.
    /// </summary>
    public class ShortBuffer {
      public ShortBuffer() { }
    }
    public void nativeNotifyImageTile(ShortBuffer buf) { }
    public void nativeScale(int scale) { }
    public void nativeSetMultiTouch(int x1, int y1, int x2, int y2, int button) { }
    public void nativeSetTouch(int x1, int y1, int x2, int y2, float speedX, float speedY, int action) { }
    /// <summary>
    /// Ignores its values, so mAccelX, mAccelY and mAccelZ are not updated by it.
    /// </summary>
    public void setAcceleration(float x, float y, float z) {
    }
    public void nativeSetDateTimeUTC(int year, int month, int day, int hour, int minute) { }
    public void removeLayer() {
    }
  }
}
