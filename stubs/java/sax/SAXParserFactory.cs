// Replaces javax.xml.parsers.SAXParserFactory (Java XML API): makes SAXParsers that hand the parsing to
// System.Xml.
namespace javax.xml.parsers
{
    public class SAXParserFactory
    {
        public const string FEATURE_EXTERNAL_GENERAL_ENTITIES = "http://xml.org/sax/features/external-general-entities";
        public const string FEATURE_EXTERNAL_PARAMETER_ENTITIES = "http://xml.org/sax/features/external-parameter-entities";

        public bool mNamespaceAware;

        public static SAXParserFactory newInstance()
        {
            return new SAXParserFactory();
        }

        public virtual void setNamespaceAware(bool awareness)
        {
            mNamespaceAware = awareness;
        }

        /// <summary>The parsers never load external entities, so only turning those two features off
        /// is accepted; anything else throws SAXException.</summary>
        public virtual void setFeature(string name, bool value)
        {
            if (name != FEATURE_EXTERNAL_GENERAL_ENTITIES && name != FEATURE_EXTERNAL_PARAMETER_ENTITIES)
                throw new SAXException("Feature not recognized: " + name);
            if (value)
                throw new SAXException("Feature not supported: " + name);
        }

        public virtual SAXParser newSAXParser()
        {
            return new SAXParser(mNamespaceAware);
        }
    }
}
