/*
 * Lists every registered color as a button on a form and hands the picked entry to the abstract
 * onColorSelected. showDisplayable records the screen being replaced so hide can return to it.
 * User-defined colors carry a delete command that unregisters the color and rebuilds the list. The
 * new-color command opens a compose view whose result is registered before the list is rebuilt.
 */
using java.lang;
using h = pelvabex.gui.GuiMaster;
using Resources = pelvabex.util.Resources;
using onyx.microedition.lcdui;
using javax.microedition.lcdui;
using ItemCommandListener = javax.microedition.lcdui.ItemCommandListener;
using Item = javax.microedition.lcdui.Item;

namespace pelvabex.color {

	///	widget for listing colors
	public abstract class ColorSelectionView : javax.microedition.lcdui.Form, javax.microedition.lcdui.CommandListener
	{
		
		public static Command CmdSelect = new Command("#1", Command.OK, 1);
		public static Command CmdNewColor = new Command(pelvabex.lang.StringTable.mColorNewName, Command.OK, 1);
		public static ItemButtonCommand CmdDeleteColor = new ItemButtonCommand("x",Command.ITEM,99);
		
		public javax.microedition.lcdui.Displayable mPreviousDisplayable = null;


		public abstract void onColorSelected(ColorEntry color);


		public ColorSelectionView() : base(pelvabex.lang.StringTable.mColorSelectionTitle)
		{
			this.addCommand(pelvabex.gui.GuiMaster.BACK_CMD);
			this.addCommand(CmdNewColor);
			this.setCommandListener((CommandListener)this);
			fill();
		}

		public virtual void showDisplayable()
		{
			// Saved so hide can bring back the screen shown before this form.
			mPreviousDisplayable = pelvabex.gui.GuiMaster.getDefaultDisplay().getCurrent();
			pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent((javax.microedition.lcdui.Displayable)this);
		}


		public override void hide()
		{
			pelvabex.gui.GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
		}


		public virtual void fill()
		{
			// Clearing first lets fill run again after a color is added or deleted without
			// duplicating buttons.
			this.deleteAll();
			ColorEntry[] colors = ColorManager.getInstance().getColors();
			// Walks the array backwards, so the last entry returned by getColors is shown first.
			for(int i=colors.Length-1; i>=0; i--)
			{
				this.append(createColorItem(colors[i]));
			}
		}

		public virtual ButtonItem createColorItem(ColorEntry colorEntry)
		{
			ColorSelectionView csv = this;
			ButtonItem cmdItem = 
				new ButtonItem__1(colorEntry.mColorName, colorEntry, csv);
			ColorItem.applyColor(cmdItem, colorEntry.mColorValue);
			// Only user-defined colors get the delete command, so built-in entries cannot be
			// removed from this list.
			if( colorEntry.mUserDefined )
			{
				cmdItem.addCommand(CmdDeleteColor);
			}
			return cmdItem;
		}


		public virtual void commandAction(Command c, javax.microedition.lcdui.Displayable disp)
		{
			ColorSelectionView csv = this;
			if( c == h.BACK_CMD )
			{
				hide();
				return;
			}
			if( c == CmdNewColor )
			{
				ColorComposeView ccv = 
					new ColorSelectionView.ColorComposeView__1(csv);
				ccv.showDisplayable();
			}
		}
		
		
		public class ButtonItem__1 : ButtonItem
		{
			private ColorEntry colorEntry;
			private ColorSelectionView outerInstance;
			public ButtonItem__1(string p0,ColorEntry colorEntry, ColorSelectionView outerInstance):base(p0)
			{
				this.colorEntry = colorEntry;
				this.outerInstance = outerInstance;
			}
			public ButtonItem__1(string p0,string p1, ColorEntry colorEntry, ColorSelectionView outerInstance):base(p0,p1)
			{
				this.colorEntry = colorEntry;
				this.outerInstance = outerInstance;
			}
			public override void commandAction(Command c, Item item)
			{
				// Delete removes the entry and rebuilds the list while the form stays open; any
				// other command counts as choosing this color.
				if( c == CmdDeleteColor )
				{
					ColorManager.getInstance().unregisterColor(colorEntry);
					outerInstance.fill();
					return;
				}
				// Hiding first makes the previous screen current again before onColorSelected
				// runs.
				outerInstance.hide();
				outerInstance.onColorSelected(colorEntry);
			}
		}
		
		
		
		public class ColorComposeView__1 : ColorComposeView
		{
			private ColorSelectionView outerInstance;
			public ColorComposeView__1(ColorSelectionView outerInstance)
			{
				this.outerInstance = outerInstance;
			}
			public override void onColorComposed(ColorEntry color)
			{
				// The composed color is registered before fill, so the rebuilt list already
				// contains it.
				ColorManager.getInstance().registerColor(color);
				outerInstance.fill();
			}
		}
		
	}
}
