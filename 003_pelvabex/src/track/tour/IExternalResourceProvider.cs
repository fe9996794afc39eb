/*
 * Declares a provider that opens an external resource by name as a stream.
 */
namespace pelvabex.track.tour {
    public interface IExternalResourceProvider {
        java.io.InputStream getExternalResourceAsStream(string name);
    }
}
