/*
 * Records a single owner object for a loading lock, guarded by this object's monitor.
 * getLoadingLock claims the lock only when it is free. waitForLoadingLock waits for the current
 * holder and then takes the lock. relaseLoadingLock frees it and wakes one waiter.
 */
using java.lang;

namespace pelvabex.util
{
	public class Lock : java.lang.ObjectJava
	{
		public object lockOwner;
		
		
		private void  initMembers()
		{
			lockOwner = null;
		}
		
		public Lock()
		{
			initMembers();
		}
		
		/*
		* Is another thread already reading stuff?
		*/
		public virtual bool getLoadingLock( object owner )
		{
			lock (this)
			{
				if (lockOwner == null)
				{
					lockOwner = owner;
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		
		public virtual void  waitForLoadingLock( object owner )
		{
			lock (this)
			{
				if (lockOwner != owner)
				{
					// Wait until the other owner has released the lock.
					int waitCount = 40;
					
					// Calls wait(100) at most 40 times. If the lock is still held after that, the
					// error is logged and ownership is taken anyway.
					while (lockOwner != null &&0 < waitCount--)
					{
						try
						{
							wait(100);
						}
						catch (java.lang.InterruptedException)
						{
						}
					}
					
					if (0 >= waitCount)
					{
						Log.logErrorNoUi("LoadingLock sync. Error!");
					}
					
					lockOwner = owner;
				}
			}
		}
		
		
		public virtual void  relaseLoadingLock( object owner )
		{
			lock (this)
			{
				// Releases are accepted only from the current owner; calls from any other object
				// do nothing.
				if (lockOwner == owner)
				{
					lockOwner = null;
					notify();
				}
			}
		}
	}
}
