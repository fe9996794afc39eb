/*
 * Declares a sender of NMS messages or raw bytes to a connection string, returning an int.
 */
namespace pelvabex.nms {
    public interface INmsSender {
        int sendMessage(NMS nms);
        int sendMessage(byte[] data, string conStr);
    }
}
