/*
 * Area overlay that adds a width and a height to what AArea holds and has no logic of its own.
 */
using java.lang;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;

using pelvabex.util;

namespace pelvabex.map.overlay
{
	/// <summary>
	/// Ellipse-Overlay (Kreis- & Eclipsen-Overlay)
	/// </summary>
	public class EllipseOverlay : AArea
	{
		public EllipseOverlay() : base()
		{
		}
		
		public int mWidth;
		public int mHeight;
	}
}
