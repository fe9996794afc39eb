/*
 * Gives the plug-ins an application to work with: a listener vector, search and property menus, a
 * command catalogue and folder paths. Commands live in a Vector that registerAppCommand appends to
 * and getAllAppCommands copies out, with the app acting as its own command manager. Members the
 * tests never reach throw NotSupportedException, while a few queries answer null, false or 0.
 * findComponent goes through the static Application lookup, not mListeners.
 */
using System;
using javax.microedition.midlet;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.location;
using pelvabex.map;

namespace Tests.Plugins
{
    /// <summary>
    /// The application as the plug-ins see it: its menus, its command catalogue and its folders (under data/ of the
    /// phone storage); everything else is not asked for by these tests.
    /// </summary>
    public class PluginTestApp : IApplication, IAppCommandManager
    {
        /// <summary>
        /// The fields are public so tests can read the menus and commands directly.
        /// </summary>
        public java.util.Vector mListeners = new java.util.Vector();
        public MenuItems mSearchMenu = new MenuItems();
        public MenuItems mPropertyMenu = new MenuItems();
        public java.util.Vector mCommands = new java.util.Vector();

        public java.util.Vector getApplicationListeners() { return mListeners; }
        public string getDirectory(string dirKey) { return "file:///root1/data/" + dirKey + "/"; }
        public IMenu getSearchMenu() { return mSearchMenu; }
        public IMenu getPropertyMenu() { return mPropertyMenu; }
        /// <summary>
        /// Returning this means registration and lookup share the single mCommands vector.
        /// </summary>
        public IAppCommandManager getAppCommandManager() { return this; }
        /// <summary>
        /// The "as" cast yields null when no listener has that name or the one found is not a
        /// Component.
        /// </summary>
        public Component findComponent(string name) { return Application.getApplicationListener(name) as Component; }

        /// <summary>
        /// Duplicates are not checked, so registering the same command twice lists it twice.
        /// </summary>
        public IAppCommand registerAppCommand(IAppCommand cmd) { mCommands.addElement(cmd); return cmd; }
        /// <summary>
        /// Copies in registration order; with no commands it returns an empty array.
        /// </summary>
        public IAppCommand[] getAllAppCommands()
        {
            IAppCommand[] all = new IAppCommand[mCommands.size()];
            for (int i = 0; i < all.Length; i++) all[i] = (IAppCommand)mCommands.elementAt(i);
            return all;
        }
        /// <summary>
        /// Any plug-in that changes a command's visibility fails here.
        /// </summary>
        public void setVisibility(IAppCommand cmd, AppCommandVisibility visibility) { throw new NotSupportedException(); }
        public void updateItems() { }

        public string getPathNoRoot(string path) { throw new NotSupportedException(); }
        public string getMidletProperty(string key) { return null; }
        public MIDlet getMidlet() { throw new NotSupportedException(); }
        public ITrack getTrack() { throw new NotSupportedException(); }
        public IMap getMap() { throw new NotSupportedException(); }
        public IProvider getProvider() { return null; }
        public IPoi getPois() { throw new NotSupportedException(); }
        public IGui getGui() { throw new NotSupportedException(); }
        public IinfoPane getInfoPane() { throw new NotSupportedException(); }
        public IMenu getTrackMenu() { throw new NotSupportedException(); }
        public IMenu getWpMenu() { throw new NotSupportedException(); }
        public bool openMap(MapDescriptorBase desc, Coordinate point, IMapLayerImpl.EMapType type) { throw new NotSupportedException(); }
        public void closeMap() { throw new NotSupportedException(); }
        public void reloadNetMapsGui(bool f) { throw new NotSupportedException(); }
        public void openGPS() { throw new NotSupportedException(); }
        public void closeGPS() { throw new NotSupportedException(); }
        /// <summary>
        /// With hasGPS and hasGPSPos false and getProvider null, plug-ins see no GPS.
        /// </summary>
        public bool hasGPS() { return false; }
        public bool hasGPSPos() { return false; }
        public void exitApplication(bool store) { throw new NotSupportedException(); }
        public int getPluginSupport() { return 0; }
    }
}
