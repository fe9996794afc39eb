using pelvabex.gui;

namespace pelvabex.gui
{
	/// <summary>
	/// Paintable surface contract: animation control, optionally bound to an ICanvasLayer, and
	/// repaint variants including animation and serial repaints. It also reports shown, view and
	/// background flags, gives the screen size and has a paint callback.
	/// </summary>
	public interface Paintable
	{
		void setAnimation(object a);
		void setAnimation(object a, ICanvasLayer l);
		object getCurrentAnimation();
		bool isAnimationRunning();
		void stopAnimation();
		void repaint(int x, int y, int width, int height);
		void repaint();
		void repaintAnim();
		void repaintSerially();
		void serviceRepaints();
		bool isShown();
		bool isView();
		bool hasBg();
		int getScreenWidth();
		int getScreenHeight();
		void onPaint(javax.microedition.lcdui.Graphics g);
	}
}
