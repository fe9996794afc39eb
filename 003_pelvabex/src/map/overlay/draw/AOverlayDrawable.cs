/*
 * Base for overlays that draw themselves onto graphics at an x, y position, keeping the map
 * descriptor given at construction for subclasses and getMapDescriptor.
 */
using javax.microedition.lcdui;

namespace pelvabex.map.overlay.draw
{
	public abstract class AOverlayDrawable : java.lang.ObjectJava, IDrawableOverlay
	{
		public AOverlayDrawable(IMapDescriptor pixelSpaceConverter)
		{
			mMapDescriptor = pixelSpaceConverter;
		}

		/**
		 * Draw this as image
		 */
		public abstract void drawToGraphics(Graphics gr, int x, int y);

		public virtual IMapDescriptor getMapDescriptor()
		{
			return mMapDescriptor;
		}

		public IMapDescriptor mMapDescriptor;
	}
}
