/*
 * Declares tour unpacking hooks, each given an HTML render target, for document begin and end,
 * each line, start and end tags, and text.
 */
namespace pelvabex.track.tour {
    public interface ITourUnpackerFilter {
        bool beginDocument(XmlLineParser saxParser, StringRenderTarget resultHtml);
        bool endDocument(XmlLineParser saxParser, StringRenderTarget resultHtml);
        bool filterLine(string line, XmlLineParser saxParser, StringRenderTarget resultHtml);
        bool filterStartTagBefore(string tagname, java.util.Hashtable tag, StringRenderTarget resultHtml);
        /// <summary>
        /// This is the only hook that returns nothing instead of a bool.
        /// </summary>
        void filterStartTagAfter(string tagname, java.util.Hashtable tag, StringRenderTarget resultHtml);
        bool filterEndTag(string tagname, StringRenderTarget resultHtml);
        bool filterTextFound(string txt, StringRenderTarget resultHtml);
    }
}
