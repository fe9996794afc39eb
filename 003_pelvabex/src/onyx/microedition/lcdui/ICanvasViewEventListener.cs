/*
 * Receives painting, key, gesture and pointer events for an ICanvasView. Only the single-point
 * pointer handlers return a bool; the key, gesture and two-point handlers return nothing.
 */
using javax.microedition.lcdui;

namespace onyx.microedition.lcdui
{
	public interface ICanvasViewEventListener
	{
		void paint(Graphics g);
		void keyPressed(int k);
		void keyRepeated(int k);
		void keyReleased(int k);
		void pointerGesture(int gesture);
		bool pointerPressed(int x, int y);
		bool pointerReleased(int x, int y);
		bool pointerDragged(int x, int y);
		void pointerPressed(int x1, int y1, int x2, int y2);
		void pointerReleased(int x1, int y1, int x2, int y2);
		void pointerDragged(int x1, int y1, int x2, int y2);
	}
}
