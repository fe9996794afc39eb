/*
 * A minimal tag scanner for one line of XML-like text. load walks the characters, reports text
 * between tags through onTextFound, and splits each tag into words; parseTag turns those words
 * into a name, start and end flags, and attributes for onStartTag and onEndTag. Quote characters
 * are consumed rather than kept, and the same mAttributes table is reused for every tag.
 */
using System;

namespace pelvabex.track.tour {

public abstract class XmlLineParser : java.lang.ObjectJava {
public String mTagName;
public bool mStartTag;
public bool mEndTag;
public java.util.Hashtable mAttributes;
public static void addElementNotEmpty(java.util.Vector vec, String str){
if ((str != null) && (str.Length > 0)) {
vec.addElement(str);
}
}
private void initMembers(){
mStartTag = false;
mEndTag = false;
mAttributes = new java.util.Hashtable();
}
public virtual  void parseTag(java.util.Vector vec) {
mTagName = "";
mStartTag = false;
mEndTag = false;
if (vec.size() < 1)
return ;
int start = 0;
int end = vec.size();
if (((String) vec.elementAt(start)).Equals("/")) {
mEndTag = true;
start+=1;
} else {
mStartTag = true;
}
// A trailing '/' marks a self-closing tag, which fires both callbacks.
if (((String) vec.elementAt(end-1)).Equals("/")) {
mEndTag = true;
end-=1;
}
mTagName = (String) vec.elementAt(start);
start+=1;
mAttributes.clear();
// Words come as key, '=', value triples; a trailing key without a value is dropped.
for (int ai = start; ai<end-2; ai+=3) {
String key = (String) vec.elementAt(ai);
String equal = (String) vec.elementAt(ai+1);
String value = (String) vec.elementAt(ai+2);
mAttributes.put(key, value);
}
}
public abstract void onStartTag(String tagname, java.util.Hashtable tag);

public abstract void onEndTag(String tagname);

public abstract void onTextFound(String txt);

public virtual  void load(String xmlData) {
bool startTagFound = false;
char quote = '\0';
java.lang.StringBuffer buf = new java.lang.StringBuffer();
java.util.Vector wordsVec = new java.util.Vector();
int len = xmlData.Length;
for (int i = 0; i<len; i++) {
char c = StringEx.charAt(xmlData, i);
switch (c) {
case '\n':
case '\r':
continue;
case '<':
if (quote == 0) {
String txt = buf.ToString();
if (StringEx.trim(txt).Length > 0) {
onTextFound(txt);
}
buf = new java.lang.StringBuffer();
startTagFound = true;
} else {
buf.append(c);
}
break;
case '\'':
// A single quote starts quoting only inside a tag, so apostrophes in text are kept; double quotes
// toggle quoting anywhere and are removed.
if (quote == 0 && startTagFound) {
quote = '\'';
} else if (quote == '\'') {
quote = '\0';
} else {
buf.append(c);
}
break;
case '"':
if (quote == 0) {
quote = '"';
} else if (quote == '"') {
quote = '\0';
} else {
buf.append(c);
}
break;
case '>':
if (quote == 0) {
// Example: <img src="a.png"/> yields the words img, src, =, a.png and /, so both callbacks fire
// with src set to a.png.
addElementNotEmpty(wordsVec, buf.ToString());
parseTag(wordsVec);

if (mStartTag) {
onStartTag(mTagName, mAttributes);
}
if (mEndTag) {
onEndTag(mTagName);
}
buf = new java.lang.StringBuffer();
wordsVec = new java.util.Vector();
startTagFound = false;
} else {
buf.append(c);
}
break;
case ' ':
case '/':
case '=':
// '/' splits words only right after '<' or right before '>'; elsewhere, as in a/b.png, it stays
// part of the word.
if (c == '/') {
bool singlechar = false;
if (i > 0) {
if (StringEx.charAt(xmlData, i-1) == '<') {
    singlechar = true;
}
}
if (i < (len-1)) {
if (StringEx.charAt(xmlData, i+1) == '>') {
    singlechar = true;
}
}
if (!singlechar) {
buf.append(c);
break;
}
}
if (startTagFound) {
if (quote == 0) {
    addElementNotEmpty(wordsVec, buf.ToString());
    if (c != ' ') {
    wordsVec.addElement(""+c);
    }
    buf = new java.lang.StringBuffer();
}
else {

buf.append(c);
}
}
else {

buf.append(c);
}
break;

default:
buf.append(c);
break;
}
}
if (buf.Length() > 0) {
onTextFound(buf.ToString());
}
}
public XmlLineParser(){initMembers();
}
}
}
