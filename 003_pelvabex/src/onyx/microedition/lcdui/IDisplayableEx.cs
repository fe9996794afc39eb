/*
 * Declares screen extensions exposing an attached widget and its visualisation mode.
 */
namespace onyx.microedition.lcdui
{
	public interface IDisplayableEx
	{
		IWidget getWidget();
		void setVisualisationMode(VisualisationMode mode);
		VisualisationMode getVisualisationMode();
	}
}
