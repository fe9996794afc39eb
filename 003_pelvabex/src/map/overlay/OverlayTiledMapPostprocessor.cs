/*
 * Draws overlays onto each map tile after it is loaded. It picks a cluster index from the map's
 * pixel-to-meter factor, queries the overlay source for a box around the tile, and renders into
 * the tile image itself.
 */
namespace pelvabex.map.overlay;

using pelvabex.location;
using pelvabex.map.overlay.draw;
using pelvabex.map.overlay.importexport;
using pelvabex.util;

using javax.microedition.lcdui;

// A tiled map image post processor that gets called after the tiled map has loaded an image..
public class OverlayTiledMapPostprocessor : java.lang.ObjectJava, ITiledMapPostprocessor {
  public IOverlaySource mOverlaySource;
  public OverlayRendererGraphicsBased mRenderer;

  public IMapDescriptor mMapDescriptor;
  public int mClusterIndex = 0;

  public OverlayTiledMapPostprocessor(string[] overlaySourceFiles) {
    mOverlaySource = OverlaySourceFactory.createOverlaySource(overlaySourceFiles);
    mRenderer = new OverlayRendererGraphicsBased();
  }

  /// <summary>
  /// Walks AOverlay.PixelMeterFactors from the end and keeps the highest index whose factor is
  /// below the map's scale, using index 0 if none is. For factors 1, 2, 4 and scale 3, the result
  /// is 1.
  /// </summary>
  public virtual void updateClusterIndex(IMapDescriptor mapDesc) {
    double scale = mapDesc.getPixel2MeterFactor();
    int len = AOverlay.PixelMeterFactors.Length;
    int i;
    for (i = len - 1; i >= 0; i--) {
      if (AOverlay.PixelMeterFactors[i] < scale) {
        break;
      }
    }

    mClusterIndex = (i >= 0) ? i : 0;
    mMapDescriptor = mapDesc;
  }

  public virtual Image postProcess(IMapDescriptor mapDesc, float scaleFactor, int col, int row, Image mapTile) {
    int w = mapTile.getWidth();
    int h = mapTile.getHeight();
    // This is a reference comparison: the index is recomputed only when a different descriptor
    // object arrives.
    if (mapDesc != mMapDescriptor) {
      updateClusterIndex(mapDesc);
    }
    Log.println("postProcess: " + w + ", " + h + " => col,row: " + col + ", " + row + " => " + mClusterIndex);

    // test coordinate up-right
    int mapX1 = w*(col - 1);
    // Columns and rows count from 1 here: with w 256, col 3 gives mapX1 512, the tile's left edge
    // in map pixels.
    int mapY1 = h*(row - 1);
    // The query box reaches one tile beyond each side, so overlays crossing the tile border are
    // drawn too.
    Coordinate coord1 = mapDesc.toCoordinate(mapX1 - w, mapY1 - h);
    int mapX2 = mapX1 + w;
    int mapY2 = mapY1 + h;
    Coordinate coord2 = mapDesc.toCoordinate(mapX2 + w, mapY2 + h);
    OverlaySet[] overlays = mOverlaySource.getOverlays(mClusterIndex, coord2.getLatitude(), coord1.getLatitude(), coord1.getLongitude(), coord2.getLongitude());

    javax.microedition.lcdui.Graphics g = mapTile.getGraphics();
    // Offsetting by -mapX1 and -mapY1 turns map pixels into tile pixels; drawing happens on the
    // tile image in place, and that same image is returned.
    mRenderer.drawOverlays(g, mapDesc, -mapX1, -mapY1, overlays);

    return mapTile;
  }
} // end public class OverlayTiledMapPostprocessor implements ITiledMapPostprocessor
