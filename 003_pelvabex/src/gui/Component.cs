/*
 * GUI component contract: drawing into a Graphics, key actions, sizing, text, updates, single- and
 * two-point pointer events, and an enabled flag. The single-point pointer handlers return a bool,
 * while the two-point ones return nothing.
 */
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface Component
	{
		bool draw(javax.microedition.lcdui.Graphics g);
		int keyAction(int key, int key_code);
		void initSize(int width, int height);
		string getTxt();
		void update();
		bool pointerPressed(int x, int y);
		bool pointerReleased(int x, int y);
		bool pointerDragged(int x, int y);
		void pointerPressed(int x1, int y1, int x2, int y2);
		void pointerReleased(int x1, int y1, int x2, int y2);
		void pointerDragged(int x1, int y1, int x2, int y2);
		void setEnabled(bool en);
		bool isEnabled();
	}
}
