/*
 * Names and locates map tiles for one zoom level. Local image names join path, zoom, column and
 * row with slashes, while download URLs come from a StringFormater pattern that formatXyz fills
 * with column, row and zoom.
 */
namespace pelvabex.map
{

    using System;
    using StringBuffer = global::java.lang.StringBuffer;

    // http://a.tile.openstreetmap.de/tiles/kompass/15/17356/10749.png
    public class MapTileInfoOsm : global::pelvabex.map.MapTileInfoBase
    {

        public int mZoomLevel;

        public global::pelvabex.util.StringFormater formatter;

        public MapTileInfoOsm(global::pelvabex.map.MapDescriptor parent, global::System.String serverUrl, int zoomLevel) 
        {
            this.mZoomLevel = zoomLevel;
            this.formatter = new global::pelvabex.util.StringFormater(serverUrl);
        }

        /// <summary>
        /// No separator is added between path and zoom, so path must end with one: path "tiles/",
        /// zoom 15, col 17356, row 10749 gives "tiles/15/17356/10749", plus the extension when
        /// addExt is true.
        /// </summary>
        public virtual void appendImageName(StringBuffer b, global::System.String path, int col, int row, global::System.Boolean addExt)
        {
            b.append(path);
            b.append(this.mZoomLevel);
            b.append("/").append(col);
            b.append("/").append(row);
            if (addExt)
            {
                b.append(".npg");
            }
        }

        public override global::System.String getImageName(global::System.String path, int col, int row, global::System.Boolean addExt)
        {
            StringBuffer b = new StringBuffer();
            this.appendImageName(b, path, col, row, addExt);
            return b.ToString();
        }

        public override global::System.String getImageUrl(int col, int row)
        {
            return this.formatter.formatXyz(col, row, this.mZoomLevel);
        }
    }
}
