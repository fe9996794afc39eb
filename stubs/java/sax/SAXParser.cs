// Replaces javax.xml.parsers.SAXParser (Java XML API): reads the document with System.Xml's XmlReader and
// calls the handler's startDocument/startElement/characters/endElement/endDocument in document order.
namespace javax.xml.parsers
{
    using System.Xml;

    public class SAXParser
    {
        public bool mNamespaceAware;

        public SAXParser(bool namespaceAware)
        {
            mNamespaceAware = namespaceAware;
        }

        /// <summary>Malformed XML throws SAXException; the stream's IOException passes through.
        /// No DTD or external entity is loaded.</summary>
        public virtual void parse(java.io.InputStream input, org.xml.sax.helpers.DefaultHandler handler)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // With the DTD ignored, its default attribute values are not applied, and a reference
            // to an entity declared in it makes the parse fail, where Java's parser expands the
            // entity.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            settings.IgnoreWhitespace = false;
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            try
            {
                using (XmlReader reader = XmlReader.Create(new JavaInputStream(input), settings))
                {
                    handler.startDocument();
                    int depth = 0;
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                {
                                    string uri = mNamespaceAware ? reader.NamespaceURI : "";
                                    string localName = mNamespaceAware ? reader.LocalName : "";
                                    string qName = reader.Name;
                                    bool empty = reader.IsEmptyElement;
                                    handler.startElement(uri, localName, qName, readAttributes(reader));
                                    if (empty)
                                        handler.endElement(uri, localName, qName);
                                    else
                                        depth++;
                                    break;
                                }
                            case XmlNodeType.EndElement:
                                depth--;
                                handler.endElement(mNamespaceAware ? reader.NamespaceURI : "",
                                    mNamespaceAware ? reader.LocalName : "", reader.Name);
                                break;
                            case XmlNodeType.Text:
                            case XmlNodeType.CDATA:
                            case XmlNodeType.Whitespace:
                            case XmlNodeType.SignificantWhitespace:
                                // Only text inside the root element is character data.
                                if (depth > 0)
                                {
                                    char[] ch = reader.Value.ToCharArray();
                                    handler.characters(ch, 0, ch.Length);
                                }
                                break;
                        }
                    }
                    handler.endDocument();
                }
            }
            catch (XmlException e)
            {
                // Java reports malformed XML as a SAXParseException that carries line and column
                // numbers; this throws a plain SAXException with only the XmlReader's message.
                throw new SAXException(e.Message);
            }
        }

        /// <summary>The element's attributes; namespace declarations are left out when namespace
        /// aware, as SAX does.</summary>
        private SaxAttributes readAttributes(XmlReader reader)
        {
            SaxAttributes attributes = new SaxAttributes();
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (mNamespaceAware && reader.NamespaceURI == "http://www.w3.org/2000/xmlns/")
                        continue;
                    attributes.mNames.Add(reader.Name);
                    attributes.mValues.Add(reader.Value);
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }
            return attributes;
        }

        /// <summary>The attributes of one element, looked up by qualified name.</summary>
        private class SaxAttributes : org.xml.sax.Attributes
        {
            public System.Collections.Generic.List<string> mNames = new System.Collections.Generic.List<string>();
            public System.Collections.Generic.List<string> mValues = new System.Collections.Generic.List<string>();

            public string getValue(string qName)
            {
                int i = mNames.IndexOf(qName);
                return (i < 0) ? null : mValues[i];
            }
        }

        /// <summary>A read-only .NET Stream over a java.io.InputStream, for XmlReader.</summary>
        private class JavaInputStream : System.IO.Stream
        {
            private readonly java.io.InputStream mIn;

            public JavaInputStream(java.io.InputStream input)
            {
                mIn = input;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (count == 0)
                    return 0;
                int n = mIn.read(buffer, offset, count);
                return (n < 0) ? 0 : n;
            }

            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { throw new System.NotSupportedException(); } }
            public override long Position
            {
                get { throw new System.NotSupportedException(); }
                set { throw new System.NotSupportedException(); }
            }
            public override void Flush() { }
            public override long Seek(long offset, System.IO.SeekOrigin origin) { throw new System.NotSupportedException(); }
            public override void SetLength(long value) { throw new System.NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { throw new System.NotSupportedException(); }
        }
    }
}
