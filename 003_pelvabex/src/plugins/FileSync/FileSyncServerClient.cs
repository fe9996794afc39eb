/*
 * Talks to a file synchronization server over HTTP. Each operation builds a URL of the form
 * server/synchronize?op=..., with file and folder names passed through encodeUrl. It sends that
 * URL through HttpConnectionHelper with the same property table of navbr_info, user and password.
 * Operations that change files check the text reply with parseResult, which accepts a reply
 * starting with OK; and turns anything else into an exception. getFileList parses its reply into a
 * FileList.
 */
namespace pelvabex.plugins.FileSync {
    using System;
    using System.Collections;
    using plugins;
    using io;
    using lang;
    using util;

    public class FileSyncServerClient : java.lang.ObjectJava, IFileSyncEndpoint {
        #region incorporated constructors
        /// <summary>
        /// Filled once in the constructor and handed to every request.
        /// </summary>
        public java.util.Hashtable mProperties = null;
        public String mServerUrl;

        private void initMembers() {
             mProperties = new java.util.Hashtable();
        }
        public FileSyncServerClient (String serverUrl, String user, String password) {
            initMembers();
            mServerUrl = serverUrl;
            mProperties.put("navbr_info", pelvabex.apps.navBrowser.NavBrowserInfoPublisher.getNavbrInfoString());
            mProperties.put("user", user);
            mProperties.put("password", password);
        }
        #endregion
        
        public String getName() {
            return "Server";
        }
        
        public InputStreamContainer getFile(String relativFilename) {
            String url = getDestinationServerUrl() + "/synchronize?op=getfile&file=" + encodeUrl(relativFilename);
            HttpConnectionHelper conn = new HttpConnectionHelper(url, mProperties);
            // The reply is returned as a stream container, without a parseResult check.
            return conn.sendDataAndGetInputStreamContainer("");
        }
        
        public bool supportsLastModifiedTime() {
            return true;
        }
        
        public void markAsDeleted(String relativFilename) {
            String url = getDestinationServerUrl() + "/synchronize?op=markasdeleted&file=" + encodeUrl(relativFilename);
            HttpConnectionHelper conn = new HttpConnectionHelper(url, mProperties);
            parseResult(conn.sendData(""));
        }
        
        /// <summary>
        /// The modification time is sent as a query parameter next to the stream content.
        /// </summary>
        public void putFile(java.io.InputStream istream, String relativFilename, long lastModifiedTime) {
            String url = getDestinationServerUrl() + "/synchronize?op=putfile&file=" + encodeUrl(relativFilename)
                + "&lastmodifiedtime=" + lastModifiedTime;
            HttpConnectionHelper conn = new HttpConnectionHelper(url, mProperties);
            String result = conn.sendData(istream, 0);
            parseResult(result);
        }
        
        /// <summary>
        /// newName is added with encodeUrl, like the file name.
        /// </summary>
        public void renameFile (String relativFilename, String newName) {
            String url = getDestinationServerUrl() + "/synchronize?op=renamefile&file=" + encodeUrl(relativFilename)
                + "&newfilename=" + encodeUrl(newName);
            HttpConnectionHelper conn = new HttpConnectionHelper(url, mProperties);
            parseResult(conn.sendData(""));
        }
        
        public FileList getFileList(String folder, int maxDepth) {
            String url = getDestinationServerUrl() + "/synchronize?op=getfilelist&folder=" + encodeUrl(folder) + "&maxdepth=" + maxDepth;
            HttpConnectionHelper conn = new HttpConnectionHelper(url, mProperties);
            String result = conn.sendData("");
            // An error reply looks like ERROR;...; Substring(6) drops the six characters of
            // ERROR;, and only the first field of the rest goes into the message.
            if (result.StartsWith("ERROR;")) {
                String[] errors = StringHelper.split2(result.Substring(6), (int)';');
                throw new System.Exception("Fehler von Remote: \"" + errors[0] + "\"");
            }
            return FileList.fromString(result);
        }

        /// <summary>
        /// The version text is discarded; the request is made so that any exception it throws
        /// reaches the caller.
        /// </summary>
        public void isAlive() {
            getVersion();
        }
        
        public string getVersion() {
            String url = getDestinationServerUrl() + "/synchronize?op=getversion";
            HttpConnectionHelper conn = new HttpConnectionHelper(url, mProperties);
            return conn.sendData("");
        }
        
        public void parseResult(String result) {
            if (result.StartsWith("OK;")) return;
            // A reply other than OK; must split into exactly three fields, the first being ERROR,
            // e.g. ERROR;code;text, which becomes an exception with the message code,text;
            // anything else is reported as an unexpected response.
            String[] errorInfo = pelvabex.util.StringHelper.split(result, (int)';', 3);
            if (errorInfo.Length != 3 || !errorInfo[0].Equals("ERROR")) {
                throw new System.Exception("Unexpected Response: \"" + result + "\"!");
            }
            throw new System.Exception(errorInfo[1] + "," + errorInfo[2]);
        }
        
        public static String encodeUrl(String str) {
            java.lang.StringBuffer buf = new java.lang.StringBuffer();
            // ISO-8859-1 turns each character into one byte, so the loop can treat bytes as
            // characters.
            byte[] bytes = StringEx.getBytes(str, "ISO-8859-1"); //es sind immer noch UTF-8 Controlcharacters enthalten, auf ISO-8859-1(LATIN1) konvertieren
            for (int i = 0, n = bytes.Length; i < n; i++) {
                byte c = bytes[i];
                // ASCII digits and upper and lower case letters pass unchanged.
                if (0x30 <= c && c <= 0x39) {
                    buf.append((char)c);
                }
                else if (0x41 <= c && c <= 0x5A) {
                    buf.append((char)c);
                }
                else if (0x61 <= c && c <= 0x7A) {
                    buf.append((char)c);
                }
                //nicht alle reservierten Zeichen codieren, das wuerde bei einem '/' zu Komplikationen im Server fuehren
                else if (c == 0x5F || c == 0x2D || c == 0x2F || c == 0x2E) {
                    buf.append((char)c);
                }
                else {
                    // Every other byte becomes % followed by StringHelper.byte2hex of it; e.g. in
                    // maps/a b.txt only the space (0x20) is escaped.
                    buf.append("%" + StringHelper.byte2hex(c));
                }
            }
            return buf.ToString();
        }

        public string getDestinationServerUrl() {
            return mServerUrl;
        }
} //end of class FileSyncServerClient
}
