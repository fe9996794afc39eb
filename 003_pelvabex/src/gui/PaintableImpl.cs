/*
 * Holds a single public integer constant, EXE_ID, set to 1111, and nothing else.
 */
using java.lang;
using java.util;

using pelvabex.apps;
using pelvabex.apps.common;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.license;
using pelvabex.track;
using pelvabex.util;
using pelvabex.gui;
using pelvabex.apps.navBrowser;
using javax.microedition.lcdui;

namespace pelvabex.gui
{
	public class PaintableImpl
	{
		public const int EXE_ID = 1111;
	}
}
