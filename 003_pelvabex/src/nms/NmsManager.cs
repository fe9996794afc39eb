/*
 * Receives and sends messages over an SMS connection on a port, "7500" by default, and sends
 * messages with HTTP addresses as POST requests. The constructor stores the port and sets the
 * static This. start registers the port for push delivery and then opens the listening connection.
 * Its callback, notifyIncomingMessage, parses text or binary payloads and hands them to the
 * abstract notifyMessage overloads. Extra receivers can be kept in a vector and polled through
 * processNmsReceivers. SMS sending uses mCon, so listen must have opened it first.
 */
using System;
using java.lang;
using java.util;
using java.io;
using javax.microedition.lcdui;
using javax.microedition.io;
using javax.microedition.midlet;
using javax.microedition.rms;
using onyx.microedition.lcdui;
using pelvabex.xml;
using pelvabex.apps.common;
using pelvabex.gps;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.lang;
using pelvabex.util;
using javax.wireless.messaging;
namespace pelvabex.nms
{
	public abstract class NmsManager : ObjectJava, javax.wireless.messaging.MessageListener, pelvabex.nms.INmsReceiver, INms, pelvabex.nms.INmsSender
	{
		/// <summary>
		/// Port used when the constructor receives null.
		/// </summary>
		public String DEFAULT_PORT;
		public String mNmsServerPort;
		/// <summary>
		/// Open message connection; null until listen opens it and again after close.
		/// </summary>
		public MessageConnection mCon;

		public static NmsManager This = null;

		public IApplication mApp;
		/// <summary>
		/// Created on the first registration; a receiver added twice is kept twice.
		/// </summary>
		public Vector mNmsReceiver;

		abstract public bool notifyMessage(NMS nms);

		abstract public bool notifyMessage(byte[] data, string adr);

		void initMembers()
		{
			DEFAULT_PORT = "7500";
			mNmsReceiver = null;
		}

		public NmsManager(String NmsServerPort, IApplication app)
		{
			initMembers();
			mApp = app;
			mNmsServerPort = ((NmsServerPort == null) ? DEFAULT_PORT : NmsServerPort);
			NmsManager.This = this;
		}

		public virtual void start()
		{
			register(mNmsServerPort, mApp);
			listen();
		}

		/// <summary>
		/// Detaches the listener before closing so no callback runs during shutdown; any failure is
		/// logged and swallowed.
		/// </summary>
		static public new void close()
		{
			try
			{
				if (NmsManager.This != null && NmsManager.This.mCon != null)
				{
					NmsManager.This.mCon.setMessageListener(null);
					
					NmsManager.This.mCon.close();
					NmsManager.This.mCon = null;
				}
			}
			catch (System.Exception e)
			{
				Log.println("nms " + e);
			}
		}

		static public void unregister()
		{
			// With false, every connection registered for this suite is listed, not only those
			// with pending input, so all of them are removed.
			String[] nms_dns = PushRegistry.listConnections(false);

			if (nms_dns != null)
			{
				for (int i = 0; i < nms_dns.Length; ++i)
				{
					PushRegistry.unregisterConnection(nms_dns[i]);
				}
			}
		}

		static public void register(String NmsServerPort, IApplication app)
		{
			
			// Push registration is done only for MIDlet applications; other applications skip it.
			if (app is MIDlet)
			{
				String[] nms_dns=PushRegistry.listConnections(false);

				// Any existing registration ends this call, whatever port it uses.
				if (nms_dns != null && nms_dns.Length > 0)
				{
					return;
				}
				else
				{
					String con_str = "sms://:" + NmsServerPort;

					try
					{
						PushRegistry.registerConnection(con_str, app.GetType().FullName, "*");
					}
					catch (System.Exception re)
					{
						throw new System.Exception("NMS" + re.ToString());
					}
				}
			}
		}

		public static void initStatic()
		{
			NmsManager.This = null;
		}

		public static NmsManager getInstance()
		{
			return NmsManager.This;
		}

		public virtual void registerNmsReceiver(INmsReceiver nms_receiver)
		{
			if (this.mNmsReceiver == null)
			{
				this.mNmsReceiver = new Vector();
			}

			this.mNmsReceiver.addElement(nms_receiver);
		}

		public virtual void unregisterNmsReceiver(INmsReceiver nms_receiver)
		{
			if (this.mNmsReceiver != null)
			{
				this.mNmsReceiver.removeElement(nms_receiver);
			}
		}

