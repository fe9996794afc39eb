/*
 * Exception type adding no state, just passing an optional message to System.Exception.
 */
using System;

namespace javax.xml.parsers
{
    public class SAXException : System.Exception
    {
        public SAXException():base()
        {
        }

        public SAXException(string str):base(str)
        {
        }
    }
}
