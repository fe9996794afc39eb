/*
 * Adds a command that lets the user type a destination coordinate. init creates the single
 * instance mInst and registers the command. Executing the command opens a coordinate dialog after
 * remembering the screen it replaces. The dialog returns to that screen on back or on an accepted
 * coordinate, which it then sets as the track's destination.
 */
using System;
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.gui;
using pelvabex.util;
using javax.microedition.lcdui;

namespace pelvabex.plugins.StartNavigation
{
	public class StartNavigation : java.lang.ObjectJava
	{
		public static IApplication mApp;
		public static StartNavigation mInst;
		/// <summary>
		/// Saved right before the dialog is shown so both dialog commands can restore it.
		/// </summary>
		public Displayable mPreviousDisplayable;

		public static String getPluginName(){
			return "Start-Navigation";
		}
		
		public static void init(IApplication app){
			mApp = app;
			mInst = new StartNavigation();
			
			mApp.getAppCommandManager().registerAppCommand( new AppCommandMyClass(HelpInfo.HelpStartNavigation, AppCommandVisibility.BottomRight));
		}
		
		public static void uninit(IApplication app)
		{
			mApp = null;
			mInst = null;
		}
		
		public virtual void setDestinationPointGui()
		{
			try {
				CoordinateDialog locationView = new CoordinateDialogMyClass ("Zielpunkt", null, this);
				mPreviousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
				locationView.showDisplayable();
			} catch (Exception e) {
				Log.logError("#StartNavigation.onMenuItemSelected() failed!", e);
			}
		}
		
		public override string ToString ()
		{
			return getPluginName();
		}
		
		public class AppCommandMyClass : AppCommand {

			public AppCommandMyClass (HelpInfo helpInfo, AppCommandVisibility visibility) : base (helpInfo, visibility)
			{
			}
			
			/// <summary>
			/// Goes through the static mInst, so it depends on init having run first.
			/// </summary>
			public override Object execute(IAppCommand cmd) 
			{
				mInst.setDestinationPointGui();
				return null;
			}
		}
		
		public class CoordinateDialogMyClass : CoordinateDialog{

			private StartNavigation mOwner;

			public 	CoordinateDialogMyClass (String title, Coordinate coordinate, StartNavigation owner) : base (title, coordinate)
			{
				mOwner = owner;
			}
			
			public CoordinateDialogMyClass (String title, Coordinate coordinate, int type, StartNavigation owner) : base (title, coordinate, type)
			{
				mOwner = owner;
			}
			
			public override void commandAction(Command cmd, Displayable disp)
			{
				// Command: zurück
				if( cmd == CMD_BACK)
				{
					GuiMaster.getDefaultDisplay().setCurrent(mOwner.mPreviousDisplayable);
				}
				// Command: OK
				else if(cmd == CMD_OK)
				{
					// When the entered value is not accepted, the method returns and the dialog
					// stays open; it also stays open if getCoordinate yields null.
					if(!onValueEnteredInt())
						return;
						
					Coordinate coord = getCoordinate();
					if(coord != null)
					{
						// The previous screen is restored before the destination is set on the
						// track.
						GuiMaster.getDefaultDisplay().setCurrent(mOwner.mPreviousDisplayable);
						mApp.getTrack().setLocationAsDestination(coord, OpenTrackReason.ByUserDirectly);
					}
				}
			}
		}
	}
}
