/*
 * Sends a UTF-8 string by HTTP POST to the licensing server and returns the response body as a
 * string.
 */
using javax.microedition.io;
using java.io;

namespace pelvabex.license.payment {

	public class TransportLayer : java.lang.ObjectJava {


		public static string mServerUrl = "https://licensing.example/service/GetLicense";

		
		
		/// <summary>
		/// Throws IOException for any status other than 200 or when the response has no positive
		/// length. The body is read in a single readFully. Each close runs in its own try, so one
		/// failing close does not skip the others.
		/// </summary>
		public virtual string sendData(string data) {
			HttpConnection c = null;
			OutputStream os = null;
			DataInputStream input = null;
			string url = mServerUrl;
			try {
				c = (HttpConnection) Connector.open(url , Connector.READ_WRITE ,true);
				c.setRequestMethod(HttpConnection.POST);
				os = c.openOutputStream();
				os.write (System.StringEx.getBytes(data, "UTF-8"));

				int rc = c.getResponseCode();
				if (rc != HttpConnection.HTTP_OK) {
					throw new IOException("HTTP response code: " + rc);
				}

				int len = (int) c.getLength();
					if (len <= 0) {
						throw new IOException("Length not specified! " + len);
				}

				input= c.openDataInputStream();
			
				byte[] bytes = new byte[len];
					input.readFully(bytes);
				return java.lang.StringJava.createString(bytes);
			}
			finally {
				try {
					if (os != null)
						os.close();
				}
				catch(System.Exception) {
				}
				try {
					if (input != null)
						input.close();
				}
				catch (System.Exception) {
				}
				try {
					if (c != null)
						c.close();
				}
				catch (System.Exception) {
				}
			}
		}
	}
}
