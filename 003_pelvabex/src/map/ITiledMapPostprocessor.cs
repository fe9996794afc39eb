/*
 * Declares a hook that receives a map tile image with its column, row and scale factor and returns
 * an image.
 */
namespace pelvabex.map {
    public interface ITiledMapPostprocessor {
        javax.microedition.lcdui.Image postProcess(IMapDescriptor mapDesc, float scaleFactor, int col, int row, javax.microedition.lcdui.Image mapTile);
    }
}
