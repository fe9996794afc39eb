namespace onyx.microedition.lcdui
{
	/// <summary>
	/// A form that can be shown in another visualisation mode (e.g. as a widget).
	/// </summary>
	public interface IFormEx
	{
		void setVisualisationMode(VisualisationMode mode);
	}
}
