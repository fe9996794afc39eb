/*
 * Subclasses Graphics without adding members, giving graphics adapters a shared base type.
 */
using pelvabex.gui;
using pelvabex.util;
using javax.microedition.lcdui;
using java.lang;

namespace onyx.microedition.lcdui
{
	public class GraphicsInterface : Graphics
	{
	}
}