		/// <summary>
		/// Returns how many receivers reported handling the message.
		/// </summary>
		public virtual int processNmsReceivers(NMS nms)
		{
			Vector l_nms_receiver = mNmsReceiver;

			if (l_nms_receiver == null) return 0;

			int rv = 0;
			for (int i = 0; i < l_nms_receiver.size(); ++i)
			{
				if (((INmsReceiver)l_nms_receiver.elementAt(i)).notifyMessage(nms)) ++rv;
			}

			return rv;
		}


		/// <summary>
		/// Tries three sources in order. First come connections with pending input whose string
		/// contains the port; opening one returns true so the caller knows messages are waiting.
		/// Next come registered connections containing the port, and last a new server connection
		/// on the port. When mCon is already open, nothing happens and the method returns false.
		/// Errors are logged and rethrown.
		/// </summary>
		public virtual bool listen()
		{
			String[] nms_dns=null;

			try
			{
				if (mCon == null)
				{

					nms_dns = PushRegistry.listConnections(true);
					if (nms_dns != null)
					{
						for (int i = 0; i < nms_dns.Length; ++i)
						{
							if (nms_dns[i] != null && nms_dns[i].IndexOf(mNmsServerPort) != -1)
							{
								mCon = (MessageConnection)Connector.open(nms_dns[i]);
								mCon.setMessageListener(this);
								return true;
							}
						}
					}

					// Reached only when no connection with pending input matched the port.
					nms_dns = PushRegistry.listConnections(false);
					if (nms_dns != null)
					{
						for (int i = 0; i < nms_dns.Length; ++i)
						{
							if (nms_dns[i] != null && nms_dns[i].IndexOf(mNmsServerPort) != -1)
							{
								try
								{
									// If opening fails with an IOException, the connection is
									// registered again for its MIDlet and opened once more; this
									// branch returns false.
									mCon = (MessageConnection)Connector.open(nms_dns[i]);
								}
								catch (java.io.IOException e)
								{
									// Register the application short code for push delivery
									String appId = PushRegistry.getMIDlet(nms_dns[i]);
									PushRegistry.registerConnection(nms_dns[i], appId, "*");
									mCon = (MessageConnection)Connector.open(nms_dns[i]);
								}

								mCon.setMessageListener(this);
								return false;
							}
						}
					}

					mCon = (javax.wireless.messaging.MessageConnection)Connector.open(@"sms://:" + mNmsServerPort);

					if (mCon != null)
					{
						mCon.setMessageListener(this);
					}
				}
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("Listen error! " + e);
				throw e;
			}

			return false;
		}

		public virtual void notifyIncomingMessage(javax.wireless.messaging.MessageConnection mscon)
		{
			try
			{
				// Message types other than text and binary are received and dropped.
				javax.wireless.messaging.Message msg = mscon.receive();

				if (msg is javax.wireless.messaging.TextMessage)
				{
					messageReceivedHandler((javax.wireless.messaging.TextMessage)msg);
				}

				if (msg is javax.wireless.messaging.BinaryMessage)
				{
					messageReceivedHandler((javax.wireless.messaging.BinaryMessage)msg);
				}
			}
			catch (System.Exception e)
			{
				Log.logError("notifyIncomingMessage: ", e);
			}
		}

		/// <summary>
		/// Sends only payloads shorter than 160 bytes and returns the spare room, e.g. 150 bytes
		/// are sent and 10 is returned, while 170 bytes send nothing and return -10.
		/// </summary>
		public virtual int sendMessage(byte[] data, String conStr)
		{
			if (!conStr.StartsWith("sms"))
			{
				conStr = "sms://" + conStr + ":" + this.mNmsServerPort;
			}
			
			javax.wireless.messaging.BinaryMessage binarymsg =(javax.wireless.messaging.BinaryMessage)mCon.newMessage("binarymessage", conStr);
			if (160 > data.Length)
			{
				binarymsg.setPayloadData(data);
				mCon.send(binarymsg);
			}

			return 160 - data.Length;
		}

		public virtual int sendMessage(String msg, String conStr)
		{
			return sendMessage(msg, conStr, true);
		}

		public virtual int sendMessage(String msg, String conStr, bool usePort)
		{
			if (!conStr.StartsWith("sms"))
			{
				conStr = (usePort)?  "sms://" + conStr + ":" + this.mNmsServerPort : "sms://" + conStr;
			}
			if (160 > msg.Length)
			{
				javax.wireless.messaging.TextMessage textmsg =
					(javax.wireless.messaging.TextMessage)mCon.newMessage("textmessage", conStr);
				textmsg.setPayloadText(msg);
				mCon.send(textmsg);
			}

			return 160 - msg.Length;
		}

