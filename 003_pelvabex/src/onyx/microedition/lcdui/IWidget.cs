namespace onyx.microedition.lcdui
{
	/// <summary>
	/// A widget shown over the current screen; getVisibleMode tells how it shows.
	/// </summary>
	public interface IWidget
	{
		int getVisibleMode();
	}
}
