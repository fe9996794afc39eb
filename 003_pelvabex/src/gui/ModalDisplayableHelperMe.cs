/*
 * Shows one LCDUI screen as a modal dialog on the default display and reports which command closed
 * it. show remembers the screen to return to and hide restores it. processCommand records the
 * chosen command, hides the screen when mAutoHide is set, and wakes every thread waiting on this
 * object. showModal shows the screen, blocks in wait until such a wake-up, and then maps the
 * recorded command to an id, first through the widget's own mapping and otherwise through
 * myCommandMe's. The optional inner listener routes each command on the widget to processCommand.
 */
using System;
using java.lang;
using java.io;
using javax.microedition.lcdui;

using pelvabex;
using pelvabex.gui;
using pelvabex.util;
using pelvabex.lang;

namespace pelvabex.gui
{
	public class ModalDisplayableHelperMe : ObjectJava, IModalDisplayable
	{
		public Displayable mWidget = null;
		public Command mExecutedCommand = null;
		/// <summary>
		/// The screen that hide restores. It is cleared once it has been restored.
		/// </summary>
		public Displayable mPrev = null;
		
		/// <summary>
		/// When false, processCommand only records the command and notifies, and the screen stays
		/// shown until the caller hides it.
		/// </summary>
		public bool mAutoHide = true;

		void initMembers()
		{
			mWidget = null;
			mExecutedCommand = null;
			mPrev = null;
	
			mAutoHide =true;	 
		}
	
		// Konstruktoren 
		public ModalDisplayableHelperMe(Displayable widget, bool use_default_command_listener)
		{
			initMembers();
			mWidget = widget;
			
			// With false, the caller's own listener must forward commands to processCommand, or no
			// command is recorded.
			if ( use_default_command_listener )
			{
				mWidget.setCommandListener(new myCommandListener(this));
			}
		}

		public virtual void setAutoHide(bool f)
		{
			mAutoHide = f;
		}

		public virtual void showDisplayable()
		{
			show(null);
		}
		
		/// <summary>
		/// Unlike show, leaves mPrev and mExecutedCommand unchanged.
		/// </summary>
		public virtual void showDirect()
		{
			DisplayWrapper display = GuiMaster.getDefaultDisplay();
			display.setCurrent(mWidget);
		}
		
		public virtual void show(Displayable previous)
		{
			// Cleared so that a command read after this call comes from this showing only.
			mExecutedCommand = null;
		
			DisplayWrapper display = GuiMaster.getDefaultDisplay();
			if (display == null)
			{
				throw new java.lang.RuntimeException (StringTable.mError_0043);
			}
		
			// With no previous screen given, the current screen is remembered, unless it is
			// already this widget. This way, showing the dialog twice does not make hide return to
			// the dialog itself.
			if (display.getCurrent () != mWidget && previous == null)
			{
				// Falls der Anwender vergisst ein previous zu setzen nehme den letzten anzeigen.
		   	    mPrev = display.getCurrent ();
			}
			
			if (previous != null)
			{
				mPrev = previous;
			}

			display.setCurrent(mWidget);
			// A mismatch here is only logged.
			if (display.getCurrent() != mWidget)
			{
				Log.logErrorNoUi("display.getCurrent()!=mWidget");
			}
		}
		
		public virtual void hide()
		{
			DisplayWrapper display = GuiMaster.getDefaultDisplay();
			if (display == null)
			{
				throw new java.lang.RuntimeException (StringTable.mError_0044);
			}
			// Hiding a screen that is not current does nothing and notifies no waiter.
			if (display.getCurrent() != mWidget)
			{
				return;
			}
			
			display.setCurrent(mPrev);
			mPrev = null;
		
			// Wakes a blocked showModal even when the dialog is closed by hide and not by a
			// command; mExecutedCommand then stays null.
			lock (this)
			{
				notifyAll();
			}
		}
		
		public virtual bool isShown()
		{
			return GuiMaster.getDefaultDisplay().getCurrent() == mWidget;
		}
		
		/// <summary>
		/// The widget's own mapping is tried first when the widget implements IModalDisplayable. A
		/// negative result, for example -1, falls back to myCommandMe.convertCommand2Id(cmd).
		/// </summary>
		public virtual int convertCommand2Id(Command cmd)
		{
		
			int id = -1;
			if (mWidget is IModalDisplayable)
			{
				id = ((IModalDisplayable)mWidget).convertCommand2Id(cmd);
			}
			
			if (id < 0)
			{
				id = myCommandMe.convertCommand2Id(cmd);
			}
			return id;
		}
		
		public virtual int showModal()
		{
			// The lock is held from showing to waiting, so a command chosen in between waits for
			// it and its notifyAll is not lost.
			lock (this)
			{
				showDisplayable();
			
				try
				{
					wait();
				}
				catch(System.Exception)
				{
					// Any exception from wait ends the dialog with no command.
					mExecutedCommand = null;
				}
			}
			
			return convertCommand2Id(mExecutedCommand);
		}


		public virtual Command getLastExecutedCommand()
		{
			return mExecutedCommand;
		}



		public virtual int getLastExecutedCommandId()
		{
			return convertCommand2Id(getLastExecutedCommand());
		}
		
		public virtual void processCommand(Command c)
		{
			// Stored before hide runs, so a thread woken by hide's notifyAll already sees the
			// command.
			mExecutedCommand = c;

			if (mAutoHide)
			{
				hide();
			}
			
			// Notifies again because hide does not notify when auto-hide is off or when the widget
			// was not current.
			lock (this)
			{
				notifyAll();
			}
		}
		
		
		public class myCommandListener : ObjectJava, CommandListener
		{
			public ModalDisplayableHelperMe This;
			
			
			void initMembers()
			{
				This = null;
			}
				
			// Konstruktoren 
			public myCommandListener(ModalDisplayableHelperMe mythis)
			{
				initMembers();
				This = mythis;
			}
			
			public virtual void commandAction(Command c, Displayable d)
			{
				This.processCommand(c);
			}
		}
	}
}
