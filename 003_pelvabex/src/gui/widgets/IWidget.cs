namespace pelvabex.gui.widgets
{
	/// <summary>
	/// A widget as the display extensions (onyx/microedition/lcdui IDisplayEx, IDisplayableEx)
	/// name it through their alias.
	/// </summary>
	public interface IWidget
	{
	}
}
