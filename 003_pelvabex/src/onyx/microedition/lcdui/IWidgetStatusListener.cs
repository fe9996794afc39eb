/*
 * Callback interface that receives a widget count from the display's widget system.
 */
namespace onyx.microedition.lcdui
{
	public interface IWidgetStatusListener
	{
		void onWidgetStatus(int widgetCount);
	}
}
