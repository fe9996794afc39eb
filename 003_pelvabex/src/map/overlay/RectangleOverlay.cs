/*
 * Rectangular overlay area that adds a width and a height to AArea.
 */
namespace pelvabex.map.overlay
{
	public class RectangleOverlay:AArea
	{
		public int mWidth;
		public int mHeight;
	}
}
