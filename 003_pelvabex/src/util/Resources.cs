namespace pelvabex.util
{
	/// <summary>
	/// Resource access of the program; color/ColorSelectionView.cs names it, no member is read
	/// (the images come through Icons).
	/// </summary>
	public class Resources : java.lang.ObjectJava
	{
	}
}
