/*
 * Parses an XML stream with a SAX handler, using one namespace-aware parser created on first use
 * and kept in a static field for later calls.
 */
namespace pelvabex.xml;

using pelvabex.util;

using System;
using javax.xml.parsers;
using org.xml.sax.helpers;
using org.xml.sax;

public abstract class XmlSax : java.lang.ObjectJava {

  public static SAXParser mParser;

  public static void parse(java.io.InputStream is2, DefaultHandler xmlObj) {
    if (mParser == null) {
      SAXParserFactory spf;
      spf = SAXParserFactory.newInstance();
      spf.setNamespaceAware(true);
      try {
        // Turns off external general and parameter entities; if the factory rejects either
        // feature, the exception is swallowed and the parser is built anyway.
        spf.setFeature("http://xml.org/sax/features/external-general-entities", false);
        spf.setFeature("http://xml.org/sax/features/external-parameter-entities", false);
      }
      catch (Exception) {
      }
      mParser = spf.newSAXParser();
    }

    mParser.parse(is2, xmlObj);

  } // end public void parse(InputStream is
} // end public abstract class XmlSax
