/*
 * Layer contract built on ILayerPos. It combines visibility and top checks, show and hide, and key
 * and gesture input. It adds single- and two-point pointer events with X and Y speed, painting,
 * capability queries and key mapping. It also has size and offset, repaint scheduling, full-screen
 * mode, animation control and hit testing. Every input handler returns a bool, unlike Component,
 * whose two-point handlers return void. getNativeLayer hands out the underlying layer as an
 * untyped object.
 */
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface ICanvasLayer : onyx.microedition.lcdui.ILayerPos
	{
		bool isVisible();
		bool isTop();
		void showDisplayable();
		void hideDisplayable();
		bool keyPressed(int k);
		bool keyRepeated(int k);
		bool keyReleased(int k);
		bool pointerGesture(int gesture);
		bool pointerPressed(int x, int y);
		bool pointerReleased(int x, int y);
		bool pointerDragged(int x, int y);
		bool pointerPressed(int x1, int y1, int x2, int y2);
		bool pointerReleased(int x1, int y1, int x2, int y2);
		bool pointerDragged(int x1, int y1, int x2, int y2);
		float pointerXSpeed();
		float pointerYSpeed();
		void paint(javax.microedition.lcdui.Graphics g);
		bool hasPointerEvents();
		bool hasPointerMotionEvents();
		bool hasRepeatEvents();
		int getKeyCode(int gameAction);
		string getKeyName(int keyCode);
		int getGameAction(int keyCode);
		void initSize();
		bool isNewScreenSize();
		int getHeight();
		int getWidth();
		int getOffset();
		void setOffset(int offset);
		void repaint(int x, int y, int width, int height);
		void repaint();
		void repaintSerially();
		void serviceRepaints();
		void setFullScreenMode(bool mode);
		bool isAnimationRunning();
		void setAnimation(object a);
		object getAnimation();
		void startAnimation();
		void stopAnimation();
		object getNativeLayer();
		bool contains(int x, int y);
	}
}
