/*
 * Lets the user compose a color from four popup percent choices for red, green, blue and alpha,
 * plus a name, and shows the result in a ColorItem. itemStateChanged keeps the two sides in step:
 * popup changes are scaled to 0–255 and composed into a new shown color, and a change of the shown
 * color is mapped back to the nearest popup entries through setColor. Save hides the form, then
 * hands the composed color to the subclass's onColorComposed; Back only hides. showDisplayable
 * records the screen that hide returns to.
 */
using System;

using javax.microedition.lcdui;
using pelvabex.lang;
using pelvabex.gui;
using pelvabex.util;

namespace pelvabex.color
{
	public abstract class ColorComposeView : Form, CommandListener, ItemStateListener
	{
		public Displayable mPreviousDisplayable = null;	// Where to go back
		public ColorItem mCurrentColor;			// changed by ChoiceGroups
		public TextField mColorName;			// name of the color

		public ChoiceGroup mRed;		// [0,100] percent
		public ChoiceGroup mGreen;
		public ChoiceGroup mBlue;
		public ChoiceGroup mAlpha;
		
		/// <summary>
		/// Re-entry guard: setting the popups or the shown color inside itemStateChanged can raise
		/// further change events, which must not feed back into the other branch.
		/// </summary>
		public bool mInStateChanged = false;
		
		public static Command CmdSave = new Command(StringTable.mSave, Command.OK, 1);
		
		public ColorComposeView() : base(StringTable.mColorComposeTitle)
		{

			addCommand(GuiMaster.BACK_CMD);
			addCommand(CmdSave);
			setCommandListener(this);

			// Set up RGB
			setItemStateListener(this);
			
			// Eleven entries "0", "10", … "100", shared by all four popups.
			String[] strCOLORS10 = new String[11];
			for(int i = 0; i < strCOLORS10.Length; i++)
			{
				strCOLORS10[i] = (i*10)+"";
			}
			
			mRed = new ChoiceGroup(StringTable.mColorRed, ChoiceGroup.POPUP, strCOLORS10, null);	// Red
			mGreen = new ChoiceGroup(StringTable.mColorGreen, ChoiceGroup.POPUP, strCOLORS10, null);	// Green
			mBlue = new ChoiceGroup(StringTable.mColorBlue, ChoiceGroup.POPUP, strCOLORS10, null);	// Blue
			mAlpha = new ChoiceGroup("%", ChoiceGroup.POPUP, strCOLORS10, null);	// Alpha

			onyx.microedition.lcdui.HorizontalGrouper hg = onyx.microedition.lcdui.HorizontalGrouper.create(new Item[] { mRed, mGreen, mBlue, mAlpha });
			hg.appendToForm(this);

			// Show current color
			mCurrentColor = new ColorItem(StringTable.mColorCurrent, null);
			append(mCurrentColor);

			// Color name
			mColorName = new TextField(StringTable.mColorName, "", 50, TextField.ANY);
			append( mColorName);

			// Runs the mCurrentColor branch once so the popups start out matching the initial
			// shown color.
			itemStateChanged( mCurrentColor );
		}
		
		public virtual void showDisplayable()
		{
			mPreviousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
			GuiMaster.getDefaultDisplay().setCurrent(this);
		}
		public override void hide()
		{
			GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
		}
		
		public virtual void commandAction(Command c, Displayable disp)
		{
			if(c == GuiMaster.BACK_CMD)
			{
				hide();
				return ;
			}
			if(c == CmdSave)
			{
				// Hiding first means a displayable that onColorComposed sets current is not
				// replaced afterwards by hide.
				hide();
				onColorComposed( mCurrentColor.getColor() );
			}
		}
		public abstract void onColorComposed(ColorEntry color);

		/**
		 * Keeps the choice groups and the shown color in step.
		 */
		public virtual void itemStateChanged(Item item)
		{
			if(mInStateChanged)
				return;
				
			try
			{
				mInStateChanged = true;
				// Show current color: If color specified, do it
				if(item == mCurrentColor)
				{
					ColorEntry ce = mCurrentColor.getColor();
					mCurrentColor.setColor( new ColorEntry(ce.mColorValue, ce.mColorName) );
					
					setColor(mRed, ce.getRed());
					setColor(mGreen, ce.getGreen());
					setColor(mBlue, ce.getBlue());
					setColor(mAlpha, ce.getAlpha());
				}
				// Color components or name change
				else
				{
					String colorName = mColorName.getString();
					if(colorName == null || colorName.Length == 0)
						colorName = StringTable.mColorNewName;

					// Integer scaling from percent to 0–255, e.g. selecting "50" gives 50*255/100
					// = 127.
					int red = java.lang.IntegerJava.parseInt( mRed.getString(mRed.getSelectedIndex()) ) * 255 / 100;
					int green = java.lang.IntegerJava.parseInt( mGreen.getString(mGreen.getSelectedIndex()) ) * 255 / 100;
					int blue = java.lang.IntegerJava.parseInt( mBlue.getString(mBlue.getSelectedIndex()) ) * 255 / 100;
					int alpha = java.lang.IntegerJava.parseInt( mBlue.getString(mAlpha.getSelectedIndex()) ) * 255 / 100;
				
					int c = ColorEntry.composeColor(red, green, blue, alpha);
					
					mCurrentColor.setColor( new ColorEntry( c, colorName));
				}
			}
			catch(Exception ex)
			{
				Log.logError("#ColorChanged", ex);
			}
			finally
			{
				// Cleared in finally so a parse or compose exception does not leave every later
				// change ignored.
				mInStateChanged = false;
			}
		}
		
		/**
		 * Selects the entry closest to the given color component.
		 */
		public static void setColor(ChoiceGroup item, int colorE)
		{
			// Inverse of the scaling in itemStateChanged, e.g. 127*100/255 = 49; entry "50"
			// differs by 1 and "40" by 9, so index 5 is chosen.
			int colorPerCent = colorE * 100 / 255;	 // The colorChooser deals with [0, 100]
			
			// Select a color close to 'colorPerCent'
			int idim = item.size();
			// Larger than any difference in the 0–100 range; if the group is empty the index stays
			// -1 and no entry is selected.
			int iminDiff = 9999;
			int iminDiffIdx = -1;
			for(int i = 0; i < idim; i++)
			{
				int colorThis = java.lang.IntegerJava.parseInt( item.getString(i) );
				
				int diff = colorPerCent - colorThis;
				if(diff < 0)
					diff = -1 * diff;
				// Strict comparison keeps the earlier of two equally close entries, e.g. 45
				// selects "40" rather than "50".
				if(diff < iminDiff) {
					iminDiffIdx = i;
					iminDiff = diff;
				}
			}
			if(iminDiffIdx >= 0)
				item.setSelectedIndex(iminDiffIdx, true);
		}
	}
}
