/*
 * Shows a chosen color as a button's background. onClick opens a selection view, and that view's
 * callback passes the pick back through setColor, which stores the entry and recolors the button
 * with applyColor.
 */
using h = pelvabex.gui.GuiMaster;
using onyx.microedition.lcdui;
using java.lang;

namespace pelvabex.color {

	///	button showing a color, opens a color selection on click
	public partial class ColorItem : SimpleButton, javax.microedition.lcdui.ItemCommandListener
	{
		
		public ColorEntry mSelectedColor;
		
		public ColorItem(string label, ColorEntry color) : base(label, "")
		{
			// A null color falls back to ColorManager.Default before setColor reads its value.
			if (color == null) color = ColorManager.Default;
			setColor(color);
		}
		
		override public void onClick()
		{
			ColorItem ci = this;
			ColorSelectionView csv = 
				new ColorSelectionView__1(ci);
			csv.showDisplayable();
		}

	


		public virtual ColorEntry getColor()
		{
			return mSelectedColor;
		}

		public virtual void setColor(ColorEntry color)
		{
			mSelectedColor = color;
			applyColor(this, color.mColorValue);
		}


		public static void applyColor(javax.microedition.lcdui.Item item, int color)
		{
			IItemEx item_ex = ItemExHelper.toItemEx(item);
			if (item_ex != null)
			{
				int r = (color >> 16) & 0xFF;
				int g = (color >> 8) & 0xFF;
				int b = color & 0xFF;
				int rgb = (r + g + b);
				// Text turns black only for very light colors. White gives a sum of 765 and
				// antirgb 0, so the text is black; mid gray 0x808080 gives 384 and antirgb 381, so
				// the text is white.
				int antirgb = 255 + 255 + 255 - rgb;
				item_ex.setItemBackgroundColor(color);
				item_ex.setItemTextColor(antirgb < 50 ? unchecked((int)0xFF000000) : unchecked((int)0xFFFFFFFF));
			}
		}


		public class ColorSelectionView__1 : ColorSelectionView
		{
			private ColorItem outerInstance;
			public ColorSelectionView__1(ColorItem outerInstance)
			{
				this.outerInstance = outerInstance;
			}
			public override void onColorSelected(ColorEntry color)
			{
				outerInstance.setColor(color);
			}
		}

	}
}
