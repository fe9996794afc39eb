/*
 * Declares an NMEA 0183 sentence whose numbered fields are set from strings and which renders to a
 * string.
 */
namespace pelvabex.protocol.nmea0183 {
    public interface ISentence {
        string getTypeName();
        bool setValue(int nr, string value);
        string toString();
    }
}
