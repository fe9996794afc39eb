/*
 * Collects every overlay from one or more readers into one vector. It calls readNext on each
 * reader until that returns null and appends the overlays in reader order. A null target vector is
 * replaced by a new one, and the filled vector is returned.
 */
namespace pelvabex.map.overlay.importexport {
    using pelvabex.map.overlay;
    using io;
    using util;
    using overlay;

    public class OverlayReaderUtil : java.lang.ObjectJava {
        public static VectorNS<AOverlay> getAllOverlaysFromReader(IOverlayReader[] readers, VectorNS<AOverlay> ret_overlays) {
            if (ret_overlays == null) ret_overlays = new VectorNS<AOverlay>();
            foreach(IOverlayReader one_reader in readers) {
                getAllOverlaysFromReader(one_reader, ret_overlays);
            }
            return ret_overlays;
        }
        public static VectorNS<AOverlay> getAllOverlaysFromReader(IOverlayReader reader, VectorNS<AOverlay> ret_overlays) {
            if (ret_overlays == null) ret_overlays = new VectorNS<AOverlay>();
            // Loops until the reader signals its end with null.
            for (;;) {
                AOverlay o = reader.readNext();
                if (o == null) break;//end of file
                ret_overlays.addElement(o);
            }
            return ret_overlays;
        }
    } //end of class OverlayReaderUtil
}
