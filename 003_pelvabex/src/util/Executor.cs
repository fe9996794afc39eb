using System;
using System.Collections.Generic;
using System.Threading;

namespace pelvabex.util
{
	/// <summary>
	/// Runs tasks off the GUI thread. Each executor id has its own worker thread that runs its tasks
	/// one after the other in the order they came; id 0 is the default executor.
	/// A UITask is handed its executor id through shouldExecute; after its create() step it goes on
	/// with init() on the same worker unless shouldExecute gives false (it waits for manualNext()).
	/// </summary>
	public class Executor : java.lang.ObjectJava
	{
		public static java.util.Hashtable<java.lang.Integer, Executor> mExecutors = new java.util.Hashtable<java.lang.Integer, Executor>();

		public int mId;
		public LinkedList<java.lang.Runnable> mQueue = new LinkedList<java.lang.Runnable>();
		public Thread mThread;

		public Executor(int id)
		{
			mId = id;
			mThread = new Thread(loop);
			mThread.IsBackground = true;
			mThread.Name = "Executor " + id;
			mThread.Start();
		}

		public static void exec(java.lang.Runnable task)
		{
			exec(task, 0, 0, true);
		}

		public static void exec(java.lang.Runnable task, int executorId)
		{
			exec(task, executorId, 0, true);
		}

		/// <summary>
		/// delay: milliseconds to wait before the task is queued.
		/// </summary>
		public static void exec(java.lang.Runnable task, int executorId, int delay)
		{
			exec(task, executorId, delay, true);
		}

		/// <summary>
		/// allowDuplicates false: a task that already waits in the queue of that executor is not
		/// queued a second time (a run works off all that was requested).
		/// </summary>
		private static readonly HashSet<Timer> sTimers = new HashSet<Timer>();

		/// <summary>
		/// Runs action once, delay milliseconds from now, on a pool thread; the timer is held until
		/// it has fired.
		/// </summary>
		public static void after(int delay, Action action)
		{
			Timer t = null;
			t = new Timer(delegate(object o)
			{
				lock (sTimers)
				{
					sTimers.Remove(t);
				}
				t.Dispose();
				action();
			}, null, Timeout.Infinite, Timeout.Infinite);
			lock (sTimers)
			{
				sTimers.Add(t);
			}
			t.Change(Math.Max(0, delay), Timeout.Infinite);
		}

		public static void exec(java.lang.Runnable task, int executorId, int delay, bool allowDuplicates)
		{
			if (task == null)
			{
				return;
			}
			if (delay > 0)
			{
				after(delay, delegate { get(executorId).enqueue(task, allowDuplicates); });
				return;
			}
			get(executorId).enqueue(task, allowDuplicates);
		}

		/// <summary>
		/// The last argument is the time the caller allows the task to wait in the queue; the
		/// queue is worked off in order, so it does not change when the task runs.
		/// </summary>
		public static void exec(java.lang.Runnable task, int executorId, int delay, bool allowDuplicates, int maxWait)
		{
			exec(task, executorId, delay, allowDuplicates);
		}

		public static Executor get(int executorId)
		{
			lock (mExecutors)
			{
				Executor e = mExecutors.get(executorId);
				if (e == null)
				{
					e = new Executor(executorId);
					mExecutors.put(executorId, e);
				}
				return e;
			}
		}

		public virtual void enqueue(java.lang.Runnable task, bool allowDuplicates)
		{
			lock (mQueue)
			{
				if (!allowDuplicates && mQueue.Contains(task))
				{
					return;
				}
				mQueue.AddLast(task);
				Monitor.PulseAll(mQueue);
			}
		}

		public virtual void loop()
		{
			while (true)
			{
				java.lang.Runnable task;
				lock (mQueue)
				{
					while (mQueue.Count == 0)
					{
						Monitor.Wait(mQueue);
					}
					task = mQueue.First.Value;
					mQueue.RemoveFirst();
				}
				try
				{
					if (task is UITask)
					{
						UITask ut = (UITask) task;
						// create() ran (or had run) when shouldExecute says so: init() follows here;
						// false holds the task until its manualNext().
						if (ut.shouldExecute(mId) && ut.mRunState == UITask.RunStateCreate)
						{
							ut.run();
						}
					}
					else
					{
						task.run();
					}
				}
				catch (Exception e)
				{
					Log.logErrorNoUi("Executor " + mId, e);
				}
			}
		}
	}
}
