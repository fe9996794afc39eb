namespace pelvabex.map.overlay
{
	/// <summary>
	/// A polyline through its points, drawn with its line style.
	/// </summary>
	public class LineOverlay : AOverlay
	{
		public pelvabex.map.overlay.style.LineStyle mLineStyle;

		public LineOverlay()
		{
		}
	}
}
