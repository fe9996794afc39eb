/*
 * Declares display extensions that manage widgets: adding, removing and showing them and their
 * buttons, reporting to a status listener, and querying rotation.
 */
namespace onyx.microedition.lcdui
{
	public interface IDisplayEx
	{
		void addWidget(IWidget widget, bool setCurPos);
		void removeWidget(IWidget widget);
		void showWidgets(int show);
		void showWidgetButtons(bool show);
		void showWidgetButtons3DModus(bool active);
		void setWidgetStatusListener(IWidgetStatusListener listener);
		bool hasVisibleWidgets();
		bool isDisplayRotated();
		bool isCurrentWidget(IWidget widget);
		void notifyWidgetSystem(object sender, object message);
	}
}
