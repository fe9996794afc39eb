/*
 * Runtime exception type; both constructors have empty bodies and set no state.
 */
namespace pelvabex.crypto
{
    public class DataLengthException : java.lang.RuntimeException
    {
        public DataLengthException()
        {
        }

        public DataLengthException(string message)
        {
        }
    }
}
