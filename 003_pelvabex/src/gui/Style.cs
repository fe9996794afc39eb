/*
 * Holds a font that can be set and read.
 */
using pelvabex.gui;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	public interface Style
	{
		void setFont(Font f);
		Font getFont();
	}
}
