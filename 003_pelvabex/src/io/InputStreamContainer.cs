/*
 * Declares a holder that supplies an input stream and has a close operation.
 */
namespace pelvabex.io {
    public interface InputStreamContainer {
        java.io.InputStream getInputStream();
        void close();
    }
}
