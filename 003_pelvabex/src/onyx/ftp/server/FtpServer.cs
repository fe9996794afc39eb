/*
 * Accepts FTP control connections on a Java ME server socket and runs each one as an FtpConnection
 * on its own thread, with this server as its listener. start opens the socket, fills in the self
 * address when the config has none, and then blocks in an accept loop. startAsync runs the same
 * start on a new thread through run. stop clears mRunning and closes the socket, which ends the
 * loop. Subclasses can hook in through onServerSocketCreated, onBeforeRetr and onListenerError.
 */
using System;

using java.util;
using java.lang;
using javax.microedition.io;

namespace onyx.ftp.server
{
    public class FtpServer : java.lang.ObjectJava, java.lang.Runnable, FtpConnection.IListener
    {
		#region run call stack
		public bool mRunning;
		public FtpConfig mConfig;
		public ServerSocketConnection mServerSocket;
		public java.lang.Thread mThread;
		
		void initMembers()
        {
            mRunning = false;
            mConfig = null;
            mServerSocket = null;
            mThread = null;
        }
        #endregion

        public FtpServer() {
			initMembers();
		}
        public virtual void start(FtpConfig config) { mConfig = config;
            mServerSocket = createServerSocket(config.getServerPort());
            onServerSocketCreated();
            // With no self address configured, the address the server socket is bound to is
            // written into the config before any client is accepted.
            if (config.getSelfAddress() == null || System.StringEx.Length(config.getSelfAddress()) == 0)
            {
				mConfig.getLogger().info(((string)("SetSelfAddress: " + getLocalAddress())));
                config.setSelfAddress(getLocalAddress());
            }
            mRunning = true;
            while (mRunning)
            {
				mConfig.getLogger().info(((string)("Waiting on port " + config.getServerPort() + "...")));
                SocketConnection client = null;
				try
                {
                    // This blocks until a client connects; closing the socket in stop makes it
                    // throw.
                    client = ((SocketConnection)(((StreamConnectionNotifier)mServerSocket).acceptAndOpen()));
                }
                catch (System.Exception e)
                {
					mConfig.getLogger().warn(((string)("acceptAndOpen() - " + System.ExceptionEx.getMessage(e))));
                    // When stop caused the failure, mRunning is already false, so the error hook
                    // is skipped; in either case the loop ends.
                    if (mRunning)
                    {
            			onListenerError(e);
                    }
                    break;
                }
                // mRunning is checked again after accept, so a stop during the wait ends the loop
                // instead of serving the new client.
                if (!mRunning)
                {
                    break;
                }
				config.getLogger().info(((string)("Incoming Connection")));
                FtpConnection conn = new FtpConnection(config, client);
                conn.setConnectionListener(this);
				// Each control connection gets its own thread, so the loop goes straight back to
				// accepting.
				java.lang.Thread controlConnectionThread = new java.lang.Thread(conn);
				controlConnectionThread.start();
            }
			config.getLogger().info(((string)("Server exited.")));
        }
		
        public virtual void startAsync(FtpConfig config) {
            mConfig = config;
            // mConfig must be set before the thread starts, because run passes it on to start.
            mThread = new java.lang.Thread(this);
            mThread.start();
        }
        
        public virtual void stop() {
			try {
				mRunning = false;
				if(mServerSocket != null)
					mServerSocket.close();
			} catch(System.Exception e) {
				mConfig.getLogger().warn(((string)("stop() " + System.ExceptionEx.getMessage(e))));
			}
        }
        /// <summary>
        ///  override this
        /// </summary>
        public virtual void onServerSocketCreated() {
        }
        
        public virtual string getLocalAddress() {
            if (mServerSocket != null)
            {
                return mServerSocket.getLocalAddress();
            }
            return null;
        }
        public virtual int getLocalPort() {
            if (mServerSocket != null)
            {
                return mServerSocket.getLocalPort();
            }
            return 0;
        }
        
        public virtual void onBeforeRetr(string filename) {
        }
        /// <summary>
        /// override this
        /// </summary>
        /// <param name="e"></param>
        public virtual void onListenerError(System.Exception e) {
        }
        public virtual void run() {
			try {
            	start(mConfig);
			} catch(System.Exception e) {
				mConfig.getLogger().warn(((string)("run() - " + System.ExceptionEx.getMessage(e))));
			}
			
        }
        public static ServerSocketConnection createServerSocket(int port) {
            return (ServerSocketConnection)Connector.open(((string)("socket://:" + port)));
        }
		public static SocketConnection createClientSocket(string adresse, int port) {
			return (SocketConnection)Connector.open(((string)("socket://" + adresse + ":" + port)));
        }
    }
}
