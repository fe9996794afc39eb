/*
 * Contract for the main GUI surface. It covers setting the map layer, info pane text per slot with
 * an optional single flag, info pane location, the satellite toggle, an options menu with a
 * parameterised action, zoom index and scale. It also covers repainting, closing 3D and showing a
 * blocked-map window for content ids.
 */
using pelvabex.apps.common;
using pelvabex.location;
using pelvabex.license;
using pelvabex.map;
using pelvabex.util;

namespace pelvabex.apps.common
{
	public interface IGui
	{
		void setMap(IMapLayer map, bool intern);
		void disableMenu();
		string[] getInfoPaneText(int slot_nr);
		void setInfoPaneText(string txt, int slot_nr);
		void setInfoPaneText(string txt, int slot_nr, bool single);
		void setInfoPaneLocation(Coordinate point);
		void setSatelliteEnabled(bool en);
		void setOptionsMenu(bool en, string title, RunnableWithParams action);
		void disableHttpStandardProgresssListener(bool f);
		void setMenuZoomIdx(int idx);
		void setScale(float scale);
		bool isSatelliteEnabled();
		void repaint();
		bool close3D();
		void displayMapBlockedWindow(ContentId[] contentIds, string info, bool f);
	}
}
