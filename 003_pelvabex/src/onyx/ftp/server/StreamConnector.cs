using System;
using Thread = java.lang.Thread;

using InputStream = java.io.InputStream;
using OutputStream = java.io.OutputStream;
using IOException = java.io.IOException;
using java.io;
using java.lang;

namespace onyx.ftp.server
{
    /// <summary> Transfers data from one stream to another, possibly using separate
    /// threads for the input and output. This class can be asked to stop
    /// data transfers externally (even in middle of data transfer operation).
    /// Existing threads are _not_ stop()'ed. isStopped() method can be asked about
    /// request status - it is necessary to call it in a loop, along with
    /// Thread.sleep() method block.
    /// </summary>
    public class StreamConnector : ObjectJava, Runnable
    {
        private void  initMembers()
        {
            mbThreaded = false;
            mbBuffered = false;
            mbStopRequest = false;
            miTransferLimit = 0;
            mlTransferSize = 0;
            mExp = null;
            mConThread = null;
            mObserver = null;
        }

        /// <summary> Constructs a StreamConnector, using streams in and out for reading or
        /// writing data.
        /// </summary>
        /// <param name="in2">InputStream containing data for transfer.
        /// </param>
        /// <param name="out2">OutputStream to receive data thorough this connector.
        /// </param>
        public StreamConnector(InputStream in2, OutputStream out2)
        {
            initMembers();

            mInStream = in2;
            mOutStream = out2;
        }

        public InputStream mInStream;
        public OutputStream mOutStream;
        public bool mbThreaded; // = false;   // should use threading ?
        public bool mbBuffered; // = false;   // should use buffering ?
        public bool mbStopRequest; // = false;   // if user has requested us to stop
        /// <summary>
        /// Bytes per second; 0 or less turns rate limiting off in run.
        /// </summary>
        public int miTransferLimit; // = 0;
        public long mlTransferSize; // = 0;
        public System.Exception mExp; // = null;
        public Thread mConThread; // = null;
        public StreamConnectorObserver mObserver; // = null;

        /// <summary> Sets a StreamConnectorObserver that can be used to receive call-backs
        /// about data transfer progress.
        /// </summary>
        public virtual void setObserver(StreamConnectorObserver obsr)
        {
            lock (this)
            {
                mObserver = obsr;
            }
        }

        /// <summary> Sets whether data should be buffered.
        /// </summary>
        public virtual void setIsBuffered(bool buf)
        {
            mbBuffered = buf;
        }

        /// <summary> Gets whether data should be buffered.
        /// </summary>
        public virtual bool getIsBuffered()
        {
            return mbBuffered;
        }

        /// <summary> Sets whether data transfers should separately.
        /// </summary>
        public virtual void setIsThreaded(bool thr)
        {
            mbThreaded = thr;
        }

        /// <summary> Gets whether data transfers should separately.
        /// </summary>
        public virtual bool getIsThreaded()
        {
            return mbThreaded;
        }

        /// <summary> Gets an exception which occurred during data transfer (or null if no
        /// exception has occurred). Should be called after stopTransfer call
        /// or observer got a "0" notification.
        /// </summary>
        public virtual System.Exception getException()
        {
            return mExp;
        }

        /// <summary> Gets the amount of data (in bytes) transferred thus far.
        /// </summary>
        public virtual long getTransferredSize()
        {
            return mlTransferSize;
        }

        /// <summary> Gets the maximum rate (bytes per second) allowed for data transfer.
        /// </summary>
        public virtual int getMaxTransferRate()
        {
            return miTransferLimit;
        }

        /// <summary> Sets the maximum rate (bytes per second) for data transfer.
        /// </summary>
        public virtual void setMaxTransferRate(int limit)
        {
            miTransferLimit = limit;
        }

        /// <summary> Returns whether any exception occurred during data transfer.
        /// Should be called by someone who stopped the transfer, to
        /// check result.
        /// </summary>
        public virtual bool hasException()
        {
            return (mExp != null);
        }

