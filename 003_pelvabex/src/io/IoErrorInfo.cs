/*
 * Carries a single integer field, an HTTP error code, with no behaviour.
 */
using java.lang;
using pelvabex;
using pelvabex.util;
using pelvabex.gui;
using pelvabex.lang;
using java.io;
using javax.microedition.io;


namespace pelvabex.io
{
    public class IoErrorInfo : ObjectJava 
	{
        public int mHttpErrorCode;
	}
}
