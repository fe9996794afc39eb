/*
 * Picks an overlay reader from the file's extension and gives it drawing styles found beside that
 * file. createOverlayReader first asks tryCreateStyleDefintionsForFile for styles, and falls back
 * to an empty DrawingStyleDefinitions if none are found. tryCreateStyleDefintionsForFile tries up
 * to four candidate style files in a fixed order. tryCreateStyleDefintionsInternal loads one
 * candidate, but only if it exists.
 */
using java.lang;

using pelvabex.io;
using pelvabex.location;
using pelvabex.map.overlay.style;

namespace pelvabex.map.overlay.importexport {
    public class OverlayReaderFactory: ObjectJava {
        public static IOverlayReader createOverlayReader(string file, ICoordinateConverter coordinateConverter) {
            IDrawingStyleDefinitions def = tryCreateStyleDefintionsForFile(file);
            if (def == null) {
                def = new DrawingStyleDefinitions();
            }

            // Matching is case-insensitive, so "Route.KML" also gets a KmlLoader; an unknown
            // extension yields null, which callers must handle.
            string fileLower = file.toLowerCase();

            if (fileLower.endsWith(".ovl")) {
                return new OvlLoader(def, file, coordinateConverter);
            } else if (fileLower.endsWith(".kml")) {
                return new KmlLoader(def, file, coordinateConverter);
            } else if (fileLower.endsWith(".oeamtc.xml")) {
                return new OeamtcLoader(def, file, coordinateConverter);
            } else if (fileLower.endsWith(".shp")) {
                return new ShpLoader(def, file, coordinateConverter);
            } else {
                return null;
            }
        }

        public static IDrawingStyleDefinitions tryCreateStyleDefintionsForFile(string file) {
            // Candidates in order: the file's own name with FileIo.removeExt applied plus
            // ".style.mf", then plus ".style.kml", then "default.style.mf" and "default.style.kml"
            // in the same directory; the first hit wins.
            string replaceFile = FileIo.removeExt(file);
            IDrawingStyleDefinitions def = tryCreateStyleDefintionsInternal(replaceFile + ".style.mf");
            if (def == null) {
                def = tryCreateStyleDefintionsInternal(replaceFile + ".style.kml");
            }
            if (def == null) {
                string dir = FileIo.getDirectoryFromPath(file);
                def = tryCreateStyleDefintionsInternal(FileIo.combinePath(dir, "default.style.mf"));
                if (def == null) {
                    def = tryCreateStyleDefintionsInternal(FileIo.combinePath(dir, "default.style.kml"));
                }
            }

            return def;
        }

        public static IDrawingStyleDefinitions tryCreateStyleDefintionsInternal(string file) {
            // A missing file, or an existing one with neither extension, returns null so the
            // caller moves on to the next candidate.
            if (FileIo.existsDirect(file)) {
                string fileLower = file.toLowerCase();
                if (fileLower.endsWith(".mf")) {
                    return new DrawingStyleDefinitions(file);
                } else if (fileLower.endsWith(".kml")) {
                    // A KML file is read as style definitions itself, with no styles or coordinate
                    // converter of its own.
                    return new KmlLoader(null, file, null);
                }
            }

            return null;
        }
    }
}
