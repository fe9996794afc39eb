/*
 * Menu bar entry contract: an id, enabled, alignment and separator flags, position and click
 * region setup, hit testing, size, a tag, pointer handling and text. Drawing takes the selection
 * state, two graphics objects and offsets.
 */
using pelvabex.gui;

namespace pelvabex.gui
{
	public interface IMenuBarItem
	{
		int getId();
		bool isEnabled();
		bool isRightAligned();
		bool isSeparator();
		void setItemPos(int x, int y);
		void initClickRegion(int topLeftX, int topLeftY, int bottomRightX, int bottomRightY);
		bool contains(int x, int y);
		int getWidth();
		int getHeight();
		object getTag();
		void onPointerPressed(int x, int y);
		bool onPointerReleased(int x, int y);
		void draw(bool selected, javax.microedition.lcdui.Graphics g, onyx.microedition.lcdui.IGraphicsEx a, int dx, int dy);
		string getTxt();
	}
}
