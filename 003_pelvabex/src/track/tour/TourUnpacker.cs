/*
 * Converts a tour description into a single HTML string and can copy the images it uses. unpack
 * locates the description file, and parseTourFile streams it line by line through the filter and a
 * TourLineParser, which rewrites tags into the output and records each image source in mResources.
 * With embed set, images are inlined as base64 data URIs; without it, extractResources then copies
 * every recorded image below the destination directory. mResources and mBuffer belong to the
 * instance, so one unpack must finish before the next starts.
 */
using System;
using java.util;
using pelvabex.util;
using pelvabex.io;

namespace pelvabex.track.tour {

public class TourUnpacker : java.lang.ObjectJava {
public const String HtmlEmbeddedImagePraefix = "data:image/png;base64,";
public IExternalResourceProvider mExternalResourceProvider;
public Hashtable mResources;
public IBase64Encoder mBase64Encoder;
public ITourUnpackerFilter mFilter;
public byte[] mBuffer;
public String HtmlHeader;
public String HtmlFooter;
private void initMembers(){
mResources = new Hashtable();
mBuffer = new byte[2048];
HtmlHeader = "<html><header></header><body>";
HtmlFooter = "</body></html>";
}
public TourUnpacker(IExternalResourceProvider prov, ITourUnpackerFilter filter){initMembers();
mExternalResourceProvider = prov;
mFilter = filter;
if (mFilter == null) {
mFilter = new TourDescriptionModifierIPhone();
}
}
public virtual  void setBase64Encoder(IBase64Encoder base64) {
mBase64Encoder = base64;
}
public virtual  String unpack(String tour_file_name, String destDir, bool embed) {
String res = null;
// The resource list holds the images of one unpack call only.
mResources.clear();
String baseFile = tour_file_name;
// A .pk name is treated as a directory holding tour.trk; the track read from it supplies the path
// of the actual description document.
if (StringEx.endsWith(tour_file_name, ".pk")) {
String tf = tour_file_name+"/"+"tour.trk";
java.io.InputStream inStr=file2stream(tf, tf);
if (inStr != null) {
Track tr=new Track(false, 2, inStr, true);
inStr.close();inStr = null;
tr.setName(tf);
baseFile = TrackUtil.getFullPathDocumentUrl(tr);
}
}
// baseDir is everything before the last '/', so "tours/a/desc.html" gives "tours/a"; image and
// link paths are resolved against it.
String baseDir = StringEx.substring(baseFile, 0, StringEx.lastIndexOf(baseFile, '/'));
java.io.InputStream _e1=file2stream(baseFile, baseFile);
if (_e1 != null) {
try {
    res = parseTourFile(baseDir, _e1, destDir, embed);
}finally{
    _e1.close();
}
}
else {
throw new Exception("Tour file not found \""+baseFile+"\"!");
}
// Without embedding, images were only recorded during parsing, so they are copied now.
if (!embed) {
extractResources(baseDir, destDir);
}
return res;
}
public virtual  String translateTagName(String tagname, Hashtable tag) {
// cr becomes br; sep also becomes br but loses all its attributes, because the hashtable passed in
// is cleared.
if (tagname.Equals("cr")) {
return "br";
}
if (tagname.Equals("sep")) {
if (tag != null) {
tag.clear();
}
return "br";
}
return tagname;
}
public virtual  String parseTourFile(String baseDir, java.io.InputStream is_tour_pk, String destDir, bool embed) {
TourUnpacker _this = this;
StringRenderTarget sb = new StringRenderTarget();
XmlLineParser xlp = new TourLineParser(baseDir, embed, sb, _this);
// When the filter's beginDocument returns true, the default header is not written; endDocument
// controls the footer the same way.
if (mFilter == null || !mFilter.beginDocument(xlp, sb)) {
sb.append(HtmlHeader);
}
BufferedReader2 rd = new BufferedReader2(new java.io.InputStreamReader(is_tour_pk));
while (true) {
String line = rd.readLine();
if (line == null)
break;
if (mFilter != null) {
// A line the filter rejects is dropped whole and gets no newline.
if (!mFilter.filterLine(line, xlp, sb)) {
continue;
}
}
// Each line is parsed on its own, so a tag must open and close on the same line.
xlp.load(line);
sb.append("\n");
}
if (mFilter == null || !mFilter.endDocument(xlp, sb)) {
sb.append(HtmlFooter);
}
return sb.ToString();
}
public virtual  void extractResources(String baseDir, String destDir) {
Enumeration<object> en=mResources.keys();
while (en.hasMoreElements()) {
String resourceLocalPath1 = (String)en.nextElement();
String resourceAbsolutePath1 = StringHelper.ensureSlashAtTheEnd(baseDir) + resourceLocalPath1;
extractResource(resourceLocalPath1, resourceAbsolutePath1, destDir);
}
}
public virtual  void extractResource(String resourceLocalPath, String resourceAbsolutePath, String destDir) {
// Paths that climb above the destination through '..' are skipped without notice.
if (!staysBelowDir(resourceLocalPath)) {
return ;
}
byte[] fullDataArray = file2data(resourceLocalPath, resourceAbsolutePath);
if (fullDataArray == null) {
return ;
}
new ResourceFileIo(StringHelper.ensureSlashAtTheEnd(destDir) + resourceLocalPath, 3, fullDataArray).process();
}
/// <summary>
/// Splits on '/' or '\\', counting each ordinary segment up and each '..' down, and ignores empty
/// and '.' segments. Example: "img/../a.png" never drops below 0 and passes, while "a/../../b"
/// reaches -1 and fails.
/// </summary>
private static bool staysBelowDir(String localPath) {
if (localPath == null) {
return false;
}
int depth = 0;
String[] parts = localPath.Split('/', '\\');
foreach (String part in parts) {
if (part.Equals("..")) {
depth--;
if (depth < 0) {
return false;
}
} else if (part.Length > 0 && !part.Equals(".")) {
depth++;
}
}
return true;
}
/// <summary>
/// Returns null when the data cannot be provided, and throws only when data exists but no encoder
/// was set.
/// </summary>
public virtual  String file2base64(String resourceLocalPath, String resourceAbsolutePath) {
byte[] data= file2data(resourceLocalPath, resourceAbsolutePath);
if (data == null) {
return null;
}
if (mBase64Encoder == null) {
throw new Exception("Kein base64 encoder gesetzt!");
}
return mBase64Encoder.convertToBase64String(data);
}
public virtual  java.io.InputStream file2stream(String resourceLocalPath, String resourceAbsolutePath) {
byte[] data= file2data(resourceLocalPath, resourceAbsolutePath);
return new java.io.ByteArrayInputStream(data);
}
public virtual  byte[] file2data(String resourceLocalPath, String resourceAbsolutePath) {
java.io.InputStream istr = null;
java.io.ByteArrayOutputStream ostr = new java.io.ByteArrayOutputStream();
try {
// Local paths starting with '#' name external resources from the provider, and with no provider
// the result is null. All other paths are read from FileDB by absolute path.
if (StringEx.startsWith(resourceLocalPath, "#")) {
if (mExternalResourceProvider != null) {
    istr = mExternalResourceProvider.getExternalResourceAsStream(resourceLocalPath);
}
else {

return null;
}
}
else {
istr = FileDB.getFile(resourceAbsolutePath, (pelvabex.io.FileInputStream)null, 10);
}
if (istr == null) {
throw new Exception("could not open resource \""+resourceAbsolutePath+"\"!");
}
while (true) {
// Copies in chunks through the shared 2048-byte buffer until read returns zero or less.
int len = istr.read(mBuffer);
if (len <= 0) {
    break;
}
ostr.write(mBuffer, 0, len);
}
}finally{
try {
if (istr != null)
istr.close();
} catch (Exception) {
}
}
return ostr.toByteArray();
}
/// <summary>
/// Turns parser callbacks into HTML appended to sb. The filter can veto a tag or text before
/// anything is written, and it sees each start tag again after the tag is written.
/// </summary>
public class TourLineParser : XmlLineParser {
private String baseDir;
private bool embed;
private StringRenderTarget sb;
private TourUnpacker mOwner;
public TourLineParser(String baseDir, bool embed, StringRenderTarget sb, TourUnpacker owner) {
this.baseDir = baseDir;
this.embed = embed;
this.sb = sb;
this.mOwner = owner;
}
public override void onStartTag(String tagname,Hashtable tag) {
if (mOwner.mFilter != null) {
if (!mOwner.mFilter.filterStartTagBefore(tagname, tag, sb)){
return ;
}
}
if (tagname.Equals("img")) {
String imgsrc = (String)tag.get("src");
// Each image source is processed once per unpack. Later uses reuse the stored value: a data URI,
// or an empty string when embedding is off or loading failed.
if (!mOwner.mResources.contains(imgsrc)) {
String cont = "";
if (embed) {
String imgsrc2 = imgsrc;
String absPath = StringHelper.ensureSlashAtTheEnd(baseDir) + imgsrc2;
try {
String base64Code = mOwner.file2base64(imgsrc2, absPath);
if (base64Code != null) {
    cont = HtmlEmbeddedImagePraefix + base64Code;
}
} catch (Exception) {
}
}
mOwner.mResources.put(imgsrc, cont);
}
// With embed set, src is replaced by the stored value, which is empty if the image could not be
// read.
if (embed) {
String imgsrc2 = (String)mOwner.mResources.get(imgsrc);
tag.put("src", imgsrc2);
}
if (imgsrc.Equals("#profil")) {
sb.append("<br>");
}
}
else if (tagname.Equals("a")) {
String href = (String)tag.get("href");
// Root-relative links get baseDir in place of the leading slash, so "/x.html" with baseDir "t"
// becomes "t/x.html".
if ((href != null) && (href.Length > 0) && StringEx.startsWith(href, "/")) {
try {
href = StringHelper.ensureSlashAtTheEnd(baseDir) + StringEx.substring(href, 1);
tag.put("href", href);
} catch (Exception) {
}
}
}
tagname =  mOwner.translateTagName(tagname, tag);
// Attributes are written in the hashtable's enumeration order, so their order in the output may
// differ from the input.
Enumeration<object> keys = tag.keys();
sb.append("<").append(tagname);
while (keys.hasMoreElements()) {
String key = (String) keys.nextElement();
String value = (String) tag.get(key);
sb.append(" ").append(key).append("=\"").append(value).append("\"");
}
sb.append(">");
if (mOwner.mFilter != null) {
mOwner.mFilter.filterStartTagAfter(tagname, tag, sb);
}

}
public override void onEndTag(String tagname){
if (mOwner.mFilter != null) {
if (!mOwner.mFilter.filterEndTag(tagname, sb)){
return ;
}
}
tagname = mOwner.translateTagName(tagname, null);
sb.append("</").append(tagname).append(">");

}
public override void onTextFound(String txt){
if (mOwner.mFilter != null) {
if (!mOwner.mFilter.filterTextFound(txt, sb)){
return ;
}
}
sb.append(StringHelper.replaceCharWithString(txt, '|', ""));

}
}
public class ResourceFileIo : FileIo {
private byte[] fullDataArray;
public ResourceFileIo(String path, byte[] fullDataArray) : base(path) {
this.fullDataArray = fullDataArray;
}
public ResourceFileIo(String path, int mode, byte[] fullDataArray) : base(path, mode) {
this.fullDataArray = fullDataArray;
}
public ResourceFileIo(String path, int mode, int option, byte[] fullDataArray) : base(path, mode, option) {
this.fullDataArray = fullDataArray;
}
public ResourceFileIo(String path, int mode, object context, byte[] fullDataArray) : base(path, mode, context) {
this.fullDataArray = fullDataArray;
}
/// <summary>
/// Ignores the input stream and writes the whole stored array to the output.
/// </summary>
public override void process(java.io.InputStream istr, java.io.OutputStream ostream, object context){
ostream.write(fullDataArray, 0, fullDataArray.Length);
}
}
public class DataFileIo : FileIo {
private byte[] fullDataArray;
public DataFileIo(String path, byte[] fullDataArray) : base(path) {
this.fullDataArray = fullDataArray;
}
public DataFileIo(String path, int mode, byte[] fullDataArray) : base(path, mode) {
this.fullDataArray = fullDataArray;
}
public DataFileIo(String path, int mode, int option, byte[] fullDataArray) : base(path, mode, option) {
this.fullDataArray = fullDataArray;
}
public DataFileIo(String path, int mode, object context, byte[] fullDataArray) : base(path, mode, context) {
this.fullDataArray = fullDataArray;
}
public override void process(java.io.InputStream istr, java.io.OutputStream ostream, object context){
ostream.write(fullDataArray, 0, fullDataArray.Length);
}
}
}
}
