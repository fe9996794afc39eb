/*
 * A form that shows live location data as label/value pairs. setLocation stores the latest
 * location in a static field shared by all instances. It then schedules run through the display's
 * callSerially, and run formats the location and updates the form. Subclasses define hide and
 * showDisplayable, and any command on the form calls hide.
 */
using System;
using javax.microedition.lcdui;
using pelvabex.location;
using pelvabex.util;
using pelvabex.gui;
using java.lang;

namespace pelvabex.gps
{
	abstract public class GpsWatchDialog:Form, CommandListener, Runnable
	{
        public static javax.microedition.lcdui.Command mExitCommand = new javax.microedition.lcdui.Command("Back", javax.microedition.lcdui.Command.BACK, 1);
		public static Command mMyCmd = new Command("Tttt", Command.BACK, 1);
		public StringItem[] mItems;
		/// <summary>
		/// Toggled by subclasses; GpsManagementDialog only forwards locations while this is true.
		/// </summary>
		public bool mEnabled = false;
		public static ILocation mLoc = null;
		
		public GpsWatchDialog():base("GPS Daten")
		{
			this.addCommand(mExitCommand);
			this.setCommandListener(this);
		}
		
		public abstract override void hide();
		
		public virtual void setEnabled(bool en)
		{
			mEnabled = en;
		}
		
		public virtual bool isEnabled()
		{
			return mEnabled;
		}
		
		public abstract void showDisplayable();
		
		
		/// <summary>
		/// Null locations are dropped, so the form keeps showing the last valid fix.
		/// </summary>
		public virtual void  setLocation(ILocation l)
		{
			if (l != null)
			{
				mLoc = l;
				GuiMaster.getDefaultDisplay().mDisplay.callSerially(this);
			}
		}
		
		/// <summary>
		/// Returns alternating label and value strings: the coordinate's own segments followed by
		/// altitude, speed, satellites and precision. Speed is multiplied by 3.6 before being
		/// labelled km.
		/// </summary>
		public static System.String[] locationToStringSegments(ILocation loc)
		{
			Coordinate c = loc.getLocation();
			System.String[] str = loc.getLocation().toStringSegments();
			System.String[] data = new System.String[] {"Höhe", "" + c.getAltitude() + "m", "Gesw.", "" + (loc.getSpeed() * 3.6f) + "km", "Sat.", "" + loc.getSatelliteCount(),
                "Präzision", "" + loc.getPrecision() + "m"};
			return StringHelper.concatArray(str, data);
		}
		
		/// <summary>
		/// Copies mLoc once so the formatting uses one location even if setLocation replaces it
		/// meanwhile. Items are rebuilt only when the pair count changes; otherwise the existing
		/// items are relabelled in place.
		/// </summary>
		public virtual void  run()
		{
			if (mLoc != null)
			{
				ILocation ll = mLoc;
				if (ll != null)
				{
					System.String[] arr = locationToStringSegments(ll);
					if (mItems == null || mItems.Length != (arr.Length / 2))
					{
						mItems = new StringItem[arr.Length / 2];
						deleteAll();
						for (int i = 0; i < mItems.Length; i++)
						{
							mItems[i] = new StringItem(arr[i * 2], arr[i * 2 + 1]);
							mItems[i].setFont(GuiMaster.FONT_ITEM_SMALL_BOLD);
							append(mItems[i]);
						}
					}
					else
					{
						for (int i = 0; i < mItems.Length; i++)
						{
							mItems[i].setLabel(arr[i * 2]);
							mItems[i].setText(arr[i * 2 + 1]);
						}
					}
				}
			}
		}
		
		
		public virtual void  commandAction(javax.microedition.lcdui.Command c, javax.microedition.lcdui.Displayable d)
		{
			hide();
		}
	}
}
