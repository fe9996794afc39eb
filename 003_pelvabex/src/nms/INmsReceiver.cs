/*
 * Declares a receiver for NMS messages, given as an object or as raw bytes with an address string.
 */
namespace pelvabex.nms {
    public interface INmsReceiver {
        bool notifyMessage(NMS nms);
        bool notifyMessage(byte[] nms, string adr);
    }
}
