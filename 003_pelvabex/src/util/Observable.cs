using System;
using pelvabex.util;

namespace pelvabex.util
{
	/// <summary>
	/// Observer registry guarded by locking this instance; notifyObservers only calls observers
	/// when the changed flag is set.
	/// </summary>
	public class Observable: java.lang.ObjectJava
	{
		public virtual void  addObserver(Observer o)
		{
			lock (this)
			{
				if (o == null)
				{
					throw new java.lang.NullPointerException();
				}
				// Duplicates are ignored, so an observer added twice is notified once and a single
				// deleteObserver removes it.
				if (!obs.contains(o))
				{
					obs.addElement(o);
				}
			}
		}
		
		public virtual void  deleteObserver(Observer o)
		{
			lock (this)
			{
				obs.removeElement(o);
			}
		}
		
		/// <summary> Ruft, falls eine Ver鋘derung am Objekt stattgefunden hat, die <code>update</code>- Methode der<BR>
		/// Beobachter-Objekte auf.<BR>
		/// Es wird ein <code>null</code>-Parameter an diese Methode 黚ergeben.
		/// 
		/// </summary>
		public virtual void  notifyObservers()
		{
			notifyObservers(null);
		}
		
		/// <summary> Ruft, falls eine Ver鋘derung am Objekt stattgefunden hat, die <code>update</code>- Methode der<BR>
		/// Beobachter-Objekte auf.
		/// 
		/// </summary>
		/// <param name="arg">Beliebiges Objekt, das an <code>update</code>weitergegeben wird
		/// </param>
		public virtual void  notifyObservers(System.Object arg)
		{
			/*
			* a temporary array buffer, used as a snapshot of the state of
			* current Observers.
			*/
			System.Object[] arrLocal;
			
			lock (this)
			{
				/* We don't want the Observer doing callbacks into
				* arbitrary code while holding its own Monitor.
				* The code where we extract each Observable from
				* the Vector and store the state of the Observer
				* needs synchronization, but notifying observers
				* does not (should not).  The worst result of any
				* potential race-condition here is that:
				* 1) a newly-added Observer will miss a
				*   notification in progress
				* 2) a recently unregistered Observer will be
				*   wrongly notified when it doesn't care
				*/
				if (!changed)
					return ;
				// Snapshot taken under the lock so callbacks run without holding it; clearing the
				// flag here means a second concurrent notify returns early.
				arrLocal = obs.getAllElements();
				clearChanged();
			}
			
			// Observers are called newest first, in reverse order of registration.
			for (int i = arrLocal.Length - 1; i >= 0; i--)
				if (arrLocal[i] != null)((Observer) arrLocal[i]).update(this, arg);
		}
		
		/// <summary> L鰏cht alle Beobachter-Referenzen.</summary>
		public virtual void  deleteObservers()
		{
			lock (this)
			{
				obs.removeAllElements();
			}
		}
		
		public virtual void  setChanged()
		{
			lock (this)
			{
				changed = true;
			}
		}
		
		public virtual void  clearChanged()
		{
			lock (this)
			{
				changed = false;
			}
		}
		
		public virtual bool hasChanged()
		{
			lock (this)
			{
				return changed;
			}
		}
		public virtual int countObservers()
		{
			lock (this)
			{
				return obs.size();
			}
		}
		
		
		//UPGRADE_NOTE: This method must be manually invoked by each constructor of this class. 'initMembers'
		private void  initMembers()
		{
			this.changed = false;
		}
		
		public Observable()
		{
			initMembers();
			// obs must exist before any add or notify; initMembers only resets the flag.
			obs = new VectorNS();
		}
		
		public bool changed;
		
		/// <summary> Beobachter</summary>
		public VectorNS obs;
	}
}
