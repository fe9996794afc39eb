/*
 * Declares a processor that is handed a Java-style input stream to consume.
 */
namespace pelvabex.io {
    public interface IInputStreamProcessor {
        void process(java.io.InputStream istr);
    }
}
