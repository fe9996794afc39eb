/*
 * Receives UDP datagrams on one port in a background thread and passes each packet to
 * onDataReceived, which subclasses supply. start launches the thread, first stopping and waiting
 * for any thread already running. run opens the port, publishes the connection in mConnection so
 * that start can close it, and loops while mRunning is true.
 */
using System;
using java.lang;

namespace pelvabex.plugins.FileSync
{
	public abstract class UdpDataReceiver : ObjectJava , Runnable
	{
		/** Thread that is used to receive data. */
		public Thread mThread;
		public bool mRunning;
		public int mPort;
		/** Connection opened by the receiving thread. */
		private javax.microedition.io.DatagramConnection mConnection;
		
		private void initMembers()
		{
			mThread = null;
			mRunning = false;
			mPort = 5000;
		}
		
		/** Constructor */
		public UdpDataReceiver(int port) : base()
		{
			initMembers();
			mPort = port;
		}
		
		public virtual void start()
		{
			if (mRunning)
			{
				Thread oldThread = mThread;
				stop();
				// Closing the connection ends a blocked receive, so the old thread exits and frees the port.
				javax.microedition.io.DatagramConnection oldConnection = mConnection;
				if (oldConnection != null)
				{
					try
					{
						oldConnection.close();
					}
					catch (System.Exception)
					{
						/* Ignore this error... */
					}
				}
				// Waiting here keeps the new thread from opening the port before the old one has
				// released it.
				oldThread.join();
			}
			mRunning = true;
			mThread = new Thread(this);
			mThread.start();
		}
		
		public virtual void stop()
		{
			mRunning = false;
			mThread.interrupt();
		}
		
		public virtual bool isRunning()
		{
			return mRunning;
		}
		
		/**
		 * Run.
		 */
		public virtual void  run()
		{
			javax.microedition.io.DatagramConnection dataConnection = null;
			try
			{
				dataConnection = (javax.microedition.io.DatagramConnection) javax.microedition.io.Connector.open("datagram://:" + mPort);
				if (dataConnection == null)
					throw new System.Exception("Could not open port for incoming UDP Packets! Port: " + mPort);
				mConnection = dataConnection;
				// One datagram of the maximum size is reused for every packet, so a subclass that
				// keeps the bytes must copy the first datalen of them.
				javax.microedition.io.Datagram datagram = dataConnection.newDatagram(dataConnection.getMaximumLength());
				
				while (mRunning)
				{
					try
					{
						datagram.reset();
						// The length is restored before each receive because receive shrinks it to
						// the size of the last packet.
						datagram.setLength(dataConnection.getMaximumLength());
						dataConnection.receive(datagram);
						onDataReceived(datagram.getData(), datagram.getLength());
					}
					catch (System.Exception err)
					{
						// An error on one packet is printed and the loop goes on; only a failure
						// to open the port ends the thread early.
						Console.Out.WriteLine("*** ERROR1:");
						System.ExceptionEx.printStackTrace(err);
					}
				}
			}
			catch (System.Exception err)
			{
				Console.Out.WriteLine("*** ERROR2:");
				System.ExceptionEx.printStackTrace(err);
			}
			finally
			{
				try
				{
					if (dataConnection != null)
						dataConnection.close();
				}
				catch (System.Exception)
				{
					/* Ignore this error... */
				}
			}
			Console.Out.WriteLine("Stopped Waiting.");
		}
		public abstract void onDataReceived(byte[] data, int datalen);
	}
}