        /// <summary> Requests data transmission to stop.</summary>
        public virtual void  stopTransfer()
        {
            // Interrupting the thread and closing both streams ends a blocking read, write or
            // rate-limit sleep in run. The fields are then nulled, and later connect calls fail on
            // mbStopRequest.
            lock (this)
            {
                mbStopRequest = true;
                if (mConThread != null)
                {
                    mConThread.interrupt();
                }
                IoUtils.close(mInStream);
                IoUtils.close(mOutStream);
                mConThread = null;
                mInStream = null;
                mOutStream = null;
            }
        }

        /// <summary> Returns whether _any_ transfer was/were stopped, allowing thread to
        /// check whether it should stop its job.
        /// </summary>
        public virtual bool isStopped()
        {
            return mbStopRequest;
        }

        /// <summary> Starts transferring data using contained streams. Should be
        /// called only once (does not connect after each disconnection).
        /// </summary>
        public virtual void  connect()
        {
            // Single use: run's finally also sets mbStopRequest, so any connect after a finished
            // or stopped transfer throws.
            if (mbStopRequest)
            {
                throw new IllegalStateException("Data already transferred.");
            }

            if (mConThread != null)
            {
                throw new IllegalStateException("Streams already connected.");
            }

            // In threaded mode connect returns at once; the caller polls isStopped or waits for
            // the observer's -1 call.
            if (mbThreaded)
            {
                new Thread(this).start();
            }
            else
            {
                run();
            }
        }

        /// <summary> Streams data from an input stream to an output stream.
        /// </summary>
        public virtual void  run()
        {
            // The rate is averaged from this start over the whole transfer, not measured per
            // interval.
            long start = SystemJava.currentTimeMillis();
            // Stored so stopTransfer can interrupt this thread and connect can refuse a second
            // start.
            mConThread = Thread.currentThread();

            // Local copies keep the loop working on the original streams after stopTransfer nulls
            // the fields; closed streams then make read or write throw.
            InputStream in2 = mInStream;
            OutputStream out2 = mOutStream;

            byte[] buf;
            int bytesRead;

            buf = new byte[4096];

            try
            {
                while (!mbStopRequest)
                {
                    if (miTransferLimit > 0)
                    {
                        // perform rate limiting
                        long elapsed = SystemJava.currentTimeMillis() - start;

                        // Clamped to 1 ms so the first pass cannot divide by zero.
                        if (elapsed == 0)
                            elapsed = 1;

                        // Example: 500000 bytes after 2000 ms gives 250000 B/s; with a limit of
                        // 100000 the loop sleeps until elapsed reaches 5000 ms.
                        var rate = (int) (mlTransferSize * 1000 / elapsed);

                        if (rate > miTransferLimit)
                        {
                            try
                            {
                                // An interrupt from stopTransfer lands here and ends the loop.
                                Thread.sleep(100);
                            }
                            catch (InterruptedException ex)
                            {
                                break;
                            }
                            // Nothing is read while over the limit; the rate is checked again
                            // after each 100 ms sleep.
                            continue;
                        }
                    }

                    bytesRead = in2.read(buf);
                    // -1 means end of input; a 0-byte read just loops again.
                    if (bytesRead == - 1)
                    {
                        break; // SourceForge bug# 1404567
                    }

                    out2.write(buf, 0, bytesRead);

                    mlTransferSize += bytesRead;

                    notifyObserver(bytesRead);
                }

                // Flush runs only when the loop ends normally; an exception skips it.
                out2.flush();
            }
            catch (System.Exception ex)
            {
                // The exception is kept, not thrown, so even an unthreaded connect returns
                // normally; callers check hasException afterwards.
                mExp = ex;
            }
            finally
            {
                lock (this)
                {
                    // Runs on every exit path: marks the connector finished, closes both streams
                    // and sends -1 as the final observer call.
                    mbStopRequest = true;
                    IoUtils.close(in2);
                    IoUtils.close(out2);
                    notifyObserver(- 1);
                    mConThread = null;
                }
            }
        }

        /// <summary> Notify observer about a new data transfer.
        /// </summary>
        public virtual void notifyObserver(int sz)
        {
            // Read once so a concurrent setObserver(null) cannot clear it between the check and
            // the call.
            var obsr = mObserver;
            if (obsr != null)
                obsr.dataTransferred(sz);
        }

        /// <summary> Stops all data transmission on object destruction.
        /// </summary>
        public virtual void  finalize()
        {
            stopTransfer();
        }
    }
}
