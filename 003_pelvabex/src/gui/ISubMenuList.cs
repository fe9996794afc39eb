/*
 * Submenu contract linked to a menu bar pane. A submenu is shown relative to a previous submenu
 * and bar positions, drawn at a point, and handles keys and pointers. It offers auto sizing, a
 * maximum width query, a border and a maximum height.
 */
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface ISubMenuList
	{
		void setMenuBar(IMenuBarPane bar);
		int getWidth();
		int getHeight();
		void showMenu(ISubMenuList previous, int yposbar, int xpos1, int xpos2);
		void hideMenu();
		void draw(int x, int y, javax.microedition.lcdui.Graphics g);
		void release();
		bool shouldHideMenu();
		int keyAction(int key);
		bool pointerPressed(int x, int y);
		bool pointerReleased(int x, int y);
		bool pointerDragged(int x, int y);
		bool hasFont();
		void doItemAutoSize();
		int getMaximalRequiredWidth();
		void setBorder(int offset);
		void setMaxHeight(int height);
	}
}
