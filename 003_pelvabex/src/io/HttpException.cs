/*
 * An IOException that also keeps the numeric code passed at construction in mErrorCode.
 */
namespace pelvabex.io {
    using java;

    public class HttpException : java.io.IOException {
        public int mErrorCode;

        public HttpException(int code, string str) : base(str) {
            mErrorCode = code;
        }
    }
}
