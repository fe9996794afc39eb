/*
 * Manages one FTP data channel in either active (PORT) or passive (PASV) mode. setPortCommand or
 * setPasvCommand selects the mode and first closes any earlier sockets. getDataSocket then opens
 * the actual connection, either by connecting out or by accepting on the listening socket.
 * closeDataSocket and dispose release both sockets. Passive ports come from a static counter
 * shared by every instance.
 */
using javax.microedition.io;

namespace onyx.ftp.server
{
    public class FtpDataConnection : java.lang.ObjectJava
    {
        /// <summary>
        /// Starts at 60000 and is only decremented. Ports are never handed back or wrapped around.
        /// </summary>
        public static int nextPassivePort = 60000;

        public FtpConfig mConfig;

        public SocketConnection mDataSoc;
        public ServerSocketConnection mServSoc;
        public int mServSocPort;
        public string mAddress;

        public int miPort;

        /// <summary>
        /// mbPort and mbPasv tell getDataSocket which way to connect. Each set command leaves at
        /// most one of them true.
        /// </summary>
        public bool mbPort;

        public bool mbPasv;

        public FtpDataConnection(FtpConfig cfg)
        {
            initMembers();
            mConfig = cfg;
        }

        private void initMembers()
        {
            mConfig = null;
            mDataSoc = null;
            mServSoc = null;
            mServSocPort = 0;
            mAddress = null;
            miPort = 0;
            mbPort = false;
            mbPasv = false;
        }

        /// <summary>
        /// Errors while closing are logged as warnings, and both references are cleared anyway.
        /// </summary>
        public virtual void closeDataSocket()
        {
            if (mDataSoc != null)
            {
                try
                {
                    mDataSoc.close();
                }
                catch (System.Exception ex)
                {
                    mConfig.getLogger().warn(ex);
                }
                mDataSoc = null;
            }
            if (mServSoc != null)
            {
                try
                {
                    mServSoc.close();
                }
                catch (System.Exception ex2)
                {
                    mConfig.getLogger().warn(ex2);
                }
                mServSoc = null;
            }
        }

        public virtual void setPortCommand(string addr, int port)
        {
            closeDataSocket();
            mbPort = true;
            mbPasv = false;
            mAddress = addr;
            miPort = port;
        }

        public virtual bool setPasvCommand()
        {
            bool result = false;
            closeDataSocket();
            try
            {
                // Up to 20 bind attempts are made. After a failure, mServSocPort is reset to 0 so
                // the next attempt takes a fresh port; the failure on attempt index 19 is
                // rethrown, and the outer catch logs it and returns false.
                int num = 20;
                for (int i = 0; i < num; i++)
                {
                    try
                    {
                        // closeDataSocket does not reset mServSocPort, so a later PASV tries the
                        // previously bound port first.
                        if (mServSocPort == 0)
                        {
                            mServSocPort = getPassivePort();
                            mConfig
                                .getLogger()
                                .debug("SocketPort: " + mServSocPort);                            
                        }
                        int port = mServSocPort;
                        mConfig.getLogger().debug("Before-CreatePassive Socket:" + port);
                        mServSoc = FtpServer.createServerSocket(port);                        
                        break;
                    }
                    catch (System.Exception ex2)
                    {
                        if (i > num - 2)
                        {
                            throw ex2;
                        }
                        mServSocPort = 0;
                    }
                }
                // Reports the port the server socket actually bound, which is the port the PASV
                // reply should announce.
                miPort = mServSoc.getLocalPort();
                mConfig.getLogger().info("After-CreatePassive Socket:" + miPort);
                mbPort = false;
                mbPasv = true;
                result = true;
            }
            catch (System.Exception ex3)
            {
                mServSoc = null;
                mConfig.getLogger().warn(ex3);
            }
            return result;
        }

        public virtual int getPort()
        {
            return miPort;
        }

        /// <summary>
        /// Returns null when neither mode has been set or when opening fails. The mode flags stay
        /// set, so each call tries to open another connection.
        /// </summary>
        public virtual SocketConnection getDataSocket()
        {
            try
            {
                if (mbPort)
                {
                    mDataSoc = FtpServer.createClientSocket(mAddress, miPort);
                }
                else if (mbPasv)
                {
                    mConfig.getLogger().debug("Before Accept");
                    mDataSoc = (SocketConnection)mServSoc.acceptAndOpen();
                    mConfig.getLogger().debug("After Accept");
                }
            }
            catch (System.Exception ex)
            {
                mConfig.getLogger().warn(ex);
                mDataSoc = null;
            }
            return mDataSoc;
        }
        /// <summary>
        /// Locking on the type object makes concurrent instances receive distinct ports. The value
        /// before the decrement is returned, so the first call gets 60000 and the next gets 59999.
        /// </summary>
        public virtual int getPassivePort()
        {
            int result;
            lock (typeof(FtpDataConnection))
            {
                int num = nextPassivePort;
                nextPassivePort--;
                result = num;
            }
            return result;
        }

        public virtual void dispose()
        {
            closeDataSocket();
        }
    }
}
