using System;
using java.lang;
using onyx.microedition.lcdui;
using pelvabex.gps;
using pelvabex.gui;

namespace pelvabex.util
{
	/**
	 * Task, der in einem eigenen Thread ausgeführt werden kann.
	 */
	public abstract class UITask : ObjectJava , Runnable
	{
		
		/// <summary>
		/// Run states advance one step per run() call, from create through init to show; reset()
		/// returns to RunStateNotStartet.
		/// </summary>
		public const int RunStateNotStartet = 0;
		public const int RunStateCreate = 1;
		public const int RunStateInit = 2;
		public const int RunStateShow = 3;
		
		/** Manual next */
		public bool mManualNext;
		
		/** Exception, die in init() auftreten kann. */ 
		public Exception mErr;
		
		/** mRunState */
		public int mRunState;
		
		/** executorId */
		public int mExecutorId;
		
		
		/// <summary>
		/// Executor id 0 is kept until shouldExecute() stores the id of the executor that actually
		/// runs the task.
		/// </summary>
		private void initMembers()
		{
			mExecutorId = 0;
		}
		
		/** Constructor */
		public UITask() 
		{
			initMembers();
		}
		
		/** Constructor */
		public UITask(bool manualNext) 
		{
			initMembers();
			mManualNext = manualNext;
		}
		
		/**
		 * Wenn mManualNext gesetzt ist, kann mit dieser Funktion init oder show
		 * manuell ausgeführt werden.
		 */
		public virtual void manualNext()
		{
			// Used only with mManualNext: it resumes the step that run() held back, init via the
			// executor and show via the GUI thread.
			switch (mRunState)
			{
				case RunStateNotStartet:
					return;
				case RunStateCreate:
					Executor.exec(this, mExecutorId);
					return;
				case RunStateInit:
					GuiMaster.callSerially(this);
					return;
				case RunStateShow:
					return;
			}
		}
		
		
		/** Called by the executor to directly execute this task or to delegate task execution.
		 * @return true if task has been executed false otherwise.
		 */
		public virtual bool shouldExecute(int executorId)
		{
			mExecutorId = executorId;
			run();
			return true;
		}
		
		/**
		 * Wird vor dem Aufruf von init ausgeführt, dort sollte durchgeführt
		 * werden, womit keine Fehler erzeugt werden.
		 */
		public virtual void create()
		{
		}
		
		/**
		 * Alle Aktionen ausführen, mit denen Fehler möglich sind und die nicht
		 * im eigenen Thread ausgeführt werden können.
		 * Z.b. Aktualisieren von GUI Elementen (GB Feldern).
		 * Die Funktion init() wird in einen eigenen Thread ausgeführt.
		 * Treten dabei Fehler auf, dann wird show aufgerufen und der
		 * Fehler Meldung als GUI ausgegeben werden.
		 */
		public virtual void init()
		{
		}
		
		/**
		 * Alle Commandos ausführen, die zur Anzeige notwendig sind.
		 */
		public virtual void show()
		{
		}
		
		/** Reset */
		public virtual void reset()
		{
			mRunState = RunStateNotStartet;
			mErr = null;
		}
		
		/**
		 * Run.
		 */
		public virtual void run()
		{
			// The state is increased before the switch, so the first run() call executes create()
			// and the third executes show().
			mRunState++;
			switch (mRunState)
			{
				/* create() */
				case RunStateCreate:
					create();
					return;
				
				/* init() */
				case RunStateInit:
					try
					{
						// Errors in init() are stored rather than thrown so that show() still runs
						// on the GUI thread and can report mErr.
						init();
					}
					catch (Exception err)
					{
						mErr = err;
					}
					// In manual mode the task waits here for manualNext(), unless init failed, in
					// which case show() is queued at once so the error is shown.
					if (!mManualNext || mErr != null)
						GuiMaster.callSerially(this);
					return;
				
				/* show() */
				case RunStateShow:
					try
					{
						show();
						// Reset only after a successful show(); if show() throws, the state stays
						// at RunStateShow.
						reset();
					}
					catch (Exception err)
					{
						Log.logError("Aktion fehlgeschlagen!", err);
					}
					return;
			}
		}
		
		public static bool ManualNext = true;
	}
}
