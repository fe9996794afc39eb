// Replaces org.xml.sax.Attributes (SAX API): the attributes of one element as the handler sees them.
namespace org.xml.sax
{
    public interface Attributes
    {
        /// <summary>Value of the attribute with this qualified name, or null.</summary>
        string getValue(string qName);
    }
}