		/// <summary>
		/// Returns 0 for a null address and after an HTTP send; SMS sends return the spare-length
		/// value from the text overload.
		/// </summary>
		public virtual int sendMessage(NMS nms)
		{
			String conStr = nms.getAddress();
			if (null != conStr)
			{
				if (nms.isHTTP())
				{
					HttpConnection conn = null;
					java.io.InputStream istream = null;
					java.io.DataOutputStream ostream = null;

					try
					{
						// Only the scheme check ignores case; the path and query are kept as given.
						conStr = conStr.Trim();
						if (!conStr.ToLower().StartsWith("http"))
						{
							conStr = "http://" + conStr;
						}

						conn = (HttpConnection)Connector.open(conStr);

						conn.setRequestMethod(HttpConnection.POST);
						conn.setRequestProperty("NMS", "Ape@map");
						// initialize http connection
						{
							String[] http_post_header = nms.toHttp();
							// toHttp returns names at even indices and values at the following odd
							// indices; each pair becomes a request header.
							for (int i = 0; i < http_post_header.Length; i += 2)
							{
								conn.setRequestProperty(http_post_header[i], http_post_header[i + 1]);
							}
						}

						// Get response from the server
						istream = conn.openInputStream();

						// Any response code other than 200 becomes an IOException, which
						// propagates after the finally block closes the streams and the
						// connection.
						int rc = conn.getResponseCode();
						if (rc != HttpConnection.HTTP_OK)
						{
							throw new java.io.IOException("HTTP response code: " + rc);
						}
					}
					catch (System.InvalidCastException ice)
					{
						// An address that does not open as an HttpConnection fails the cast and is
						// reported as an invalid argument.
						throw new IllegalArgumentException("Not an HTTP URL");
					}
					finally
					{
						if (istream != null)
						{
							istream.close();
						}
						if (ostream != null)
						{
							ostream.close();
						}
						if (conn != null)
						{
							conn.close();
						}
					}
				}
				else
				{
					// Messages flagged as SMS go to the bare address without the port; all others
					// use the server port.
					if (nms.isSMS())
					{
						return sendMessage(nms.ToString(false, true), conStr, false);
					}
					else
					{
						return sendMessage(nms.ToString(false, true), conStr);
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// The message type is the short at offset 0 of the payload, read and written through
		/// TypeUtil.
		/// </summary>
		public static short getType(byte[] data)
		{
			return TypeUtil.getShort(0, data);
		}
		public static void setType(byte[] data, int type)
		{
			TypeUtil.setShort(0, data, type);
		}

		public virtual void messageReceivedHandler(javax.wireless.messaging.TextMessage receivedMessage)
		{
			String addr = receivedMessage.getAddress();
			String message = receivedMessage.getPayloadText();
			if (addr != null)
			{
				addr = addr.Trim().ToLower();
				if (addr.StartsWith("sms://"))
				{
					int idx = addr.IndexOf(":" + this.mNmsServerPort);
					addr = ((-1 == idx) ? addr.Substring(6) : addr.Substring(6, idx - 6));
				}
			}
			// A message for which NMS.create returns null is dropped without notice.
			NMS nms = NMS.create(message, addr);
			if (null != nms)
			{
				notifyMessage(nms);
			}
		}

		public virtual void messageReceivedHandler(javax.wireless.messaging.BinaryMessage receivedMessage)
		{
			string addr = receivedMessage.getAddress();
			byte[] data = receivedMessage.getPayloadData();
			String message = StringJava.createString(data);
			// Payloads whose text contains "msg" are parsed as messages, and one that fails to
			// parse is dropped; all other payloads go raw, with the address, to the byte overload
			// of notifyMessage.
			if (message.IndexOf("msg") != -1)
			{
				if (addr != null)
				{
					addr = addr.Trim().ToLower();
					if (addr.StartsWith("sms://"))
					{
						int idx = addr.IndexOf(":" + this.mNmsServerPort);
						addr = ((-1 == idx) ? addr.Substring(6) : addr.Substring(6, idx - 6));
					}
				}
				NMS nms = NMS.create(message, addr);
				if (null != nms)
				{
					notifyMessage(nms);
					return;
				}
			}
			else
			{
				notifyMessage(data, addr);
			}
		}
	}
}
