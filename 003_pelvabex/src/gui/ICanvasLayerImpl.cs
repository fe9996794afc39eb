/*
 * Holds two shared static integers, SOFT1 and SOFT2, both negative.
 */
using java.io;
using javax.microedition.lcdui;
using Display = onyx.microedition.lcdui.Display;
using java.lang;

namespace pelvabex.gui
{
	public class ICanvasLayerImpl
	{
		public static int SOFT1 = -6;
		public static int SOFT2 = -7;
	}
}
