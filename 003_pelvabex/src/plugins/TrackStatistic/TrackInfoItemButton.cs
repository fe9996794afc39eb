/*
 * Draws the item as a blue button showing only the centred value, and calls buttonClicked when a
 * release lands inside the item. Pressing it shrinks the button.
 */
using javax.microedition.lcdui;
using pelvabex.gui;

namespace pelvabex.plugins.TrackStatistic
{
	public abstract class TrackInfoItemButton:TrackInfoItem
	{
		public abstract void  buttonClicked();

		public override void  ItemClicked(int x, int y)
		{
			buttonClicked();
		}

		public override void  draw(int x, int y, Graphics g)
		{
			// Insets: 3 pixels left and right when idle, 6 and 3 vertically when pressed. A
			// 100-wide item draws 94 wide, or 88 when pressed.
			int n = 3, p = 0;
			if (mStatePressed == true)
			{
				n = 6;
				p = 3;
			}
			x = mX + x;
			y = mY + y;

			g.setFont(mValueFont);
			BlueButton.drawBlueButtonBackground(g, x + n, y + p, mWidth - 2 * n, mHeight - p * 2);
			int FG_COLOR = 0xFFFFFF;

			g.setColor(FG_COLOR);
			g.drawString(mValue, x + mWidth / 2, y + BORDER, Graphics.TOP | Graphics.HCENTER);
		}
	}
}
