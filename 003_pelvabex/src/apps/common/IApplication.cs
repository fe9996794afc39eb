using javax.microedition.midlet;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.map;

namespace pelvabex.apps.common
{
	/// <summary>
	/// The running application, as Application.getInstance() hands it out.
	/// </summary>
	public interface IApplication
	{
		java.util.Vector getApplicationListeners();
		/// <summary>
		/// The folder of a data key (Application.DIR_*), with a trailing '/'.
		/// </summary>
		string getDirectory(string dirKey);
		string getPathNoRoot(string path);
		string getMidletProperty(string key);
		MIDlet getMidlet();
		ITrack getTrack();
		IMap getMap();
		IProvider getProvider();
		IPoi getPois();
		IGui getGui();
		IinfoPane getInfoPane();
		IMenu getTrackMenu();
		IMenu getSearchMenu();
		IMenu getWpMenu();
		IMenu getPropertyMenu();
		IAppCommandManager getAppCommandManager();
		Component findComponent(string name);
		bool openMap(MapDescriptorBase desc, Coordinate point, IMapLayerImpl.EMapType type);
		void closeMap();
		void reloadNetMapsGui(bool f);
		void openGPS();
		void closeGPS();
		bool hasGPS();
		bool hasGPSPos();
		void exitApplication(bool store);
		int getPluginSupport();
	}
}
