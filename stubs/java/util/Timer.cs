// Replaces java.util.Timer and TimerTask: each Timer runs its tasks, one at a time, on its own background thread.
using System.Collections.Generic;

namespace java.util
{
    public abstract class TimerTask : java.lang.ObjectJava, java.lang.Runnable
    {
        internal const int VIRGIN = 0, SCHEDULED = 1, EXECUTED = 2, CANCELLED = 3;

        internal readonly object mLock = new object();
        internal int mState = VIRGIN;
        internal long mNextExecution;
        internal long mPeriod; // 0: once; else the fixed delay between runs

        protected TimerTask()
        {
        }

        public abstract void run();

        /// <summary>Stops the task's future runs; true when that prevented a run.</summary>
        public virtual bool cancel()
        {
            lock (mLock)
            {
                bool result = mState == SCHEDULED;
                mState = CANCELLED;
                return result;
            }
        }
    }

    public class Timer : java.lang.ObjectJava
    {
        private readonly List<TimerTask> mQueue = new List<TimerTask>();
        private bool mCancelled;

        public Timer()
        {
            var thread = new System.Threading.Thread(loop);
            // Java's no-argument Timer runs a thread that is not a daemon and keeps the program
            // running; this background thread does not keep the process alive.
            thread.IsBackground = true;
            thread.Name = "Timer";
            thread.Start();
        }

        private static long now()
        {
            return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public virtual void schedule(TimerTask task, long delay)
        {
            if (delay < 0)
                throw new java.lang.IllegalArgumentException("Negative delay.");
            // Java throws IllegalArgumentException when the current time plus the delay overflows
            // to a negative time. This stub makes no such check, here or in the periodic schedule,
            // so the wrapped time makes the task due at once.
            add(task, now() + delay, 0);
        }

        /// <summary>Fixed delay: each run is period ms after the start of the previous one.</summary>
        public virtual void schedule(TimerTask task, long delay, long period)
        {
            if (delay < 0)
                throw new java.lang.IllegalArgumentException("Negative delay.");
            if (period <= 0)
                throw new java.lang.IllegalArgumentException("Non-positive period.");
            add(task, now() + delay, period);
        }

        private void add(TimerTask task, long time, long period)
        {
            lock (mQueue)
            {
                if (mCancelled)
                    throw new java.lang.IllegalStateException("Timer already cancelled.");
                lock (task.mLock)
                {
                    if (task.mState != TimerTask.VIRGIN)
                        throw new java.lang.IllegalStateException("Task already scheduled or cancelled");
                    task.mNextExecution = time;
                    task.mPeriod = period;
                    task.mState = TimerTask.SCHEDULED;
                }
                mQueue.Add(task);
                System.Threading.Monitor.PulseAll(mQueue);
            }
        }

        /// <summary>Ends the timer: no task runs after the one running now (if any) ends.</summary>
        public virtual void cancel()
        {
            lock (mQueue)
            {
                mCancelled = true;
                mQueue.Clear();
                System.Threading.Monitor.PulseAll(mQueue);
            }
        }

        private void loop()
        {
            while (true)
            {
                TimerTask task;
                lock (mQueue)
                {
                    while (true)
                    {
                        if (mCancelled)
                            return;
                        mQueue.RemoveAll(t => t.mState == TimerTask.CANCELLED);
                        task = null;
                        foreach (TimerTask t in mQueue)
                        {
                            if (task == null || t.mNextExecution < task.mNextExecution)
                                task = t;
                        }
                        if (task == null)
                        {
                            System.Threading.Monitor.Wait(mQueue);
                            continue;
                        }
                        long wait = task.mNextExecution - now();
                        if (wait > 0)
                        {
                            System.Threading.Monitor.Wait(mQueue, System.TimeSpan.FromMilliseconds(wait));
                            continue;
                        }
                        lock (task.mLock)
                        {
                            if (task.mState == TimerTask.CANCELLED)
                                continue;
                            if (task.mPeriod == 0)
                            {
                                mQueue.Remove(task);
                                task.mState = TimerTask.EXECUTED;
                            }
                            else
                            {
                                task.mNextExecution = now() + task.mPeriod;
                            }
                        }
                        break;
                    }
                }
                try
                {
                    task.run();
                }
                catch (System.Exception e)
                {
                    // as in Java, a task that throws ends its timer
                    System.Console.Error.WriteLine("Exception in thread \"Timer\" " + e);
                    cancel();
                    return;
                }
            }
        }
    }
}
