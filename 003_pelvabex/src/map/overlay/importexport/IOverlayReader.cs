/*
 * Declares a sequential overlay reader with next-item reading and a close call.
 */
namespace pelvabex.map.overlay.importexport {
    public interface IOverlayReader {
        AOverlay readNext();
        void close();
    }
}
