/*
 * View contract with show and hide, a move-in/out animation height setter that returns a bool, an
 * event listener, shown and current checks, and repaint variants.
 */
using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	public interface ICanvasView
	{
		void showView();
		void hideView();
		bool setMoveInOutAnimation(int animationHeight);
		void setEventListener(ICanvasViewEventListener listener);
		bool isViewShown();
		bool isViewCurrent();
		void repaint(int x, int y, int width, int height);
		void repaint();
		void repaintSerially();
		void serviceRepaints();
	}
}
