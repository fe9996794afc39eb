// Replaces org.xml.sax.helpers.DefaultHandler (SAX API): the handler base whose callbacks do nothing
// until a subclass overrides them.
namespace org.xml.sax.helpers
{
    public class DefaultHandler
    {
        public virtual void startDocument()
        {
        }

        public virtual void endDocument()
        {
        }

        public virtual void startElement(string uri, string localName, string qName, org.xml.sax.Attributes attributes)
        {
        }

        public virtual void endElement(string uri, string localName, string qName)
        {
        }

        public virtual void characters(char[] ch, int start, int length)
        {
        }
    }
}
