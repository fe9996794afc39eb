// Replaces java.lang.Thread on top of System.Threading.Thread (background threads; interrupt wakes sleep and wait).
namespace java.lang
{
    public class Thread : ObjectJava, Runnable
    {
        public const int MIN_PRIORITY = 1;
        public const int NORM_PRIORITY = 5;
        public const int MAX_PRIORITY = 10;

        [System.ThreadStatic]
        private static Thread sCurrent;
        private static int sCount;

        private readonly Runnable mTarget;
        private string mName;
        private int mPriority = NORM_PRIORITY;
        private System.Threading.Thread mThread;
        private volatile bool mStarted;

        public Thread() : this(null, null)
        {
        }

        public Thread(Runnable target) : this(target, null)
        {
        }

        public Thread(string name) : this(null, name)
        {
        }

        public Thread(Runnable target, string name)
        {
            mTarget = target;
            mName = name ?? "Thread-" + System.Threading.Interlocked.Increment(ref sCount);
        }

        private Thread(System.Threading.Thread running)
        {
            mThread = running;
            mName = running.Name ?? "Thread-" + System.Threading.Interlocked.Increment(ref sCount);
            mStarted = true;
        }

        public virtual void run()
        {
            if (mTarget != null)
                mTarget.run();
        }

        public virtual void start()
        {
            lock (this)
            {
                if (mStarted)
                    throw new IllegalThreadStateException();
                mStarted = true;
                mThread = new System.Threading.Thread(threadMain);
                // As background threads, they don't keep the process running, unlike Java threads,
                // which are non-daemon unless set otherwise and which the JVM waits for before
                // exiting.
                mThread.IsBackground = true;
                mThread.Name = mName;
                mThread.Priority = toDotNet(mPriority);
                mThread.Start();
            }
        }

        private void threadMain()
        {
            sCurrent = this;
            try
            {
                run();
            }
            catch (System.Threading.ThreadInterruptedException)
            {
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine("Exception in thread \"" + mName + "\" " + e);
            }
        }

        public static Thread currentThread()
        {
            if (sCurrent == null)
                sCurrent = new Thread(System.Threading.Thread.CurrentThread);
            return sCurrent;
        }

        public static void sleep(long millis)
        {
            if (millis < 0)
                throw new IllegalArgumentException("timeout value is negative");
            try
            {
                System.Threading.Thread.Sleep(System.TimeSpan.FromMilliseconds(millis));
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw new InterruptedException();
            }
        }

        public virtual void interrupt()
        {
            System.Threading.Thread t = mThread;
            if (t != null)
                t.Interrupt();
        }

        public bool isAlive()
        {
            System.Threading.Thread t = mThread;
            return t != null && t.IsAlive;
        }

        public void join()
        {
            join(0L);
        }

        public void join(long millis)
        {
            System.Threading.Thread t = mThread;
            if (t == null)
                return;
            try
            {
                // A negative timeout goes to Thread.Join, which waits forever for -1 and throws
                // ArgumentOutOfRangeException for other negative values, where Java throws
                // IllegalArgumentException.
                if (millis == 0)
                    t.Join();
                else
                    t.Join(System.TimeSpan.FromMilliseconds(millis));
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw new InterruptedException();
            }
        }

        public int getPriority()
        {
            return mPriority;
        }

        public override string ToString()
        {
            // Java's Thread.toString also ends with the thread group's name, which this stub
            // leaves out.
            return "Thread[" + mName + "," + mPriority + "]";
        }

        private static System.Threading.ThreadPriority toDotNet(int p)
        {
            if (p <= 2) return System.Threading.ThreadPriority.Lowest;
            if (p <= 4) return System.Threading.ThreadPriority.BelowNormal;
            if (p <= 6) return System.Threading.ThreadPriority.Normal;
            if (p <= 8) return System.Threading.ThreadPriority.AboveNormal;
            return System.Threading.ThreadPriority.Highest;
        }
    }

    public class IllegalThreadStateException : IllegalArgumentException
    {
        public IllegalThreadStateException() { }
    }
}
