/*
 * Declares an encoder that turns a byte array into a Base64 string.
 */
namespace pelvabex.track.tour {
    public interface IBase64Encoder {
        string convertToBase64String(byte[] data);
    }
}
