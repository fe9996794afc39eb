/*
 * Declares the overlay-reader and style interfaces for KML input, but the constructor always
 * throws, so no instance is ever produced; style lookups return null or false, readNext throws and
 * close does nothing.
 */
using System;
using pelvabex.location;
using pelvabex.map.overlay.style;

namespace pelvabex.map.overlay.importexport
{
	public class KmlLoader : java.lang.ObjectJava, IOverlayReader, IDrawingStyleDefinitions
	{
		public KmlLoader(IDrawingStyleDefinitions styles, string fileName, ICoordinateConverter coordinateConverter)
		{
			throw new Exception("Not implemented!");
		}

		//
		// ### IOverlayReader impl
		//

		public virtual IDrawingStyle getStyleByName(string styleName)
		{
			return null;
		}

		public virtual bool modifyLineStyle(LineStyle lineStyle)
		{
			return false;
		}

		public virtual bool modifyFillStyle(FillStyle fillStyle)
		{
			return false;
		}

		public virtual AOverlay readNext()
		{
			throw new Exception("Not implemented!");
		}

		public virtual void close()
		{
		}
	}
}
