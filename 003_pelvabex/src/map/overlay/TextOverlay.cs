namespace pelvabex.map.overlay
{
	/// <summary>
	/// A label at its first point in the given colour.
	/// </summary>
	public class TextOverlay : AOverlay
	{
		public string mText;
		public int mColor;

		public TextOverlay()
		{
		}
	}
}
